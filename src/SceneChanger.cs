using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handlers that lead on from a scene: the opening, tutorial and ad scenes, and the town's
/// dungeon buttons.
/// </summary>
public class SceneChanger : MonoBehaviour {

	public void LoadScene (string sceneName) {
		SceneManager.LoadScene(sceneName);
	}

	// The dungeon is spawned under the kept Dungeon Factory, so the battle scene finds it.
	public void EnterDungeon (string dungeonName) {
		GameObject.FindGameObjectWithTag("Dungeon Factory").GetComponent<DungeonFactory>().SpawnDungeon(dungeonName);
		SceneManager.LoadScene("test");
	}
}
