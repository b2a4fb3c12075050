/*
 * Pause menu for both level play and endless play. PauseGame shows the menu and freezes time,
 * while UnPause, Retry and HomeScren set time back to 1. Retry and HomeScren pass the request to
 * InGameSceneManager if one exists, or else to EndlessSceneManager. SkipLevel plays a rewarded
 * video, waits for the reward flag, and then unlocks the next level and loads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseScreen : MonoBehaviour 
{
	public static PauseScreen _pauseScreen;
	public GameObject skipButon;

	void Awake()
	{
		_pauseScreen = this;
		// The menu hides itself on load. Unity runs Start the first time PauseGame makes the
		// object active, so the skip-button check happens on the first pause.
		gameObject.SetActive(false);
	}

	void Start()
	{
		// The skip button is shown only in a level that is not its world's last level and is not a
		// llama level, and only when a video is ready. This keeps currentLevel + 1 in range in
		// GetReward.
		if(InGameSceneManager._inGameSceneManager != null 
			&& God._god.currentLevel !=  God._god._wordsData[God._god.currentWorld].levelsData.Length - 1 
			&& !God._god._wordsData[God._god.currentWorld].levelsData[God._god.currentLevel].llama 
			&& AdsManager._adsManager.VideoIsReady())
		{
			skipButon.SetActive(true);
		}
	}

	public void PauseGame()
	{
		SoundManager._soundManager.PlayDefaultButton();
		gameObject.SetActive(true);
		SoundManager._soundManager.StopAllCoroutines();
		// With timeScale at 0, WaitForSeconds waits stall. GetReward still runs because it yields
		// null each frame.
		Time.timeScale = 0;
		SoundManager._soundManager.WalkOff();
	}
	public void UnPause()
	{
		SoundManager._soundManager.PlayDefaultButton();
		Time.timeScale = 1;
		gameObject.SetActive(false);
	}
	public void Retry()
	{
		Time.timeScale = 1;
		SoundManager._soundManager.ButtonConfirm();
		if(InGameSceneManager._inGameSceneManager != null)
		{
			InGameSceneManager._inGameSceneManager.Retry();
		}else{
			EndlessSceneManager._endlessSceneManager.Retry();		
		}
	}

	void Update()
	{
		// Update runs only while the menu is active, so Escape closes an open pause menu.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			UnPause();
		}
	}
	public void HomeScren()
	{
		SoundManager._soundManager.ButtonOk();
		Time.timeScale = 1;
		if(InGameSceneManager._inGameSceneManager != null)
		{
			InGameSceneManager._inGameSceneManager.HomeScreen();
		}else{
			EndlessSceneManager._endlessSceneManager.HomeScreen();		
		}		
	}

	public void SkipLevel()
	{
		skipButon.SetActive(false);
		
		// Clearing the flag before the video starts means only a reward from this video can end
		// the wait in GetReward.
		AdsManager._adsManager.rewardPlayer = false;
		AdsManager._adsManager.ShowRewardBasedVideo();
		StartCoroutine(GetReward());
	}
	IEnumerator GetReward()
	{
		AnaliticsManager._analiticsManager.VideoCount("Skip_Level");
		while(AdsManager._adsManager.rewardPlayer == false)
		{
			yield return null;
		}
		// A negative timer is reset to 45; otherwise 30 is added. For example, 10 becomes 40.
		if(God._god.adsTimer < 0)
		{
			God._god.adsTimer = 45;
		}else{
			God._god.adsTimer += 30;
		}

		AdsManager._adsManager.rewardPlayer = false;

		// Unlocks the next level before loading it, so the skipped level's successor is playable.
		God._god._wordsData[God._god.currentWorld].levelsData[God._god.currentLevel + 1].unlocked = true;
		
		Time.timeScale = 1;
		InGameSceneManager._inGameSceneManager.NextScene();
	}

}
