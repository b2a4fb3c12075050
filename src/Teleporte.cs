/*
 * Paired portals that move the character or a Teleportable object to the position of the linked
 * portal. Each portal lists the objects that have just arrived at it; an object in that list is
 * not sent back, and leaving the trigger removes it, so a pair does not bounce objects back and
 * forth.
 */
using System.Collections.Generic;
using UnityEngine;

public class Teleporte : MonoBehaviour {

    public GameObject otherTele;
    public List<GameObject> teleportedObjects = new List<GameObject>();
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Character>() != null || other.GetComponent<Teleportable>() != null)
        {
            bool nextTeleContain = false;
            bool currentTeleContain = false;

            //Verifica si no esta en el teletrasnportador siguiente
            for(int i = 0; i < otherTele.GetComponent<Teleporte>().teleportedObjects.Count; i++)
            {
                if(otherTele.GetComponent<Teleporte>().teleportedObjects[i] == other.gameObject)
                {
                    nextTeleContain = true;
                }
            }
            //Verifica si no esta en el teletransportador actual
            for (int i = 0; i < teleportedObjects.Count; i++)
            {
                if (teleportedObjects[i] == other.gameObject)
                {
                    currentTeleContain = true;
                }
            }
			// The bell plays on every entry by a character, including an arrival entry that
			// returns just below without teleporting.
			if (other.GetComponent<Character>() != null || other.GetComponent<CharacterEndless>() != null) {
                SoundManager._soundManager.PlayBell();
            }
            if (currentTeleContain)
            {
                return;
            }
            if (!nextTeleContain)
            {
                // The object is recorded in the destination's list before it is moved, so when it
                // appears in that portal's trigger, the current-portal check there stops it.
                otherTele.GetComponent<Teleporte>().teleportedObjects.Add(other.gameObject);
                other.gameObject.transform.position = otherTele.transform.position;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        for (int i = 0; i < teleportedObjects.Count; i ++)
        {

            if (teleportedObjects[i] == other.gameObject) 
            {
                teleportedObjects.RemoveAt(i);
            }
        }
    }
}
