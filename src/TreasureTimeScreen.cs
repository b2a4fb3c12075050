/*
 * Reward chest screen. Each time it is enabled it resets every chest, shows the video button if an
 * ad is ready, and plays a click. Opening a chest needs a key (totalMedals), and the back button
 * is hidden for two seconds after each opening. A rewarded video starts a coroutine that waits for
 * AdsManager to flag the reward, then grants a key and refreshes the counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreasureTimeScreen : MonoBehaviour {

    public GameObject[] _baus;

    public GameObject backBt;
    public GameObject videoBt;

    public Text currentCoins;
    public Text currentKeys;
    public Text currentDimonds;

    float backTimer = 0;

    public Text itemDescript;
    public GameObject keyFx;
    private void OnEnable()
    {
        for(int i = 0; i < _baus.Length; i++)
        {
            _baus[i].GetComponent<RewardChest>().RestartState();
        }
        CheckVideo();
        OpenScreen();
    }
    public void CloseScreen()
    {
        // Closing goes to the in-game manager when it is present, and otherwise to the initial
        // scene manager so it can refresh its coin display.
        if (InGameSceneManager._inGameSceneManager != null) {
            InGameSceneManager._inGameSceneManager.CloseTimeAtackCanvas(true);
        } else if (InitialSceneManager._initialSceneManager != null) {
            InitialSceneManager._initialSceneManager.SetCoins();
        }
		gameObject.SetActive (false);
		SoundManager._soundManager.ButtonBack ();
	}
	public void OpenScreen()
	{
		gameObject.SetActive (true);
		itemDescript.text = string.Empty;
		if (InGameSceneManager._inGameSceneManager != null) {
			InGameSceneManager._inGameSceneManager.CloseTimeAtackCanvas (false);
		}
        SoundManager._soundManager.PlayDefaultButton();


    }

    void Start () {
        SetCoins();
	}
	
	// Update is called once per frame
	void Update () {
		
        // backTimer counts down by frame time, and the back button stays hidden while it is above
        // zero, for example for 2 seconds after a chest opens.
        if(backTimer > 0)
        {
            backBt.SetActive(false);
        }
        else
        {
            backBt.SetActive(true);
        }
        backTimer -= Time.deltaTime;
    }
    public void SetStringDescription(string s)
    {
        itemDescript.text = s;
    }
    public void OpenChest(int id)
    {
        // Needs at least one key and an unopened chest; the counters are refreshed just before the
        // chest opens.
        if (God._god.totalMedals > 0 && !_baus[id].GetComponent<RewardChest>().opened)
        {
            SetCoins();
            _baus[id].GetComponent<RewardChest>().OpenChest();
            backTimer = 2f;
            

        }

    }

    public void SetCoins()
    {
        currentCoins.text = God._god.totalCoins.ToString();
        currentKeys.text = God._god.totalMedals.ToString();
        currentDimonds.text = God._god.totalDiamonds.ToString();
    }


    public void ShowRewardedVideo()
    {
        videoBt.SetActive(false);
        // Cleared before the ad starts, so a flag left over from an earlier reward does not end
        // the wait at once.
        AdsManager._adsManager.rewardPlayer = false;
        AdsManager._adsManager.ShowRewardBasedVideo();
        StartCoroutine(GetReward());
	}
    IEnumerator GetReward()
    {
        keyFx.SetActive(false);
        AnaliticsManager._analiticsManager.VideoCount("Video_Key");
        yield return new WaitForSeconds(0.3f);
        // Polls once per frame until AdsManager sets rewardPlayer; if that never happens, the
        // coroutine keeps waiting for as long as this object stays active.
        while(!AdsManager._adsManager.rewardPlayer)
        {
            yield return null;
        }
        God._god.totalMedals++;
        keyFx.SetActive(true);
        God._god.adsTimer += 45;
        SetCoins();
        SoundManager._soundManager.PlayCollectCoin();
        // Reset again, so the flag is not left set for the next video.
        AdsManager._adsManager.rewardPlayer = false;
        CheckVideo();
    }

    public void CheckVideo()
    {
        // Only turns the button on; after a video it stays off until a later check finds an ad
        // ready.
        if (AdsManager._adsManager.VideoIsReady())
        {
            videoBt.SetActive(true);
        }
    }
}
