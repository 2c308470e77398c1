/*
 * Shows and flips the global music setting held in Sound.musicOn. Start colours the button image
 * by the current setting. ToggleMusic switches it, stopping music when turned off, or restarting
 * the theme for the active scene ("test", "town" or "title") when turned on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MusicToggle : MonoBehaviour {
    private Sound soundManager;
    public Image buttonColor;

    public Dungeon dungeonReference;

    void Start()
    {
        soundManager = GameObject.FindGameObjectWithTag("SoundSystem").GetComponent<Sound>();
        if (Sound.musicOn)
        {
            buttonColor.color = new Color32(78, 248, 128, 255);
        }
        else
        {
            buttonColor.color = new Color32(248, 105, 78, 255);
        }
    }

    void Update()
    {
        // Runs every frame, so any music started elsewhere while the setting is off is stopped
        // again.
        if (!Sound.musicOn)
        {
            soundManager.StopAllMusic(); 
        }
    }

    public void ToggleMusic()
    {
        
        if (Sound.musicOn)
        {
            buttonColor.color = new Color32(248, 105, 78, 255);
            soundManager.StopAllMusic();
            Sound.musicOn = false;
        }
        else
        {
            Sound.musicOn = true;
            buttonColor.color = new Color32(78, 248, 128, 255);
            // In any other scene, turning music on starts nothing here.
            if(SceneManager.GetActiveScene().name == "test")
            {
                soundManager.StopAllMusic();
                soundManager.PlayBattleThemeMusic();
            }
            if (SceneManager.GetActiveScene().name == "town")
            {
                soundManager.StopAllMusic();
                soundManager.PlayTownScreenMusic();
            }
            if (SceneManager.GetActiveScene().name == "title")
            {
                soundManager.StopAllMusic();
                soundManager.PlayTitleScreenMusic();
            }
        }
    }
}
