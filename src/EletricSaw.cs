/*
 * Spinning saw enemy that loops along a path of waypoints. It raises the rigidbody's angular limit
 * to 22 so the starting spin of 22 around Z is not clamped. It snaps to the current waypoint,
 * then, after delay, moves its transform toward each waypoint in turn.
 */
using System.Collections;
using UnityEngine;

public class EletricSaw : BaseEnemy {

    public float vel;
    public float minDistToTarget;
    public Transform[] targets;
    public int currentTarget;
    public Transform _transform;
    public Rigidbody _rigid;
    public float delay;

    void Start()
    {
        _rigid.maxAngularVelocity = 22;
        _rigid.angularVelocity = new Vector3(0, 0, 22);
        _transform.position = targets[currentTarget].transform.position;
        StartCoroutine(MoveBlock());
    }

    IEnumerator MoveBlock()
    {
        yield return new WaitForSeconds(delay);
        while (true)
        {
            _transform.position = Vector3.MoveTowards(_transform.position, targets[currentTarget].position, Time.deltaTime * vel);
            // Distance is measured in 2D, ignoring z. Within minDistToTarget the next waypoint is
            // chosen, and after the last one it wraps to index 0.
            if (Vector2.Distance(_transform.position, targets[currentTarget].position) < minDistToTarget)
            {
                currentTarget++;
                if (currentTarget >= targets.Length)
                {
                    currentTarget = 0;
                }
            }
            yield return null;
        }
    }

}
