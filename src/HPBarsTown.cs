/*
 * Runs the town screen's party health display and its timed resting. Start finds the four party
 * characters through EstablishParty, which retries every 0.2 seconds until tagged members exist,
 * and sets startHeal if anyone is below max HP. While startHeal is set, Update counts tick up to
 * 30 seconds, then adds each rest bonus, caps HP, refreshes the sliders and clears startHeal once
 * everyone is full. MoneyHeal fills all HP for 100 gold or one medal and sets tick to 30 so the
 * next Update ends the cycle. Update also disables the dungeon button while any member is at 0 HP
 * or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPBarsTown : MonoBehaviour {
    /// <summary>
    /// Every use of these UI references checks them for null first, so a scene can leave any of
    /// them unassigned.
    /// </summary>
    public Text restTimeTillNextHeal;
    public Slider healthBar1;
    public Slider healthBar2;
    public Slider healthBar3;
    public Slider healthBar4;
    public Button healGold;
    public Button healMedal;
    public Button dungeonButton;

    private Character character1;
    private Character character2;
    private Character character3;
    private Character character4;

    private bool partyEstablished;
    private Sound soundManager;
    /// <summary>
    /// Seconds since the last rest heal; reaching 30 runs a heal step.
    /// </summary>
    public float tick = 0;
    /// <summary>
    /// True while any member is below max HP; it gates the tick, the countdown text and the heal
    /// buttons.
    /// </summary>
    private bool startHeal = false;


    // Use this for initialization
    void Start () {
        // If no tagged party exists yet, EstablishParty schedules a retry and the "Debugging!!!!"
        // text below shows until it succeeds.
        EstablishParty();
        if (partyEstablished)
        {
            if (character1.CurrentHealth < character1.Health || character1.CurrentHealth != character1.Health)
            {
                startHeal = true;
            }
            if (character2.CurrentHealth < character2.Health || character2.CurrentHealth != character2.Health)
            {
                startHeal = true;
            }
            if (character3.CurrentHealth < character3.Health || character3.CurrentHealth != character3.Health)
            {
                startHeal = true;
            }
            if (character4.CurrentHealth < character4.Health || character4.CurrentHealth != character4.Health)
            {
                startHeal = true;
            }
            if (!startHeal)
            {
                if(restTimeTillNextHeal != null)
                {
                    restTimeTillNextHeal.text = ("Ready to Adventure!");
                }
            }
        }
        else
        {
            if(restTimeTillNextHeal != null)
            {
                restTimeTillNextHeal.text = ("Debugging!!!!");
            }
        }
        // Requires an object tagged SoundSystem that carries a Sound component.
        soundManager = GameObject.FindGameObjectWithTag("SoundSystem").GetComponent<Sound>();
        soundManager.PlayTownScreenMusic();



    }

    void Update()
    {

        if (startHeal)
        {
            tick = tick + Time.deltaTime;
            if (restTimeTillNextHeal != null)
            {
                // Shows 30 minus the elapsed seconds, rounded: at tick 12.4 it reads 18.
                restTimeTillNextHeal.text = ("Time till next Rest Bonus Heal: " + Mathf.RoundToInt(30 - tick).ToString());
            }
        }
        if (partyEstablished)
        {
            // Checked every frame, so a member at zero HP or below locks the dungeon button until
            // healed.
            if (character1.CurrentHealth <= 0 || character2.CurrentHealth <= 0 || character3.CurrentHealth <= 0 || character4.CurrentHealth <= 0)
            {
                
                if (dungeonButton != null)
                {
                    dungeonButton.interactable = false;
                }
            }
            else
            {
                if(dungeonButton != null)
                {
                    dungeonButton.interactable = true;
                }
                
            }
            // Runs once tick reaches 30, either by counting up or because MoneyHeal set it.
            if (tick >= 30)
            {
                // Reset first so the next bonus waits a full 30 seconds.
                tick = 0;

                character1.CurrentHealth = character1.CurrentHealth + GameMathLibrary.GetRestBonus(character1.CharacterLevel);
                character2.CurrentHealth = character2.CurrentHealth + GameMathLibrary.GetRestBonus(character2.CharacterLevel);
                character3.CurrentHealth = character3.CurrentHealth + GameMathLibrary.GetRestBonus(character3.CharacterLevel);
                character4.CurrentHealth = character4.CurrentHealth + GameMathLibrary.GetRestBonus(character4.CharacterLevel);
                // Caps each member at max HP; with current 95, max 100 and a bonus of 10, the 105
                // is stored as 100.
                if (character1.CurrentHealth > character1.Health)
                {
                    character1.CurrentHealth = character1.Health;
                }
                if (character2.CurrentHealth > character2.Health)
                {
                    character2.CurrentHealth = character2.Health;
                }
                if (character3.CurrentHealth > character3.Health)
                {
                    character3.CurrentHealth = character3.Health;
                }
                if (character4.CurrentHealth > character4.Health)
                {
                    character4.CurrentHealth = character4.Health;
                }
                Debug.Log("healed");
                UpdateHPBars();
                // Healing stops and the ready text returns only when all four are exactly at max
                // HP.
                if (character1.CurrentHealth == character1.Health && character2.CurrentHealth == character2.Health && character3.CurrentHealth == character3.Health && character4.CurrentHealth == character4.Health)
                {
                    startHeal = false;
                    if (restTimeTillNextHeal != null)
                    {
                        restTimeTillNextHeal.text = ("Ready to Adventure!");
                    }
                }
            }
            if (startHeal)
            {
                // These thresholds match the costs checked in MoneyHeal: 100 gold or 1 medal.
                if (GameInformation.Gold < 100)
                {
                    if(healGold != null){
                        healGold.interactable = false;
                    }

                }
                else
                {
                    if(healGold != null)
                    {
                        healGold.interactable = true;
                    }
                    
                }
                if (GameInformation.Medals < 1)
                {
                    if(healMedal != null)
                    {
                        healMedal.interactable = false;
                    }
                    
                }
                else
                {
                    if(healMedal != null)
                    {
                        healMedal.interactable = true;
                    }
                }
            }
            else
            {
                // With nothing to heal, both heal buttons are off regardless of funds.
                if(healGold != null){ healGold.interactable = false; }
                if(healMedal != null){ healMedal.interactable = false; }
            }
        }
    }
    /// <summary>
    /// Takes the first four objects tagged "Active Party Member". On success it refreshes the bars
    /// and sets startHeal through UpdateText.
    /// </summary>
    private void EstablishParty()
    {
        if (partyEstablished)
        {
            return;
        }
        GameObject[] partyList = GameObject.FindGameObjectsWithTag("Active Party Member");
        if (partyList.Length > 0)
        {
            character1 = partyList[0].GetComponent<Character>();
            character2 = partyList[1].GetComponent<Character>();
            character3 = partyList[2].GetComponent<Character>();
            character4 = partyList[3].GetComponent<Character>();

            partyEstablished = true;
            UpdateHPBars();
            UpdateText();
        }
        else
        {
            if (partyEstablished == false)
            {
                // Invoke calls by method name after 0.2 seconds, and keeps retrying until the
                // party is found.
                Invoke("EstablishParty", 0.2f);
            }
        }
    }
    /// <summary>
    /// money must be "gold" or "medal"; any other string does nothing.
    /// </summary>
    public void MoneyHeal(string money)
    {
        if (money == "gold")
        {
            if (GameInformation.Gold >= 100)
            {
                character1.CurrentHealth = character1.Health;
                character2.CurrentHealth = character2.Health;
                character3.CurrentHealth = character3.Health;
                character4.CurrentHealth = character4.Health;
                UpdateHPBars();
                soundManager.PlayMoneySpendSE();
                GameInformation.Gold = GameInformation.Gold - 100;
                // Setting tick to 30 makes the next Update run the heal step at once. That step
                // finds everyone full, clears startHeal and shows the ready text.
                tick = 30;
            }
            else
            {
                // Without enough funds, nothing is spent and the hurt sound plays as feedback.
                soundManager.PlayMonsterHurtSE();
                return;
            }
        }
        else if (money == "medal")
        {
            if (GameInformation.Medals >= 1)
            {
                character1.CurrentHealth = character1.Health;
                character2.CurrentHealth = character2.Health;
                character3.CurrentHealth = character3.Health;
                character4.CurrentHealth = character4.Health;
                UpdateHPBars();
                soundManager.PlayMoneySpendSE();
                GameInformation.Medals = GameInformation.Medals - 1;
                tick = 30;
            }
            else
            {
                soundManager.PlayMonsterHurtSE();
                return;
            }
        }
    }
    public void UpdateHPBars()
    {
        if(healthBar1 != null)
        {
            // The float cast avoids integer division: 45 of 60 HP gives 0.75 rather than 0.
            healthBar1.value = (float)character1.CurrentHealth / character1.Health;
        }
        if(healthBar2 != null)
        {
            healthBar2.value = (float)character2.CurrentHealth / character2.Health;
        }
        if(healthBar3 != null)
        {
            healthBar3.value = (float)character3.CurrentHealth / character3.Health;
        }
        if(healthBar4 != null)
        {
            healthBar4.value = (float)character4.CurrentHealth / character4.Health;
        }

    }
    /// <summary>
    /// Can only set startHeal to true; clearing it happens in Update once all are full.
    /// </summary>
    public void UpdateText()
    {
        if (character1.CurrentHealth < character1.Health)
        {
            startHeal = true;
        }
        if (character2.CurrentHealth < character2.Health)
        {
            startHeal = true;
        }
        if (character3.CurrentHealth < character3.Health)
        {
            startHeal = true;
        }
        if (character4.CurrentHealth < character4.Health)
        {
            startHeal = true;
        }
        if (!startHeal)
        {
            if(restTimeTillNextHeal != null)
            {
                restTimeTillNextHeal.text = ("Ready to Adventure!");
            }
        }
    }
}
