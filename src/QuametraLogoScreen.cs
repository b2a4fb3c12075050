/*
 * Holds a splash scene for three seconds, then loads the scene named Loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuametraLogoScreen : MonoBehaviour 
{
	void Start () 
	{
		StartCoroutine(LoadingScreen ());
	}

	public IEnumerator LoadingScreen()
	{
		yield return new WaitForSeconds(3f);

		SceneManager.LoadScene("Loading");
	}

	
}
