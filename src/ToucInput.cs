/*
 * Screen-wide touch handler that turns presses into character actions: a press starts a stopped
 * character, frees a trapped one from a web, and otherwise jumps. Holding the press keeps the
 * character flying on every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ToucInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public static ToucInput _touchInput;
	public static bool mouseDown;

	float startTimer;
    // Use this for initialization

    void Awake()
    {
        // Presses in the first 0.2 seconds after Awake do not start the run.
        startTimer = Time.time + 0.2f;
        _touchInput = this;
    }
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
		if (mouseDown) {
            Character._character.flying = true;
        } else {
            Character._character.flying = false;
        }

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(Character._character._state == Character.State.Stoped)
        {
            if(startTimer <= Time.time)
            Character._character.StartRunning();
        }
		else if (Character._character.traped) {
			Character._character.TeiaStartMove ();
		}
		else {
			Character._character.Jump ();
		}
		// Static, so the held state is shared; it is set after any press, including an ignored
		// early one.
		mouseDown = true;
    }
	public void OnPointerUp(PointerEventData eventData)
    {
        mouseDown = false;
    }

    public void Restart()
    {
        Character._character.Death();
    }
}
