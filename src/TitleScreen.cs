/*
 * Drives the title screen. Start enables Load only when a save file with content exists, makes
 * sure one Game Information object exists, and starts title music. The menu buttons load scenes,
 * or save and quit.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleScreen : MonoBehaviour {

    public GameObject gameInformationBase;
    public GameObject enterConfirmPanel;
    public Button loadGameButton;
    public Sound soundManager;


    // Use this for initialization
    void Start () {
        Debug.Log(Application.persistentDataPath);
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            // A file of one byte or less counts as no save, so Load stays disabled.
            if (file.Length > 1)
            {
                loadGameButton.interactable = true;
            }
            else
            {
                loadGameButton.interactable = false;
            }
            file.Close();
        }
        else
        {
            loadGameButton.interactable = false;
        }
        if (GameObject.FindGameObjectWithTag("Game Information") == null)
        {
            // The holder is created only when none tagged exists, so returning to the title does
            // not duplicate it; the rename drops Instantiate's "(Clone)" suffix.
            Instantiate(gameInformationBase, new Vector3(0, 0, 0), Quaternion.identity);
            GameObject.FindGameObjectWithTag("Game Information").name = ("Game Information");
        }
        


        
        soundManager = GameObject.FindGameObjectWithTag("SoundSystem").GetComponent<Sound>();
        // When the flag is set, the music already playing is left alone this once and the flag is
        // cleared.
        if (Sound.justWokeUp)
        {
            Sound.justWokeUp = false;
        }
        else
        {
            soundManager.StopAllMusic();
            soundManager.PlayTitleScreenMusic();
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
    public void OnOffStartGame()
    {
        // With no save to load, the new game starts directly; otherwise each call shows or hides
        // the confirm panel.
        if(!loadGameButton.IsInteractable())
        {
            PlayButton();
        }
        else if (!enterConfirmPanel.gameObject.activeInHierarchy)
        {
            enterConfirmPanel.gameObject.SetActive(true);
        }
        else
        {
            enterConfirmPanel.gameObject.SetActive(false);
        }
        
    }
    public void TutorialButton()
    {
        SceneManager.LoadScene("Tutorial");
    }
    public void QuitButton()
    {
        if (GameObject.FindGameObjectWithTag("Character Factory") != null)
        {
            // When a factory exists, the game saves through its GameInformation before quitting.
            GameObject.FindGameObjectWithTag("Character Factory").GetComponent<CharacterFactory>().GetGameInformation().Save();
        }
        
        Application.Quit();
    }
    public void PlayButton()
    {
        if (GameObject.FindGameObjectWithTag("Character Factory") != null)
        {
            Debug.Log("Deleting character factory");
            // Removes the existing factory before the opening scene loads.
            Destroy(GameObject.FindGameObjectWithTag("Character Factory"));
        }
        SceneManager.LoadScene("Opening Scene");
    }
    public void LoadGame()
    {
        // The flag is static, so it stays set after the scene change.
        GameInformation.isLoaded = true;

        SceneManager.LoadScene("town");
    }

    public void AdButton()
    {
        SceneManager.LoadScene("MainScene");
    }
}
