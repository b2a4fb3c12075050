/*
 * Spider web trigger that traps the character once on entry and re-arms when the character leaves,
 * playing the "Teia" animation both times.
 */
using UnityEngine;

public class Teia : MonoBehaviour {

    bool webIsActive = true;
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.GetComponent<Character>() == null)
        {
            return;
        }
        // The flag stops the web from trapping again until the character exits, and an already
        // trapped character is not trapped twice.
        if (webIsActive && !Character._character.traped)
        {
            webIsActive = false;
            Character._character.TeiaStopLlama();
            gameObject.GetComponent<Animator>().Play("Teia");

        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<Character>() == null)
        {
            return;
        }
        webIsActive = true;
        gameObject.GetComponent<Animator>().Play("Teia");
    }
}
