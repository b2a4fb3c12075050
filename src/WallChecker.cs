/*
 * Flips the character's direction whenever any collider enters this trigger, whatever object it
 * belongs to.
 */
using UnityEngine;

public class WallChecker : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
        Character._character.ChangeDirection();
    }
}
