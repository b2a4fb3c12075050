/*
 * Walks an enemy sideways at a constant speed and turns it around when a probe point touches the
 * wall layer. A wall hit within 0.05 s after a turn kills it instead: its collider is disabled,
 * its model hidden and its blood effect shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_AI : BaseEnemy
{
    Rigidbody2D _rigid;

    bool alive = true;

    public float vel;
    public Transform _model;
    public Transform checkCollision;
    public LayerMask whatIsWall;
    public int dir;
    Quaternion targetDir;
    float lastFlip;

    public GameObject bloodFx;
    void Awake()
    {
        _rigid = GetComponent<Rigidbody2D>();
    }
    void Start()
    {
        _rigid.velocity = new Vector2(dir * vel,0);
    }

    void FixedUpdate()
    {
        if (!alive)
        {
            return;
        }
        
        if (Physics2D.OverlapPoint(checkCollision.position,whatIsWall))
        {
            if(lastFlip <= Time.time)
            {
                StartCoroutine(Flip());
            }
            else
            {
                Die();
            }
            
        }
    }

    void Die()
    {
        alive = false;
        bloodFx.SetActive(true);
        GetComponent<BoxCollider2D>().enabled = false;
	    _model.gameObject.SetActive(false);
	    
	    SoundManager._soundManager.PlaySplash();
        
    }
    IEnumerator Flip()
    {
        lastFlip = Time.time + 0.05f;
        dir *= -1;
        // Setting y to 0 also clears any vertical speed at the turn.
        _rigid.velocity = new Vector2(dir * vel ,0);
        if (dir == -1)
        {
            // Identity faces one way and a half-turn about y faces the other. The model is slerped
            // until it matches exactly.
            targetDir = new Quaternion(0, 0, 0, 1);
        }
        else
        {
            targetDir = new Quaternion(0, 1, 0, 0);
        }
        while (_model.localRotation != targetDir)
        {
            _model.localRotation = Quaternion.Slerp(_model.localRotation, targetDir, Time.deltaTime * 30);
            yield return null;

        }
    }
}
