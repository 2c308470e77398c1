/*
 * Holds one dungeon's name, boss name, normal monster names and rooms. Each frame it sets the
 * sprite of any object tagged "Room BG" to that dungeon's first background image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dungeon : MonoBehaviour {

	public string dungeonName;
	public string nameOfBoss;
	public int currentRoomIndex;
	public Room currentRoom;

	public List<Room> rooms = new List<Room>();

	public List<string> namesOfNormalMonsters = new List<string>();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Known dungeon names map to art folders 2 to 5, and any other name falls back to folder
		// 1; for example, "Elemental Dump" loads "Art/Dungeon/4/1".
		if (GameObject.FindGameObjectWithTag("Room BG") != null)
		{
			string dungeonNumber = "1";
			if(dungeonName.Equals("Demon Carnival"))
			{
				dungeonNumber = "2";
			}
			if(dungeonName.Equals("Umbragog's Zoo"))
			{
				dungeonNumber = "3";
			}
			if(dungeonName.Equals("Elemental Dump"))
			{
				dungeonNumber = "4";
			}
			if(dungeonName.Equals("Lair of Dun-Umbragog"))
			{
				dungeonNumber = "5";
			}
			GameObject.FindGameObjectWithTag("Room BG").GetComponent<Image>().overrideSprite = 
				Resources.Load<Sprite>("Art/Dungeon/" + dungeonNumber + "/" + 1);
		}
	}

	public void MoveInToRoom(string direction)
	{}
}
