/*
 * Shows the logo for 5 seconds, turns on the fade object, waits 1.2 seconds so it can play, then
 * loads the "Loading" scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour
{
    public GameObject fade;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoadNextScene());
    }

    IEnumerator LoadNextScene()
    {
        yield return new WaitForSeconds(5f);
        fade.SetActive(true);
        yield return new WaitForSeconds(1.2f);
        yield return SceneManager.LoadSceneAsync("Loading");
    }
}
