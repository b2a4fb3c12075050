/*
 * Launches 2D bodies upward on trigger contact. It sets the body's vertical speed to jumpForce,
 * swaps its two models and turns off its collider, then rearms after rearmTimer seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Jumper : MonoBehaviour
{
    public float jumpForce;

    /// <summary>
    /// Blocks any new launch until Rearm finishes.
    /// </summary>
    public bool jumped;

    public GameObject[] _models;

    public float rearmTimer;

    void OnTriggerEnter2D(Collider2D other)
    {
        // Looks for a Rigidbody2D on the collider, then on its parent, then on its grandparent,
        // and uses the first one found. A collider with none up to two levels is ignored.
        if (!jumped)
        {
            if (other.GetComponent<Rigidbody2D>() != null)
            {
                Jump(other.GetComponent<Rigidbody2D>());
            }
            else if (other.transform.parent != null && other.transform.parent.GetComponent<Rigidbody2D>() != null)
            {
                Jump(other.transform.parent.GetComponent<Rigidbody2D>());
            }
            else if (other.transform.parent != null && other.transform.parent.parent != null && other.transform.parent.parent.GetComponent<Rigidbody2D>() != null)
            {
                Jump(other.transform.parent.parent.GetComponent<Rigidbody2D>());
            }
        }
    }

    public void Jump(Rigidbody2D rig)
    {
        jumped = true;
        // Turning the collider off stops the trigger firing again while the body still overlaps
        // it.
        GetComponent<BoxCollider2D>().enabled = false;
        // Needs at least two models: index 0 shows when armed and index 1 when triggered.
        _models[0].SetActive(false);
        _models[1].SetActive(true);
        // Keeps the horizontal speed and replaces the vertical one. For example, (3, -5) with
        // jumpForce 12 becomes (3, 12).
        rig.velocity = new Vector2(rig.velocity.x, jumpForce);
        StartCoroutine(Rearm());
    }

    IEnumerator Rearm()
    {
        yield return new WaitForSeconds(rearmTimer);
        GetComponent<BoxCollider2D>().enabled = true;
        _models[0].SetActive(true);
        _models[1].SetActive(false);
        jumped = false;
    }
}
