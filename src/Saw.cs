using UnityEngine;

public class Saw : MonoBehaviour {
	public Rigidbody model;
	// Use this for initialization
	void Start () 
	{
		// Raised first because Unity clamps angularVelocity to maxAngularVelocity, which defaults
		// to 7.
		model.maxAngularVelocity = 22f;

		model.angularVelocity = new Vector3(0,0,22);
	}
}
