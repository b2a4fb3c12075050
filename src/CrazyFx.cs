/*
 * Scrolls the material's texture diagonally by 0.015 per fixed step and resets it once x reaches
 * 1, about every 67 steps.
 */
using UnityEngine;

public class CrazyFx : MonoBehaviour {

	public Material _mat;
	private Vector2 offsetAmount = new Vector2(0.015f,0.015f);

	void FixedUpdate () {
		_mat.mainTextureOffset+= offsetAmount;
		if(_mat.mainTextureOffset.x >= 1)
			_mat.mainTextureOffset = Vector2.zero;
	}
}
