using UnityEngine;
using UnityEngine.UI;

public class GoldText : MonoBehaviour {
    private Text gold;

    // Use this for initialization
    void Start () {

        gold = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update () {
        // Refreshed every frame, so spending and loading show at once.
        gold.text = (GameInformation.Gold.ToString() + " g");
    }
}
