/*
 * Reads dungeon definitions from dungeons.json at start and builds dungeon objects on request.
 * Start fills a table keyed by dungeon name. SpawnDungeon clones the dungeon prefab, copies that
 * entry's name, boss and monster list into it, and adds nine rooms plus a boss room whose levels
 * rise from a per-dungeon base. SpawnDungeon relies on Start having run, and an unknown name
 * throws on the lookup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON;

public class DungeonFactory : MonoBehaviour {

	public GameObject dungeonBase;
	public GameObject roomBase;

	private Dictionary<string, Dictionary<string, string>> dungeonData = new Dictionary<string, Dictionary<string, string>>();


	// Use this for initialization
	void Start () {
		// Keeps the factory, and so its loaded table, across scene loads.
		DontDestroyOnLoad(transform.gameObject);

		string text = ExternalDataParser.LoadResourceTextfile("dungeons.json");

		var N = JSON.Parse(text);

		bool stillReadFile = true;

		int i = 1;
		// Entries are read from keys "1", "2" and so on, in order, and reading stops at the first
		// key whose dungeonName reads as null; a repeated dungeonName makes Add throw.
		while(stillReadFile)
		{
			Dictionary<string, string> temp = new Dictionary<string, string>();
			temp.Add("dungeonName", N[i.ToString()]["dungeonName"]);
			temp.Add("monsters", N[i.ToString()]["monsters"]);
			temp.Add("bossMonster", N[i.ToString()]["bossMonster"]);

			if(temp["dungeonName"] == null)
			{
				stillReadFile = false;
				break;
			}

			dungeonData.Add(temp["dungeonName"], temp);

			i++;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public GameObject SpawnDungeon(string dungeonName)
	{
		GameObject dungeon = Instantiate(dungeonBase);
		dungeon.transform.name = dungeonName;
		dungeon.transform.parent = transform;
		Dungeon tempDungeon;

		tempDungeon = dungeon.GetComponent<Dungeon>();

		tempDungeon.dungeonName = dungeonData[dungeonName]["dungeonName"];
		tempDungeon.nameOfBoss = dungeonData[dungeonName]["bossMonster"];
		tempDungeon.namesOfNormalMonsters = dungeonData[dungeonName]["monsters"].Split('|').ToList();

		// Base level is 0 unless the name matches a known dungeon. Rooms get base+1 to base+9 and
		// the boss room gets base+10, so Umbragog's Zoo (base 20) gives rooms at 21 to 29 and a
		// boss room at 30.
		int i = 0;
		int roomLevelOfDungeon = 0;
		if(dungeonName.Equals("Demon Carnival"))
		{
			roomLevelOfDungeon = 10;
		}
		if(dungeonName.Equals("Umbragog's Zoo"))
		{
			roomLevelOfDungeon = 20;
		}
		if(dungeonName.Equals("Elemental Dump"))
		{
			roomLevelOfDungeon = 30;
		}
		if(dungeonName.Equals("Lair of Dun-Umbragog"))
		{
			roomLevelOfDungeon = 40;
		}


		while(i != 9){
			GameObject room = Instantiate(roomBase);
			i++;
			room.transform.parent = dungeon.transform;
			room.transform.name = "Room " + i;
			Room tempRoom = room.GetComponent<Room>();

			tempDungeon.rooms.Add(tempRoom);

			tempRoom.roomLevel = i + roomLevelOfDungeon;

			// The int overload of Random.Range excludes its upper bound, so each room gets 1 to 4
			// monster encounters.
			tempRoom.numberOfMonsterEncounters = UnityEngine.Random.Range(1,5);

		}




		GameObject bossRoom = Instantiate(roomBase);
		bossRoom.transform.parent = dungeon.transform;
		bossRoom.transform.name = "Boss Room";
		Room tempBossRoom = bossRoom.GetComponent<Room>();
		tempDungeon.rooms.Add(tempBossRoom);
		tempBossRoom.roomLevel = roomLevelOfDungeon + 10;
		tempBossRoom.numberOfMonsterEncounters = 1;
		tempBossRoom.isBossRoom = true;


		return dungeon;
	}
}
