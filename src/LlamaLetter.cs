/*
 * On collection, reports its world position to the endless scene manager and then hides itself.
 */
using UnityEngine;

public class LlamaLetter : MonoBehaviour
{
    public void Collect()
    {
        EndlessSceneManager._endlessSceneManager.CollectLlamaLetter(transform.position);
        gameObject.SetActive(false);
    }
}
