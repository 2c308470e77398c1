/*
 * Slowly restores health to the four active party members. Every 360th frame, each member gains a
 * level-based rest bonus, capped at its maximum Health. The party is looked up once, at Start.
 */
using UnityEngine;


public class HealHP : MonoBehaviour {

	private GameObject GOcharacter1;
	private GameObject GOcharacter2;
	private GameObject GOcharacter3;
	private GameObject GOcharacter4;
	private Character character1;
	private Character character2;
	private Character character3;
	private Character character4;
	private GameObject[] partyList;

	private bool partyEstablished = false;

	/// <summary>
	/// Counts frames, not seconds, so the healing rate follows the frame rate.
	/// </summary>
	private float tick;

	// Use this for initialization
	void Start () {
		EstablishParty();
	}
	
	// Update is called once per frame
	void Update () {
		tick++;
		if (tick % 360 == 0) {
			// The bonus is added first and then clamped, so a character at 95 of 100 health who
			// gains 10 ends at 100.
			character1.CurrentHealth += GameMathLibrary.GetRestBonus(character1.CharacterLevel);
			character2.CurrentHealth += GameMathLibrary.GetRestBonus(character2.CharacterLevel);
			character3.CurrentHealth += GameMathLibrary.GetRestBonus(character3.CharacterLevel);
			character4.CurrentHealth += GameMathLibrary.GetRestBonus(character4.CharacterLevel);
			if (character1.CurrentHealth > character1.Health) {
				character1.CurrentHealth = character1.Health;
			}
			if (character2.CurrentHealth > character2.Health) {
				character2.CurrentHealth = character2.Health;
			}
			if (character3.CurrentHealth > character3.Health) {
				character3.CurrentHealth = character3.Health;
			}
			if (character4.CurrentHealth > character4.Health) {
				character4.CurrentHealth = character4.Health;
			}
		}
	}

	private void EstablishParty()
	{
		if(partyEstablished)
		{
			return;
		}

		// Needs at least four objects tagged "Active Party Member" and takes the first four that
		// the search returns; fewer than four makes the indexing throw.
		partyList = GameObject.FindGameObjectsWithTag("Active Party Member");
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
