using UnityEngine;

/// <summary>
/// Marker component. Teleporte also moves objects that carry it, not only the Character.
/// </summary>
public class Teleportable : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
