/*
 * Door toggled by the character touching its trigger. The touch sets a flag that the next
 * FixedUpdate consumes: it flips on, swaps the two button models and plays the button sound. While
 * on, the door eases back to its starting spot. While off, it moves doorSize times dir away, down
 * for vertical doors or left otherwise.
 */
using UnityEngine;

public class DoorLight : MonoBehaviour {

    public GameObject[] buttonModels;
    public Transform door;
    public float doorSize;
    public float vel = 6;
    private Vector3 closedDoor;
    private Vector3 openedDoor;
    public bool vertical;
    public bool on;
    public int dir;
    private bool changeDir;

    void Start()
    {
        closedDoor = door.position;
        if (vertical)
        {
            // dir scales and signs the travel: dir -1 with doorSize 2 opens 2 units upward on a
            // vertical door.
            openedDoor = new Vector3(door.position.x, door.position.y - doorSize * dir, door.position.z);
        }
        else
        {
            openedDoor = new Vector3(door.position.x - doorSize * dir, door.position.y, door.position.z);
        }

        if (on){
            buttonModels[0].SetActive(false);
            buttonModels[1].SetActive(true);
        } else
        {
            buttonModels[0].SetActive(true);
            buttonModels[1].SetActive(false);
        }
    }


    void FixedUpdate()
    {
        // Any number of touches between two fixed steps give a single toggle, since the flag is
        // only reset here.
        if (changeDir){
            if (!on) {
                on = true;
                SoundManager._soundManager.PlayWallButton();
                buttonModels[0].SetActive(false);
                buttonModels[1].SetActive(true);
            }else
            {
                on = false;
                buttonModels[0].SetActive(true);
                buttonModels[1].SetActive(false);
                SoundManager._soundManager.PlayWallButton();
            }
            changeDir = false;
        }
        if (!on)
        {
            door.position = Vector3.Lerp(door.position, openedDoor, Time.deltaTime * vel);
        }
        else
        {
            door.position = Vector3.Lerp(door.position, closedDoor, Time.deltaTime * vel);
        }
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Character>() != null)
        {
            changeDir = true;
        }
    }
}
