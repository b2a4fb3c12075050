/*
 * Runs the five-day daily reward panel. God.dailyRewardTimes, counted from 1, picks both the
 * highlighted day and the prize. Claiming pays that prize, stores the current date as the last
 * claim and advances the counter, capped at 5, so the fifth prize repeats after that. The doubled
 * claim waits for a rewarded video when one is ready; otherwise it pays double at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DailyReward : MonoBehaviour {

	public Image[] dayBack;
	public Color[] backColors;
	public Sprite[] backSprite;
	public Text[] dayText;
	public GameObject videoBt;
	public GameObject particles2D;


	void Start(){
		SetScreen();
		videoBt.SetActive(false);
	}
    public void SetScreen(){
        for (int i = 0; i < dayText.Length; i++)
        {

            dayText[i].text = LocalizationManager.Localize("[DAY]") + " " + (i + 1);
            // Slot i shows day i+1, so a counter of 3 highlights the third slot with the first
            // color and sprite.
            if (God._god.dailyRewardTimes != i + 1)
            {
                dayBack[i].color = backColors[1];
                dayBack[i].sprite = backSprite[1];
            }
            else
            {
                dayBack[i].color = backColors[0];
                dayBack[i].sprite = backSprite[0];
            }

            // The fifth slot is marked with a plus; once the counter reaches 5 it stays there.
            if (i == 4)
            {
                dayText[i].text += " +";
            }
        }
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			gameObject.SetActive(false);
		}
	}

	public void GetDaily(){
		// Paid before the counter moves: a counter of 3 adds 200 coins, then the counter becomes
		// 4.
		RewardValue();
		God._god.lastDaily = God._god.currentDateTime;
		God._god.dailyRewardTimes ++;
		if(God._god.dailyRewardTimes >= 5){
			God._god.dailyRewardTimes = 5;
		}
		particles2D.SetActive(true);
		SoundManager._soundManager.PlayCoinSplash();
		gameObject.SetActive(false);
	}


    public void GetDouble()
    {
        if (AdsManager._adsManager.VideoIsReady()){
            // Cleared before the video, so a leftover true from an earlier video cannot end
            // GetReward's wait at once.
            AdsManager._adsManager.rewardPlayer = false;
            AdsManager._adsManager.ShowRewardBasedVideo();
            StartCoroutine(GetReward());
        }else{
            RewardDoubleValue();
            God._god.lastDaily = God._god.currentDateTime;
            God._god.dailyRewardTimes++;
            if (God._god.dailyRewardTimes >= 5)
            {
                God._god.dailyRewardTimes = 5;
            }
            particles2D.SetActive(true);
            gameObject.SetActive(false);
        }      
    }

    IEnumerator GetReward()
    {
        AnaliticsManager._analiticsManager.VideoCount("2x_Daily");
        // After a 0.3 s pause it polls every frame until the ads manager sets rewardPlayer; until
        // then nothing is paid.
        yield return new WaitForSeconds(0.3f);
        while (!AdsManager._adsManager.rewardPlayer)
        {
            yield return null;
        }
        AdsManager._adsManager.rewardPlayer = false;
        RewardDoubleValue();
        God._god.lastDaily = God._god.currentDateTime;
        God._god.dailyRewardTimes++;
        if (God._god.dailyRewardTimes >= 5)
        {
            God._god.dailyRewardTimes = 5;
        }
        particles2D.SetActive(true);
        gameObject.SetActive(false);
    }

	/// <summary>
	/// A counter outside 1 to 5 pays nothing, but the coin display is still refreshed.
	/// </summary>
	void RewardValue(){
		switch(God._god.dailyRewardTimes){
			case 1:
				God._god.totalCoins += 100;
			break;
			case 2:
				God._god.totalCoins += 150;
			break;
			case 3:
				God._god.totalCoins += 200;
			break;
			case 4:
				God._god.totalMedals += 1;
			break;
			case 5:
				God._god.totalMedals += 2;
			break;
		}
        InitialSceneManager._initialSceneManager.SetCoins();
	}
    void RewardDoubleValue()
    {
        switch (God._god.dailyRewardTimes)
        {
            case 1:
                God._god.totalCoins += 200;
                break;
            case 2:
                God._god.totalCoins += 300;
                break;
            case 3:
                God._god.totalCoins += 400;
                break;
            case 4:
                God._god.totalMedals += 2;
                break;
            case 5:
                God._god.totalMedals += 4;
                break;
        }
        InitialSceneManager._initialSceneManager.SetCoins();
    }
}
