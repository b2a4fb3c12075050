/*
 * Spinning fan that pushes the character: while the character is inside its trigger, the vent flag
 * and this fan's speed are set, and the flag is cleared on exit.
 */
using UnityEngine;

public class Vent : MonoBehaviour {

    public Rigidbody model;
    public float ventVel = 2f;
	// Use this for initialization
	void Start () {
        // Raised first so that the y spin of 30 set next is not clamped by the lower default cap.
        model.maxAngularVelocity = 100;
        model.angularVelocity = new Vector3(0, 30, 0);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.GetComponent<Character>() != null)
        {
            Character._character.vent = true;
            Character._character.ventVel = ventVel;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<Character>() != null)
        {
            Character._character.vent = false;
        }
    }
}
