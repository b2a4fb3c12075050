/*
 * Sets off a timed trap when any 2D trigger touches it. The coroutine swaps in the active material
 * and animation, and after startDelay enables the colliders of the activated models. After delay
 * it resets everything and allows the trap to fire again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skull : MonoBehaviour {
    public Animator _anim;
    public float delay;
    public float startDelay;
    public GameObject[] _modelsDesactivated, _modelsActivated;
    public Material[] _materials;
    bool active;

    void OnTriggerEnter2D (Collider2D other) {
        // While the trap is active, further contacts are ignored.
        if (active == false) {
            active = true;
            StartCoroutine (Trap ());
        }
    }

    IEnumerator Trap () {
        SoundManager._soundManager.PlayWallButton ();
        GetComponent<MeshRenderer> ().material = _materials[1];
        _anim.Play ("ActivateTrap");
        yield return new WaitForSeconds (startDelay);
        for (int i = 0; i < _modelsActivated.Length; i++) {
            _modelsActivated[i].GetComponent<BoxCollider2D> ().enabled = true;
        }
        yield return new WaitForSeconds (delay);
        DesactiveTrap ();
    }

    void DesactiveTrap () {
        active = false;
        GetComponent<MeshRenderer> ().material = _materials[0];
        _anim.Play ("Empty");
        for (int i = 0; i < _modelsActivated.Length; i++) {
            // Models are swapped by matching index, so _modelsDesactivated needs at least as many
            // entries as _modelsActivated.
            _modelsActivated[i].SetActive (false);
            _modelsDesactivated[i].SetActive (true);
            _modelsActivated[i].GetComponent<BoxCollider2D> ().enabled = false;
        }
    }
}
