using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pause menu with Status, Abilities and Options tabs for a party of exactly four characters.
/// Opening it pauses combat through the shared CombatSystem.pause flag.
/// </summary>
public class ViewMenuWindow : MonoBehaviour {

    private Sound soundManager;
    public GameObject pauseShade; //Pause game shade
    public AbilityIcons abilitiesIcon; //The four ability icons under the healhbars
    private GameObject GOcharacter1; //Handles for gameObject in the scene (the four wizard characters)
    private GameObject GOcharacter2; //Handles for gameObject in the scene (the four wizard characters)
    private GameObject GOcharacter3; //Handles for gameObject in the scene (the four wizard characters)
    private GameObject GOcharacter4; //Handles for gameObject in the scene (the four wizard characters)
    private Character character1; //Handles for the character scripts of the wizards
    private Character character2; //Handles for the character scripts of the wizards
    private Character character3; //Handles for the character scripts of the wizards
    private Character character4; //Handles for the character scripts of the wizards
    private GameObject[] partyList;
    private Image statusButtonActive;
    private Image abilitiesButtonActive;
    private Image optionsButtonActive;

    public enum currentTab_e
    {
        currentTab_STATUS,
        currentTab_ABILITIES,
        currentTab_OPTIONS
    }
    public currentTab_e currentTab = currentTab_e.currentTab_STATUS;

    public GameObject statusScreen;
    public GameObject abilitiesScreen;
    public GameObject optionsScreen;

    //Prefab ability GameObject stuff
    public GameObject eCharacter1;
    public GameObject eCharacter2;
    public GameObject eCharacter3;
    public GameObject eCharacter4;

    private Text statusCharacter1_name;
    private Text statusCharacter1_level;
    private Text statusCharacter1_hp;
    private Text statusCharacter1_dmg;
    private Text statusCharacter1_dps;
    private Text statusCharacter1_armr;
    private Text statusCharacter1_res;

    private Text statusCharacter2_name;
    private Text statusCharacter2_level;
    private Text statusCharacter2_hp;
    private Text statusCharacter2_dmg;
    private Text statusCharacter2_dps;
    private Text statusCharacter2_armr;
    private Text statusCharacter2_res;

    private Text statusCharacter3_name;
    private Text statusCharacter3_level;
    private Text statusCharacter3_hp;
    private Text statusCharacter3_dmg;
    private Text statusCharacter3_dps;
    private Text statusCharacter3_armr;
    private Text statusCharacter3_res;

    private Text statusCharacter4_name;
    private Text statusCharacter4_level;
    private Text statusCharacter4_hp;
    private Text statusCharacter4_dmg;
    private Text statusCharacter4_dps;
    private Text statusCharacter4_armr;
    private Text statusCharacter4_res;

    /// <summary>
    /// Awake runs before Start, so every Text below is bound before Start's first refresh. The
    /// paths must match the child hierarchy: if a child is renamed, Find returns null and the
    /// GetComponent call throws.
    /// </summary>
    void Awake()
    {
        currentTab = currentTab_e.currentTab_STATUS; //Initially set the current tab to "status"

        //Find the character stuff that's gonna be updated
        statusCharacter1_name = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 1/Name Text").GetComponent<Text>();
        statusCharacter1_level = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 1/Level Text").GetComponent<Text>();
        statusCharacter1_hp = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 1/HP Text").GetComponent<Text>();
        statusCharacter1_dmg = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 1/DMG Text").GetComponent<Text>();
        statusCharacter1_dps = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 1/DPS Text").GetComponent<Text>();
        statusCharacter1_armr = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 1/ARMOR Text").GetComponent<Text>();
        statusCharacter1_res = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 1/RES Text").GetComponent<Text>();

        statusCharacter2_name = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 2/Name Text").GetComponent<Text>();
        statusCharacter2_level = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 2/Level Text").GetComponent<Text>();
        statusCharacter2_hp = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 2/HP Text").GetComponent<Text>();
        statusCharacter2_dmg = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 2/DMG Text").GetComponent<Text>();
        statusCharacter2_dps = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 2/DPS Text").GetComponent<Text>();
        statusCharacter2_armr = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 2/ARMOR Text").GetComponent<Text>();
        statusCharacter2_res = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 2/RES Text").GetComponent<Text>();

        statusCharacter3_name = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 3/Name Text").GetComponent<Text>();
        statusCharacter3_level = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 3/Level Text").GetComponent<Text>();
        statusCharacter3_hp = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 3/HP Text").GetComponent<Text>();
        statusCharacter3_dmg = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 3/DMG Text").GetComponent<Text>();
        statusCharacter3_dps = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 3/DPS Text").GetComponent<Text>();
        statusCharacter3_armr = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 3/ARMOR Text").GetComponent<Text>();
        statusCharacter3_res = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 3/RES Text").GetComponent<Text>();

        statusCharacter4_name = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 4/Name Text").GetComponent<Text>();
        statusCharacter4_level = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 4/Level Text").GetComponent<Text>();
        statusCharacter4_hp = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 4/HP Text").GetComponent<Text>();
        statusCharacter4_dmg = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 4/DMG Text").GetComponent<Text>();
        statusCharacter4_dps = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 4/DPS Text").GetComponent<Text>();
        statusCharacter4_armr = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 4/ARMOR Text").GetComponent<Text>();
        statusCharacter4_res = transform.Find(
            "Menu Screens/Status Screen/Characters/Character 4/RES Text").GetComponent<Text>();

    }
	
    //Set the references
	public void Start () {
	    soundManager = GameObject.FindGameObjectWithTag("SoundSystem").GetComponent<Sound>();
        // This must come before the GetComponent calls, since it is what assigns GOcharacter1 to
        // GOcharacter4.
        EstablishParty(); //Determine and set references to which four wizards make up the party
        character1 = GOcharacter1.GetComponent<Character>();
        character2 = GOcharacter2.GetComponent<Character>();
        character3 = GOcharacter3.GetComponent<Character>();
        character4 = GOcharacter4.GetComponent<Character>();
        RefreshStatusScreen(); //Refresh the character stat values on the status panel
        DrawStatusTab(); //Show the status screen when the game starts
	}

    public void EstablishParty() { //Establish who is in the party
        // Only active objects with this tag are found, in no guaranteed order, so which wizard
        // lands in each slot can vary. Fewer than four throws on indexing, and a fifth or later is
        // ignored.
        partyList = GameObject.FindGameObjectsWithTag("Active Party Member");
        GOcharacter1 = partyList[0]; //Set character 1
        GOcharacter2 = partyList[1]; //Set character 2
        GOcharacter3 = partyList[2]; //Set character 3
        GOcharacter4 = partyList[3]; //Set character 4
    }

    //Level up buttons
    public void LevelUpCharacter1() { //Called when the level up button for this character is pressed
        Debug.Log(character1.GoldToNextLevel);
        // Gold must exceed the cost, not equal it: with 9 gold and a cost of 9 nothing happens. A
        // character at zero health cannot level.
        if (GameInformation.Gold > character1.GoldToNextLevel && character1.CurrentHealth > 0) { //If the player has enough gold and they aren't dead...
            // Deducting before LevelUp charges the cost that passed the check, whatever LevelUp
            // does to GoldToNextLevel afterwards.
            GameInformation.Gold -= character1.GoldToNextLevel; //Decrement the gold by the needed amount to level up
            character1.LevelUp(); //Level up the character
            RefreshStatusScreen(); //Update the screen
            soundManager.PlayLevelUpSE();
            // This runs after LevelUp so the ability icons see the new level.
            abilitiesIcon.CheckLevel();
        }
    }
    public void LevelUpCharacter2() { //Called when the level up button for this character is pressed
        // Same rules as LevelUpCharacter1: strictly more gold than the cost and health above zero.
        if (GameInformation.Gold > character2.GoldToNextLevel && character2.CurrentHealth > 0) { //If the player has enough gold and they aren't dead...
            GameInformation.Gold -= character2.GoldToNextLevel; //Decrement the gold by the needed amount to level up
            character2.LevelUp(); //Level up the character
            RefreshStatusScreen(); //Update the screen
            soundManager.PlayLevelUpSE();
            abilitiesIcon.CheckLevel();
        }
    }
    public void LevelUpCharacter3() { //Called when the level up button for this character is pressed
        if (GameInformation.Gold > character3.GoldToNextLevel && character3.CurrentHealth > 0) { //If the player has enough gold and they aren't dead...
            GameInformation.Gold -= character3.GoldToNextLevel; //Decrement the gold by the needed amount to level up
            character3.LevelUp(); //Level up the character
            RefreshStatusScreen(); //Update the screen
            soundManager.PlayLevelUpSE();
            abilitiesIcon.CheckLevel();
        }
    }
    public void LevelUpCharacter4() { //Called when the level up button for this character is pressed
        if (GameInformation.Gold > character4.GoldToNextLevel && character4.CurrentHealth > 0) { //If the player has enough gold and they aren't dead...
            GameInformation.Gold -= character4.GoldToNextLevel; //Decrement the gold by the needed amount to level up
            character4.LevelUp(); //Level up the character
            RefreshStatusScreen(); //Update the screen
            soundManager.PlayLevelUpSE();
            abilitiesIcon.CheckLevel();
        }
    }
	
    /// <summary>
    /// Toggles on the object's own active state. Opening and closing both write the same pause flag
    /// and shade, so they must stay paired.
    /// </summary>
    public void OnOff() { //Turn the panel ON or OFF when bring clicked
        if (gameObject.activeInHierarchy == false) {
            gameObject.SetActive(true);
            CombatSystem.pause = true; //Pause the game
            pauseShade.SetActive(true);
            // DrawStatusTab is invoked by name, so renaming it breaks this without a compile
            // error. The 0.03 s delay runs in scaled game time.
            Invoke("DrawStatusTab", 0.03f);
        }
        else {
            gameObject.SetActive(false); //Close the main menu
            CombatSystem.pause = false; //Unpause
            pauseShade.SetActive(false); //Disable the pause shade
        }
    }
	
    //The function that refreshes the text in the status screen stat panels
    public void RefreshStatusScreen() {
        //Character stuff for character 1
        statusCharacter1_name.text = character1.name;
        statusCharacter1_level.text = "Lv: " + character1.CharacterLevel.ToString();
        statusCharacter1_hp.text = character1.CurrentHealth.ToString() + " / " + character1.Health.ToString() + " HP";
        statusCharacter1_dmg.text = "DMG: " + (character1.PhysicalDamage + character1.MagicalDamage).ToString();
        statusCharacter1_dps.text = "DPS: " + character1.TotalDPS.ToString();
        statusCharacter1_armr.text = "AMR: " + character1.Armor.ToString();
        statusCharacter1_res.text = "RES: " + character1.Resistance.ToString();

        //Character stuff for character 2
        statusCharacter2_name.text = character2.name;
        statusCharacter2_level.text = "Lv: " + character2.CharacterLevel.ToString();
        statusCharacter2_hp.text = character2.CurrentHealth.ToString() + " / " + character2.Health.ToString() + " HP";
        statusCharacter2_dmg.text = "DMG: " + (character2.PhysicalDamage + character2.MagicalDamage).ToString();
        statusCharacter2_dps.text = "DPS: " + character2.TotalDPS.ToString();
        statusCharacter2_armr.text = "AMR: " + character2.Armor.ToString();
        statusCharacter2_res.text = "RES: " + character2.Resistance.ToString();

        //Character stuff for character 3
        statusCharacter3_name.text = character3.name;
        statusCharacter3_level.text = "Lv: " + character3.CharacterLevel.ToString();
        statusCharacter3_hp.text = character3.CurrentHealth.ToString() + " / " + character3.Health.ToString() + " HP";
        statusCharacter3_dmg.text = "DMG: " + (character3.PhysicalDamage + character3.MagicalDamage).ToString();
        statusCharacter3_dps.text = "DPS: " + character3.TotalDPS.ToString();
        statusCharacter3_armr.text = "AMR: " + character3.Armor.ToString();
        statusCharacter3_res.text = "RES: " + character3.Resistance.ToString();

        //Character stuff for character 4
        statusCharacter4_name.text = character4.name;
        statusCharacter4_level.text = "Lv: " + character4.CharacterLevel.ToString();
        statusCharacter4_hp.text = character4.CurrentHealth.ToString() + " / " + character4.Health.ToString() + " HP";
        statusCharacter4_dmg.text = "DMG: " + (character4.PhysicalDamage + character4.MagicalDamage).ToString();
        statusCharacter4_dps.text = "DPS: " + character4.TotalDPS.ToString();
        statusCharacter4_armr.text = "AMR: " + character4.Armor.ToString();
        statusCharacter4_res.text = "RES: " + character4.Resistance.ToString();
    }

    //Tab enabling/disabling stuff

    public void DrawStatusTab()
    {
        // Each Draw method leaves exactly one of the three screens active. Only the status tab
        // refreshes its figures when shown.
        statusScreen.SetActive(true);
        abilitiesScreen.SetActive(false);
        optionsScreen.SetActive(false);
        RefreshStatusScreen();
    }

    public void DrawAbilitiesTab()
    {
        statusScreen.SetActive(false);
        abilitiesScreen.SetActive(true);
        optionsScreen.SetActive(false);
    }

    public void DrawOptionsTab()
    {
        statusScreen.SetActive(false);
        abilitiesScreen.SetActive(false);
        optionsScreen.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {

	}

}
