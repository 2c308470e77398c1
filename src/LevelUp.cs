/*
 * Lets the player spend shared gold to raise one of the four active party members by a level, with
 * one public method per party slot. Start must find the party and cache each member's Character
 * before any of those methods run.
 */
using UnityEngine;


public class LevelUp : MonoBehaviour {

	private GameObject GOcharacter1;
	private GameObject GOcharacter2;
	private GameObject GOcharacter3;
	private GameObject GOcharacter4;
	private Character character1;
	private Character character2;
	private Character character3;
	private Character character4;
	private GameObject[] partyList;

	// Use this for initialization
	void Start () {
		EstablishParty();

		character1 = GOcharacter1.GetComponent<Character>();
		character2 = GOcharacter2.GetComponent<Character>();
		character3 = GOcharacter3.GetComponent<Character>();
		character4 = GOcharacter4.GetComponent<Character>();
	}

	/// <summary>
	/// Only refreshes the party objects; calling it again later leaves the Character components
	/// cached in Start unchanged.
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
		Debug.Log (character1.GoldToNextLevel);
		// Gold must be strictly above the cost. With 100 gold and a cost of 100 nothing happens,
		// while 150 gold levels the character up and leaves 50.
		if(GameInformation.Gold > character1.GoldToNextLevel){
			GameInformation.Gold = GameInformation.Gold - character1.GoldToNextLevel;
			character1.LevelUp();
		}
	}

	public void LevelUpCharacter2()
	{
		if(GameInformation.Gold > character2.GoldToNextLevel){
			GameInformation.Gold = GameInformation.Gold - character2.GoldToNextLevel;
			character2.LevelUp();
		}
	}

	public void LevelUpCharacter3()
	{
		if(GameInformation.Gold > character3.GoldToNextLevel){
			GameInformation.Gold = GameInformation.Gold - character3.GoldToNextLevel;
			character3.LevelUp();
		}
	}

	public void LevelUpCharacter4()
	{
		if(GameInformation.Gold > character4.GoldToNextLevel){
			GameInformation.Gold = GameInformation.Gold - character4.GoldToNextLevel;
			character4.LevelUp();
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
