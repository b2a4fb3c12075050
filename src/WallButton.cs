/*
 * Pressure plate that fires once when any collider without a BaseEnemy enters it. It starts all
 * linked blocks, plays the button sound, disables its own BoxCollider2D and swaps _models[0] for
 * _models[1].
 */
using UnityEngine;

public class WallButton : MonoBehaviour
{
	public WallBlockEngine[] _blocks;
	public GameObject[] _models;
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.GetComponent<BaseEnemy>() == null)
		{
			for(int i = 0; i < _blocks.Length; i++)
			{
				_blocks[i].StartMove();
			}
			_blocks[0].PlayBlockSound();
			SoundManager._soundManager.PlayWallButton();
			GetComponent<BoxCollider2D>().enabled = false;
			_models[0].SetActive(false);
			_models[1].SetActive(true);
		}
	}
}
