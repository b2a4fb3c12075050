/*
 * World card for the paid world, built on WorldCanvas. SetWorld shows the store price and, once
 * the world is unlocked, fills in trophy percent and llama count from its levels. Selecting the
 * card when it is both current and zoomed opens the level screen if the world is unlocked, or
 * starts a purchase otherwise. While enabled, it listens to Purchaser's success and failure
 * delegates, and buyBlock covers the card until one of them fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class PayedWorld : WorldCanvas
{
	
	public Text worldPrice;
	public int payedWorldId;
	public GameObject buyBlock;
	// Use this for initialization
	void Start () 
	{
		SetWorld();
	}
	public override void SetWorld()
	{
		// worldCost is filled only after the store finishes initializing. Until then, the label
		// keeps the text it already has.
		if(Purchaser._purchaser.worldCost.Length > 1)
		{
			worldPrice.text = Purchaser._purchaser.worldCost;
		}
		if(God._god._wordsData[worldId].unlocked)
		{
			unlockGroup.SetActive(false);
			statsGroup.SetActive(true);
			back.color = Color.white;
			frame.sprite = frameSprites[1];
			float totalTime = 0f;
			float currentTrofys = 0f;
			int completed = 0;
			int llamas = 0;
			for(int i = 0; i < God._god._wordsData[worldId].levelsData.Length; i++)
			{
				if(God._god._wordsData[worldId].levelsData[i].llama)
				{
					llamas++;
				}
				if(God._god._wordsData[worldId].levelsData[i].bestTime > 0)
				{
					completed++;
					totalTime += God._god._wordsData[worldId].levelsData[i].bestTime;
					// Each completed level adds 4 minus its currentTrofy, so a trophy of 1 adds 3
					// points and a trophy of 3 adds 1. The total is three points per level.
					currentTrofys += 4 - God._god._wordsData[worldId].levelsData[i].currentTrofy;
				}
			}
				float totalTrofys = God._god._wordsData[worldId].levelsData.Length * 3;
				int percentToCompleted = (int)((currentTrofys/totalTrofys) * 100);
				// The cast truncates, so 29 of 30 points gives 96%. Any result from 99 up is shown
				// as 100% in trophy colour 1.
				if(percentToCompleted >= 99)
				{
					percentToCompleted = 100;
					percentCompleted.color = trofyColors[1];
				}else{
					percentCompleted.color = Color.white;
				}
				
				percentCompleted.text = percentToCompleted + "%";
			llamasTxt.text = llamas.ToString();
			
		}
	}
	public override void SelectThisWorld()
	{
		if(God._god.currentWorld == worldId)
		{
			// Only the world that is both current and zoomed responds; taps on any other card do
			// nothing.
			if(worldId != SelectWorldScreen._selectWorldscreen.currentZoomed)
			{
				return;
			}
			if(God._god._wordsData[worldId].unlocked)
			{
				SelectLevelScreen._selectLevelScreen.SetScreen();
			}else{
				BuyWorld();
			}
			
		}
	}
	public override void SelectWorld()
	{
		raycastImage.raycastTarget = true;
	}
	public override void DeselectWorld()
	{
		raycastImage.raycastTarget = false;
	}
	void OnEnable()
	{
		Purchaser._purchaser.inAppDelegate += PurchaseSuccessful;
		Purchaser._purchaser.failInApp += PurchaseFailed;
	}

	void OnDisable()
	{		
		Purchaser._purchaser.inAppDelegate -= PurchaseSuccessful;
		Purchaser._purchaser.failInApp -= PurchaseFailed;
	}
	public void BuyWorld()
	{
		buyBlock.SetActive(true);
		// Indexes productIDs from the end, so payedWorldId 1 selects the last entry, the one whose
		// price is read into worldCost.
		Purchaser._purchaser.BuyNonConsumable(Purchaser._purchaser.productIDs.Length - payedWorldId);
	}
	/// <summary>
	/// Runs for every purchase Purchaser reports while this component is enabled, whatever
	/// productIndex holds. It unlocks worldId, refreshes the card and saves.
	/// </summary>
	public void PurchaseSuccessful(int productIndex)
	{	
		God._god.removeAds = 1;
		
		God._god._wordsData[worldId].unlocked = true;
		SelectWorldScreen._selectWorldscreen.UnlockWorld();
		SetWorld();
		buyBlock.SetActive(false);
		God._god.SaveGame();
	}
	public void Restore()
	{
		Purchaser._purchaser.RestorePurchases();
	}

	public void PurchaseFailed()
	{
		buyBlock.SetActive(false);
	}
}
