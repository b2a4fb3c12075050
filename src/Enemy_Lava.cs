/*
 * Fires pooled bullets from its own starting position at a fixed velocity, first after startDelay
 * and then every delay seconds. It cycles through _bullets, so the oldest shot is reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Lava : MonoBehaviour
{
    public Bullet[] _bullets;
    public float forceY;
    public float forceX;
    public float startDelay;
    public float delay;
    int currentBullet;
    Vector2 initPos;
    Vector2 vel;

     void Awake()
    {
        // Origin and velocity are fixed here, so later moves or force changes do not affect shots.
        initPos = transform.position;
        vel  = new Vector2(forceX, forceY);
    }

    void Start()
    {
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        yield return new WaitForSeconds(startDelay);
        while (true)
        {
            _bullets[currentBullet].SetBullet(initPos,vel);
            currentBullet ++;
            if (currentBullet >= _bullets.Length)
            {
                currentBullet = 0;
            }

            yield return new WaitForSeconds(delay);
        }
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }
}
