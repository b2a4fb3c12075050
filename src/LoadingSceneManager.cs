/*
 * Runs the loading scene between levels. It stops music, frees unused assets, sends level stats,
 * and decides whether to show an interstitial ad or just prepare ads. After a configured wait it
 * saves the game, or on the first opening shows an ad instead, and then loads God.levelToBeLoaded
 * asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        SoundManager._soundManager.StopMusic();
        // The reward flag is cleared so a reward from an earlier scene cannot carry into the next
        // one.
        AdsManager._adsManager.rewardPlayer = false;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        StartCoroutine(LoadNextScene());
    }

    IEnumerator LoadNextScene()
    {
  
        // Stats are skipped when the previous scene is "Inicial", since no level was played there.
        if (God._god.lastScene != "Inicial")
        {
            AnaliticsManager._analiticsManager.SendLevelStats();
        }
        God._god.timesPlayed = 0;


        if (God._god.removeAds == 0)
        {
            // An interstitial shows once adsTimer has passed. The next one becomes due adsDelay
            // seconds later; for example, at time 120 with a delay of 90, the next is due after
            // 210.
            if (God._god.adsTimer < Time.time)
            {
                AdsManager._adsManager.ShowIntertitial();
                God._god.adsTimer = Time.time + God._god.adsDelay;
            }
            else if (!God._god.firtsOpening)
            {
                // Between interstitials the ads manager is queried and asked to request ads,
                // except on the first opening.
                AdsManager._adsManager.InterticialIsReady();
                AdsManager._adsManager.VideoIsReady();
                AdsManager._adsManager.RequestAds();
            }
        }

        yield return new WaitForSeconds(God._god.loadingWaitTime);
        if (!God._god.firtsOpening)
        {
            // Saving is skipped on the first opening, which shows an interstitial at this point
            // instead.
            God._god.SaveGame();
        }
        else
        {
            AdsManager._adsManager.ShowIntertitial();
        }

        AsyncOperation async = SceneManager.LoadSceneAsync(God._god.levelToBeLoaded);
        yield return new WaitForSeconds(0.1f);
        // Yielding the AsyncOperation resumes the coroutine only when the scene has finished
        // loading.
        yield return async;
    }
}
