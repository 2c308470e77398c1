using UnityEngine;
using UnityEngine.UI;

public class PauseGame : MonoBehaviour {

    bool gamePause;

	// Use this for initialization
	void Start () {

        gamePause = false;

	}
	
	// Update is called once per frame
	void Update () {
		
	}



    /// <summary>
    /// Toggles between frozen and normal speed. A timeScale of 0 halts deltaTime-driven updates and
    /// physics until it is set back to 1.
    /// </summary>
    void Pause()
    {
        if (!gamePause)
        {
            Time.timeScale = 0;
            gamePause = true;
        }
        else if (gamePause == true)
        {
            Time.timeScale = 1;
            gamePause = false;
        }
    }

}
