/*
 * Button handler that adds a fixed amount to the shared gold total.
 */
using UnityEngine;

public class AddGold : MonoBehaviour
{
    public AddGold()
    {

    }

    public void Add100Gold()
    {
        GameInformation.Gold += 50000;
    }

	void Start () {

	}
	
	void Update () {
		
	}
}
