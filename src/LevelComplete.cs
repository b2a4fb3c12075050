/*
 * Drives the level-complete panel. Enabling it fills in coins, medals and the temple/level ribbon,
 * starts a counter that animates the coin total up to God's value, and shows an optional
 * rewarded-video button. Watching the video grants 100 coins, which the running counter picks up
 * by itself. Escape only returns home once a reward has been paid out, because canBack is set only
 * at the end of AddCoins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour
{
    public Text coins;
    public GameObject coinsFX;
    public GameObject videoBt;
    public Text ribonText;
    public Text badgeTxt;

    /// <summary>
    /// Becomes true only after AddCoins finishes, so Escape does nothing until a video reward has
    /// been granted.
    /// </summary>
    bool canBack = false;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && canBack)
        {
            InGameSceneManager._inGameSceneManager.HomeScreen();
        }
    }

    public void TimeAtackMode()
    {
        SoundManager._soundManager.ButtonOk();
        InGameSceneManager._inGameSceneManager.ChangeTimeAtackMode();
    }

    public void NextScene()
    {
        SoundManager._soundManager.ButtonConfirm();
        InGameSceneManager._inGameSceneManager.NextScene();
    }

    public void HomeSceen()
    {
        SoundManager._soundManager.ButtonOk();
        InGameSceneManager._inGameSceneManager.HomeScreen();
    }

    public void LlamaScreen()
    {
    }

    public void DisableCenario()
    {
        InGameSceneManager._inGameSceneManager.DisableCenario();
    }

    public void SetCoins()
    {
        coins.text = God._god.totalCoins.ToString();
    }

    public void EnableVideoButton()
    {
        videoBt.SetActive(true);
    }


    public void OnEnable()
    {
        SetCoins();
        badgeTxt.text = God._god.totalMedals.ToString();
        // currentLevel is zero-based, so level index 0 shows as "1", for example "<temple> 2 - 1".
        ribonText.text = LocalizationManager.Localize("[TEMPLE]") + " " + God._god.currentWorld + " - " + (God._god.currentLevel+1);
        // GetCoins runs for as long as the panel stays enabled and reacts to any later change in
        // totalCoins, including the video reward.
        StartCoroutine(GetCoins());

        if (AdsManager._adsManager.VideoIsReady())
        {
            EnableVideoButton();
        }
    }

    public void ShowRewardedVideo()
    {
        // Hiding the button first stops a second request while the ad is playing.
        videoBt.SetActive(false);
        // The flag is cleared before the ad starts, so GetReward only reacts to a reward from this
        // viewing.
        AdsManager._adsManager.rewardPlayer = false;
        AdsManager._adsManager.ShowRewardBasedVideo();
        StartCoroutine(GetReward());
    }

    IEnumerator GetReward()
    {
        AnaliticsManager._analiticsManager.VideoCount("2XCoins");
        // The short delay lets the ad start before polling begins. After that the flag is checked
        // every frame until the ads manager sets it, with no timeout.
        yield return new WaitForSeconds(0.3f);
        while (!AdsManager._adsManager.rewardPlayer)
        {
            yield return null;
        }
        StartCoroutine(AddCoins());
        coinsFX.SetActive(false);
        // Turning the effect off and then on restarts it even if it is still active from an
        // earlier reward.
        coinsFX.SetActive(true);
        // The flag is reset so a later viewing has to set it again.
        AdsManager._adsManager.rewardPlayer = false;
    }

    public IEnumerator AddCoins()
    {
        SoundManager._soundManager.PlayCoinsTotem();
        God._god.totalCoins += 100;
        SoundManager._soundManager.PlayCoinSplash();
        yield return new WaitForSeconds(1f);
        canBack = true;
    }

    IEnumerator GetCoins()
    {
        // The snapshot is the value at enable time, so only coins added after that are animated.
        int shownCoins = God._god.totalCoins;
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            // Idles at 0.1 second intervals while nothing new has been added.
            while (shownCoins >= God._god.totalCoins)
            {
                yield return new WaitForSeconds(0.1f);
            }

            while (shownCoins < God._god.totalCoins)
            {
                // Counts in steps of 2 every 0.03 seconds, so the 100-coin reward takes about 1.5
                // seconds. An odd difference overshoots by one, and the next line snaps back.
                shownCoins += 2;
                coins.text = shownCoins.ToString();
                yield return new WaitForSeconds(0.03f);
            }
            shownCoins = God._god.totalCoins;
            coins.text = shownCoins.ToString();
        }
    }
}
