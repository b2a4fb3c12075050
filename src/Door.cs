/*
 * Button-driven sliding door. Each frame a circle at checkPoint tests the collideWith layers, and
 * inverse flips the result. While pressed, the door eases toward its open spot, doorSize below or
 * left of its start, and it eases back otherwise, swapping the button mesh.
 */
using UnityEngine;

public class Door : MonoBehaviour {

    public Mesh[] buttonModels;
    public MeshFilter _button;
    public Transform checkPoint;
	public float radius = 0.3f;
	public LayerMask collideWith;
	public Transform door;
    public GameObject _collider;
	public bool isColliding;
	public float doorSize;
	public float vel = 6;
	private Vector3 closedDoor;
	private Vector3 openedDoor;
	public bool vertical;
    private bool on;
	public bool inverse;

    void Start()
    {
        closedDoor = door.position;
        if (vertical){
            openedDoor = new Vector3(door.position.x, door.position.y - doorSize, door.position.z);
        }else{
			openedDoor = new Vector3(door.position.x - doorSize, door.position.y, door.position.z);
		}
	}


	void Update () {
		isColliding = Physics2D.OverlapCircle(checkPoint.position,radius,collideWith);
        if (inverse){
            isColliding = !isColliding;
        }

		// on keeps the last state, so the button sound plays once per change instead of every
		// frame.
		if(isColliding){
			if (!on) {
				on = true;
				SoundManager._soundManager.PlayWallButton();
			}
            // Lerp by deltaTime times vel closes a share of the remaining gap each frame: at vel 6
            // and 60 fps about 10 percent, which gives an eased slide.
            door.position = Vector3.Lerp(door.position, openedDoor, Time.deltaTime * vel);
            _button.mesh = buttonModels[1];
        }
        else{
			if (on) {
				on = false;
				SoundManager._soundManager.PlayWallButton();
			}
            door.position = Vector3.Lerp(door.position, closedDoor, Time.deltaTime * vel);
            _button.mesh = buttonModels[0];
        }
	}

    void OnTriggerEnter2D(Collider2D other){
	}
}
