/*
 * Scrolling notification banner. ReStartTick activates the object with a message; Update then
 * slides the text left at time units per second, wrapping back to the start past the left bound.
 * After forThisLong seconds, it hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyNotification : MonoBehaviour {
    public GameObject text;
    public Text realtext;
    public Vector3 oldpos;

    public float time = 2F;
    public float forThisLong = 6F;
    private float timeTick = 0F;
    private bool started = false;

    private int xbound = -629;

    private void Start()
    {
        oldpos = new Vector3(580F, -86F, 0F);
        text.transform.position = oldpos;
    }

    private void Update()
    {
        if (started)
        {
            text.transform.Translate(Vector3.left * Time.deltaTime * time);

            if (text.transform.position.x <= xbound)
            {
                text.transform.position = oldpos;
            }

            // The check runs before the increment, so the banner stays up one frame past
            // forThisLong.
            if (timeTick >= forThisLong)
            {
                started = false;
                gameObject.SetActive(false);
            }
            timeTick += Time.deltaTime;
            
        }
    }

    public void ReStartTick(string message)
    {
        text.transform.position = oldpos;

        gameObject.SetActive(true);
        started = true;
        realtext.text = message;
        timeTick = 0F;
    }
}
