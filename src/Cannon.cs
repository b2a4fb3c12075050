/*
 * Fires the objects in _bullets one after another from this object's position. After startDelay,
 * each cycle plays the "Cannon" animation, waits 0.5 s, launches the next object and wraps the
 * index to the start, then waits the rest of delay. A shot sound plays only while a live character
 * that has not finished exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cannon : MonoBehaviour {
    public GameObject[] _bullets;
    public float forceY;
    public float forceX;
    public float startDelay;
    public float delay;

    private int currentBullet = 0;
    private Vector2 vel;
    private Animator _anim;

    void Awake() {
        // The launch velocity is fixed here from the serialized forces, so changing forceX or
        // forceY after Awake has no effect.
        vel = new Vector2(forceX, forceY);
        _anim = GetComponent<Animator>();
    }

    void Start() {
        StartCoroutine(Shot());
    }

    IEnumerator Shot() {
        yield return new WaitForSeconds(startDelay);
        while(true) {
            _anim.Play("Cannon", 0, 0);
            yield return new WaitForSeconds(0.5f);
            _bullets[currentBullet].GetComponent<Bullet>().SetBullet(transform.position, vel);
            currentBullet ++;
            if(Character._character != null) {
                if(!Character._character.finished) {
                    SoundManager._soundManager.PlayCannonShot();
                }
            }
            
            if(CharacterEndless._character != null) {
                if(!CharacterEndless._character.finished) {
                    SoundManager._soundManager.PlayCannonShot();
                }
            }
            


            if (currentBullet >= _bullets.Length) {
                currentBullet = 0;
            }
            // The 0.5 s already waited before the shot is subtracted, so shots are delay seconds
            // apart. For example, delay 2 gives a 0.5 s wait, the shot, then a 1.5 s wait.
            yield return new WaitForSeconds(delay - 0.5f);
        }
    }
}
