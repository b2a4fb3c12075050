using UnityEngine;

/// <summary>
/// Pooled shot of Cannon and Enemy_Lava; each SetBullet reuses it from the given place.
/// </summary>
public class Bullet : BaseEnemy {

    public void SetBullet(Vector3 position, Vector2 velocity) {
        transform.position = position;
        gameObject.SetActive(true);
        GetComponent<Rigidbody2D>().velocity = velocity;
    }
}
