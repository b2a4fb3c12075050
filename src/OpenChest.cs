/*
 * Runs a timed chest-opening sequence each time the object is enabled. The reward is a random
 * llama skin that is still locked; when every skin is unlocked, it is 300 coins instead. After the
 * reward is shown, the back button appears, and Back returns to the end screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OpenChest : MonoBehaviour 
{
	public GameObject bau;
	public GameObject balao;
	public GameObject prizeCoins;
	public GameObject endScreen;
	public GameObject backButton;
	public GameObject chestUnlocked;
	public GameObject llama;
	public Text textShine;

	void OnEnable()
	{
		StartCoroutine(AnimationOpenChest());
	}
	
	IEnumerator AnimationOpenChest () 
	{	
		// The first wait plays before the opening sound, and the 1.7 second wait comes before the
		// reward text is shown, which gives about 2.2 seconds of animation in all.
		yield return new WaitForSeconds(0.5f);	
		SoundManager._soundManager.PlayOpenChest();
		yield return new WaitForSeconds(1.7f);
		textShine.gameObject.SetActive(true);
		chestUnlocked.SetActive(false);

		float r = Random.Range(0f, 100f);
		int rewardType = 0;
		int amount = 0;
		string description = string.Empty;
		
		bool hasLockedLLama = false;			
		List<int> possibleLlamas = new List<int>();

		// Starts at 1, so skin 0 can never be drawn as a reward.
		for(int i = 1; i < God._god._llamaCollorsData.Length; i++)
		{
			if(!God._god._llamaCollorsData[i].unlocked)
			{
				hasLockedLLama = true;
				possibleLlamas.Add(i);
			}
		}
		

		if(hasLockedLLama)
		{
			rewardType = 3;
			amount = possibleLlamas[Random.Range(0, possibleLlamas.Count)];
			llama.GetComponent<LlamaReward>().SetLlamaSkin(amount);
			God._god._llamaCollorsData[amount].unlocked = true;
			llama.SetActive(true);
			// The localization key is the skin's name in square brackets.
			description = LocalizationManager.Localize("[" + God._god._llamaCollorsData[amount].name + "]");
			textShine.text = description;
		}
		
		
		

		// rewardType stays 0 only when no skin was locked, so coins are the fallback reward.
		if(rewardType == 0)
		{
			prizeCoins.SetActive(true);
			God._god.totalCoins += 300;
			textShine.gameObject.SetActive(true);
			textShine.text = 300 + " " + LocalizationManager.Localize("[MONEY]");
		}
		
		
		SoundManager._soundManager.PlayCoinsTotem();
		
		yield return new WaitForSeconds(.5f);
		backButton.SetActive(true);
	}
	public void Back()
	{
		SoundManager._soundManager.ButtonBack();
		endScreen.SetActive(true);
		gameObject.SetActive(false);
	}
}
