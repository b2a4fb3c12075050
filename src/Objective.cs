/*
 * Handles one totem part in a level: it spins, can be switched on, and reports being collected.
 * When an InGameSceneManager exists, it registers itself in objectiveOrder at its id and reports
 * pickups there. Without that manager, picking it up completes the level through Character.
 */
using UnityEngine;

public class Objective : MonoBehaviour {
	public int id;
	public Rigidbody model;
	public GameObject particles;
	public Material offMaterial;
	public Material onMaterial;
	public BoxCollider2D _collider;

	void Start () {
		// Parts other than 0 start with the off material and wait for ActiveThis. Part 0 plays its
		// pop animation at once.
		if(id != 0)
		{
			model.GetComponent<MeshRenderer>().material = offMaterial;
		}else{
			GetComponent<Animator>().Play("PopTotemPart");
		}
		

		// Spins the rigidbody at 5 radians per second about the vertical axis.
		model.angularVelocity = new Vector3(0,5,0);
		if(InGameSceneManager._inGameSceneManager != null)
			InGameSceneManager._inGameSceneManager.objectiveOrder[id] = gameObject;
	}
	public void GetPart()
	{
		// A hunt has no InGameSceneManager: its one part completes it.
		if(InGameSceneManager._inGameSceneManager != null)
			InGameSceneManager._inGameSceneManager.GetTotemPart(id, transform.position);
		else
			Character._character.LevelComleted(transform.position);
		gameObject.SetActive(false);
		SoundManager._soundManager.PlayGetTotemPart();
		SoundManager._soundManager.PlayGetArtefact();
	}
	/// <summary>
	/// Turns on the collider so the part can be collected, shows the on material and particles, and
	/// plays the pop animation and a bell.
	/// </summary>
	public void ActiveThis()
	{
		_collider.enabled = true;
		GetComponent<Animator>().Play("PopTotemPart");
		SoundManager._soundManager.PlayBell();
		model.GetComponent<MeshRenderer>().material = onMaterial;
		particles.SetActive(true);

	}
}
