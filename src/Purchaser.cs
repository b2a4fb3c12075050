/*
 * Single persistent Unity IAP listener. It registers every entry of productIDs as a non-consumable
 * product and caches two localized prices. It forwards each purchase result to subscribers through
 * inAppDelegate, which receives the product's index, or through failInApp. Other components
 * subscribe to these delegates and call BuyNonConsumable with an index into productIDs. Every
 * recognised purchase also sets removeAds to 1 and saves the game. Restoring purchases is started
 * only on Apple platforms.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener
{
	public static Purchaser _purchaser;
    /// <summary>
    /// Static, so the store connection outlives this object and is shared by every scene.
    /// </summary>
    private static IStoreController m_StoreController;        
    private static IExtensionProvider m_StoreExtensionProvider; 

     public delegate void InAppDelegate(int productIndex);
    public InAppDelegate inAppDelegate;

    public delegate void FailInApp();
    public FailInApp failInApp;

    [HideInInspector]
    public string[] productIDs = new string[] { "adventure_llama", "pig_llama", "zebra_llama", "cow_llama", "brown_llama", "dark_llama", "king_llama", "dragon_llama", "uni_llama", "dino_llama", "cyborg_llama", "skeleton_llama", "rainbow_llama", "plumber_llama", "camel_llama", "toucan_llama", "tourist_llama", "brother_llama", "punk_llama", "electric_llama", "zombie_llama", "sea_llama", "mime_llama", "guepard_llama", "ninja_llama", "super_llama", "prisoner_llama", "lumber_llama", "bat_llama", "star_llama", "sponge_llama", "robot_llama", "ballet_llama", "witch_llama", "sandwich_balloon", "pig_balloon", "paperplane_balloon", "heart_balloon", "sun_balloon", "pinata_balloon", "llamahead_balloon", "icecream_balloon", "umbrella_balloon", "mushroom_balloon", "toucan_balloon", "apple_balloon", "owl_balloon", "moon_balloon", "paraglide_balloon", "festival_balloon", "butterfly_balloon", "duck_balloon", "miniballoon_balloon", "lion_balloon", "frog_balloon", "rocket_balloon", "world_7"};
    public string _1000CoinsValue;
    public string _2200CoinsValue;
    public string _7000CoisnValue;
    public string worldCost;
    public string _llamaPrice;
	void Awake()
	{
		// Keeps the first instance across scene loads and destroys any later copy, so _purchaser
		// always points to one object.
		if(_purchaser != null)
		{
			Destroy(gameObject);
			return;
		}else{
			DontDestroyOnLoad(gameObject);
			_purchaser = this;
		}
	}
	// Use this for initialization
	void Start () 
	{
    	// Skips re-initializing when the static controller already exists from an earlier scene.
    	if (m_StoreController == null)
    	{
        	InitializePurchasing();
    	}
	}
	public void InitializePurchasing() 
    {
        if (IsInitialized())
        {
            return;
        }
                
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());               
        for(int i = 0; i < productIDs.Length; i++)
        {
            // All products use the same NonConsumable type, including the world entry at the end
            // of the array.
            builder.AddProduct(productIDs[i], ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }
    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so either being null means
        // initialization has not finished.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    public void BuyNonConsumable(int id)
    {              
        BuyProductID(productIDs[id]);
    }                
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {            
            Product product = m_StoreController.products.WithID(productId);
        
            // A product that is unknown or unavailable is reported through failInApp instead of
            // being bought.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {                
            	failInApp();
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {            
            failInApp();
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }              
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            failInApp();
            return;
        }
        // Only iPhone and macOS players start a restore. Every other platform reports failure at
        // once. Restored transactions arrive through ProcessPurchase.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();            
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            failInApp();
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {        
        Debug.Log("OnInitialized: PASS");
        
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // Caches the first product's price as the llama price and the last product's price as the
        // world cost, which PayedWorld reads.
        _llamaPrice = m_StoreController.products.WithID(productIDs[0]).metadata.localizedPriceString;
        worldCost = m_StoreController.products.WithID(productIDs[productIDs.Length - 1]).metadata.localizedPriceString;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {        
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {   
        
        bool validPurchase = false;

        for(int i = 0; i < productIDs.Length; i++)
        {
            // Ordinal comparison means IDs must match exactly, including case. A match passes its
            // array index to inAppDelegate.
            if (String.Equals(args.purchasedProduct.definition.id, productIDs[i], StringComparison.Ordinal))
            {            
                inAppDelegate(i);
                God._god.removeAds = 1;
                God._god.SaveGame();
                validPurchase = true;
            }
        }

        // An ID that is not in productIDs is reported as a failure, but it is still marked
        // complete below.
        if(!validPurchase)
        {
        	failInApp();
        }

        // Returning Complete tells the store the transaction is finished, so it is not delivered
        // again.
        return PurchaseProcessingResult.Complete;
    }
    
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {   
        // The reason is discarded; subscribers only learn that the purchase failed.
        failInApp();
    }
}
