using UnityEngine;

/// <summary>
/// Room data set by DungeonFactory; isBossRoom marks the final room.
/// </summary>
public class Room : MonoBehaviour {

	public int roomLevel;

	public int numberOfTrapEncounters;
	public int numberOfMonsterEncounters;
	public int numberOfTreasureEncounters;

	public bool isBossRoom;

	public bool monstersWereKilled;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
