/*
 * Sets the object's Rigidbody2D drifting straight up at 1.2 units per second, and destroys the
 * object when DesrtoyIt is called.
 */
using UnityEngine;

public class LlamaSpirit : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 1.2f);
    }

    public void DesrtoyIt()
    {
        Destroy(gameObject);
    }
}
