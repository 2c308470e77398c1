/*
 * On scene start, activates dungeon entries 2 to 5 when the dungeon before each is marked beaten
 * in GameInformation. It only ever activates, so entries for unbeaten dungeons keep their scene
 * state.
 */
using UnityEngine;

public class DungeonRequirements : MonoBehaviour {

    public GameObject dungeon2;
    public GameObject dungeon3;
    public GameObject dungeon4;
    public GameObject dungeon5;

    // Use this for initialization
    void Start () {
        if (GameInformation.beatDungeon1 == true) {
            dungeon2.SetActive(true);
        }
        if (GameInformation.beatDungeon2 == true)
        {
            dungeon3.SetActive(true);
        }
        if (GameInformation.beatDungeon3 == true)
        {
            dungeon4.SetActive(true);
        }
        if (GameInformation.beatDungeon4 == true)
        {
            dungeon5.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update () {
	}
}
