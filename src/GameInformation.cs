/*
 * Holds the player's progress in static fields that last the whole run, and writes it to and reads
 * it from a binary file in the persistent data folder. Save needs the four party Character
 * components, which EstablishParty finds by tag. It copies their level, HP and equipment, plus the
 * static gold, medals, dungeon and notification flags, into a PlayerData. Load reads that file
 * back into the static data fields only, then credits HP for the minutes since the save through
 * OnLoadRegen. ApplyEquipment then pushes the loaded equipment into the found characters, so
 * EstablishParty must run before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Timers;
using UnityEngine.UI;

#region Saving
/// <summary>
/// BinaryFormatter rejects types without this attribute, and every field type held here, including
/// Equipment and the List, must be serializable as well or Serialize throws.
/// </summary>
[Serializable]
class PlayerData
{
    public bool opened = false;
    /// <summary>
    /// The save time is kept as four separate parts, year, day of year, hour and minute, and
    /// OnLoadRegen rebuilds the elapsed minutes from these parts.
    /// </summary>
    public int year;
    public int dayOfYear;
    public int hours = 0;
    public int minutes = 0;
    public bool tutored;

    public int character1Level;
    public int character2Level;
    public int character3Level;
    public int character4Level;

    public int character1CurrentHP;
    public int character2CurrentHP;
    public int character3CurrentHP;
    public int character4CurrentHP;

    public int character1MaxHP;
    public int character2MaxHP;
    public int character3MaxHP;
    public int character4MaxHP;

    public Equipment character1Equip1;
    public Equipment character1Equip2;

    public Equipment character2Equip1;
    public Equipment character2Equip2;

    public Equipment character3Equip1;
    public Equipment character3Equip2;

    public Equipment character4Equip1;
    public Equipment character4Equip2;

    /// <summary>
    /// Ten completion flags, copied one-to-one to and from the static beatDungeon fields.
    /// </summary>
    public bool databeatDungeon1;
    public bool databeatDungeon2;
    public bool databeatDungeon3;
    public bool databeatDungeon4;
    public bool databeatDungeon5;
    public bool databeatDungeon6;
    public bool databeatDungeon7;
    public bool databeatDungeon8;
    public bool databeatDungeon9;
    public bool databeatDungeon10;

    /// <summary>
    /// Copied from the static fields of the same name on Save.
    /// </summary>
    public bool notified11;
    public bool notified12;
    public bool notified13;
    public bool notified21;
    public bool notified22;
    public bool notified23;
    public bool notified31;
    public bool notified32;
    public bool notified33;
    public bool notified41;
    public bool notified42;
    public bool notified43;

    public int gold;
    public int medals;

    public List<Equipment> inventory = new List<Equipment>();
}
#endregion


public class GameInformation : MonoBehaviour {
    private TimeSpan notifyTime;
    /// <summary>
    /// Time of the last save as read by Load; it is filled only there and handed to OnLoadRegen.
    /// </summary>
    public static int dataYearSaved;
    public static int dataDayOfYearSaved;
    public static int dataMinuteSaved;
    public static int dataHourSaved;
    
    /// <summary>
    /// The four active party members, filled by EstablishParty; Save and ApplyEquipment dereference
    /// the Character fields.
    /// </summary>
    private GameObject GOcharacter1;
    private GameObject GOcharacter2;
    private GameObject GOcharacter3;
    private GameObject GOcharacter4;

    private Character character1;
    private Character character2;
    private Character character3;
    private Character character4;
    private GameObject[] partyList;
    /// <summary>
    /// Turns true only once EstablishParty has found tagged objects, and stops later calls from
    /// searching again.
    /// </summary>
    private bool partyEstablished;

    /// <summary>
    /// Static copies of the saved party state. Load fills them, OnLoadRegen raises the current HP
    /// values, and ApplyEquipment reads the equipment values.
    /// </summary>
    public static int dataCharacter1Level;
    public static int dataCharacter2Level;
    public static int dataCharacter3Level;
    public static int dataCharacter4Level;

    public static int dataCharacter1CurrentHP;
    public static int dataCharacter2CurrentHP;
    public static int dataCharacter3CurrentHP;
    public static int dataCharacter4CurrentHP;

    public static int dataCharacter1MaxHP;
    public static int dataCharacter2MaxHP;
    public static int dataCharacter3MaxHP;
    public static int dataCharacter4MaxHP;

    public static Equipment datacharacter1Equip1;
    public static Equipment datacharacter1Equip2;

    public static Equipment datacharacter2Equip1;
    public static Equipment datacharacter2Equip2;

    public static Equipment datacharacter3Equip1;
    public static Equipment datacharacter3Equip2;

    public static Equipment datacharacter4Equip1;
    public static Equipment datacharacter4Equip2;

    /// <summary>
    /// DungeonRequirements reads these to unlock the next dungeon entry, and Save and Load copy
    /// them to and from the file.
    /// </summary>
    public static bool beatDungeon1;
    public static bool beatDungeon2;
    public static bool beatDungeon3;
    public static bool beatDungeon4;
    public static bool beatDungeon5;
    public static bool beatDungeon6;
    public static bool beatDungeon7;
    public static bool beatDungeon8;
    public static bool beatDungeon9;
    public static bool beatDungeon10;

    /// <summary>
    /// Set by TitleScreen.LoadGame just before it loads the town scene.
    /// </summary>
    public static bool isLoaded;

    /// <summary>
    /// Load only ever sets these to true, so a false in the file leaves the current static value as
    /// it was.
    /// </summary>
    public static bool notified11;
    public static bool notified12;
    public static bool notified13;
    public static bool notified21;
    public static bool notified22;
    public static bool notified23;
    public static bool notified31;
    public static bool notified32;
    public static bool notified33;
    public static bool notified41;
    public static bool notified42;
    public static bool notified43;

    [HideInInspector]
    [SerializeField]
    private static int gold;

    [HideInInspector]
    [SerializeField]
    private static int medals;

    int id = 1;
    string title = "Party Ready to Go!";
    string body = "Your Party has rested and gained full HP. Continue your adventure!";

    [ExposeProperty]
    public static int Gold
    {
        get { return gold; }
        set
        {
            if (value < 0)
            {
                gold = 0;
            }
            else
            {
                gold = value;
            }
        }
    }
    [ExposeProperty]
    public static int Medals
    {
        get { return medals; }
        set
        {
            if (value < 0)
            {
                medals = 0;
            }
            else
            {
                medals = value;
            }
        }
    }

    // Use this for initialization
    void Awake () {
        // Keeps this object, and with it the found party in its instance fields, alive across
        // scene loads; the static fields outlive scenes anyway.
        DontDestroyOnLoad(this.transform.gameObject);
        // Gold resets to zero whenever an instance wakes, while medals keep their static value
        // until Load or the setter changes them.
        gold = 0;
    }

    // Use this for initialization
    void Start()
    {

    }

    public void Save()
    {
        // If character1 has not been found, the method logs and returns before the file is opened,
        // so an earlier save on disk stays untouched.
        if(character1 == null)
        {
            Debug.Log("ERROR: Could not Save due to null");
            return;
        }
        if (!partyEstablished)
        {
            EstablishParty();
        }
        BinaryFormatter bf = new BinaryFormatter();
        // Save, Load and TitleScreen all use this same path. File.Create truncates an existing
        // file, so each save replaces the previous one whole.
        FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");
        
        PlayerData data = new PlayerData();

        data.opened = true;

        // Local clock time at the moment of saving; OnLoadRegen later subtracts each part from the
        // time at load.
        data.year = System.DateTime.Now.Year;
        data.dayOfYear = System.DateTime.Now.DayOfYear;
        data.hours = System.DateTime.Now.Hour;
        data.minutes = System.DateTime.Now.Minute;
        data.tutored = tutored;

        // Levels, then current HP from CurrentHealth, then max HP from the Health property.
        data.character1Level = character1.CharacterLevel;
        data.character2Level = character2.CharacterLevel;
        data.character3Level = character3.CharacterLevel;
        data.character4Level = character4.CharacterLevel;

        data.character1CurrentHP = character1.CurrentHealth;
        data.character2CurrentHP = character2.CurrentHealth;
        data.character3CurrentHP = character3.CurrentHealth;
        data.character4CurrentHP = character4.CurrentHealth;

        data.character1MaxHP = character1.Health;
        data.character2MaxHP = character2.Health;
        data.character3MaxHP = character3.Health;
        data.character4MaxHP = character4.Health;

        // Weapon goes into Equip1 and armor into Equip2 for each character; Load and
        // ApplyEquipment rely on the same pairing.
        data.character1Equip1 = character1.EquippedWeapon;
        data.character1Equip2 = character1.EquippedArmor;

        data.character2Equip1 = character2.EquippedWeapon;
        data.character2Equip2 = character2.EquippedArmor;

        data.character3Equip1 = character3.EquippedWeapon;
        data.character3Equip2 = character3.EquippedArmor;

        data.character4Equip1 = character4.EquippedWeapon;
        data.character4Equip2 = character4.EquippedArmor;

        data.gold = gold;
        data.medals = medals;
        Debug.Log(data.inventory.Count);

        data.databeatDungeon1 = beatDungeon1;
        data.databeatDungeon2 = beatDungeon2;
        data.databeatDungeon3 = beatDungeon3;
        data.databeatDungeon4 = beatDungeon4;
        data.databeatDungeon5 = beatDungeon5;
        data.databeatDungeon6 = beatDungeon6;
        data.databeatDungeon7 = beatDungeon7;
        data.databeatDungeon8 = beatDungeon8;
        data.databeatDungeon9 = beatDungeon9;
        data.databeatDungeon10 = beatDungeon10;

        data.notified11 = notified11;
        data.notified12 = notified12;
        data.notified13 = notified13;
        data.notified21 = notified21;
        data.notified22 = notified22;
        data.notified23 = notified23;
        data.notified31 = notified31;
        data.notified32 = notified32;
        data.notified33 = notified33;
        data.notified41 = notified41;
        data.notified42 = notified42;
        data.notified43 = notified43;
        

        bf.Serialize(file, data);
        file.Close();
        Debug.Log("Saved");
    }

    public void Load()
    {
        // With no save file, Load changes nothing and every static field keeps its current value.
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            PlayerData dataInFile;
            // The finally closes the stream even when Deserialize throws; the exception then
            // leaves Load before any static field is changed.
            try { dataInFile = (PlayerData)bf.Deserialize(file); }
            finally { file.Close(); }

            // The saved clock parts go into static fields first, because OnLoadRegen below takes
            // them as arguments.
            dataYearSaved = dataInFile.year;
            dataDayOfYearSaved = dataInFile.dayOfYear;
            dataHourSaved = dataInFile.hours;
            dataMinuteSaved = dataInFile.minutes;
            tutored = dataInFile.tutored;

            dataCharacter1Level = dataInFile.character1Level;
            dataCharacter2Level = dataInFile.character2Level;
            dataCharacter3Level = dataInFile.character3Level;
            dataCharacter4Level = dataInFile.character4Level;

            dataCharacter1CurrentHP = dataInFile.character1CurrentHP;
            dataCharacter2CurrentHP = dataInFile.character2CurrentHP;
            dataCharacter3CurrentHP = dataInFile.character3CurrentHP;
            dataCharacter4CurrentHP = dataInFile.character4CurrentHP;

            dataCharacter1MaxHP = dataInFile.character1MaxHP;
            dataCharacter2MaxHP = dataInFile.character2MaxHP;
            dataCharacter3MaxHP = dataInFile.character3MaxHP;
            dataCharacter4MaxHP = dataInFile.character4MaxHP;
            // This must come after levels, current HP and max HP are loaded, because the regen
            // reads all three. It changes only the static fields, not live Character objects.
            OnLoadRegen(dataYearSaved, dataDayOfYearSaved, dataHourSaved, dataMinuteSaved);

            datacharacter1Equip1 = dataInFile.character1Equip1;
            datacharacter1Equip2 = dataInFile.character1Equip2;

            datacharacter2Equip1 = dataInFile.character2Equip1;
            datacharacter2Equip2 = dataInFile.character2Equip2;

            datacharacter3Equip1 = dataInFile.character3Equip1;
            datacharacter3Equip2 = dataInFile.character3Equip2;

            datacharacter4Equip1 = dataInFile.character4Equip1;
            datacharacter4Equip2 = dataInFile.character4Equip2;

            // These assign the backing fields directly, so the zero floor in the Gold and Medals
            // setters is not applied to loaded values.
            gold = dataInFile.gold;
            medals = dataInFile.medals;

            beatDungeon1 = dataInFile.databeatDungeon1;
            beatDungeon2 = dataInFile.databeatDungeon2;
            beatDungeon3 = dataInFile.databeatDungeon3;
            beatDungeon4 = dataInFile.databeatDungeon4;
            beatDungeon5 = dataInFile.databeatDungeon5;
            beatDungeon6 = dataInFile.databeatDungeon6;
            beatDungeon7 = dataInFile.databeatDungeon7;
            beatDungeon8 = dataInFile.databeatDungeon8;
            beatDungeon9 = dataInFile.databeatDungeon9;
            beatDungeon10 = dataInFile.databeatDungeon10;

            if (dataInFile.notified11 == true)
            {
                notified11 = true;
            }
            if (dataInFile.notified12 == true)
            {
                notified12 = true;
            }
            if (dataInFile.notified13 == true)
            {
                notified13 = true;
            }
            if (dataInFile.notified21 == true)
            {
                notified21 = true;
            }
            if (dataInFile.notified22 == true)
            {
                notified22 = true;
            }
            if (dataInFile.notified23 == true)
            {
                notified23 = true;
            }
            if (dataInFile.notified31 == true)
            {
                notified31 = true;
            }
            if (dataInFile.notified32 == true)
            {
                notified32 = true;
            }
            if (dataInFile.notified33 == true)
            {
                notified33 = true;
            }
            if (dataInFile.notified41 == true)
            {
                notified41 = true;
            }
            if (dataInFile.notified42 == true)
            {
                notified42 = true;
            }
            if (dataInFile.notified43 == true)
            {
                notified43 = true;
            }
        }
    }

    public void EstablishParty()
    {
        if (partyEstablished)
        {
            return;
        }
        // Collects every object tagged "Active Party Member"; the first four entries become
        // character1 to character4.
        partyList = GameObject.FindGameObjectsWithTag("Active Party Member");
        // When none are found, the flag stays false, so the next call searches again.
        if (partyList.Length > 0)
        {
            GOcharacter1 = partyList[0];
            GOcharacter2 = partyList[1];
            GOcharacter3 = partyList[2];
            GOcharacter4 = partyList[3];

            character1 = GOcharacter1.GetComponent<Character>();
            character2 = GOcharacter2.GetComponent<Character>();
            character3 = GOcharacter3.GetComponent<Character>();
            character4 = GOcharacter4.GetComponent<Character>();

            partyEstablished = true;
        }
    }

    /// <summary>
    /// Copies the equipment held in the static fields, as filled by Load, into the four found
    /// characters. It requires EstablishParty to have set them.
    /// </summary>
    public void ApplyEquipment()
    {
        character1.EquippedWeapon = datacharacter1Equip1;
        character1.EquippedArmor = datacharacter1Equip2;

        character2.EquippedWeapon = datacharacter2Equip1;
        character2.EquippedArmor = datacharacter2Equip2;

        character3.EquippedWeapon = datacharacter3Equip1;
        character3.EquippedArmor = datacharacter3Equip2;

        character4.EquippedWeapon = datacharacter4Equip1;
        character4.EquippedArmor = datacharacter4Equip2;

        // Null slots are still assigned above but are not passed to Character.ApplyEquipment, so
        // an empty slot only clears the property.
        if (character1.EquippedWeapon != null)
        {
            character1.ApplyEquipment(character1.EquippedWeapon);
        }
        if (character1.EquippedArmor != null)
        {
            character1.ApplyEquipment(character1.EquippedArmor);
        }
        if (character2.EquippedWeapon != null)
        {
            character2.ApplyEquipment(character2.EquippedWeapon);
        }
        if (character2.EquippedArmor != null)
        {
            character2.ApplyEquipment(character2.EquippedArmor);
        }
        if (character3.EquippedWeapon != null)
        {
            character3.ApplyEquipment(character3.EquippedWeapon);
        }
        if (character3.EquippedArmor != null)
        {
            character3.ApplyEquipment(character3.EquippedArmor);
        }
        if (character4.EquippedWeapon != null)
        {
            character4.ApplyEquipment(character4.EquippedWeapon);
        }
        if (character4.EquippedArmor != null)
        {
            character4.ApplyEquipment(character4.EquippedArmor);
        }
        Debug.Log("Equipped");
    }

    void OnApplicationQuit()
    {
        // Quitting saves through the same path as a manual Save, including its early return when
        // no party has been found.
        Save();
    }
    void OnApplicationPause()
    {
        // Saves on application pause as well, not only on quit.
        Save();
    }
    /// <summary>
    /// Stored in and restored from the save file with the rest of the state.
    /// </summary>
    public static bool tutored = false; 
    /// <summary>
    /// Catches up HP for the time away: each elapsed minute adds one rest bonus per character until
    /// that character reaches max HP.
    /// </summary>
    public void OnLoadRegen(int year, int day, int hour, int minute)
    {
        //calculates timeframe player was away from app
        int differenceYear = System.DateTime.Now.Year - year;
        int differenceDay = System.DateTime.Now.DayOfYear - day;
        int differenceHour = System.DateTime.Now.Hour - hour;
        int differenceMinute = System.DateTime.Now.Minute - minute;
        bool char1Rested = false;
        bool char2Rested = false;
        bool char3Rested = false;
        bool char4Rested = false;
        
        // Total elapsed minutes, with a year counted as 365 days. Saved at 10:50 and loaded at
        // 12:05 the same day gives -45 + 2*60 = 75. Saved on day 365 and loaded on day 1 of the
        // next year gives 365*1440 - 364*1440 = 1440.
        differenceMinute = differenceMinute + (differenceHour * 60) + (differenceDay * 24 * 60) + (differenceYear * 365 * 24 * 60);
        // If the total is zero or negative, for instance when the clock reads earlier than the
        // saved time, no HP is added.
        for (int i = 0; i < differenceMinute; i = i + 1)
        {
            
            if (!char1Rested)
            {
                // Each loop pass, meaning each elapsed minute, adds the level-based rest bonus
                // once.
                dataCharacter1CurrentHP += GameMathLibrary.GetRestBonus(dataCharacter1Level);

                if (dataCharacter1CurrentHP >= dataCharacter1MaxHP)
                {
                    // The clamp trims the overshoot from the last bonus back to max HP, and the
                    // flag stops further bonuses for this character.
                    dataCharacter1CurrentHP = Mathf.Clamp(dataCharacter1CurrentHP, 0, dataCharacter1MaxHP);
                    char1Rested = true;
                }

            }
            if (!char2Rested)
            {
                dataCharacter2CurrentHP += GameMathLibrary.GetRestBonus(dataCharacter2Level);
                
                if (dataCharacter2CurrentHP >= dataCharacter2MaxHP)
                {
                    dataCharacter2CurrentHP = Mathf.Clamp(dataCharacter2CurrentHP, 0, dataCharacter2MaxHP);
                    char2Rested = true;
                }
            }
            if (!char3Rested)
            {
                dataCharacter3CurrentHP += GameMathLibrary.GetRestBonus(dataCharacter3Level);
                
                if (dataCharacter3CurrentHP >= dataCharacter3MaxHP)
                {

                    dataCharacter3CurrentHP = Mathf.Clamp(dataCharacter3CurrentHP, 0, dataCharacter3MaxHP);
                    char3Rested = true;
                }
            }
            if (!char4Rested)
            {
                dataCharacter4CurrentHP += GameMathLibrary.GetRestBonus(dataCharacter4Level);
                if (dataCharacter4CurrentHP >= dataCharacter4MaxHP)
                {
                    dataCharacter4CurrentHP = Mathf.Clamp(dataCharacter4CurrentHP, 0, dataCharacter4MaxHP);
                    char4Rested = true;
                }
            }
            // Stops once all four are full, so a long absence does not loop through every
            // remaining minute.
            if (char1Rested && char2Rested && char3Rested && char4Rested)
            {
                break;
            }

        }
    }
}
