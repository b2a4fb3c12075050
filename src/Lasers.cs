/*
 * Sizes a laser beam to reach the first collider in its path, sending a ray left or right and
 * stretching both the hit box and the light sprite to the distance hit, repeated every 0.05
 * seconds for as long as the object lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lasers : BaseEnemy
{
    public Transform lightSprite;
    public LayerMask collidersObjects;
    public BoxCollider2D _collider2D;
    public bool inverted;

    void Start()
    {
        StartCoroutine(LaserChecker());
    }

    public void SetLightSize()
    {
        // The ray reaches at most 16 units and hits only layers in collidersObjects; if nothing is
        // hit, distance is 0 and the beam shrinks to nothing.
        RaycastHit2D hit;
        if (!inverted)
            hit = Physics2D.Raycast(transform.position, Vector2.right, 16, collidersObjects);
        else
            hit = Physics2D.Raycast(transform.position, -Vector2.right, 16, collidersObjects);
        var distance = hit.distance;
        _collider2D.size = new Vector2(distance, _collider2D.size.y);
        // Moving the box by half its width puts one edge at the emitter. For example, a hit at 6
        // units gives size x 6, offset x 3 and sprite scale x 6.
        _collider2D.offset = new Vector2(distance / 2f, _collider2D.offset.y);
        lightSprite.localScale = new Vector3(distance, lightSprite.localScale.y, lightSprite.localScale.z);
    }

    IEnumerator LaserChecker()
    {
        // The loop never ends, so the beam tracks moving colliders about 20 times a second until
        // the object is disabled or destroyed.
        while (true)
        {
            SetLightSize();
            yield return new WaitForSeconds(0.05f);
        }
    }

}
