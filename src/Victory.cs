using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after the boss falls. All its work happens in Start, which needs objects tagged "Dungeon"
/// and "SoundSystem" in the scene.
/// </summary>
public class Victory : MonoBehaviour {

    private Sound soundManager;
    public MyNotification notification;
    public float x;
    public float y;
    public CombatSystem combatSystem;
    public GameObject victoryGroup; //The NPC and image that opens when you beat the dungeon boss
    public GameObject shade;
    private Dungeon currentDungeon;
    private string dungeonName;
    public Button button1;
    public Button button2;
    

    // Use this for initialization
    void Start () {
        currentDungeon = GameObject.FindGameObjectWithTag("Dungeon").GetComponent<Dungeon>();
        soundManager = GameObject.FindGameObjectWithTag("SoundSystem").GetComponent<Sound>();
        dungeonName = currentDungeon.dungeonName;
        soundManager.PlayVictoryThemeMusic();


        // Names must match dungeonName exactly. Any other name awards no medal and shows no
        // notice.
        switch(dungeonName) {
            case "Cave of Harrowing-ness":
                GameInformation.beatDungeon1 = true;
                GameInformation.Medals++;
                notification.ReStartTick("You have earned 1 medal!");
                break;
            case "Demon Carnival" :
                GameInformation.beatDungeon2 = true;
                GameInformation.Medals++;
                notification.ReStartTick("You have earned 1 medal!");
                break;
            case "Umbragog's Zoo" :
                GameInformation.beatDungeon3 = true;
                GameInformation.Medals++;
                notification.ReStartTick("You have earned 1 medal!");
                break;
            case "Elemental Dump" :
                GameInformation.beatDungeon4 = true;
                GameInformation.Medals++;
                notification.ReStartTick("You have earned 1 medal!");
                break;
            case "Lair of Dun-Umbragog" :
                GameInformation.beatDungeon5 = true;
                GameInformation.Medals++;
                notification.ReStartTick("You have earned 1 medal!");
                break;

        }

        CombatSystem.pause = true; //Pause the game
        shade.SetActive(true); //Make the screen dark

        // The inspector values x and y set the shake strength, with no depth movement, over one
        // second.
        Vector3 shakeStrength = new Vector3(x, y, 0f);
        iTween.ShakePosition(gameObject, shakeStrength, 1.0f);
    }
    
    // Update is called once per frame
    void Update () {
        
    }

    /// <summary>
    /// Start runs once per component, so reopening this panel later does not replay the victory
    /// music or award another medal.
    /// </summary>
    public void FightAgain() { //Restart the boss fight
        soundManager.PlayBossThemeMusic(); //Start playing battle theme music again
        shade.SetActive(false);
        gameObject.SetActive(false); //Disable the Victory panel
        victoryGroup.SetActive(false); //Disable the Victory group
        CombatSystem.pause = false; //Unpause battle
    }
    
}
