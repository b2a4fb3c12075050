/*
 * An empty component that declares no members.
 */
using UnityEngine;

public class ChangeLLamaAnimation : MonoBehaviour {

}
