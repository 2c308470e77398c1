/*
 * Runs the dungeon battle screen. While not paused, each Update spawns or refreshes monsters, lets
 * characters and monsters auto-attack on per-slot timers, and starts the next wave once every
 * monster has fallen. It also redraws the party panel. Clicks on monsters, rooms, level-up buttons
 * and tooltips, and the ability methods, all work on the same shared state: the characters and
 * currentMonsters lists, their parallel timer lists, the position-indexed monster slot widgets,
 * the static Gold total and the c-ability flags. Start must run before Update, because it fills
 * the timer lists, resolves the party and selects a character. Every damage path handles a death
 * the same way: it hides that slot, pays gold, and shows the victory group if the room is a boss
 * room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class CombatSystem : MonoBehaviour
{
    #region global variables
    // access game variables
    GameInformation gameInformationBase;
    Sound soundManager;
    /// <summary>
    /// Party used for auto attacks and the party panel, in slot order. Index 0 to 3 matches
    /// Character Button 1 to 4 and characterTimeBetweenAttacks. If the inspector leaves it empty,
    /// Start fills it from the character factory's children.
    /// </summary>
    public List<Character> characters = new List<Character>();
    /// <summary>
    /// Seconds since each character last auto-attacked. Start adds exactly four entries, so the
    /// characters list must hold at most four members.
    /// </summary>
    private List<float> characterTimeBetweenAttacks = new List<float>();
    /// <summary>
    /// Monsters of the current wave. Index i also addresses monsterPositions[i],
    /// monsterHealthBars[i], monsterHealthText[i] and monsterTimeBetweenAttacks[i]. Dead monsters
    /// stay in the list with health at or below zero until the wave is cleared or the room changes,
    /// which replaces the list.
    /// </summary>
    public List<Monster> currentMonsters = new List<Monster>();
    /// <summary>
    /// Seconds since each monster slot last attacked. Four entries are added in Start, one per
    /// monster slot.
    /// </summary>
    private List<float> monsterTimeBetweenAttacks = new List<float>();

    /// <summary>
    /// Set each unpaused frame from an exact match on the dungeon name, as 1 to 5. Any other name
    /// keeps the previous value, which starts at 0.
    /// </summary>
    private int dungeonLevel;
    public MyNotification notification;
    public Limit limit;
    /// <summary>
    /// Multiplier on click damage in OnMonsterImageClick. At 1, damage is unchanged. Being static,
    /// its value outlives this component and any scene change.
    /// </summary>
    public static int limitDamage = 1;


    public GameObject healTextPrefab;
    public GameObject missTextPrefab;
    public GameObject damageTextPrefab;
    public AbilityIcons abilitiesIcon;

    /// <summary>
    /// The children of this factory's transform are the spawned monster objects. Clearing a room
    /// destroys all of them.
    /// </summary>
    public MonsterFactory monsterFactoryReference;
    public CharacterFactory characterFactoryReference;
    public Dungeon dungeonReference;

    /// <summary>
    /// When false, the next UpdateMonsters call spawns a wave and sets it true. Clearing a wave or
    /// changing rooms sets it back to false.
    /// </summary>
    public bool battleIsOccurring;

    public Text dungeonNameText;
    public Text currentRoomNumberText;
    public Button previousRoomButton;
    public Button nextRoomButton;
    /// <summary>
    /// Parents for floating damage, heal and miss texts over party slots 1 to 4. The coroutines
    /// choose one by slot number.
    /// </summary>
    public Transform characterPos1;
    public Transform characterPos2;
    public Transform characterPos3;
    public Transform characterPos4;

    public GameObject characterGroup;
    public GameObject abilityGroup;

    public Character currentlySelectedCharacter;

    /// <summary>
    /// One image per monster slot. Its enabled state marks a living, shown monster.
    /// OnMonsterImageClick tests IsActive on it before paying gold, so one kill pays only once.
    /// </summary>
    public Image[] monsterPositions;

    /// <summary>
    /// Each bar carries a Slider whose value UpdateMonsters sets to the current-to-max health
    /// ratio.
    /// </summary>
    public GameObject[] monsterHealthBars;
    public Text[] monsterHealthText;

    GameObject GOcharacter1, GOcharacter2, GOcharacter3, GOcharacter4;
    /// <summary>
    /// Party components found through EstablishParty's tag lookup. Abilities, level-ups and
    /// QuitToTown use these, while auto attacks and the panel use the characters list, which comes
    /// from the character factory.
    /// </summary>
    public Character character1, character2, character3, character4;

    GameObject[] partyList;

    /// <summary>
    /// While true, Update only keeps the previous-room button locked after a victory. GameOver and
    /// QuitToTown set it back to false because a static value survives the scene load.
    /// </summary>
    public static bool pause;

    public GameObject character1ToolTip;
    public GameObject character2ToolTip;
    public GameObject character3ToolTip;
    public GameObject character4ToolTip;

    /// <summary>
    /// How the shown code reads these flags: c11, c21 and c31 are consumed and cleared by the next
    /// monster click. c12, c13, c22 and c32 are checked on every auto attack while true. c23 is
    /// cleared by DeathBlossom.
    /// </summary>
    public bool c11ability, c12ability, c13ability, c21ability, c22ability, c23ability, c31ability, c32ability, c33ability, c41ability, c42ability, c43ability;
    public AbilityManager abilityManagerReference;

    /// <summary>
    /// Active once a boss has died. While active it locks the previous-room button, hides the
    /// ability group and stops UpdateMonsters from spawning the boss again.
    /// </summary>
    public GameObject victoryGroup;

    /// <summary>
    /// Latch so the "Next Room Unlocked!" notification fires once per room. MoveToNextRoom clears
    /// it.
    /// </summary>
    bool activated;

    #endregion


    /// <summary>
    /// One-time setup. It finds the game information and sound objects by tag, starts the battle
    /// music, seeds four zeroed timers for each side, then resolves party references and the
    /// selected character.
    /// </summary>
    void Start()
    {
        gameInformationBase = GameObject.FindGameObjectWithTag("Game Information").GetComponent<GameInformation>();
        soundManager = GameObject.FindGameObjectWithTag("SoundSystem").GetComponent<Sound>();

        soundManager.PlayBattleThemeMusic();


        //initialize the players' list of timers
        characterTimeBetweenAttacks.Add(0);
        characterTimeBetweenAttacks.Add(0);
        characterTimeBetweenAttacks.Add(0);
        characterTimeBetweenAttacks.Add(0);
        
        //initialize the monsters' list of timers
        monsterTimeBetweenAttacks.Add(0);
        monsterTimeBetweenAttacks.Add(0);
        monsterTimeBetweenAttacks.Add(0);
        monsterTimeBetweenAttacks.Add(0);


        // Must come before the GetComponent calls below, which read the GOcharacter fields this
        // call fills.
        EstablishParty();
        //initialize the characters references
        character1 = GOcharacter1.GetComponent<Character>();
        character2 = GOcharacter2.GetComponent<Character>();
        character3 = GOcharacter3.GetComponent<Character>();
        character4 = GOcharacter4.GetComponent<Character>();


        // Looked up by tag only when nothing was assigned in the inspector.
        if(characterFactoryReference == null)
        {
            characterFactoryReference = GameObject.FindGameObjectWithTag("Character Factory").GetComponent<CharacterFactory>();
        }

        //if the List is empty, add each of the managed characters to it
        if (characters.Count == 0)
        {
            // Child order of the factory decides which character is characters[0]. That character
            // is shown on Character Button 1 and selected first. The factory needs at least one
            // child, or the characters[0] read below fails.
            foreach (Transform child in characterFactoryReference.transform)
            {
                characters.Add(child.GetComponent<Character>());
            }
        }

        if (currentlySelectedCharacter == null)
        {
            currentlySelectedCharacter = characters[0];
        }

        abilitiesIcon.CheckLevel();

        abilitiesIcon.RefreshAbilityIcons();

    }

    void Update()
    {
        //if game is not paused, run the game
        if (pause == false)
        {
            #region determine if a spawned prefab is a boss, otherwise spawn a random enemy from the list of names
            // attempt to find dungeon reference
            if (dungeonReference == null)
            {
                // On the first unpaused frame without a dungeon, it is found by tag and put on
                // room 0. Combat starts on the following frame, through the else branch.
                dungeonReference = GameObject.FindGameObjectWithTag("Dungeon").GetComponent<Dungeon>();

                dungeonReference.currentRoomIndex = 0;
                dungeonReference.currentRoom = dungeonReference.rooms[dungeonReference.currentRoomIndex];
            }
            // if reference found, check if a battle is occuring (monsters remaining) or not (all dead)
            else
            {
                abilityManagerReference.HotkeyInputProcess();
                // When battleIsOccurring is false this spawns a wave; otherwise it refreshes the
                // health bars of the current wave.
                UpdateMonsters();

                //monsters remain, process the characters' auto attacks
                if (AllMonstersAreDead() == false)
                {
                    // AllMonstersAreDead also returns true for an empty list. A wave of zero
                    // monsters therefore sends Update straight to the clearing branch below.
                    ProcessPlayerAutoAttacks();
                }
                //all monsters are dead, set battle to false and reset their health bars/sprites
                else
                { 
                    // Clearing a wave hides every slot, drops the list, destroys the factory's
                    // monster objects and then calls UpdateMonsters. That spawns the next wave in
                    // the same room, sized by the count rolled at the previous spawn. For example,
                    // a roll of 2 gives two new monsters, while a roll of 0 gives none and this
                    // branch runs again next frame.
                    for (int i = 0; i < monsterPositions.Length; i++)
                    {
                       monsterHealthBars[i].SetActive(false); 
                       monsterPositions[i].enabled = false;
                    }
                    // clear references to killed monsters
                    currentMonsters = new List<Monster>();

                    //clear the monster factory (should only be boss monsters, but affect all monsters atm)
                    foreach (Transform child in monsterFactoryReference.transform)
                    {
                        Destroy(child.gameObject);
                    }

                    // Must be false before the UpdateMonsters call below, or it would only refresh
                    // bars instead of spawning.
                    battleIsOccurring = false;

                    // recall update monster to spawn new monsters or initialize boss battle
                    UpdateMonsters();

                    // set that room as monsters were killed
                    dungeonReference.currentRoom.monstersWereKilled = true;

                }
                
                // regardless of if all monsters are dead, process all monsters auto attacking the characters
                ProcessMonsterAutoAttacks();
                #endregion

                // The room buttons and counter below are recomputed every frame from the dungeon's
                // current index.
                dungeonNameText.text = dungeonReference.dungeonName;

                // The previous-room button is off after a boss victory and in the first room, and
                // on otherwise.
                if(victoryGroup.activeSelf)
                {
                    previousRoomButton.interactable = false;
                }

                else if (dungeonReference.currentRoomIndex == 0)
                {
                    previousRoomButton.interactable = false;
                }
                else
                {
                    previousRoomButton.interactable = true;
                }

                // The next-room button stays off in the last room and until this room's monsters
                // have been killed once. For example, with 5 rooms and index 4, it is off whatever
                // the kill state.
                if (dungeonReference.currentRoomIndex == dungeonReference.rooms.Count - 1|| dungeonReference.currentRoom.monstersWereKilled == false)
                {
                    nextRoomButton.interactable = false;
                }
                else
                {
                    // The notification fires on the first frame the button unlocks. After that,
                    // activated blocks it until MoveToNextRoom resets the latch.
                    if (activated == false)
                    {
                        notification.ReStartTick("Next Room Unlocked!");
                        activated = true;
                    }
                    nextRoomButton.interactable = true;
                }

                // Abilities are hidden while the victory screen is up and shown otherwise.
                if(victoryGroup.activeSelf)
                {
                    abilityGroup.SetActive(false);
                }

                else
                {
                    abilityGroup.SetActive(true);
                }
                // The index is zero-based but displayed one-based. For example, index 2 of 5 rooms
                // reads "Room 3/5".
                currentRoomNumberText.text = "Room " + (dungeonReference.currentRoomIndex + 1) + "/" + (dungeonReference.rooms.Count);
            }

            // update all UI
            UpdateAllCharacterUI();

            // manage level of difficulty based on name of Dungeon
            if (dungeonReference.dungeonName == "Cave of Harrowing-ness")
            {
                // Exact string comparison: a name differing in case or spacing matches no branch
                // and leaves dungeonLevel as it was.
                dungeonLevel = 1;
            }
            else if (dungeonReference.dungeonName == "Demon Carnival")
            {
                dungeonLevel = 2;
            }
            else if (dungeonReference.dungeonName == "Umbragog's Zoo")
            {
                dungeonLevel = 3;
            }
            else if(dungeonReference.dungeonName == "Elemental Dump")
            {
                dungeonLevel = 4;
            }
            else if(dungeonReference.dungeonName == "Lair of Dun-Umbragog")
            {
                dungeonLevel = 5;
            }
        }
        //while paused, keep the previous room button locked after a victory
        else
        {
            // The paused branch does no combat or UI work beyond this lock.
            if(victoryGroup.activeSelf)
            {
                previousRoomButton.interactable = false;
            }
            
        }
    }

    /// <summary>
    /// Plays the staircase sound on every press, even in room 0 where the move is refused. Leaving
    /// a boss room switches back to the battle theme.
    /// </summary>
    public void MoveToPreviousRoom()
    {
        soundManager.PlayClimbStaircaseSE();

        // Tested before the index changes, so it reads the room being left.
        if (dungeonReference.currentRoom.isBossRoom == true)
        {
            soundManager.PlayBattleThemeMusic();
        }

        // if the current current room index is > 0, move back a room and reset all UI for monsters. Reset all monsters battle.
        if (dungeonReference.currentRoomIndex > 0)
        {
            dungeonReference.currentRoomIndex--;
            dungeonReference.currentRoom = dungeonReference.rooms[dungeonReference.currentRoomIndex];
            // Same reset as the cleared branch of Update: hide slots, drop the wave, destroy the
            // factory's monsters, then spawn the earlier room's wave through UpdateMonsters.
            for (int i = 0; i < monsterPositions.Length; i++)
            {
                monsterHealthBars[i].SetActive(false);
                monsterPositions[i].enabled = false;
            }
            currentMonsters = new List<Monster>();

            //clear the monster factory (should only be boss monsters, but affect all monsters atm)
            foreach (Transform child in monsterFactoryReference.transform)
            {
                Destroy(child.gameObject);
            }

            battleIsOccurring = false;
            UpdateMonsters();
        }
    }

    /// <summary>
    /// Moves on only when a later room exists and this room's monsters were killed, the same
    /// condition that enables the next-room button. On success it resets the notification latch,
    /// plays the staircase sound and spawns the new room's wave.
    /// </summary>
    public void MoveToNextRoom()
    {
        
        
        // check if current room index < max rooms - 1 and the monsters of the current room were killed.
        if (dungeonReference.currentRoomIndex < dungeonReference.rooms.Count - 1 && dungeonReference.currentRoom.monstersWereKilled == true )
        {
            dungeonReference.currentRoomIndex++;
            dungeonReference.currentRoom = dungeonReference.rooms[dungeonReference.currentRoomIndex];

            soundManager.PlayClimbStaircaseSE();

            // Lets the next room fire its own "Next Room Unlocked!" notice once it is cleared.
            activated = false;

            //reset all monster UI and the monster factory monsters for the new room.
            for (int i = 0; i < monsterPositions.Length; i++)
            {
                monsterHealthBars[i].SetActive(false);
                monsterPositions[i].enabled = false;
            }


            currentMonsters = new List<Monster>();

            //clear the monster factory (should only be boss monsters, but affect all monsters atm)
            foreach (Transform child in monsterFactoryReference.transform)
            {
                Destroy(child.gameObject);
            }

            battleIsOccurring = false;
            UpdateMonsters();
        }

        
    }

    /// <summary>
    /// Either spawns a wave, when battleIsOccurring is false, or refreshes the health bars of the
    /// current wave. After spawning it always sets battleIsOccurring true, even if nothing was
    /// spawned.
    /// </summary>
    void UpdateMonsters()
    {
        //if a battle is not occurring, check if the room is a boss - spawn a boss monster.
        if (battleIsOccurring == false)
        {
            // boss room, spawn the boss
            if (dungeonReference.currentRoom.isBossRoom == true)
            {
                // After a boss victory nothing spawns here. battleIsOccurring still becomes true
                // with an empty list, so each later frame takes Update's cleared branch again.
                if (victoryGroup.activeSelf == false)
                {
                       // The boss uses the dungeon's boss name and the room level, and always
                       // takes slot 0.
                       soundManager.PlayBossThemeMusic();

                    //get the name of the boss and what level it is. Spawn that monster and return a reference type.
                    currentMonsters.Add(monsterFactoryReference.SpawnMonster(dungeonReference.nameOfBoss, dungeonReference.currentRoom.roomLevel).GetComponent<Monster>());

                    //set the boss sprite, the boss health text
                    monsterPositions[0].sprite = Resources.Load<Sprite>("Art/Monsters/" + (currentMonsters[0].MonsterType).ToLower());

                    // The health bar and label are set from the spawned monster's own level and
                    // type.
                    monsterHealthBars[0].SetActive(true);

                    monsterHealthText[0].text = "Lvl " + currentMonsters[0].MonsterLevel + " " + currentMonsters[0].MonsterType;
                    monsterPositions[0].enabled = true;
                }

                
            }
            else
            {
                // Spawns as many monsters as the room's stored count, into slots 0 upward, so that
                // count must not exceed the four slot widgets. After the loop the count is
                // re-rolled with the integer Random.Range(0, 4), which yields 0 to 3 for the next
                // wave. The first wave therefore uses whatever count the room started with.
                for (int i = 0; i < dungeonReference.currentRoom.numberOfMonsterEncounters; i++)
                {
                    // The integer Random.Range excludes its maximum, so any index from 0 to Count
                    // - 1 can be picked. Names may repeat within a wave.
                    currentMonsters.Add(monsterFactoryReference.SpawnMonster(dungeonReference.namesOfNormalMonsters[UnityEngine.Random.Range(0, dungeonReference.namesOfNormalMonsters.Count)],
                                    dungeonReference.currentRoom.roomLevel).GetComponent<Monster>());

                    // The sprite path uses the lower-cased monster type under Art/Monsters.
                    monsterPositions[i].sprite = Resources.Load<Sprite>("Art/Monsters/" + currentMonsters[i].MonsterType.ToLower());

                    monsterHealthBars[i].SetActive(true);
                    monsterHealthText[i].text = "Lvl " + currentMonsters[i].MonsterLevel + " " + currentMonsters[i].MonsterType;
                    monsterPositions[i].enabled = true;

                }

                //a generic room has a random number of monsters in it. Hence the random.Range here.
                dungeonReference.currentRoom.numberOfMonsterEncounters = Random.Range(0, 4);
            }
            

            //there is a battle occuring, set it to true
            battleIsOccurring = true;
        }
        //a battle is going on, update the monster health bars
        else
        {
            for (int i = 0; i < currentMonsters.Count; i++)
            {
                // The float cast avoids integer division, which would give 0 for anything below
                // full health. For example, 30 / 120 gives 0.25.
                monsterHealthBars[i].GetComponent<Slider>().value = (float)currentMonsters[i].CurrentHealth / currentMonsters[i].Health;
            }
        }

    }

    /// <summary>
    /// Rewrites every party button each frame. A button is mapped to a characters index by its
    /// exact name, and any name other than Character Button 1 to 3 maps to index 3.
    /// </summary>
    void UpdateAllCharacterUI()
    {
        foreach(Transform child in characterGroup.transform)
        {
            Character rep;
            if (child.name == "Character Button 1")
            {
                rep = characters[0];
            }

            else if (child.name == "Character Button 2")
            {
                rep = characters[1];
            }
            else if (child.name == "Character Button 3")
            {
                rep = characters[2];
            }
            else
            {
                rep = characters[3];
            }

            // Float division, as for monster bars: 45 / 180 fills a quarter of the slider.
            child.Find("Health Bar").GetComponent<Slider>().value = (float)rep.CurrentHealth / rep.Health;
            child.Find("Character Health Text").GetComponent<Text>().text = rep.CurrentHealth + " / " + rep.Health + " HP";
            child.Find("Character Name Text").GetComponent<Text>().text = rep.CharacterName;
            child.Find("Character Level Text").GetComponent<Text>().text = "Lvl " + rep.CharacterLevel;
            child.Find("Character Damage Text").GetComponent<Text>().text = (rep.PhysicalDamage + rep.MagicalDamage).ToString() + " DMG";
            child.Find("Character DPS Text").GetComponent<Text>().text = string.Format("{0:0.0}", rep.TotalDPS) + " DPS";

            // Negative health is raised to 0 here, after this frame's texts were already written.
            if (rep.CurrentHealth < 0)
                rep.CurrentHealth = 0;

            // Low health means at most a quarter of max. For example, with Health 200, 50 or less
            // gets the low-health tints. The selected character gets its own tint in each band.
            if(rep.CurrentHealth <= rep.Health * .25)
            {
                if(rep.Equals(currentlySelectedCharacter))
                {
                    child.GetComponent<Image>().color = new Color32(245, 71, 255, 255);
                    child.Find("Character Health Text").GetComponent<Text>().color = new Color32(251, 255, 0, 255);
                }
                else
                {
                    child.GetComponent<Image>().color = new Color32(223, 20, 20, 255);
                    child.Find("Character Health Text").GetComponent<Text>().color = new Color32(251, 255, 0, 255);
                }
                
            }
            else if (rep.CurrentHealth > rep.Health * .25)
            {
                if (rep.Equals(currentlySelectedCharacter))
                {
                    child.GetComponent<Image>().color = new Color32(122, 211, 240, 255);
                    child.Find("Character Health Text").GetComponent<Text>().color = new Color32(39, 19, 27, 255);
                }
                else
                {
                    child.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    child.Find("Character Health Text").GetComponent<Text>().color = new Color32(39, 19, 27, 255);
                }
                
            }
            // A dead character's button is disabled. If it was selected, selection moves to the
            // first living character, and when there is none the game is over.
            if (rep.CurrentHealth <= 0)
            {
                // In the loop below, selection passes to the first living character in list order.
                // GameOver is called only if none is alive.
                child.GetComponent<Button>().interactable = false;

                if (rep.Equals(currentlySelectedCharacter))
                {
                    bool someoneIsAlive = false;
                    for (int i = 0; i < characters.Count; i++)
                    {
                        if (characters[i].CurrentHealth > 0)
                        {
                            someoneIsAlive = true;
                            currentlySelectedCharacter = characters[i];
                            break;
                        }
                    }
                    if (someoneIsAlive == false)
                        GameOver();
                }
            }
            else
            {
                child.GetComponent<Button>().interactable = true;
            }


            // Enabled when gold covers the cost and the character is alive. The LevelUpCharacter
            // methods also refuse in boss rooms.
            if (GameInformation.Gold >= rep.GoldToNextLevel && rep.CurrentHealth > 0)
            {
                child.Find("Level Up Button").GetComponent<Button>().interactable = true;
            }
            else
            {
                child.Find("Level Up Button").GetComponent<Button>().interactable = false;
            }
        }

    }

    /// <summary>
    /// Click on monster slot positionNumber, counted from 1 to 4. Base damage is the selected
    /// character's physical plus magical damage times limitDamage. Weapon effects and any armed
    /// one-shot abilities then adjust it before it is subtracted from the monster. A dead selected
    /// character deals nothing. A dead monster can still be clicked and loses more health, but pays
    /// no second reward because its slot image is already off.
    /// </summary>
    public void OnMonsterImageClick(int positionNumber)
    {
        if (currentlySelectedCharacter.CurrentHealth > 0 && currentMonsters[positionNumber - 1] != null)
        {
            soundManager.PlayMonsterHurtSE();
            limit.AddTick();
            // For example, physical 10 and magical 5 with limitDamage 1 gives 15.
            int damageDealt = (currentlySelectedCharacter.PhysicalDamage + currentlySelectedCharacter.MagicalDamage) * limitDamage;

            // if holding a blood sword, heal us for 5% of the damage dealt
            if(currentlySelectedCharacter.EquippedWeapon != null && currentlySelectedCharacter.EquippedWeapon.EquipmentName == "Blood Sword")
            {
                // Heals 5% of the damage, rounded. For example, 15 damage gives 0.75, which rounds
                // to 1. The popup slot is chosen by the character's GameObject name, and a name
                // outside the four shows no popup. Health is capped at max afterwards.
                currentlySelectedCharacter.CurrentHealth += UnityEngine.Mathf.RoundToInt(damageDealt * 0.05f);
                
                if(currentlySelectedCharacter.name == "Bol")
                {
                    StartCoroutine(CharacterHealTextFloat(1, UnityEngine.Mathf.RoundToInt(damageDealt * 0.05f)));
                }
                else if (currentlySelectedCharacter.name == "Tom")
                {
                    StartCoroutine(CharacterHealTextFloat(2, UnityEngine.Mathf.RoundToInt(damageDealt * 0.05f)));
                }
                else if (currentlySelectedCharacter.name == "Valla")
                {
                    StartCoroutine(CharacterHealTextFloat(3, UnityEngine.Mathf.RoundToInt(damageDealt * 0.05f)));
                }
                else if (currentlySelectedCharacter.name == "Daisy")
                {
                    StartCoroutine(CharacterHealTextFloat(4, UnityEngine.Mathf.RoundToInt(damageDealt * 0.05f)));
                }

                // if said health is over max, set current health equal to max health
                if (currentlySelectedCharacter.CurrentHealth > currentlySelectedCharacter.Health)
                {
                    currentlySelectedCharacter.CurrentHealth = currentlySelectedCharacter.Health;
                }
            }

            if(currentlySelectedCharacter.EquippedWeapon != null && currentlySelectedCharacter.EquippedWeapon.EquipmentName == "Freelancer's Rapier")
            {
                // Each click adds 5% of the damage, rounded, to all four bonus stats stored on the
                // weapon. For example, 40 damage adds 2 to each, and the bonuses keep stacking
                // across clicks.
                currentlySelectedCharacter.EquippedWeapon.AddedPhysicalDamage += UnityEngine.Mathf.RoundToInt(damageDealt * 0.05f);
                currentlySelectedCharacter.EquippedWeapon.AddedMagicalDamage += UnityEngine.Mathf.RoundToInt(damageDealt * 0.05f);
                currentlySelectedCharacter.EquippedWeapon.AddedArmor += UnityEngine.Mathf.RoundToInt(damageDealt * 0.05f);
                currentlySelectedCharacter.EquippedWeapon.AddedResistance += UnityEngine.Mathf.RoundToInt(damageDealt * 0.05f);
                Debug.Log(currentlySelectedCharacter.EquippedWeapon.AddedPhysicalDamage);
            }

            if (c11ability == true)
            {
                // Adds twice character1's physical damage and heals character1 by 20% of max,
                // truncated by the int cast. It then disarms the flag and resets its cooldown
                // tick.
                damageDealt += character1.PhysicalDamage * 2;
                character1.CurrentHealth += (int)(character1.Health * 0.2f);
                StartCoroutine(CharacterHealTextFloat(1, (int)(character1.Health * 0.2f)));
                c11ability = false;
                abilityManagerReference.c11CooldownTick = 0;
                abilityManagerReference.UpdateTooltipClear();
            }

            if (c21ability == true)
            {
                // Adds 2.5 times character2's physical damage, truncated. It also adds a quarter
                // of the target's missing health, measured before this hit. For example, Health
                // 200 and CurrentHealth 80 add (int)(120 × 0.25) = 30.
                damageDealt += (int)(character2.PhysicalDamage * 2.5f);

                damageDealt += (int)(((currentMonsters[positionNumber-1].Health - currentMonsters[positionNumber-1].CurrentHealth) *.25f));
                c21ability = false;
                abilityManagerReference.c21CooldownTick = 0;
                abilityManagerReference.UpdateTooltipClear();
            }

            if (c31ability == true)
            {
                // Adds three times character3's magical damage, then disarms the flag.
                damageDealt += character3.MagicalDamage * 3;
                c31ability = false;
                abilityManagerReference.c31CooldownTick = 0;
                abilityManagerReference.UpdateTooltipClear();
            }

            // All bonuses are added before this single subtraction, so they stack on one hit.
            currentMonsters[positionNumber - 1].CurrentHealth -= damageDealt;

            if (currentMonsters[positionNumber - 1].CurrentHealth > 0)
            {
                // The flash and the number are shown only if the monster survives, so a killing
                // click shows no damage number.
                StartCoroutine(CrossFadeEnemySpriteOnHit(positionNumber - 1, damageDealt));
                StartCoroutine(DamageTextFloat(positionNumber - 1, damageDealt));
            }

            // The IsActive test limits the gold and victory steps to the first lethal click on
            // that slot.
            if (currentMonsters[positionNumber - 1].CurrentHealth <= 0 && monsterPositions[positionNumber - 1].IsActive())
            {
                //turn off the particular position icon and monster health text, effectively killing that monster
                monsterHealthBars[positionNumber - 1].SetActive(false);
                monsterPositions[positionNumber - 1].enabled = false;
                // give all the gold for each enemy
                GameInformation.Gold += GameMathLibrary.GetMonsterGoldDropped(currentMonsters[positionNumber - 1].MonsterLevel);

                soundManager.PlayMonsterDeathSE();

                //if the monster is a boss, show the victory screen
                if (dungeonReference.currentRoom.isBossRoom == true)
                {
                    victoryGroup.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Each living character attacks once its timer reaches 1 / AttackSpeed seconds. For example,
    /// AttackSpeed 2 attacks every 0.5 s. The timer returns to 0 after an attack, discarding any
    /// overshoot.
    /// </summary>
    void ProcessPlayerAutoAttacks()
    {
        //iterate through all characters, each attacks a random monster once its timer reaches 1 / attack speed
        for (int i = 0; i < characters.Count; i++)
        {
            // Only exactly 0 counts as dead here. The party panel and monster hits clamp health to
            // at least 0.
            if (characters[i].CurrentHealth == 0)
            {
                characterTimeBetweenAttacks[i] = 0;
            }
            else if (characterTimeBetweenAttacks[i] >= 1 / characters[i].AttackSpeed && AllMonstersAreDead() == false)
            {
                // Draws a target and a dodge roll until one hit lands. Each dodge shows a Miss and
                // draws again, so one attack can show several misses. AutoHit is called again on
                // each pass.
                bool hit = false;
                
                while (hit == false)
                {
                    // apply damage to a random monster
                    float randomEnemy = UnityEngine.Random.Range(0f, 1f);

                    // auto hit damage of the character
                    float damageDealt = characters[i].AutoHit();

                    // c22 doubles damage only for the character at index 1. c32 then raises every
                    // character's damage by 20%, truncated: 15 becomes 18.
                    if (i == 1 && c22ability)
                    {
                        damageDealt *= 2;
                    }

                    if (c32ability == true)
                    {
                        damageDealt = (int)(damageDealt * 1.2f);
                    }
                    

                    // Targets are picked by cumulative bands of the roll. With 3 monsters, a roll
                    // of at most 1/3 picks slot 0, at most 2/3 picks slot 1, and anything else
                    // picks slot 2. If the picked monster is dead, the next band's test is tried.
                    // A single monster is hit on the first test. A roll matching no living slot
                    // simply leads to a fresh draw.
                    if (currentMonsters.Count == 1 || (randomEnemy <= (1f / currentMonsters.Count)) && currentMonsters[0].CurrentHealth > 0)
                    { 
                        float randomEnemyDodge = UnityEngine.Random.Range(0f, 1f);
                        // A roll at or below DodgeChance is a miss. For example, DodgeChance 0.1
                        // misses about one roll in ten.
                        if(randomEnemyDodge <= currentMonsters[0].DodgeChance)
                        {
                            StartCoroutine(MissEnemyTextFloat(0));
                        }
                        else
                        {
                            // The int cast truncates, so 18.9 damage removes 18 health.
                            currentMonsters[0].CurrentHealth -= (int)damageDealt;
                            hit = true;

                            StartCoroutine(CrossFadeEnemySpriteOnHit(0, (int)damageDealt));
                            StartCoroutine(DamageTextFloat(0, (int)damageDealt));

                            //if the current enemy dies ex post facto, turn off their associated icon and grant the gold
                            if (currentMonsters[0].CurrentHealth <= 0)
                            {
                                //turn off the particular position icon and monster health text, effectively killing that monster
                                monsterHealthBars[0].SetActive(false);
                                monsterPositions[0].enabled = false;

                                // give all the gold for each enemy
                                GameInformation.Gold += GameMathLibrary.GetMonsterGoldDropped(currentMonsters[0].MonsterLevel);

                                if (currentMonsters[0].CurrentHealth <= 0)
                                {
                                    soundManager.PlayMonsterDeathSE();
                                }

                                //if the monster is a boss, show the victory screen
                                if (dungeonReference.currentRoom.isBossRoom == true)
                                {
                                    victoryGroup.SetActive(true);
                                }

                            }

                        }
                        
                    }
                    else if (currentMonsters.Count > 1 && (randomEnemy <= 2 * (1f / currentMonsters.Count)) && currentMonsters[1].CurrentHealth > 0)
                    {
                        float randomEnemyDodge = UnityEngine.Random.Range(0f, 1f);
                        if (randomEnemyDodge <= currentMonsters[1].DodgeChance)
                        {
                            StartCoroutine(MissEnemyTextFloat(1));
                        }
                        else
                        {
                            currentMonsters[1].CurrentHealth -= (int)damageDealt;
                            hit = true;

                            StartCoroutine(CrossFadeEnemySpriteOnHit(1, (int)damageDealt));
                            StartCoroutine(DamageTextFloat(1, (int)damageDealt));

                            //if the current enemy dies ex post facto, turn off their associated icon and grant the gold
                            if (currentMonsters[1].CurrentHealth <= 0)
                            {
                                //turn off the particular position icon and monster health text, effectively killing that monster
                                monsterHealthBars[1].SetActive(false);
                                monsterPositions[1].enabled = false;

                                // give all the gold for each enemy
                                GameInformation.Gold += GameMathLibrary.GetMonsterGoldDropped(currentMonsters[1].MonsterLevel);

                                if (currentMonsters[1].CurrentHealth <= 0)
                                {
                                    soundManager.PlayMonsterDeathSE();
                                }

                                //if the monster is a boss, show the victory screen
                                if (dungeonReference.currentRoom.isBossRoom == true)
                                {
                                    victoryGroup.SetActive(true);
                                }
                            }
                        }
                        
                    }
                    else if (currentMonsters.Count > 2 && (randomEnemy <= 3 * (1f / currentMonsters.Count)) && currentMonsters[2].CurrentHealth > 0)
                    {
                        float randomEnemyDodge = UnityEngine.Random.Range(0f, 1f);
                        if (randomEnemyDodge <= currentMonsters[2].DodgeChance)
                        {
                            StartCoroutine(MissEnemyTextFloat(2));
                        }
                        else
                        {
                            currentMonsters[2].CurrentHealth -= (int)damageDealt;
                            hit = true;

                            StartCoroutine(CrossFadeEnemySpriteOnHit(2, (int)damageDealt));
                            StartCoroutine(DamageTextFloat(2, (int)damageDealt));

                            //if the current enemy dies ex post facto, turn off their associated icon and grant the gold
                            if (currentMonsters[2].CurrentHealth <= 0)
                            {
                                //turn off the particular position icon and monster health text, effectively killing that monster
                                monsterHealthBars[2].SetActive(false);
                                monsterPositions[2].enabled = false;

                                // give all the gold for each enemy
                                GameInformation.Gold += GameMathLibrary.GetMonsterGoldDropped(currentMonsters[2].MonsterLevel);

                                if (currentMonsters[2].CurrentHealth <= 0)
                                {
                                    soundManager.PlayMonsterDeathSE();
                                }

                                //if the monster is a boss, show the victory screen
                                if (dungeonReference.currentRoom.isBossRoom == true)
                                {
                                    victoryGroup.SetActive(true);
                                }
                            }

                        }
                        
                    }
                    else if (currentMonsters.Count > 3 && currentMonsters[3].CurrentHealth > 0)
                    {
                        // The fourth slot has no band test, so any roll that fell through the
                        // earlier slots lands here while four monsters exist and the fourth is
                        // alive.
                        float randomEnemyDodge = UnityEngine.Random.Range(0f, 1f);
                        if (randomEnemyDodge <= currentMonsters[3].DodgeChance)
                        {
                            StartCoroutine(MissEnemyTextFloat(3));
                        }
                        else
                        {
                            currentMonsters[3].CurrentHealth -= (int)damageDealt;
                            hit = true;

                            StartCoroutine(CrossFadeEnemySpriteOnHit(3, (int)damageDealt));
                            StartCoroutine(DamageTextFloat(3, (int)damageDealt));

                            //if the current enemy dies ex post facto, turn off their associated icon and grant the gold
                            if (currentMonsters[3].CurrentHealth <= 0)
                            {
                                //turn off the particular position icon and monster health text, effectively killing that monster
                                monsterHealthBars[3].SetActive(false);
                                monsterPositions[3].enabled = false;

                                // give all the gold for each enemy
                                GameInformation.Gold += GameMathLibrary.GetMonsterGoldDropped(currentMonsters[3].MonsterLevel);

                                if (currentMonsters[3].CurrentHealth <= 0)
                                {
                                    soundManager.PlayMonsterDeathSE();
                                }

                                //if the monster is a boss, show the victory screen
                                if (dungeonReference.currentRoom.isBossRoom == true)
                                {
                                    victoryGroup.SetActive(true);
                                }
                            }
                        }
                        
                    }
                }
                // Reached only after a landed hit ends the loop above.
                characterTimeBetweenAttacks[i] = 0;
            }
            else
            {
                // Counts frame time until the next attack is due.
                characterTimeBetweenAttacks[i] += Time.deltaTime;
            }

        }



    }

    /// <summary>
    /// Each living monster attacks when its timer reaches 1 / AttackSpeed, rolling one damage value
    /// per attack. That damage goes either entirely to character1 through c12, or to one randomly
    /// chosen living character, reduced by armor unless dodged. Timers of dead monsters keep
    /// growing, since only an attack resets them.
    /// </summary>
    void ProcessMonsterAutoAttacks()
    {
        //iterate through all monsters, each attacks a random living character once its timer reaches 1 / attack speed
        for (int i = 0; i < currentMonsters.Count; i++)
        {
            //check if the timer is equivalent to the attack speed modifier, and if a battle is currently going on.
            if (monsterTimeBetweenAttacks[i] >= 1 / currentMonsters[i].AttackSpeed && currentMonsters[i].CurrentHealth > 0 && AllMonstersAreDead() == false)
            {
                bool hit = false;
                // Rolled once per attack, unlike the character side, which re-rolls on each retry.
                float damageDealt = currentMonsters[i].AutoHit();

                if (c13ability == true)
                {
                    // c13 halves incoming damage, truncated, before c12 or armor are applied.
                    damageDealt = (int)(damageDealt * 0.5f);
                }

                if(c12ability == true)
                {
                    // With c12 armed, character1 takes half the damage, clamped to 0..Health, and
                    // no one else is hit. Setting hit true skips the target loop. For example, 30
                    // damage costs character1 15.
                    hit = true;
                    
                    //character 1 takes half of the damage in place of the party

                    character1.CurrentHealth -= (int)(damageDealt * 0.5f);
                    character1.CurrentHealth = Mathf.Clamp(character1.CurrentHealth, 0, character1.Health);
                    StartCoroutine(CharacterDamageTextFloat(1, (int)(damageDealt * 0.5f)));

                }
                // The alive list is rebuilt on each pass. The j-th living character is picked when
                // the roll is at most (j + 1) / n. The last band reaches 1, which covers every
                // roll of Random.Range(0f, 1f), so one pass picks a target unless nobody is alive.
                while (hit == false)
                {
                    // apply random damage to party member
                    float randomPlayer = UnityEngine.Random.Range(0f, 1f);

                    // list of alive characters
                    List<Character> aliveCharacters = new List<Character>();
                    int aliveCount = 0;

                    for (int j = 0; j < characters.Count; j++)
                    {
                        if (characters[j].CurrentHealth > 0)
                        {
                            aliveCount++;

                            //stash references of alive characters
                            aliveCharacters.Add(characters[j]);
                        }
                    }

                    // Once no hero is alive there is no one to hit, and the attack ends.
                    if (aliveCount == 0)
                    {
                        break;
                    }

                    for (int j = 0; j < aliveCharacters.Count; j++)
                    {
                        if (randomPlayer <= ((j + 1) * (1f / aliveCharacters.Count)))
                        {
                            // While c22 is armed, the character whose GameObject is named Tom
                            // evades every attack.
                            if (aliveCharacters[j].name == "Tom" && c22ability == true)
                            {
                                StartCoroutine(MissTextFloat(aliveCharacters[j].characterID));
                            }
                            
                            else
                            {
                                float characterDodge = UnityEngine.Random.Range(0f, 1f);
                                if (characterDodge <= aliveCharacters[j].DodgeChance)
                                {
                                    StartCoroutine(MissTextFloat(aliveCharacters[j].characterID));
                                }
                                else
                                {
                                    // Armor removes Armor / 2.5, truncated, with 0 as the floor.
                                    // For example, Armor 25 against 30 damage leaves 20.
                                    damageDealt -= (int)(aliveCharacters[j].Armor / 2.5f);
                                    if (damageDealt < 0)
                                        damageDealt = 0;
                                    aliveCharacters[j].CurrentHealth -= (int)damageDealt;
                                    aliveCharacters[j].CurrentHealth = Mathf.Clamp(aliveCharacters[j].CurrentHealth, 0, aliveCharacters[j].Health);
                                    // characterID selects the popup position 1 to 4. Any other
                                    // value leaves the text without a position parent.
                                    StartCoroutine(CharacterDamageTextFloat(aliveCharacters[j].characterID, (int)damageDealt));
                                }
                            }
                            // A miss also uses up the attack.
                            hit = true;

                            break;
                        }

                    }


                }

                // Reset only on an attack; otherwise the timer keeps accumulating below.
                monsterTimeBetweenAttacks[i] = 0;
            }
            else
            {
                monsterTimeBetweenAttacks[i] += Time.deltaTime;
            }

        }

    }

    /// <summary>
    /// True when no monster has health above 0, including when the list is empty.
    /// </summary>
    bool AllMonstersAreDead()
    {
        bool anyoneIsAlive = false;
        for (int i = 0; i < currentMonsters.Count; i++)
        {
            if (currentMonsters[i].CurrentHealth > 0)
            {
                anyoneIsAlive = true;
            }
        }

        if (anyoneIsAlive == false)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void UpdateCurrentlySelectedCharacter(int character)
    {
        // character is counted from 1, so 3 selects characters[2]. Ability icons are refreshed for
        // the new selection.
        currentlySelectedCharacter = characters[character - 1];
        abilitiesIcon.RefreshAbilityIcons();
        abilitiesIcon.CheckLevel();

        //reset the colouring of the characters
        foreach (Transform child in characterGroup.transform)
        {
            // The buttons are recoloured at once. UpdateAllCharacterUI rewrites these colours on
            // the next unpaused frame anyway.
            if (child.name.Equals("Character Button " + character))
            {
                child.GetComponent<Image>().color = new Color32(122, 211, 240, 255);
            }
            else
            {
                child.GetComponent<Image>().color = new Color(255, 255, 255, 255);
            }
        }
        abilityManagerReference.UpdateTooltipClear();
    }

    /// <summary>
    /// Clears the static pause flag and destroys the dungeon object before loading the gameover
    /// scene. A later battle will then look the dungeon up by tag again.
    /// </summary>
    public void GameOver()
    {
        pause = false;
        Destroy(dungeonReference.gameObject);

        SceneManager.LoadScene("gameover");
    }

    /// <summary>
    /// A non-additive SceneManager.LoadScene takes effect at the next frame, so the health copies
    /// below still run in this call. They copy health from the factory-ordered list onto the
    /// tag-found party references, slot by slot.
    /// </summary>
    public void QuitToTown()
    {
        pause = false;
        Destroy(dungeonReference.gameObject);

        SceneManager.LoadScene("town");

        //save all changes to the game so far.
        character1.CurrentHealth = characters[0].CurrentHealth;
        character2.CurrentHealth = characters[1].CurrentHealth;
        character3.CurrentHealth = characters[2].CurrentHealth;
        character4.CurrentHealth = characters[3].CurrentHealth;
    }



    /// <summary>
    /// Flashes the slot red, then back to white, 0.03 s apart. Both fades ignore time scale.
    /// </summary>
    IEnumerator CrossFadeEnemySpriteOnHit(int enemyPositionNumber, int damageDealt)
    {
        monsterPositions[enemyPositionNumber].GetComponent<Image>().CrossFadeColor(Color.red, 0.03f, true, true);
        yield return new WaitForSeconds(0.03f);
        monsterPositions[enemyPositionNumber].GetComponent<Image>().CrossFadeColor(Color.white, 0.03f, true, true);

    }

    /// <summary>
    /// Creates a floating number on a monster slot at a random offset. The integer Random.Range
    /// gives x from -32 to 31 and y from -8 to 7. It then rises 2 units per frame for 50 frames, 98
    /// units in all, and is destroyed. Movement is counted in frames, so its speed follows the
    /// frame rate.
    /// </summary>
    IEnumerator DamageTextFloat(int enemyPositionNumber, int damageDealt)
    {
        GameObject damageText = Instantiate(damageTextPrefab, new Vector3(0, 0, 0), Quaternion.identity);

        damageText.GetComponent<Text>().text = damageDealt.ToString();
        damageText.transform.SetParent(monsterPositions[enemyPositionNumber].transform);

        float xPosition = UnityEngine.Random.Range(-32, 32);
        float yPosition = UnityEngine.Random.Range(-8, 8);
        damageText.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPosition, yPosition);

        for (int i = 0; i < 100; i += 2)
        {
            damageText.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPosition, yPosition + i);
            yield return null;
        }
        Destroy(damageText);
    }
    /// <summary>
    /// Same float-and-destroy as DamageTextFloat, keeping the prefab's own text.
    /// </summary>
    IEnumerator MissEnemyTextFloat(int enemyPositionNumber)
    {
        GameObject missText = Instantiate(missTextPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        missText.transform.SetParent(monsterPositions[enemyPositionNumber].transform);

        float xPosition = UnityEngine.Random.Range(-32, 32);
        float yPosition = UnityEngine.Random.Range(-8, 8);
        missText.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPosition, yPosition);

        for (int i = 0; i < 100; i += 2)
        {
            missText.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPosition, yPosition + i);
            yield return null;
        }
        Destroy(missText);
    }
    /// <summary>
    /// Floating damage number over party slot 1 to 4. Any other slot number leaves the text
    /// unparented, though it still floats and is destroyed.
    /// </summary>
    IEnumerator CharacterDamageTextFloat(int characterNumber, int damageDealt)
    {
        GameObject damageText = Instantiate(damageTextPrefab, new Vector3(0, 0, 0), Quaternion.identity);

        damageText.GetComponent<Text>().text = damageDealt.ToString();
        switch (characterNumber)
        {
            case 1:
                damageText.transform.SetParent(characterPos1);
                break;
            case 2:
                damageText.transform.SetParent(characterPos2);
                break;
            case 3:
                damageText.transform.SetParent(characterPos3);
                break;
            case 4:
                damageText.transform.SetParent(characterPos4);
                break;
        }

        float xPosition = UnityEngine.Random.Range(-32, 32);
        float yPosition = UnityEngine.Random.Range(-8, 8);
        damageText.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPosition, yPosition);

        for (int i = 0; i < 100; i += 2)
        {
            damageText.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPosition, yPosition + i);
            yield return null;
        }
        Destroy(damageText);
    }
    /// <summary>
    /// Same as CharacterDamageTextFloat, using the heal prefab and the healed amount.
    /// </summary>
    IEnumerator CharacterHealTextFloat(int characterNumber, int amountHealed)
    {
        GameObject healText = Instantiate(healTextPrefab, new Vector3(0, 0, 0), Quaternion.identity);

        healText.GetComponent<Text>().text = amountHealed.ToString();
        switch (characterNumber)
        {
            case 1:
                healText.transform.SetParent(characterPos1);
                break;
            case 2:
                healText.transform.SetParent(characterPos2);
                break;
            case 3:
                healText.transform.SetParent(characterPos3);
                break;
            case 4:
                healText.transform.SetParent(characterPos4);
                break;
        }

        float xPosition = UnityEngine.Random.Range(-32, 32);
        float yPosition = UnityEngine.Random.Range(-8, 8);
        healText.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPosition, yPosition);

        for (int i = 0; i < 100; i += 2)
        {
            healText.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPosition, yPosition + i);
            yield return null;
        }
        Destroy(healText);
    }
    /// <summary>
    /// Miss marker over party slot 1 to 4, keeping the prefab's text. It rises and is destroyed as
    /// the other popups do.
    /// </summary>
    IEnumerator MissTextFloat(int characterNumber)
    {
        GameObject missText = Instantiate(missTextPrefab, new Vector3(0, 0, 0), Quaternion.identity);

        switch (characterNumber)
        {
            case 1:
                missText.transform.SetParent(characterPos1);
                break;
            case 2:
                missText.transform.SetParent(characterPos2);
                break;
            case 3:
                missText.transform.SetParent(characterPos3);
                break;
            case 4:
                missText.transform.SetParent(characterPos4);
                break;
        }

        float xPosition = UnityEngine.Random.Range(-32, 32);
        float yPosition = UnityEngine.Random.Range(-8, 8);
        missText.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPosition, yPosition);

        for (int i = 0; i < 100; i += 2)
        {
            missText.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPosition, yPosition + i);
            yield return null;
        }
        Destroy(missText);
    }

    /// <summary>
    /// Takes the first four objects tagged as active party members, in the order the lookup returns
    /// them. Fewer than four throws on indexing, and any extra ones are ignored.
    /// </summary>
    public void EstablishParty()
    {
        partyList = GameObject.FindGameObjectsWithTag("Active Party Member");
        GOcharacter1 = partyList[0];
        GOcharacter2 = partyList[1];
        GOcharacter3 = partyList[2];
        GOcharacter4 = partyList[3];
    }


    public void LevelUpCharacter1()
    {
        // Spends the gold, levels up and rechecks ability icons, but only outside boss rooms. In a
        // boss room the notification below shows whether or not gold sufficed.
        if (GameInformation.Gold >= character1.GoldToNextLevel && dungeonReference.currentRoom.isBossRoom == false)
        {
            GameInformation.Gold -= character1.GoldToNextLevel;
            character1.LevelUp();
            soundManager.PlayLevelUpSE();
            abilitiesIcon.CheckLevel();
        }
        if (dungeonReference.currentRoom.isBossRoom == true)
        {
            notification.ReStartTick("The Boss has sealed your level.");
        }
    }
    public void LevelUpCharacter2()
    {
        // Same rules as LevelUpCharacter1, for character2.
        if (GameInformation.Gold >= character2.GoldToNextLevel && dungeonReference.currentRoom.isBossRoom == false)
        {
            GameInformation.Gold -= character2.GoldToNextLevel;
            character2.LevelUp();
            soundManager.PlayLevelUpSE();
            abilitiesIcon.CheckLevel();
        }
        if (dungeonReference.currentRoom.isBossRoom == true)
        {
            notification.ReStartTick("The Boss has sealed your level.");
        }
    }

    public void LevelUpCharacter3()
    {
        // Same rules as LevelUpCharacter1, for character3.
        if (GameInformation.Gold >= character3.GoldToNextLevel && dungeonReference.currentRoom.isBossRoom == false)
        {
            GameInformation.Gold -= character3.GoldToNextLevel;
            character3.LevelUp();
            soundManager.PlayLevelUpSE();
            abilitiesIcon.CheckLevel();
        }
        if (dungeonReference.currentRoom.isBossRoom == true)
        {
            notification.ReStartTick("The Boss has sealed your level.");
        }
    }

    public void LevelUpCharacter4()
    {
        // Same rules as LevelUpCharacter1, for character4.
        if (GameInformation.Gold >= character4.GoldToNextLevel && dungeonReference.currentRoom.isBossRoom == false)
        {
            GameInformation.Gold -= character4.GoldToNextLevel;
            character4.LevelUp();
            soundManager.PlayLevelUpSE();
            abilitiesIcon.CheckLevel();
        }
        if (dungeonReference.currentRoom.isBossRoom == true)
        {
            notification.ReStartTick("The Boss has sealed your level.");
        }
    }

    /// <summary>
    /// value selects the party slot, 1 to 4, and shows that character's level-up cost, for example
    /// "250 G". Other values do nothing.
    /// </summary>
    public void LevelUpTooltipEnter(int value)
    {
        if(value == 1)
        {
            character1ToolTip.SetActive(true);
            character1ToolTip.transform.Find("Text").GetComponent<Text>().text = character1.GoldToNextLevel + " G";
        }

        if (value == 2)
        {
            character2ToolTip.SetActive(true);
            character2ToolTip.transform.Find("Text").GetComponent<Text>().text = character2.GoldToNextLevel + " G";
        }

        if (value == 3)
        {
            character3ToolTip.SetActive(true);
            character3ToolTip.transform.Find("Text").GetComponent<Text>().text = character3.GoldToNextLevel + " G";
        }

        if (value == 4)
        {
            character4ToolTip.SetActive(true);
            character4ToolTip.transform.Find("Text").GetComponent<Text>().text = character4.GoldToNextLevel + " G";
        }
    }

    /// <summary>
    /// Hides the tooltip for slot value, 1 to 4. Other values do nothing.
    /// </summary>
    public void LevelUpTooltipExit(int value)
    {
        if (value == 1)
        {
            character1ToolTip.SetActive(false);
        }

        if (value == 2)
        {
            character2ToolTip.SetActive(false);
        }

        if (value == 3)
        {
            character3ToolTip.SetActive(false);
        }

        if (value == 4)
        {
            character4ToolTip.SetActive(false);
        }
    }

    /// <summary>
    /// Deals six times character2's physical damage to every living monster and counts the targets.
    /// It then heals character2 by 15% of current health per target, truncated. For example, with
    /// CurrentHealth 100 and 3 targets, it adds (int)(3 × 15) = 45. It also disarms c23 and resets
    /// its cooldown.
    /// </summary>
    public void DeathBlossom()
    {
        int numberOfTargets = 0;
        int damage = character2.PhysicalDamage * 6;
        for(int i = 0; i < currentMonsters.Count; i ++)
        {
            if(currentMonsters[i].CurrentHealth > 0)
            {
                currentMonsters[i].CurrentHealth -= damage;

                StartCoroutine(CrossFadeEnemySpriteOnHit(i, damage));
                StartCoroutine(DamageTextFloat(i, damage));
                numberOfTargets++;

                if (currentMonsters[i].CurrentHealth <= 0)
                {
                   
                    //turn off the particular position icon and monster health text, effectively killing that monster
                    monsterHealthBars[i].SetActive(false);
                    monsterPositions[i].enabled = false;

                    // give all the gold for each enemy
                    GameInformation.Gold += GameMathLibrary.GetMonsterGoldDropped(currentMonsters[i].MonsterLevel);

                    if (currentMonsters[i].CurrentHealth <= 0)
                    {
                        soundManager.PlayMonsterDeathSE();
                    }

                    //if the monster is a boss, show the victory screen
                    if (dungeonReference.currentRoom.isBossRoom == true)
                    {
                        victoryGroup.SetActive(true);
                    }
                }

            }
        }
        c23ability = false;
        abilityManagerReference.c23CooldownTick = 0;
        abilityManagerReference.UpdateTooltipClear();
        // Uses health after the hits, so it must stay after the loop that sets numberOfTargets.
        character2.CurrentHealth += (int)(numberOfTargets * (character2.CurrentHealth * .15f));
    }

    /// <summary>
    /// Hits every living monster once for character3's magical damage, with the same death handling
    /// as the other damage paths.
    /// </summary>
    public void Firestorm()
    {
        int damage = character3.MagicalDamage;
        for (int i = 0; i < currentMonsters.Count; i++)
        {
            if (currentMonsters[i].CurrentHealth > 0)
            {
                currentMonsters[i].CurrentHealth -= damage;

                StartCoroutine(CrossFadeEnemySpriteOnHit(i, damage));
                StartCoroutine(DamageTextFloat(i, damage));

                if (currentMonsters[i].CurrentHealth <= 0)
                {
                    
                    //turn off the particular position icon and monster health text, effectively killing that monster
                    monsterHealthBars[i].SetActive(false);
                    monsterPositions[i].enabled = false;

                    // give all the gold for each enemy
                    GameInformation.Gold += GameMathLibrary.GetMonsterGoldDropped(currentMonsters[i].MonsterLevel);

                    if (currentMonsters[i].CurrentHealth <= 0)
                    {
                        soundManager.PlayMonsterDeathSE();
                    }

                    //if the monster is a boss, show the victory screen
                    if (dungeonReference.currentRoom.isBossRoom == true)
                    {
                        victoryGroup.SetActive(true);
                    }
                }
            }
        }
        abilityManagerReference.UpdateTooltipClear();
    }

    /// <summary>
    /// Heals each living character by 30% of max, truncated. For example, Health 95 heals 28. It
    /// then resets the c41 cooldown. Dead characters are skipped.
    /// </summary>
    public void Heal()
    {
        //for all the players, heal them for part of their health.
        for(int i = 0; i < characters.Count; i++)
        {
            if (characters[i].CurrentHealth > 0)
            {
                int healing = (int)(characters[i].Health * .30f);
                characters[i].CurrentHealth += healing;

                StartCoroutine(CharacterHealTextFloat(i + 1, healing));
            }
        }
        abilityManagerReference.c41CooldownTick = 0;
        abilityManagerReference.UpdateTooltipClear();
    }

    /// <summary>
    /// Heals each living character by 5% of max, truncated. For example, Health 95 heals 4, and
    /// Health 15 heals 0. It then resets the c42 cooldown.
    /// </summary>
    public void Regeneration()
    {
        //for all the players, heal them for part of their health.
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i].CurrentHealth > 0)
            {
                int healing = (int)(characters[i].Health * .05f);
                characters[i].CurrentHealth += healing;

                StartCoroutine(CharacterHealTextFloat(i + 1, healing));
            }
        }
        abilityManagerReference.c42CooldownTick = 0;
        abilityManagerReference.UpdateTooltipClear();
    }

    /// <summary>
    /// Every character gains 50% of max, truncated, including dead ones. For example, a dead
    /// character with Health 100 returns at 50. A living character is not healed twice, because
    /// after the first heal its health is above 0 and the second test fails.
    /// </summary>
    public void Lifespring()
    {
        //for all the players, heal them for part of their health.
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i].CurrentHealth > 0)
            {
                int healing = (int)(characters[i].Health * .50f);
                characters[i].CurrentHealth += healing;

                StartCoroutine(CharacterHealTextFloat(i + 1, healing));
            }

            // This check runs after the living branch, so it catches only characters still at or
            // below 0.
            if(characters[i].CurrentHealth <= 0)
            {
                int healing = (int)(characters[i].Health * .50f);
                characters[i].CurrentHealth += healing;

                StartCoroutine(CharacterHealTextFloat(i + 1, healing));
            }
        }
        abilityManagerReference.c43CooldownTick = 0;
        abilityManagerReference.UpdateTooltipClear();
    }
}
