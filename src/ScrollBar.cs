/*
 * Clamps this object's world y position to the range 0 to 800 when CheckBounds is called, leaving
 * x and z unchanged.
 */
using UnityEngine;

public class ScrollBar : MonoBehaviour {

    public Transform position;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void CheckBounds() {
        Debug.Log("HIIIIIIII");
        // Storing the position in a Vector2 drops z, so z is taken from transform again below.
        Vector2 temp = transform.position;
        if (transform.position.y > 800f) {
            temp.y = 800f;
        }
        if (transform.position.y < 0f) {
            temp.y = 0f;
        }
        transform.position = new Vector3(temp.x, temp.y, transform.position.z);
    }
}
