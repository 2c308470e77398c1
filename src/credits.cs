using UnityEngine;

public class credits : MonoBehaviour {

    public GameObject shade;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Shows or hides the credits panel and its shade together, based on whether this panel is
    /// currently active.
    /// </summary>
    public void OnOff()
    {
        if (gameObject.activeInHierarchy)
        {
            shade.SetActive(false);
            gameObject.SetActive(false);
        }
        else
        {
            shade.SetActive(true);
            gameObject.SetActive(true);
        }
    }
}
