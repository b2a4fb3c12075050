/*
 * Declares a component with no members.
 */
using UnityEngine;

public class Porta : MonoBehaviour {

	

}
