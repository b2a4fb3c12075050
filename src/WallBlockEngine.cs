/*
 * Moves a block through its targets in order, after waiting delay seconds. Each frame it steps at
 * vel units per second toward the current target. When a looping block passes its last target, it
 * starts again from the first. A non-looping block stops there and then starts every
 * WallBlockEngine in nextBlock, so blocks can trigger one another in a chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallBlockEngine : MonoBehaviour 
{

	public float vel;
	public float minDistToTarget;

	public Transform[] targets;
	private int currentTarget;

	public Transform _transform;
	bool ended;

	public GameObject[] nextBlock;
	public int dist;

	public bool autostart;
	public bool loop;
	public float delay;
	// Use this for initialization
	void Start () 
	{
		if(autostart)
		{
			StartMove();
		}
	}
	
	public void StartMove()
	{
		StartCoroutine(MoveBlock());
	}
	IEnumerator MoveBlock()
	{
		yield return new WaitForSeconds(delay);

		while(!ended)
		{
			_transform.position = Vector3.MoveTowards(_transform.position, targets[currentTarget].position, Time.deltaTime * vel);
			// Distance is measured in 2D, so z is ignored. Stepping of vel times deltaTime can
			// overshoot, so a minDistToTarget above zero is needed to register arrival.
			if(Vector2.Distance(_transform.position, targets[currentTarget].position) < minDistToTarget)
			{
				currentTarget++;
				if(currentTarget >= targets.Length)
				{
					// A looping block never sets ended, so its nextBlock chain never starts.
					if(loop)
					{
						currentTarget = 0;
					}else{
						ended = true;
					}					
				}
			}
			yield return null;
		}

		if(nextBlock.Length > 0)
		{
			for(int i = 0; i < nextBlock.Length; i++)
			{
				nextBlock[i].GetComponent<WallBlockEngine>().StartMove();
			}
		}
	}
	public void PlayBlockSound()
	{
	}
}
