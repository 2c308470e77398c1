/*
 * Loads every character definition from characters.json when the component starts and stores each
 * entry's raw string fields under the character's name. It then spawns the party members Bol, Tom,
 * Valla and Daisy from a prefab. They appear at their saved levels when GameInformation reports a
 * loaded save, and at level 1 otherwise. They are handed to GameInformation to form the party.
 * SpawnCharacter parses each string field into a number and assigns it through Character's
 * properties, so their clamps and DPS recalculations run as the values arrive. It then restores
 * saved current health by character ID.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class CharacterFactory : MonoBehaviour 
{
	/// <summary>
	/// Prefab cloned for each spawned character; it must carry a Character component for
	/// SpawnCharacter to fill in.
	/// </summary>
	public GameObject characterBase;
	GameInformation gameInformationBase;

	/// <summary>
	/// The inner maps hold the JSON fields as unparsed strings, which are parsed on each spawn.
	/// Dictionary.Add throws on a repeated character name.
	/// </summary>
	Dictionary<string, Dictionary<string, string>> characterData = new Dictionary<string, Dictionary<string, string>>();

	void Start () 
	{
        // Requires an object tagged "Game Information" with a GameInformation component in the
        // scene when Start runs.
        gameInformationBase = GameObject.FindGameObjectWithTag("Game Information").GetComponent<GameInformation>();

        // Keeps the factory, and the characters parented to it, alive across scene loads.
        DontDestroyOnLoad(transform.gameObject);

		// Load character data from JSON file.
		string jsonString = ExternalDataParser.LoadResourceTextfile("characters.json");
		JSONNode json = JSON.Parse(jsonString);
		bool isRunning = true;
		// Entries are read by the consecutive keys "1", "2" and onward. The loop ends at the first
		// index whose characterName comes back null, so a gap in the numbering hides every later
		// entry.
		int ctr = 1;
		while (isRunning)
		{
			Dictionary<string, string> tempDictionary = new Dictionary<string, string>();
			tempDictionary.Add("characterName", json[ctr.ToString()]["characterName"]);
			tempDictionary.Add("baseHealth", json[ctr.ToString()]["baseHealth"] );
			tempDictionary.Add("healthScale", json[ctr.ToString()]["healthScale"] );
			tempDictionary.Add("healthRegen", json[ctr.ToString()]["healthRegen"] );
			tempDictionary.Add("physicalDamage", json[ctr.ToString()]["physicalDamage"] );
			tempDictionary.Add("physicalDamageScale", json[ctr.ToString()]["physicalDamageScale"] );
			tempDictionary.Add("magicalDamage", json[ctr.ToString()]["magicalDamage"] );
			tempDictionary.Add("magicalDamageScale", json[ctr.ToString()]["magicalDamageScale"] );
			tempDictionary.Add("attackSpeed", json[ctr.ToString()]["attackSpeed"] );
			tempDictionary.Add("armor", json[ctr.ToString()]["armor"] );
			tempDictionary.Add("armorScale", json[ctr.ToString()]["armorScale"] );
			tempDictionary.Add("resistance", json[ctr.ToString()]["resistance"] );
			tempDictionary.Add("resistanceScale", json[ctr.ToString()]["resistanceScale"] );
			tempDictionary.Add("dodgeChance", json[ctr.ToString()]["dodgeChance"] );
			tempDictionary.Add("criticalChance", json[ctr.ToString()]["criticalChance"] );
			tempDictionary.Add("criticalDamage", json[ctr.ToString()]["criticalDamage"] );
			tempDictionary.Add("threat", json[ctr.ToString()]["threat"] );
			tempDictionary.Add("characterID", json[ctr.ToString()]["characterID"] );

			// The stop entry itself is not stored.
			if (tempDictionary["characterName"] == null)
			{
				isRunning = false;
			}
			else
			{
				characterData.Add(tempDictionary["characterName"], tempDictionary);
			}

			ctr++;
		}

        // A save is restored only when the static isLoaded flag is set and a "Character Factory"
        // tagged object exists.
        if (GameInformation.isLoaded &&
            GameObject.FindGameObjectWithTag("Character Factory") != null)
        {
            // Load runs before spawning so that the saved levels and current-health values read
            // during spawning hold the saved state.
            gameInformationBase.Load();

            this.SpawnCharacter("Bol", GameInformation.dataCharacter1Level);
            this.SpawnCharacter("Tom", GameInformation.dataCharacter2Level);
            this.SpawnCharacter("Valla", GameInformation.dataCharacter3Level);
            this.SpawnCharacter("Daisy", GameInformation.dataCharacter4Level);

            gameInformationBase.EstablishParty();
            gameInformationBase.ApplyEquipment();

            // Clearing the flag means a later run of Start spawns fresh level-1 characters unless
            // isLoaded is set again.
            GameInformation.isLoaded = false;
        }
        else
        {
            // For a new game every character starts at level 1, which also gives each one full
            // health in SpawnCharacter.
            this.SpawnCharacter("Bol", 1);
            this.SpawnCharacter("Tom", 1);
            this.SpawnCharacter("Valla", 1);
            this.SpawnCharacter("Daisy", 1);

            gameInformationBase.EstablishParty();
        }
        

	}
		
	void Update () 
	{
		
	}

	//Character Stuff
	//This chunk creates the heroes in the battle
	public GameObject SpawnCharacter(string characterName, int characterLevel)
	{
		// The clone is named and parented to the factory, so it is carried across scene loads with
		// it.
		GameObject characterObj = Instantiate(this.characterBase);
		characterObj.name = characterName;
		characterObj.transform.parent = this.transform;
		Character character = characterObj.GetComponent<Character>();
		int tempInt = 0;
		float tempFloat = 0.0f;

		// characterName must be a key loaded from characters.json; an unknown name throws
		// KeyNotFoundException here.
		character.CharacterName = this.characterData[characterName]["characterName"];
		character.CharacterLevel = characterLevel;
		character.GoldToNextLevel = GameMathLibrary.GetGoldForLevelUp(characterLevel);
		// Health
		if (int.TryParse(this.characterData[characterName]["baseHealth"], out tempInt)) 
		{
			if (float.TryParse(this.characterData[characterName]["healthScale"], out tempFloat)) 
			{
				character.HealthScale = tempFloat;
				character.BaseHealth = tempInt;
				// Scale and base are stored first so LevelUp can later recompute health from them.
				// Health is set here, before CurrentHealth at the end, whose clamp depends on it.
				character.Health = GameMathLibrary.GetCharacterHealth(characterLevel, tempInt, tempFloat);
			}
			else
			{
				//healthScale couldn't be parsed
				Debug.Log("SpawnCharacter Error: Could not initialize healthScale for \"" + characterName + "\"");
			}
		}
		else
		{
			//baseHealth couldn't be parsed
			Debug.Log("SpawnCharacter Error: Could not initialize baseHealth for \"" + characterName + "\"");
		}

		tempInt = 0;
		tempFloat = 0.0f;
		// Health Regen
		if (float.TryParse(this.characterData[characterName]["healthRegen"], out tempFloat))
		{
			character.HealthRegen = tempFloat;
		}
		else
		{
			//healthRegen couldn't be parsed
			Debug.Log("SpawnCharacter Error: Could not initialize healthRegen for \"" + characterName + "\"");
		}

		tempFloat = 0.0f;
		// Damage
		if (int.TryParse(this.characterData[characterName]["physicalDamage"], out tempInt))
		{
			if (float.TryParse(this.characterData[characterName]["physicalDamageScale"], out tempFloat)) 
			{
				character.PhysicalScale = tempFloat;
				character.BasePhysicalDamage = tempInt;
				// Setting PhysicalDamage recomputes DPS before attack speed and critical stats are
				// loaded, so this intermediate DPS is replaced later.
				character.PhysicalDamage = GameMathLibrary.GetMonsterDamage(characterLevel, tempInt, tempFloat);
			}
		}
		else
		{
			//Damage couldn't be parsed
			Debug.Log("SpawnCharacter Error: Could not initialize physicalDamage for \"" + characterName + "\"");
		}

		tempInt = 0;
		tempFloat = 0.0f;
		if (int.TryParse(this.characterData[characterName]["magicalDamage"], out tempInt))
		{
			if (float.TryParse(this.characterData[characterName]["magicalDamageScale"], out tempFloat)) 
			{
				character.MagicalScale = tempFloat;
				character.BaseMagicalDamage = tempInt;
				character.MagicalDamage = GameMathLibrary.GetMonsterDamage(characterLevel, tempInt, tempFloat);
			}
		}
		else
		{
			//Damage couldn't be parsed
			Debug.Log("SpawnCharacter Error: Could not initialize magicalDamage for \"" + characterName + "\"");
		}

		tempInt = 0;
		tempFloat = 0.0f;
		// Attack Speed
		if (float.TryParse(this.characterData[characterName]["attackSpeed"], out tempFloat)) 
		{
			// The AttackSpeed setter clamps to 0.25 to 4.0 and does not refresh DPS by itself.
			character.AttackSpeed = tempFloat;
		}
		else
		{
			//attackSpeed couldn't be parsed
			Debug.Log("SpawnCharacter Error: Could not initialize attackSpeed for \"" + characterName + "\"");
		}

		tempFloat = 0.0f;
		// Armor
		if (int.TryParse(this.characterData[characterName]["armor"], out tempInt))
		{
			if (float.TryParse(this.characterData[characterName]["armorScale"], out tempFloat)) 
			{
				character.ArmorScale = tempFloat;
				character.BaseArmor = tempInt;
				character.Armor = GameMathLibrary.GetCharacterArmor(characterLevel, tempInt, tempFloat);
			}
		}
		else
		{
			//armor couldn't be parsed
			Debug.Log("SpawnCharacter Error: Could not initialize armor for \"" + characterName + "\"");
		}

		tempInt = 0;
		tempFloat = 0.0f;
		// Resistance
		if (int.TryParse(this.characterData[characterName]["resistance"], out tempInt))
		{
			if (float.TryParse(this.characterData[characterName]["resistanceScale"], out tempFloat)) 
			{
				character.ResistanceScale = tempFloat;
				character.BaseResistance = tempInt;
				character.Resistance = GameMathLibrary.GetCharacterArmor(characterLevel, tempInt, tempFloat);
			}
		}
		else
		{
			//resistance couldn't be parsed
			Debug.Log("SpawnCharacter Error: Could not initialize resistance for \"" + characterName + "\"");
		}

		tempInt = 0;
		tempFloat = 0.0f;
		// Dodge Chance
		if (float.TryParse(this.characterData[characterName]["dodgeChance"], out tempFloat)) 
		{
			character.DodgeChance = tempFloat;
		}
		else
		{
			//dodgeChance couldn't be parsed
			Debug.Log("SpawnCharacter Error: Could not initialize dodgeChance for \"" + characterName + "\"");
		}

		tempFloat = 0.0f;
		// Critical Chance
		if (float.TryParse(this.characterData[characterName]["criticalChance"], out tempFloat)) 
		{
			character.CriticalChance = tempFloat;
		}
		else
		{
			//criticalChance couldn't be parsed
			Debug.Log("SpawnCharacter Error: Could not initialize criticalChance for \"" + characterName + "\"");
		}

		tempFloat = 0.0f;
		// Critical Damage
		if (float.TryParse(this.characterData[characterName]["criticalDamage"], out tempFloat)) 
		{
			// Critical damage is set after damage, attack speed and critical chance, so its
			// setter's DPS recalculation is the first to see every input.
			character.CriticalDamage = tempFloat;
		}
		else
		{
			//criticalDamage couldn't be parsed
			Debug.Log("SpawnCharacter Error: Could not initialize criticalDamage for monsterType of \"" + characterName + "\"");
		}

		tempFloat = 0.0f;
		// Threat
		if (int.TryParse(this.characterData[characterName]["threat"], out tempInt)) 
		{
			// The Threat setter clamps the value to the range 0 to 100.
			character.Threat = tempInt;
		}
		else
		{
			//threat couldn't be parsed
			Debug.Log("SpawnCharacter Error: Could not initialize threat for \"" + characterName + "\"");
		}

		tempInt = 0;

        // The ID decides which saved current-health slot applies below. If it fails to parse,
        // characterID keeps the value the prefab carried.
        if (int.TryParse(this.characterData[characterName]["characterID"], out tempInt))
        {
            character.characterID = tempInt;
        }
        else
        {
            //ID could not be parsed
            Debug.Log("SpawnCharacter Error: Could not initialize ID for \"" + characterName + "\"");
        }

        tempInt = 0;

        // Equipment
		character.EquippedWeapon = null;
		character.EquippedArmor = null;

        // Characters above level 1 with IDs 1 to 4 take their saved current health from
        // GameInformation, and the CurrentHealth clamp caps it at the newly computed Health. A
        // level-1 character, or any other ID, starts at full health; for example, 120 Health means
        // 120 current health.
        if (character.characterID == 1 &&
            character.CharacterLevel != 1)
        {
            character.CurrentHealth = GameInformation.dataCharacter1CurrentHP;
        }
        else if (character.characterID == 2 &&
            character.CharacterLevel != 1)
        {
            character.CurrentHealth = GameInformation.dataCharacter2CurrentHP;
        }
        else if (character.characterID == 3 &&
            character.CharacterLevel != 1)
        {
            character.CurrentHealth = GameInformation.dataCharacter3CurrentHP;
        }
        else if (character.characterID == 4 &&
            character.CharacterLevel != 1)
        {
            character.CurrentHealth = GameInformation.dataCharacter4CurrentHP;
        }
        else
        {
            character.CurrentHealth = character.Health;
        }


        // The tag lets other code find party members by tag.
        characterObj.tag = "Active Party Member";

		return characterObj;
	}

    /// <summary>
    /// Returns the reference found in Start, which is null if this is called before Start has run.
    /// </summary>
    public GameInformation GetGameInformation()
    {
        return this.gameInformationBase;
    }
}
