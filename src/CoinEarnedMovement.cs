/*
 * Animates one earned-coin icon: it gets a random angle and an offset of up to 3 by 2 units, stays
 * hidden for a random delay, then flies to _target and switches itself off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CoinEarnedMovement : MonoBehaviour {

	public RectTransform _target;
	private RectTransform _transform;
	public Image _image;

	void Start () {
		_transform = GetComponent <RectTransform>();
		_transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
		_transform.position += new  Vector3(Random.Range(-3f,3f),Random.Range(-2f,2f),0);
		_image.enabled = false;
		StartCoroutine(CoinAnimation());
	}


	public IEnumerator CoinAnimation(){
		yield return new WaitForSeconds(Random.Range(0.3f,1.6f));
		_image.enabled = true;
		yield return new WaitForSeconds(Random.Range(0.3f,1f));
		float vel = 5;
		// Speed starts at 5 units per second and grows by 0.2 each frame; the flight stops within
		// 1 unit of the target.
		while(Vector3.Distance(_target.position,_transform.position) > 1){
			_transform.position = Vector3.MoveTowards(_transform.position,_target.position,Time.deltaTime* vel);
			vel += 0.2f;
			yield return null;
		}
		gameObject.SetActive(false);
	}
}
