/*
 * Treasure chest that spends one medal to open and grants a reward picked by CalculateReward. The
 * first three chests ever opened give fixed rewards: a key, then 400 coins, then the
 * lowest-numbered locked balloon. Later chests use a roll r from 0 to 100. Above 91 gives a random
 * locked balloon, from 81 to 91 gives a key, and any other result gives coins. RestartState hides
 * the reward visuals and makes the chest openable again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RewardChest : MonoBehaviour 
{
	private Animator _anim;
	public GameObject _balloon;
	public GameObject _coins;
	public Text _coinsText;
	public GameObject _key;
	public GameObject _diamond;
	public TreasureTimeScreen _treasureTimeScreen;
	public bool opened;
	private GameObject lastBalloonCreated;
	// Use this for initialization
	void Start () 
	{
		_anim = GetComponent<Animator>();
	}
	
	public void OpenChest () 
	{
		// The opened flag blocks repeat opens until RestartState clears it.
		if(!opened)
		{
			opened = true;
			// Opening costs one medal. A key reward adds one back to totalMedals.
			God._god.totalMedals--;
			_treasureTimeScreen.SetCoins();
			_anim.Play("OpenChestReward");
			StartCoroutine(CalculateReward());
		}
		
	}
	public void RestartState()
	{
		_coins.SetActive(false);
		_balloon.SetActive(false);
		_diamond.SetActive(false);
		_key.SetActive(false);
		// Destroys the balloon instance made by the last opening so that two balloons never stack
		// under _balloon.
		if(lastBalloonCreated != null)
		{
			Destroy(lastBalloonCreated);
		}
		opened = false;
	}
	public IEnumerator CalculateReward()
	{
		float r = Random.Range(0f, 100f);
		int rewardType = 0;
		int amount = 0;
		string description = string.Empty;

		// openedChests counts every chest opened before, so these scripted rewards happen only on
		// the first three openings.
		if(God._god.openedChests == 0)
		{
			rewardType = 1;
			amount = 1;
			_key.SetActive(true);
			description = LocalizationManager.Localize("[NEW_KEY]");
			God._god.totalMedals += 1;
		}else if(God._god.openedChests == 1)
		{
			rewardType = 1;
			amount = 400;
			_coins.SetActive(true);
			_coinsText.text = amount.ToString();
			God._god.totalCoins += amount;
			description = amount + " " + LocalizationManager.Localize("[MONEY]");
		}else if(God._god.openedChests == 2)
		{
			List<int> lockedBalloons = new List<int>();
			for(int i = 1; i < God._god._balloons.Length; i++)
			{
				if(!God._god._balloons[i].unlocked)
				{
					lockedBalloons.Add(i);

				}
			}
			rewardType = 2;
			// Takes the lowest locked balloon index. If every balloon is unlocked, it uses index 1
			// again. This branch does not equip the balloon.
			amount = lockedBalloons.Count > 0 ? lockedBalloons[0] : 1;
			lastBalloonCreated = Instantiate(God._god._balloons[amount].balloonPrefab, _balloon.transform);
			God._god._balloons[amount].unlocked = true;
			_balloon.SetActive(true);
			description = LocalizationManager.Localize(God._god._balloons[amount].name);
		}else if(r > 91)
		{
			// Reached for roughly 9% of rolls. If no balloon is locked, rewardType stays 0 and the
			// chest gives coins instead. A balloon won here is also equipped.
			bool hasLockedBalloon = false;			
			List<int> lockedBalloons = new List<int>();

			for(int i = 1; i < God._god._balloons.Length; i++)
			{
				if(!God._god._balloons[i].unlocked)
				{
					hasLockedBalloon = true;
					lockedBalloons.Add(i);
				}
			}
			

			if(hasLockedBalloon)
			{
				rewardType = 2;
				amount = lockedBalloons[Random.Range(0, lockedBalloons.Count)];
				lastBalloonCreated = Instantiate(God._god._balloons[amount].balloonPrefab, _balloon.transform);
				God._god._balloons[amount].unlocked = true;
				God._god.equipedBalloon = amount;
				_balloon.SetActive(true);
				description = LocalizationManager.Localize(God._god._balloons[amount].name);
			}
		}else if(r > 81 && r <= 91)
		{
			// Rolls above 81 and up to 91, about 10%, give a key worth one medal.
			rewardType = 1;
			amount = 1;
			_key.SetActive(true);
			description = LocalizationManager.Localize("[NEW_KEY]");
			God._god.totalMedals += 1;
		}
		if(rewardType == 0)
		{
			// The integer overload returns 0 to 9, so v above 7 is a 20% chance. That gives 26 to
			// 29 times 5, which is 130 to 145 coins. Otherwise it gives 19 to 22 times 5, which is
			// 95 to 110 coins.
			float v = Random.Range(0, 10);
			if(v > 7)
			{
				amount = Random.Range(26, 30) * 5;
			}else{
				amount = Random.Range(19, 23) * 5;
			}
			_coins.SetActive(true);
			_coinsText.text = amount.ToString();
			God._god.totalCoins += amount;
			description = amount + " " + LocalizationManager.Localize("[MONEY]");
		}
		
		
		

		// Incremented after the reward is chosen, so the scripted checks above see the count from
		// before this chest.
		God._god.openedChests ++;

		SoundManager._soundManager.PlayGetTotemPart();
		yield return new WaitForSeconds(0.9f);
		SoundManager._soundManager.PlayWallButton();
		yield return new WaitForSeconds(0.4f);
		SoundManager._soundManager.PlayCompleteHuntlevel();
		yield return new WaitForSeconds(0.4f);
		// The description and coin total appear only after the three timed sounds, about 1.7
		// seconds later.
		_treasureTimeScreen.SetStringDescription(description);
		_treasureTimeScreen.SetCoins();
	}
}
