/*
 * Moves an object along a looping list of waypoints at vel units per second. It switches to the
 * next target once within minDistToTarget and starts turning the model on each switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Patrol : MonoBehaviour
{
    public float vel;
    public float minDistToTarget;
    public Transform[] targets;
    int currentTarget;
    public Transform _transform;
    public Transform _model;
    public int dir;
    Quaternion targetDir;

    void FixedUpdate()
    {
        _transform.position = Vector2.MoveTowards(_transform.position, targets[currentTarget].position, Time.deltaTime * vel );

        // With minDistToTarget at 0 this never passes, because a distance is never below zero.
        if (Vector2.Distance(_transform.position, targets[currentTarget].position) < minDistToTarget)
        {
            currentTarget++;
            if (currentTarget >= targets.Length)
            {
                currentTarget = 0;
            }

            // The facing alternates on every arrival, whatever the path direction. A Flip still
            // running slerps toward the new target too.
            StartCoroutine(Flip());
        }
    }
    IEnumerator Flip()
    {
        dir *= -1;

        if (dir == 1)
        {
            targetDir = new Quaternion(0, 0, 0, 1);
        }
        else
        {
            targetDir = new Quaternion(0, 1, 0, 0);
        }
        while (_model.localRotation != targetDir)
        {
            _model.localRotation = Quaternion.Slerp(_model.localRotation, targetDir, Time.deltaTime * 5);
            yield return null;

        }
    }
}
