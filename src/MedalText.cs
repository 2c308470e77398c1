using UnityEngine;
using UnityEngine.UI;

public class MedalText : MonoBehaviour {
    private Text medals;
    // Use this for initialization
    void Start () {
        medals = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
        // Polled every frame, like the gold display, so medal spending shows at once.
        medals.text = (GameInformation.Medals.ToString() + " m");
	}
}
