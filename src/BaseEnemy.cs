using UnityEngine;

/// <summary>
/// Marks a hazard: a runner whose trigger touches a BaseEnemy dies, and wall buttons ignore it.
/// </summary>
public class BaseEnemy : MonoBehaviour {
}
