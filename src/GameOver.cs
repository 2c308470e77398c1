using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {

	private Sound soundManager;

	// Use this for initialization
	void Start () {
		// Needs an object tagged SoundSystem with a Sound component. All music stops when this
		// screen starts.
		soundManager = GameObject.FindGameObjectWithTag("SoundSystem").GetComponent<Sound>();
		soundManager.StopAllMusic();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void QuitToTown()
	{
		SceneManager.LoadScene("town");
	}
}
