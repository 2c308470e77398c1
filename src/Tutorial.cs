/*
 * Steps a three-screen tutorial overlay forward on each click and pauses combat while it shows.
 * Tutor shows the first screen and the shade and sets CombatSystem.pause. OnClick moves from
 * screen 1 to 2 to 3; from screen 3 it hides every screen, the shade and this object, and clears
 * the pause.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {
    public GameObject screen1;
    public GameObject screen2;
    public GameObject screen3;
    public GameObject pauseShade;


    public void OnClick()
    {
        // Checks run in screen order, so if several screens are active, the lowest-numbered one
        // decides the step.
        if (screen1.gameObject.activeInHierarchy)
        {
            screen1.SetActive(false);
            screen2.SetActive(true);
            screen3.SetActive(false);
        }
        else if (screen2.gameObject.activeInHierarchy)
        {
            screen1.SetActive(false);
            screen2.SetActive(false);
            screen3.SetActive(true);
        }
        else if (screen3.gameObject.activeInHierarchy)
        {
            screen1.SetActive(false);
            screen2.SetActive(false);
            screen3.SetActive(false);
            this.gameObject.SetActive(false);
            pauseShade.SetActive(false);
            CombatSystem.pause = false;
        }
        
    }

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
    }

    public void Tutor()
    {
        this.gameObject.SetActive(true);
        CombatSystem.pause = true;
        screen1.SetActive(true);
        pauseShade.SetActive(true);
    }
}
