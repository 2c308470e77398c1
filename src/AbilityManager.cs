/*
 * Drives the ability bar for a four-character party, where each character has three abilities.
 * Each ability has a cooldown length (cXYCooldown) and an elapsed counter (cXYCooldownTick), and
 * it is ready once the counter reaches the length. UI buttons call Ability1/2/3, and hotkeys go
 * through HotkeyInputProcess. Both act on the character that CombatSystem reports as selected,
 * either by raising a cXYability flag on it or by calling one of its methods. Each frame, Update
 * times the six timed flags, redraws the shared buttons, then advances all twelve counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AbilityManager : MonoBehaviour
{
    /// <summary>
    /// Looked up in Start by tag. Every Ability method plays a clip through it without a null
    /// check, so it must be found before any button is pressed.
    /// </summary>
    private Sound soundManager;

    /// <summary>
    /// Source of the selected character and each character's health, and the holder of the
    /// cXYability flags that this class raises and clears.
    /// </summary>
    public CombatSystem combatSystemReference;

    /// <summary>
    /// Three shared slots whose meaning follows the selected character. Each frame UpdateUI rebinds
    /// their interactable state, slider fill and label to that character's counters.
    /// </summary>
    public Button ability1Button;
    public Button ability2Button;
    public Button ability3Button;

    public Slider ability1Slider;
    public Slider ability2Slider;
    public Slider ability3Slider;

    public Text ability1Text;
    public Text ability2Text;
    public Text ability3Text;

    /// <summary>
    /// Static, so every AbilityManager shares it. It scales only cooldown recovery in
    /// UpdateCooldowns, not the effect timers in Update. Example: a value of 2 makes a 30 s
    /// cooldown recover in 15 s.
    /// </summary>
    public static float timeModifier = 1F;

    /// <summary>
    /// Cooldown lengths in seconds, named c{character}{slot}. The first digit is the party member 1
    /// to 4 (Bol, Tom, Valla, Daisy, as matched by name below) and the second is the ability slot 1
    /// to 3. Each is also the divisor for the slider fill in UpdateUI.
    /// </summary>
    public float c11Cooldown = 10F;
    public float c12Cooldown = 30F;
    public float c13Cooldown = 45F;

    public float c21Cooldown = 10F;
    public float c22Cooldown = 30F;
    public float c23Cooldown = 50F;

    public float c31Cooldown = 6F;
    public float c32Cooldown = 45F;
    public float c33Cooldown = 60F;

    public float c41Cooldown = 8F;
    public float c42Cooldown = 30F;
    public float c43Cooldown = 75F;

    /// <summary>
    /// Seconds elapsed since each ability's cooldown was last restarted, clamped to its cooldown.
    /// They start equal to the cooldowns, so every ability is ready at load. A tick &gt;= its
    /// cooldown means ready, and setting it to 0 restarts the cooldown.
    /// </summary>
    public float c11CooldownTick = 10F;
    public float c12CooldownTick = 30F;
    public float c13CooldownTick = 45F;

    public float c21CooldownTick = 10F;
    public float c22CooldownTick = 30F;
    public float c23CooldownTick = 50F;

    public float c31CooldownTick = 6F;
    public float c32CooldownTick = 45F;
    public float c33CooldownTick = 60F;

    public float c41CooldownTick = 8F;
    public float c42CooldownTick = 30F;
    public float c43CooldownTick = 75F;

    /// <summary>
    /// Effect timers for the six timed abilities. Tick accumulates unscaled deltaTime while the
    /// CombatSystem flag is up, Started records that the first-frame work (cooldown restart,
    /// coroutine) is done, and Duration is the effect length in seconds.
    /// </summary>
    private float tauntTick = 0F;
    private bool tauntStarted = false;
    private float tauntDuration = 6F;
    private float aegisTick = 0F;
    private bool aegisStarted = false;
    private float aegisDuration = 10F;

    private float flurryTick = 0F;
    private bool flurryStarted = false;
    private float flurryDuration = 6F;
    private float enchantedWeaponsTick = 0F;
    private bool enchantedWeaponsStarted = false;
    private float enchantedWeaponsDuration = 6F;

    /// <summary>
    /// Firestorm's 10 s timer only governs how long the c33ability flag stays up. The repeated
    /// damage calls come from FirestormCheck's own count.
    /// </summary>
    private float firestormTick = 0F;
    private bool firestormStarted = false;
    private float firestormDuration = 10F;

    /// <summary>
    /// Rejuvenation's flag drops after 5 s, while RegenerationCheck keeps its own count of ten
    /// one-second calls.
    /// </summary>
    private float rejuvenationTick = 0F;
    private bool rejuvenationStarted = false;
    private float rejuvenationDuration = 5F;

    /// <summary>
    /// Panel shown by UpdateTooltipPressed and hidden by UpdateTooltipClear. tooltipText is the
    /// label inside it that receives the ability description.
    /// </summary>
    public GameObject tooltipReference;
    public Text tooltipText;


    public AbilityManager()
    {
    }

    void Start()
    {
        // Must find an object tagged SoundSystem that carries a Sound component; otherwise the
        // call chain fails here and later ability presses have no sound manager.
        soundManager = GameObject.FindGameObjectWithTag("SoundSystem").GetComponent<Sound>();
    }

    // Update is called once per frame
    void Update()
    {
        // Bol's Taunt, raised by Ability2 or the W hotkey. On the first frame the flag is seen,
        // the cooldown restarts. The flag is cleared after tauntDuration seconds or as soon as
        // Bol's health reaches 0, and tauntStarted is reset so the next cast is detected.
        if (combatSystemReference.c12ability == true)
        {
            tauntTick += Time.deltaTime;

            if (tauntStarted == false)
            {
                tauntStarted = true;
                // Restarting the cooldown here makes it begin on the first Update after the cast,
                // whichever path raised the flag.
                c12CooldownTick = 0F;
            }

            // Example: at 60 fps, tauntTick passes 6 after about 360 frames. The health check ends
            // the effect early if the caster dies.
            if (tauntTick >= tauntDuration || combatSystemReference.character1.CurrentHealth <= 0)
            {
                tauntTick = 0F;
                combatSystemReference.c12ability = false;
                tauntStarted = false;
            }
        }

        // Bol's Aegis follows the same pattern as Taunt, with a 10 s duration.
        if (combatSystemReference.c13ability == true)
        {
            aegisTick += Time.deltaTime;
            if (aegisStarted == false)
            {
                aegisStarted = true;
                c13CooldownTick = 0F;
            }

            if (aegisTick >= aegisDuration || combatSystemReference.character1.CurrentHealth <= 0)
            {
                aegisTick = 0F;
                combatSystemReference.c13ability = false;
                aegisStarted = false;
            }
        }

        // Tom's Flurry follows the same pattern, ending after 6 s or when character2 dies.
        if (combatSystemReference.c22ability == true)
        {
            flurryTick += Time.deltaTime;
            if (flurryStarted == false)
            {
                flurryStarted = true;
                c22CooldownTick = 0F;
            }

            if (flurryTick >= flurryDuration || combatSystemReference.character2.CurrentHealth <= 0)
            {
                flurryTick = 0F;
                combatSystemReference.c22ability = false;
                flurryStarted = false;
            }
        }

        // Valla's Enchanted Weapons ends after 6 s or when character3 dies.
        if (combatSystemReference.c32ability == true)
        {
            enchantedWeaponsTick += Time.deltaTime;
            if (enchantedWeaponsStarted == false)
            {
                enchantedWeaponsStarted = true;
                c32CooldownTick = 0F;
            }

            if (enchantedWeaponsTick >= enchantedWeaponsDuration || combatSystemReference.character3.CurrentHealth <= 0)
            {
                enchantedWeaponsTick = 0F;
                combatSystemReference.c32ability = false;
                enchantedWeaponsStarted = false;
            }
        }

        // Valla's Firestorm also starts FirestormCheck. The started flag keeps the coroutine from
        // being launched again on later frames while c33ability stays true.
        if (combatSystemReference.c33ability == true)
        {
            firestormTick += Time.deltaTime;
            if (firestormStarted == false)
            {
                StartCoroutine(FirestormCheck());
                firestormStarted = true;
                c33CooldownTick = 0F;
            }

            if (firestormTick >= firestormDuration || combatSystemReference.character3.CurrentHealth <= 0)
            {
                firestormTick = 0F;
                combatSystemReference.c33ability = false;
                firestormStarted = false;
            }
        }

        // Daisy's Rejuvenation starts RegenerationCheck once per cast, guarded the same way.
        if (combatSystemReference.c42ability == true)
        {
            rejuvenationTick += Time.deltaTime;
            if (rejuvenationStarted == false)
            {
                StartCoroutine(RegenerationCheck());
                rejuvenationStarted = true;
                c42CooldownTick = 0F;
            }

            if (rejuvenationTick >= rejuvenationDuration || combatSystemReference.character4.CurrentHealth <= 0)
            {
                rejuvenationTick = 0F;
                combatSystemReference.c42ability = false;
                rejuvenationStarted = false;
            }
        }

        // The UI is drawn from the counters before they advance. On a cast frame, the button
        // therefore already shows the just-reset cooldown.
        UpdateUI();
        UpdateCooldowns();
    }

    /// <summary>
    /// Button handler for slot 1. It plays the selected character's sound and raises that
    /// character's flag, except Daisy, whose Heal runs immediately. It checks no cooldown itself;
    /// UpdateUI keeps the button non-interactable until the tick reaches its cooldown.
    /// </summary>
    public void Ability1 ()
    {
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Bol"))
        {
            soundManager.PlayMetal1SE();
            combatSystemReference.c11ability = true;

        }
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Tom"))
        {
            soundManager.PlayMetal1SE();
            combatSystemReference.c21ability = true;

        }
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Valla"))
        {
            soundManager.PlayFireballSE();
            combatSystemReference.c31ability = true;

        }
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Daisy"))
        {
            soundManager.PlayCureSE();
            combatSystemReference.Heal();
        }
    }
    /// <summary>
    /// Slot 2: every character raises a timed flag that Update then times and clears.
    /// </summary>
    public void Ability2()
    {
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Bol"))
        {
            soundManager.PlayMetal2SE();
            combatSystemReference.c12ability = true;

        }
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Tom"))
        {
            soundManager.PlayFlurrySE();
            combatSystemReference.c22ability = true;
        }
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Valla"))
        {
            soundManager.PlayMBuffSE();
            combatSystemReference.c32ability = true;

        }
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Daisy"))
        {
            soundManager.PlayRejuvSE();
            combatSystemReference.c42ability = true;
        }
    }

    /// <summary>
    /// Slot 3: Bol and Valla raise timed flags, while Tom's DeathBlossom and Daisy's Lifespring are
    /// called directly on CombatSystem.
    /// </summary>
    public void Ability3()
    {
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Bol"))
        {
            soundManager.PlayPBuffSE();
            combatSystemReference.c13ability = true;

        }
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Tom"))
        {
            soundManager.PlayMetal2SE();
            combatSystemReference.DeathBlossom();

        }
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Valla"))
        {
            soundManager.PlayFireballSE();
            combatSystemReference.c33ability = true;

        }
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Daisy"))
        {
            soundManager.PlayRaiseSE();
            combatSystemReference.Lifespring();
        }
    }

    /// <summary>
    /// Rebinds the three shared widgets to the selected character's counters. A slot is
    /// interactable and labelled Ready once its tick reaches its cooldown; otherwise the label
    /// shows the remaining seconds to one decimal. Example: cooldown 30 and tick 12.34 give a fill
    /// of about 0.41 and the text 17.7s. A name matching none of the four leaves the widgets
    /// unchanged.
    /// </summary>
    private void UpdateUI()
    {
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Bol"))
        {
            if (c11CooldownTick >= c11Cooldown)
            {
                ability1Button.interactable = true;
            }
            else ability1Button.interactable = false;

            if (c12CooldownTick >= c12Cooldown)
            {
                ability2Button.interactable = true;
            }
            else ability2Button.interactable = false;

            if (c13CooldownTick >= c13Cooldown)
            {
                ability3Button.interactable = true;
            }
            else ability3Button.interactable = false;

            // Fill is elapsed time over total time. The clamp in UpdateCooldowns keeps it within 0
            // to 1.
            ability1Slider.value = c11CooldownTick / c11Cooldown;
            ability2Slider.value = c12CooldownTick / c12Cooldown;
            ability3Slider.value = c13CooldownTick / c13Cooldown;

            if (c11CooldownTick >= c11Cooldown)
            {
                ability1Text.text = "Ready";
            }
            else ability1Text.text = string.Format("{0:0.0}", c11Cooldown - c11CooldownTick) + "s";

            if (c12CooldownTick >= c12Cooldown)
            {
                ability2Text.text = "Ready";
            }
            else ability2Text.text = string.Format("{0:0.0}", c12Cooldown-c12CooldownTick) + "s";

            if (c13CooldownTick >= c13Cooldown)
            {
                ability3Text.text = "Ready";
            }
            else ability3Text.text = string.Format("{0:0.0}", c13Cooldown - c13CooldownTick) + "s";
        }
        // Same layout for Tom's c2x counters.
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Tom"))
        {
            if (c21CooldownTick >= c21Cooldown)
            {
                ability1Button.interactable = true;
            }
            else ability1Button.interactable = false;

            if (c22CooldownTick >= c22Cooldown)
            {
                ability2Button.interactable = true;
            }
            else ability2Button.interactable = false;

            if (c23CooldownTick >= c23Cooldown)
            {
                ability3Button.interactable = true;
            }
            else ability3Button.interactable = false;

            ability1Slider.value = c21CooldownTick / c21Cooldown;
            ability2Slider.value = c22CooldownTick / c22Cooldown;
            ability3Slider.value = c23CooldownTick / c23Cooldown;

            if (c21CooldownTick >= c21Cooldown)
            {
                ability1Text.text = "Ready";
            }
            else ability1Text.text = string.Format("{0:0.0}", c21Cooldown - c21CooldownTick) + "s";

            if (c22CooldownTick >= c22Cooldown)
            {
                ability2Text.text = "Ready";
            }
            else ability2Text.text = string.Format("{0:0.0}", c22Cooldown - c22CooldownTick) + "s";

            if (c23CooldownTick >= c23Cooldown)
            {
                ability3Text.text = "Ready";
            }
            else ability3Text.text = string.Format("{0:0.0}", c23Cooldown - c23CooldownTick) + "s";
        }
        // Same layout for Valla's c3x counters.
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Valla"))
        {
            if (c31CooldownTick >= c31Cooldown)
            {
                ability1Button.interactable = true;
            }
            else ability1Button.interactable = false;

            if (c32CooldownTick >= c32Cooldown)
            {
                ability2Button.interactable = true;
            }
            else ability2Button.interactable = false;

            if (c33CooldownTick >= c33Cooldown)
            {
                ability3Button.interactable = true;
            }
            else ability3Button.interactable = false;

            ability1Slider.value = c31CooldownTick / c31Cooldown;
            ability2Slider.value = c32CooldownTick / c32Cooldown;
            ability3Slider.value = c33CooldownTick / c33Cooldown;

            if (c31CooldownTick >= c31Cooldown)
            {
                ability1Text.text = "Ready";
            }
            else ability1Text.text = string.Format("{0:0.0}", c31Cooldown - c31CooldownTick) + "s";

            if (c32CooldownTick >= c32Cooldown)
            {
                ability2Text.text = "Ready";
            }
            else ability2Text.text = string.Format("{0:0.0}", c32Cooldown - c32CooldownTick) + "s";

            if (c33CooldownTick >= c33Cooldown)
            {
                ability3Text.text = "Ready";
            }
            else ability3Text.text = string.Format("{0:0.0}", c33Cooldown - c33CooldownTick) + "s";
        }
        // Same layout for Daisy's c4x counters.
        if (combatSystemReference.currentlySelectedCharacter.name.Equals("Daisy"))
        {
            if (c41CooldownTick >= c41Cooldown)
            {
                ability1Button.interactable = true;
            }
            else ability1Button.interactable = false;

            if (c42CooldownTick >= c42Cooldown)
            {
                ability2Button.interactable = true;
            }
            else ability2Button.interactable = false;

            if (c43CooldownTick >= c43Cooldown)
            {
                ability3Button.interactable = true;
            }
            else ability3Button.interactable = false;

            ability1Slider.value = c41CooldownTick / c41Cooldown;
            ability2Slider.value = c42CooldownTick / c42Cooldown;
            ability3Slider.value = c43CooldownTick / c43Cooldown;

            if (c41CooldownTick >= c41Cooldown)
            {
                ability1Text.text = "Ready";
            }
            else ability1Text.text = string.Format("{0:0.0}", c41Cooldown - c41CooldownTick) + "s";

            if (c42CooldownTick >= c42Cooldown)
            {
                ability2Text.text = "Ready";
            }
            else ability2Text.text = string.Format("{0:0.0}", c42Cooldown - c42CooldownTick) + "s";

            if (c43CooldownTick >= c43Cooldown)
            {
                ability3Text.text = "Ready";
            }
            else ability3Text.text = string.Format("{0:0.0}", c43Cooldown - c43CooldownTick) + "s";
        }
    }

    /// <summary>
    /// Advances all twelve counters every frame, not just the selected character's, so abilities
    /// keep recovering while another character is shown. Each step is deltaTime scaled by
    /// timeModifier, then clamped so a ready ability reads exactly its cooldown. Example: deltaTime
    /// 0.02 with timeModifier 1.5 adds 0.03 per frame.
    /// </summary>
    private void UpdateCooldowns ()
    {
        c11CooldownTick += (Time.deltaTime * timeModifier);
        c12CooldownTick += (Time.deltaTime * timeModifier);
        c13CooldownTick += (Time.deltaTime * timeModifier);

        if (c11CooldownTick > c11Cooldown)
        {
            c11CooldownTick = c11Cooldown;
        }
        if (c12CooldownTick > c12Cooldown)
        {
            c12CooldownTick = c12Cooldown;
        }
        if (c13CooldownTick > c13Cooldown)
        {
            c13CooldownTick = c13Cooldown;
        }

        c21CooldownTick += (Time.deltaTime * timeModifier);
        c22CooldownTick += (Time.deltaTime * timeModifier);
        c23CooldownTick += (Time.deltaTime * timeModifier);

        if (c21CooldownTick > c21Cooldown)
        {
            c21CooldownTick = c21Cooldown;
        }
        if (c22CooldownTick > c22Cooldown)
        {
            c22CooldownTick = c22Cooldown;
        }
        if (c23CooldownTick > c23Cooldown)
        {
            c23CooldownTick = c23Cooldown;
        }

        c31CooldownTick += (Time.deltaTime * timeModifier);
        c32CooldownTick += (Time.deltaTime * timeModifier);
        c33CooldownTick += (Time.deltaTime * timeModifier);

        if (c31CooldownTick > c31Cooldown)
        {
            c31CooldownTick = c31Cooldown;
        }
        if (c32CooldownTick > c32Cooldown)
        {
            c32CooldownTick = c32Cooldown;
        }
        if (c33CooldownTick > c33Cooldown)
        {
            c33CooldownTick = c33Cooldown;
        }

        c41CooldownTick += (Time.deltaTime * timeModifier);
        c42CooldownTick += (Time.deltaTime * timeModifier);
        c43CooldownTick += (Time.deltaTime * timeModifier);

        if (c41CooldownTick > c41Cooldown)
        {
            c41CooldownTick = c41Cooldown;
        }
        if (c42CooldownTick > c42Cooldown)
        {
            c42CooldownTick = c42Cooldown;
        }
        if (c43CooldownTick > c43Cooldown)
        {
            c43CooldownTick = c43Cooldown;
        }
    }

    /// <summary>
    /// Calls Firestorm ten times, one second apart, with the first call made immediately, so the
    /// last call lands about 9 s after the cast. It keeps its own count and does not watch
    /// c33ability or Valla's health.
    /// </summary>
    IEnumerator FirestormCheck()
    {
        for (int i = 0; i < 10; i++)
        {
            combatSystemReference.Firestorm();
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Same schedule for Regeneration: ten calls one second apart, independent of
    /// rejuvenationDuration.
    /// </summary>
    IEnumerator RegenerationCheck()
    {
        for (int i = 0; i < 10; i++)
        {
            combatSystemReference.Regeneration();
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Shows the panel and picks the description for slot value (1 to 3) of the selected character.
    /// Any other value, or an unmatched name, still shows the panel but keeps the previous text.
    /// </summary>
    public void UpdateTooltipPressed (int value)
    {
        tooltipReference.SetActive(true);

        if (value == 1)
        {
            if (combatSystemReference.currentlySelectedCharacter.name == "Bol")
            {
                tooltipText.text = "Heroic Strike - Deal damage to an enemy and heal 20% of Max Health";
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Tom")
            {
                tooltipText.text = "Assassination - Deal heavy damage to an enemy, bonus damage equal to 25% of target's health";
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Valla")
            {
                tooltipText.text = "Magic Missile - Deal heavy damage to an enemy";
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Daisy")
            {
                tooltipText.text = "Heal - Heal party for 30% of their Max HP";
            }
        }
        if (value == 2)
        {
            if (combatSystemReference.currentlySelectedCharacter.name == "Bol")
            {
                tooltipText.text = "Taunt - Force all enemies to attack Bol and with 50% damage reduction (6 sec)";
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Tom")
            {
                tooltipText.text = "Flurry - Dodge all attacks and deal double damage (6 sec)";
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Valla")
            {
                tooltipText.text = "Enchanted Weapons - Increase party damage by 20% (6 sec)";
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Daisy")
            {
                tooltipText.text = "Rejuvenation - Heal party for 50% of their Max HP over 10 seconds";
            }
        }
        if (value == 3)
        {
            if (combatSystemReference.currentlySelectedCharacter.name == "Bol")
            {
                tooltipText.text = "Aegis - Reduce all incoming damage to party by 50% (10 sec)";
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Tom")
            {
                tooltipText.text = "Death Blossom - Deal massive damage to all enemies and heal based on damage dealt";
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Valla")
            {
                tooltipText.text = "Firestorm - Deal massive damage over 10 seconds to all enemies";
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Daisy")
            {
                tooltipText.text = "Lifespring - Resurrect dead allies and heal all allies for 50% of their Max HP";
            }
        }

    }

    /// <summary>
    /// Hides the panel; its text stays until the next UpdateTooltipPressed.
    /// </summary>
    public void UpdateTooltipClear ()
    {
        tooltipReference.SetActive(false);
    }

    /// <summary>
    /// Keyboard path that mirrors the buttons. Keys 1 to 4 select a character; Q, W and E fire the
    /// selected character's slots; Space levels up the selected character; Z and X change rooms. It
    /// reads GetKeyDown, so presses are seen only when it is called during a frame's update. Unlike
    /// the buttons, hotkeys play no sounds.
    /// </summary>
    public void HotkeyInputProcess ()
    {
        // The health > 0 check keeps a dead character from being selected.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            if (combatSystemReference.character1.CurrentHealth > 0)
            {
                combatSystemReference.UpdateCurrentlySelectedCharacter(1);
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            if (combatSystemReference.character2.CurrentHealth > 0)
            {
                combatSystemReference.UpdateCurrentlySelectedCharacter(2);
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            if (combatSystemReference.character3.CurrentHealth > 0)
            {
                combatSystemReference.UpdateCurrentlySelectedCharacter(3);
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            if (combatSystemReference.character4.CurrentHealth > 0)
            {
                combatSystemReference.UpdateCurrentlySelectedCharacter(4);
            }
        }


        // There is no button gating here, so each slot checks its own counter against its cooldown
        // before acting.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (combatSystemReference.currentlySelectedCharacter.name == "Bol" && c11CooldownTick >= c11Cooldown)
            {
                combatSystemReference.c11ability = true;
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Tom" && c21CooldownTick >= c21Cooldown)
            {
                combatSystemReference.c21ability = true;
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Valla" && c31CooldownTick >= c31Cooldown)
            {
                combatSystemReference.c31ability = true;
            }
            // Daisy's Heal is called directly, as in Ability1.
            if (combatSystemReference.currentlySelectedCharacter.name == "Daisy" && c41CooldownTick >= c41Cooldown)
            {
                combatSystemReference.Heal();
            }
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            if (combatSystemReference.currentlySelectedCharacter.name == "Bol" && c12CooldownTick >= c12Cooldown)
            {
                combatSystemReference.c12ability = true;
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Tom" && c22CooldownTick >= c22Cooldown)
            {
                combatSystemReference.c22ability = true;
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Valla" && c32CooldownTick >= c32Cooldown)
            {
                combatSystemReference.c32ability = true;
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Daisy" && c42CooldownTick >= c42Cooldown)
            {
                combatSystemReference.c42ability = true;
            }
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (combatSystemReference.currentlySelectedCharacter.name == "Bol" && c13CooldownTick >= c13Cooldown)
            {
                combatSystemReference.c13ability = true;
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Tom" && c23CooldownTick >= c23Cooldown)
            {
                combatSystemReference.DeathBlossom();
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Valla" && c33CooldownTick >= c33Cooldown)
            {
                combatSystemReference.c33ability = true;
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Daisy" && c43CooldownTick >= c43Cooldown)
            {
                combatSystemReference.Lifespring();
            }
        }

        // Levels up the selected character; no cost or cooldown is checked in this method.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (combatSystemReference.currentlySelectedCharacter.name == "Bol")
            {
                combatSystemReference.LevelUpCharacter1();
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Tom")
            {
                combatSystemReference.LevelUpCharacter2();
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Valla")
            {
                combatSystemReference.LevelUpCharacter3();
            }
            if (combatSystemReference.currentlySelectedCharacter.name == "Daisy")
            {
                combatSystemReference.LevelUpCharacter4();
            }
        }
        if (Input.GetKeyDown(KeyCode.Z))
        {
            combatSystemReference.MoveToPreviousRoom();
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            combatSystemReference.MoveToNextRoom();
        }
    }

}
