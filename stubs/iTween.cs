// Stand-in for iTween, which no registry serves: ShakePosition only. It shakes the object's position
// within the amount for the given time, then puts it back.
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 amount;
    private Vector3 start;
    private float time;
    private float elapsed;

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTween shake = target.AddComponent<iTween>();
        shake.amount = amount;
        shake.time = time;
        shake.start = target.transform.position;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= time)
        {
            transform.position = start;
            enabled = false;
            return;
        }
        transform.position = start + new Vector3(amount.x * Random.Range(-1f, 1f), amount.y * Random.Range(-1f, 1f), amount.z * Random.Range(-1f, 1f));
    }
}
