/*
 * Moves an object along a quadratic Bezier arc from where it spawned to a target, and hides it on
 * arrival. Each enable restarts the flight with a new random arc height.
 */
using UnityEngine;

public class KeyBullet : MonoBehaviour
{
    Vector3 launchStartLocation;

    public float startVelocity;
    public float maxArcHeght;

    float ArchHeigth;

    float bezierProgress;

    public Transform target;
    float minDistanceToUnit = 0.3f;

    void Awake()
    {
        // Stored once, so every flight starts from the spawn position.
        launchStartLocation = transform.position;
    }

    void Start()
    {
        // Starts hidden; a flight runs only when something enables the object.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // A random offset between -maxArcHeght and maxArcHeght, added to the midpoint's y, so the
        // arc can bend up or down.
        ArchHeigth = Random.Range(-maxArcHeght, maxArcHeght);
        transform.position = launchStartLocation;
        bezierProgress = 0f;
    }

    void Update()
    {
        // t grows by elapsed seconds, so a flight reaches t = 1 after about one second. The target
        // is read every frame, so the arc follows a moving target.
        bezierProgress += Time.deltaTime;

        gameObject.transform.position = Bezier3(launchStartLocation, new Vector3((launchStartLocation.x + target.position.x) * 0.5f,
                        (launchStartLocation.y + target.position.y) * 0.5f + ArchHeigth, (launchStartLocation.z + target.position.z) * 0.5f), target.position, bezierProgress);
        if (Vector3.Distance(target.position, transform.position) < minDistanceToUnit)
        {
            gameObject.SetActive(false);
        }
    }

    public Vector3 Bezier3(Vector3 start, Vector3 control, Vector3 end, float t)
    {
        // At t = 0.5 this gives 0.25 start, plus 0.5 control, plus 0.25 end.
        return (1 - t) * (1 - t) * start + 2 * t * (1 - t) *
       control + t * t * end;
    }
}
