/*
 * Offers a skip-level button, paid for by a rewarded video. The button hides itself on a world's
 * last level, on levels flagged llama, when no video is ready, or when deaths are below 3.
 * SkipLevel hands control to the pause screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkipLevelButton : MonoBehaviour {

    void Start () {
        if (God._god.currentLevel == God._god._wordsData[God._god.currentWorld].levelsData.Length - 1 || God._god._wordsData[God._god.currentWorld].levelsData[God._god.currentLevel].llama == true || AdsManager._adsManager.VideoIsReady () == false || God._god.deaths < 3) {
            gameObject.SetActive (false);
        }

    }

    public void SkipLevel () {
        PauseScreen._pauseScreen.PauseGame ();
        PauseScreen._pauseScreen.SkipLevel ();
    }

    IEnumerator GetReward () {
        AnaliticsManager._analiticsManager.VideoCount ("Skip_Level");
        // Waits frame by frame until the ads manager sets rewardPlayer, then clears it so the
        // reward is used once.
        while (AdsManager._adsManager.rewardPlayer == false) {
            yield return null;
        }
        AdsManager._adsManager.rewardPlayer = false;
        // The Start check that hides the button on a world's last level keeps currentLevel + 1
        // inside levelsData.
        God._god._wordsData[God._god.currentWorld].levelsData[God._god.currentLevel + 1].unlocked = true;
        God._god.adsTimer += 45;
        InGameSceneManager._inGameSceneManager.NextScene ();
    }
}
