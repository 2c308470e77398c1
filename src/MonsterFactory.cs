/*
 * Loads monster type definitions from monsters.json at start and builds leveled monsters from
 * them. Start stores each entry's sixteen fields as raw strings in a table keyed by monster type.
 * SpawnMonster clones the monster prefab, parses those strings, scales health, damage and gold by
 * the requested level through GameMathLibrary, and fills in the Monster component. SpawnMonster
 * relies on Start having filled the table, and an unknown monster type throws on the lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class MonsterFactory : MonoBehaviour {

	public GameObject monsterBase;

	private Dictionary<string, Dictionary<string, string>> monsterData = new Dictionary<string, Dictionary<string, string>>();

	// Use this for initialization
	void Start () {

		string text = ExternalDataParser.LoadResourceTextfile("monsters.json");

		var N = JSON.Parse(text);

		bool stillReadFile = true;

		int i = 1;
		// Entries are read from keys "1", "2" and so on until the first one whose monsterType
		// reads as null. Values are kept unparsed, and a repeated monsterType makes Add throw.
		while(stillReadFile)
		{
			Dictionary<string, string> temp = new Dictionary<string, string>();
			temp.Add("monsterType", N[i.ToString()]["monsterType"]);
			temp.Add("baseHealth", N[i.ToString()]["baseHealth"]);
			temp.Add("healthScale", N[i.ToString()]["healthScale"]);
			temp.Add("healthRegen", N[i.ToString()]["healthRegen"]);
			temp.Add("physicalDamage", N[i.ToString()]["physicalDamage"]);
			temp.Add("physicalDamageScale", N[i.ToString()]["physicalDamageScale"]);
			temp.Add("magicalDamage", N[i.ToString()]["magicalDamage"]);
			temp.Add("magicalDamageScale", N[i.ToString()]["magicalDamageScale"]);
			temp.Add("attackSpeed", N[i.ToString()]["attackSpeed"]);
			temp.Add("armorPercentage", N[i.ToString()]["armorPercentage"]);
			temp.Add("resistancePercentage", N[i.ToString()]["resistancePercentage"]);
			temp.Add("dodgeChance", N[i.ToString()]["dodgeChance"]);
			temp.Add("criticalChance", N[i.ToString()]["criticalChance"]);
			temp.Add("criticalDamage", N[i.ToString()]["criticalDamage"]);
			temp.Add("threat", N[i.ToString()]["threat"]);
			temp.Add("goldDroppedMultiplier", N[i.ToString()]["goldDroppedMultiplier"]);

			if(temp["monsterType"] == null)
			{
				stillReadFile = false;
				break;
			}

			monsterData.Add(temp["monsterType"], temp);

			i++;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public GameObject SpawnMonster(string monsterType, int monsterLevel)
	{
		GameObject monster = Instantiate(monsterBase);
		monster.transform.name = monsterType;
		monster.transform.parent = transform;
		Monster tempMonster;
		// Each stat is parsed with TryParse. When parsing fails, the error is logged and that stat
		// keeps the prefab's value, so a bad field does not stop the spawn.
		int tempInt = 0;
		float tempFloat = 0;

		tempMonster = monster.GetComponent<Monster>();
		tempMonster.MonsterType = monsterData[monsterType]["monsterType"];
		// The level is stored as given with no bounds, and the same level drives the health,
		// damage and gold scaling below.
		tempMonster.MonsterLevel = monsterLevel;

		// Health needs both an integer base and a float scale. If either fails to parse, Health is
		// left unset and the final CurrentHealth copy uses whatever Health the prefab had.
		if(int.TryParse(monsterData[monsterType]["baseHealth"], out tempInt))
		{
			if(float.TryParse(monsterData[monsterType]["healthScale"], out tempFloat))
			{
				tempMonster.Health = GameMathLibrary.GetMonsterHealth(monsterLevel, tempInt, tempFloat);
			}
			else{
				Debug.Log("SpawnMonster Error: Could not initialize healthScale for monsterType of \"" + monsterType + "\"");
			}
		}
		else{
			Debug.Log("SpawnMonster Error: Could not initialize baseHealth for monsterType of \"" + monsterType + "\"");
		}
		tempInt = 0;	tempFloat = 0;

		if(float.TryParse(monsterData[monsterType]["healthRegen"], out tempFloat))
		{
			tempMonster.HealthRegen = tempFloat;
		}
		else{
			Debug.Log("SpawnMonster Error: Could not initialize healthRegen for monsterType of \"" + monsterType + "\"");
		}
		tempInt = 0;	tempFloat = 0;

		// Damage is set before attack speed, so the DPS computed by these setters uses the
		// prefab's speed. The later armor and critical setters, when their values parse, recompute
		// DPS with the parsed speed.
		if(int.TryParse(monsterData[monsterType]["physicalDamage"], out tempInt))
		{
			if(float.TryParse(monsterData[monsterType]["physicalDamageScale"], out tempFloat))
			{
				tempMonster.PhysicalDamage = GameMathLibrary.GetMonsterDamage(monsterLevel, tempInt, tempFloat);
			}
			else{
				Debug.Log("SpawnMonster Error: Could not initialize physicalDamageScale for monsterType of \"" + monsterType + "\"");
			}
		}
		else{
			Debug.Log("SpawnMonster Error: Could not initialize physicalDamage for monsterType of \"" + monsterType + "\"");
		}
		tempInt = 0;	tempFloat = 0;

		if(int.TryParse(monsterData[monsterType]["magicalDamage"], out tempInt))
		{
			if(float.TryParse(monsterData[monsterType]["magicalDamageScale"], out tempFloat))
			{
				tempMonster.MagicalDamage = GameMathLibrary.GetMonsterDamage(monsterLevel, tempInt, tempFloat);
			}
			else{
				Debug.Log("SpawnMonster Error: Could not initialize magicalDamageScale for monsterType of \"" + monsterType + "\"");
			}
		}
		else{
			Debug.Log("SpawnMonster Error: Could not initialize magicalDamage for monsterType of \"" + monsterType + "\"");
		}
		tempInt = 0;	tempFloat = 0;

		// The Monster setter clamps speed to 0.25 to 4, so a file value of 5 ends up as 4.
		if(float.TryParse(monsterData[monsterType]["attackSpeed"], out tempFloat))
		{
			tempMonster.AttackSpeed = tempFloat;
		}
		else{
			Debug.Log("SpawnMonster Error: Could not initialize attackSpeed for monsterType of \"" + monsterType + "\"");
		}
		tempInt = 0;	tempFloat = 0;

		if(float.TryParse(monsterData[monsterType]["armorPercentage"], out tempFloat))
		{
			tempMonster.ArmorPercentage = tempFloat;
		}
		else{
			Debug.Log("SpawnMonster Error: Could not initialize armorPercentage for monsterType of \"" + monsterType + "\"");
		}
		tempInt = 0;	tempFloat = 0;

		if(float.TryParse(monsterData[monsterType]["resistancePercentage"], out tempFloat))
		{
			tempMonster.ResistancePercentage = tempFloat;
		}
		else{
			Debug.Log("SpawnMonster Error: Could not initialize resistancePercentage for monsterType of \"" + monsterType + "\"");
		}
		tempInt = 0;	tempFloat = 0;

		if(float.TryParse(monsterData[monsterType]["dodgeChance"], out tempFloat))
		{
			tempMonster.DodgeChance = tempFloat;
		}
		else{
			Debug.Log("SpawnMonster Error: Could not initialize dodgeChance for monsterType of \"" + monsterType + "\"");
		}
		tempInt = 0;	tempFloat = 0;

		if(float.TryParse(monsterData[monsterType]["criticalChance"], out tempFloat))
		{
			tempMonster.CriticalChance = tempFloat;
		}
		else{
			Debug.Log("SpawnMonster Error: Could not initialize criticalChance for monsterType of \"" + monsterType + "\"");
		}
		tempInt = 0;	tempFloat = 0;

		if(float.TryParse(monsterData[monsterType]["criticalDamage"], out tempFloat))
		{
			tempMonster.CriticalDamage = tempFloat;
		}
		else{
			Debug.Log("SpawnMonster Error: Could not initialize criticalDamage for monsterType of \"" + monsterType + "\"");
		}
		tempInt = 0;	tempFloat = 0;

		// Threat must be a whole number; a value such as "12.5" fails int.TryParse and is logged.
		if(int.TryParse(monsterData[monsterType]["threat"], out tempInt))
		{
			tempMonster.Threat = tempInt;
		}
		else{
			Debug.Log("SpawnMonster Error: Could not initialize threat for monsterType of \"" + monsterType + "\"");
		}
		tempInt = 0;

		if(float.TryParse(monsterData[monsterType]["goldDroppedMultiplier"], out tempFloat))
		{
			// The level-based gold is scaled and then truncated, and the setter lifts anything
			// below 1 to 1. For example, a base of 15 with multiplier 1.5 gives 22.5, which is
			// stored as 22, and a multiplier of 0 gives 1.
			tempMonster.GoldDropped = (int)(GameMathLibrary.GetMonsterGoldDropped(monsterLevel) * tempFloat);
		}
		else{
			Debug.Log("SpawnMonster Error: Could not initialize goldDroppedMultiplier for monsterType of \"" + monsterType + "\"");
		}
		tempFloat = 0;

		// Copied last so the monster starts at full health once Health has been computed.
		tempMonster.CurrentHealth = tempMonster.Health;

		return monster;
	}
}
