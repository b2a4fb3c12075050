/*
 * Collecting passes this coin's position and object to the endless scene manager.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	public void  Collect()
	{
		EndlessSceneManager._endlessSceneManager.CollectCoin(transform.position, gameObject);
	}
}
