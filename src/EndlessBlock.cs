/*
 * Level chunk that, on Start, reports each coin point to the endless scene manager. It also
 * reports its llama letter point when one is assigned; a chunk without one skips that call.
 */
using UnityEngine;

public class EndlessBlock : MonoBehaviour {

    public int blockSize;
    public int blockHeight;
    public Transform llamaCoinPosition;
    public Transform[] coinsPosition;

    void Start()
    {
        SetCoin();
        SetPossibleLlamaCoin();
    }

    void SetPossibleLlamaCoin()
    {
        if (llamaCoinPosition != null)
        {
            EndlessSceneManager._endlessSceneManager.SetLlamaLetter(llamaCoinPosition.position);
        }
    }

    void SetCoin()
    {
        for (int i = 0; i < coinsPosition.Length; i++)
        {
            EndlessSceneManager._endlessSceneManager.SetCoinPosition(coinsPosition[i].position);        }
    }


}
