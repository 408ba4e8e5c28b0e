/*
 * Sells in-game products through Unity Purchasing and grants them to the player. The products are
 * five consumable credit packs plus non-consumable upgrades, character skins and a map unlock.
 * Start triggers InitializePurchasing, which registers every product under a general ID with its
 * Apple and Google IDs. OnInitialized then stores the controller and fills the price labels. The
 * Buy methods go through BuyProductID, and the store answers asynchronously in ProcessPurchase or
 * OnPurchaseFailed, where rewards are granted, saved with ES2 and the shop labels refreshed. The
 * purchasePending flag is shared by all these paths and lets only one purchase or restore run at a
 * time; restores also come in from the Batch plugin's Unlock events, handled by
 * BatchRestoreSuccess.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{

    /// <summary>
    /// Label fields that OnInitialized fills with store prices. Every one must be assigned in the
    /// Inspector, because OnInitialized writes to all of them without checking for null.
    /// </summary>
    public UnityEngine.UI.Text Credit1PriceText;
    public UnityEngine.UI.Text Credit2PriceText;
    public UnityEngine.UI.Text Credit3PriceText;
    public UnityEngine.UI.Text Credit4PriceText;
    public UnityEngine.UI.Text Credit5PriceText;
    public UnityEngine.UI.Text GodModePriceText;
    public UnityEngine.UI.Text CreditDoublerPriceText;
    public UnityEngine.UI.Text InfiniteFuelPriceText;
    public UnityEngine.UI.Text RobotSkinPriceText;
    public UnityEngine.UI.Text PirateSkinPriceText;
    public UnityEngine.UI.Text NinjaSkinPriceText;
    public UnityEngine.UI.Text ZombieSkinPriceText;
    public UnityEngine.UI.Text	AlienSkinPriceText;
    public UnityEngine.UI.Text UnlockPriceText;
    /// <summary>
    /// Unlike the other labels, this one gets a localized sentence around the price rather than a
    /// currency code followed by the price.
    /// </summary>
    public UnityEngine.UI.Text UnlockPopUpPriceText;
    public UnityEngine.UI.Text InfiniteCreditsPriceText;


    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for the Apple App Store and Google Play.

    // General product identifiers for the consumable and non-consumable products.
    // Use these handles in the code to reference which product to purchase.
	//General Purchases
	static string kProductIDConsumable_Credits1  = "Credits1";
	/// <summary>
	/// General IDs are used in three places: AddProduct registration, WithID lookups and the
	/// ordinal comparisons in ProcessPurchase. Changing one string changes all three, and the
	/// comparison is case-sensitive.
	/// </summary>
	static string kProductIDConsumable_Credits2  = "Credits2";
    static string kProductIDConsumable_Credits3  = "Credits3";
    static string kProductIDConsumable_Credits4  = "Credits4";
    static string kProductIDConsumable_Credits5  = "Credits5";
    /// <summary>
    /// Non-consumable IDs are owned once per account. On Apple they can come back through
    /// RestorePurchases into ProcessPurchase.
    /// </summary>
    static string kProductIDNonConsumable_CreditDoubler    = "CreditDoubler";
    static string kProductIDNonConsumable_GodMode    = "GodMode";
    static string kProductIDNonConsumable_InfiniteFuel  = "InfiniteFuel";
	static string kProductIDNonConsumable_NinjaSkin = "NinjaSkin";
	static string kProductIDNonConsumable_PirateSkin = "PirateSkin";
	static string kProductIDNonConsumable_RobotSkin = "RobotSkin";
	static string kProductIDNonConsumable_ZombieSkin = "ZombieSkin";
	static string kProductIDNonConsumable_AlienSkin = "AlienSkin";
	static string kProductIDNonConsumable_Unlock = "Unlock";
	static string kProductIDNonConsumable_InfiniteCredits = "InfiniteCredits";

	// Apple App Store-specific product identifiers for the consumable and non-consumable products.	
	static string kProductNameAppleConsumable_Credits1          = "com.DrateNo.MM2.Credits1";	
	/// <summary>
	/// Apple IDs must match the App Store listing character for character. Note that the credit
	/// doubler uses the suffix DoubleCredits here, while its general ID is CreditDoubler.
	/// </summary>
	static string kProductNameAppleConsumable_Credits2          = "com.DrateNo.MM2.Credits2"; 
    static string kProductNameAppleConsumable_Credits3          = "com.DrateNo.MM2.Credits3"; 
    static string kProductNameAppleConsumable_Credits4          = "com.DrateNo.MM2.Credits4"; 
    static string kProductNameAppleConsumable_Credits5          = "com.DrateNo.MM2.Credits5"; 
    static string kProductNameAppleNonConsumable_CreditDoubler  = "com.DrateNo.MM2.DoubleCredits"; 
    static string kProductNameAppleNonConsumable_GodMode        = "com.DrateNo.MM2.GodMode"; 
    static string kProductNameAppleNonConsumable_InfiniteFuel   = "com.DrateNo.MM2.InfiniteFuel"; 
	static string kProductNameAppleNonConsumable_NinjaSkin      = "com.DrateNo.MM2.NinjaSkin";
	static string kProductNameAppleNonConsumable_PirateSkin     = "com.DrateNo.MM2.PirateSkin";
	static string kProductNameAppleNonConsumable_RobotSkin      = "com.DrateNo.MM2.RobotSkin";
	static string kProductNameAppleNonConsumable_ZombieSkin     = "com.DrateNo.MM2.ZombieSkin";
	static string kProductNameAppleNonConsumable_AlienSkin      = "com.DrateNo.MM2.AlienSkin";
	static string kProductNameAppleNonConsumable_Unlock         = "com.DrateNo.MM2.Unlock";
	static string kProductNameAppleNonConsumable_InfiniteCredits = "com.DrateNo.MM2.InfiniteCredits";

	// Google Play Store-specific product identifiers for the consumable and non-consumable products.
	static string kProductNameGooglePlayConsumable_Credits1         = "com.drateno.mm2.credits1";
	/// <summary>
	/// Google Play IDs are all lowercase, so they differ in case from the Apple IDs for the same
	/// product and cannot be shared.
	/// </summary>
	static string kProductNameGooglePlayConsumable_Credits2         = "com.drateno.mm2.credits2";
    static string kProductNameGooglePlayConsumable_Credits3         = "com.drateno.mm2.credits3";
    static string kProductNameGooglePlayConsumable_Credits4         = "com.drateno.mm2.credits4";
    static string kProductNameGooglePlayConsumable_Credits5         = "com.drateno.mm2.credits5";
    static string kProductNameGooglePlayNonConsumable_CreditDoubler = "com.drateno.mm2.doublecredits";
    static string kProductNameGooglePlayNonConsumable_GodMode       = "com.drateno.mm2.godmode";
    static string kProductNameGooglePlayNonConsumable_InfiniteFuel  = "com.drateno.mm2.infinitefuel";
    static string kProductNameGooglePlayNonConsumable_NinjaSkin     = "com.drateno.mm2.ninjaskin";
    static string kProductNameGooglePlayNonConsumable_PirateSkin    = "com.drateno.mm2.pirateskin";
    static string kProductNameGooglePlayNonConsumable_RobotSkin     = "com.drateno.mm2.robotskin";
    static string kProductNameGooglePlayNonConsumable_ZombieSkin    = "com.drateno.mm2.zombieskin";
    static string kProductNameGooglePlayNonConsumable_AlienSkin     = "com.drateno.mm2.alienskin";
    static string kProductNameGooglePlayNonConsumable_Unlock        = "com.drateno.mm2.unlock";
    static string kProductNameGooglePlayNonConsumable_InfiniteCredits = "com.drateno.mm2.infinitecredits";

    /// <summary>
    /// Guard that allows one purchase or restore in flight at a time. Each Buy method sets it
    /// before calling BuyProductID. It is cleared by BuyProductID's failure branches, by
    /// ProcessPurchase, by OnPurchaseFailed and by the RestorePurchases paths. If none of these
    /// runs, every later Buy call is ignored.
    /// </summary>
    private bool purchasePending = false;

	/// <summary>
	/// Setup runs only while the static controller is still null. A second Purchaser created after
	/// a successful initialization skips both InitializePurchasing and the Batch event
	/// subscriptions below.
	/// </summary>
	void Start(){
		if(m_StoreController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
			// Subscribes to the Batch plugin's restore results so that the Restore call in
			// RestorePurchases can grant features through BatchRestoreSuccess.
			Singleton<BatchManager>.Instance.BatchPlugin.Unlock.RestoreSuccess += BatchRestoreSuccess;
			Singleton<BatchManager>.Instance.BatchPlugin.Unlock.RestoreFailed += BatchRestoreFailed;
		}
	}
		
	
    /// <summary>
    /// Static, so these references are shared by every Purchaser instance and outlive the object
    /// that started initialization. Both are set only in OnInitialized.
    /// </summary>
    private static UnityEngine.Purchasing.IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider;  // The store-specific Purchasing subsystems.

    /// <summary>
    /// Builds the product catalog and starts asynchronous initialization. It returns at once if
    /// already initialized, so repeated calls do not register the catalog twice. Until
    /// OnInitialized runs, IsInitialized stays false and every purchase attempt fails fast in
    /// BuyProductID.
    /// </summary>
    public void InitializePurchasing() 
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		//General Purchases
		builder.AddProduct(kProductIDConsumable_Credits1, ProductType.Consumable, new IDs
			{
				{ kProductNameAppleConsumable_Credits1, AppleAppStore.Name },
				{ kProductNameGooglePlayConsumable_Credits1, GooglePlay.Name },
			});

		// Each AddProduct call maps one general ID to its Apple and Google IDs. The ProductType
		// decides whether the store lets the item be bought repeatedly (Consumable) or once per
		// account (NonConsumable).
		builder.AddProduct(kProductIDConsumable_Credits2, ProductType.Consumable, new IDs
			{
				{ kProductNameAppleConsumable_Credits2, AppleAppStore.Name },
				{ kProductNameGooglePlayConsumable_Credits2, GooglePlay.Name },
			});
        // Add a consumable product.
        builder.AddProduct(kProductIDConsumable_Credits3, ProductType.Consumable, new IDs
            {
                { kProductNameAppleConsumable_Credits3, AppleAppStore.Name },
                { kProductNameGooglePlayConsumable_Credits3, GooglePlay.Name },
            });
        // Add a consumable product.
        builder.AddProduct(kProductIDConsumable_Credits4, ProductType.Consumable, new IDs
            {
                { kProductNameAppleConsumable_Credits4, AppleAppStore.Name },
                { kProductNameGooglePlayConsumable_Credits4, GooglePlay.Name },
            });
        // Add a consumable product.
        builder.AddProduct(kProductIDConsumable_Credits5, ProductType.Consumable, new IDs
            {
                { kProductNameAppleConsumable_Credits5, AppleAppStore.Name },
                { kProductNameGooglePlayConsumable_Credits5, GooglePlay.Name },
            });
        // Add a non-consumable product.
        builder.AddProduct(kProductIDNonConsumable_CreditDoubler, ProductType.NonConsumable, new IDs
            {
                { kProductNameAppleNonConsumable_CreditDoubler, AppleAppStore.Name },
                { kProductNameGooglePlayNonConsumable_CreditDoubler, GooglePlay.Name },
            });
        // Add a non-consumable product.
        builder.AddProduct(kProductIDNonConsumable_GodMode, ProductType.NonConsumable, new IDs
            {
                { kProductNameAppleNonConsumable_GodMode, AppleAppStore.Name },
                { kProductNameGooglePlayNonConsumable_GodMode, GooglePlay.Name },
            });
        // Add a non-consumable product.
        builder.AddProduct(kProductIDNonConsumable_InfiniteFuel, ProductType.NonConsumable, new IDs
            {
                { kProductNameAppleNonConsumable_InfiniteFuel, AppleAppStore.Name },
                { kProductNameGooglePlayNonConsumable_InfiniteFuel, GooglePlay.Name },
            });
		// The five skins are registered as non-consumables, matching the ones BatchRestoreSuccess
		// can also grant by reference name.
		builder.AddProduct(kProductIDNonConsumable_NinjaSkin, ProductType.NonConsumable, new IDs
			{
				{ kProductNameAppleNonConsumable_NinjaSkin, AppleAppStore.Name },
				{ kProductNameGooglePlayNonConsumable_NinjaSkin, GooglePlay.Name },
			});
		builder.AddProduct(kProductIDNonConsumable_PirateSkin, ProductType.NonConsumable, new IDs
			{
				{ kProductNameAppleNonConsumable_PirateSkin, AppleAppStore.Name },
				{ kProductNameGooglePlayNonConsumable_PirateSkin, GooglePlay.Name },
			});
		builder.AddProduct(kProductIDNonConsumable_RobotSkin, ProductType.NonConsumable, new IDs
			{
				{ kProductNameAppleNonConsumable_RobotSkin, AppleAppStore.Name },
				{ kProductNameGooglePlayNonConsumable_RobotSkin, GooglePlay.Name },
			});
		builder.AddProduct(kProductIDNonConsumable_ZombieSkin, ProductType.NonConsumable, new IDs
			{
				{ kProductNameAppleNonConsumable_ZombieSkin, AppleAppStore.Name },
				{ kProductNameGooglePlayNonConsumable_ZombieSkin, GooglePlay.Name },
			});
		builder.AddProduct(kProductIDNonConsumable_AlienSkin, ProductType.NonConsumable, new IDs
			{
				{ kProductNameAppleNonConsumable_AlienSkin, AppleAppStore.Name },
				{ kProductNameGooglePlayNonConsumable_AlienSkin, GooglePlay.Name },
			});
		// The map unlock is non-consumable. BuyUnlock also checks a locally saved flag before it
		// reaches the store.
		builder.AddProduct(kProductIDNonConsumable_Unlock, ProductType.NonConsumable, new IDs
			{
				{ kProductNameAppleNonConsumable_Unlock, AppleAppStore.Name },
				{ kProductNameGooglePlayNonConsumable_Unlock, GooglePlay.Name },
			});

		builder.AddProduct(kProductIDNonConsumable_InfiniteCredits, ProductType.NonConsumable, new IDs
			{
				{ kProductNameAppleNonConsumable_InfiniteCredits, AppleAppStore.Name },
				{ kProductNameGooglePlayNonConsumable_InfiniteCredits, GooglePlay.Name },
			});
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are assigned together in OnInitialized, so checking both tells whether
    /// initialization completed. Before that callback, or after OnInitializeFailed, this returns
    /// false.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Each Buy method is a UI entry point that starts a store purchase only when nothing is
    /// pending and the current level is neither the tutorial nor a challenge. Otherwise the tap is
    /// silently ignored.
    /// </summary>
    public void BuyCredits1(){
		// The condition reads LevelManager's tutorialLevel and challengeLevel flags on every call.
		// Purchases are refused inside those levels even if the shop UI can be reached.
		if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel) {
			// The flag is set before BuyProductID so that a second tap during the asynchronous
			// purchase is rejected. For example, tapping BuyCredits1 twice quickly starts exactly
			// one InitiatePurchase call.
			purchasePending = true;
			BuyProductID (kProductIDConsumable_Credits1);
		}
	}
	public void BuyCredits2(){
		if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel) {
			purchasePending = true;
			BuyProductID (kProductIDConsumable_Credits2);
        }
    }
    /// <summary>
    /// Same guard as BuyCredits1; the reward, 60000 credits, is decided later in ProcessPurchase.
    /// </summary>
    public void BuyCredits3()
    {
        if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel)
        {
            purchasePending = true;
            BuyProductID(kProductIDConsumable_Credits3);
        }
    }
    public void BuyCredits4()
    {
        if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel)
        {
            purchasePending = true;
            BuyProductID(kProductIDConsumable_Credits4);
        }
    }
    public void BuyCredits5()
    {
        if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel)
        {
            purchasePending = true;
            BuyProductID(kProductIDConsumable_Credits5);
        }
    }
    /// <summary>
    /// The credit doubler is granted in ProcessPurchase through inventory.Buy and persisted under
    /// the OwnCreditDoubler tag.
    /// </summary>
    public void BuyCreditDoubler(){
		if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel) {
			purchasePending = true;
			BuyProductID (kProductIDNonConsumable_CreditDoubler);
		}
	}
	public void BuyGodMode(){
		if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel) {
			purchasePending = true;
			BuyProductID (kProductIDNonConsumable_GodMode);
		}
	}
	public void BuyInfiniteFuel(){
		if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel) {
			purchasePending = true;
			BuyProductID (kProductIDNonConsumable_InfiniteFuel);
		}
	}
	/// <summary>
	/// Same guarded flow for the infinite credits upgrade, which is persisted under the
	/// OwnInfiniteCredits tag in ProcessPurchase.
	/// </summary>
	public void BuyInfiniteCredits(){
		if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel) {
			purchasePending = true;
			BuyProductID (kProductIDNonConsumable_InfiniteCredits);
		}
	}
	/// <summary>
	/// Skin purchases, once confirmed, both add the skin to the inventory and equip it in
	/// ProcessPurchase.
	/// </summary>
	public void BuyNinjaSkin(){
		if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel) {
			purchasePending = true;
			BuyProductID (kProductIDNonConsumable_NinjaSkin);
		}
	}
	public void BuyPirateSkin(){
		if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel) {
			purchasePending = true;
			BuyProductID (kProductIDNonConsumable_PirateSkin);
		}
	}
	public void BuyRobotSkin(){
		if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel) {
			purchasePending = true;
			BuyProductID (kProductIDNonConsumable_RobotSkin);
		}
	}
	public void BuyZombieSkin(){
		if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel) {
			purchasePending = true;
			BuyProductID (kProductIDNonConsumable_ZombieSkin);
		}
	}
	public void BuyAlienSkin(){
		if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel) {
			purchasePending = true;
			BuyProductID (kProductIDNonConsumable_AlienSkin);
		}
	}
	/// <summary>
	/// If the unlock flag is already saved, the map is unlocked and the popup hidden locally with
	/// no store call. That branch skips both the pending and level checks. Only when no saved
	/// unlock exists does it follow the usual guarded purchase path.
	/// </summary>
	public void BuyUnlock(){
		// Exists is checked before Load so that a missing tag is treated as not unlocked. A stored
		// false also falls through to the purchase branch.
		if (ES2.Exists ("global.dat?tag=unlocked") && ES2.Load<bool> ("global.dat?tag=unlocked")) {
			Singleton<MineManager>.Instance.UnlockMap ();
			Singleton<UIManager_PopUp>.Instance.HideUnlockPopUp ();
		} else if (!purchasePending && !Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel) {
			// This branch is reached only when the saved flag is absent or false and the usual
			// guards pass.
			purchasePending = true;
			BuyProductID (kProductIDNonConsumable_Unlock);
		}
	}
		
    /// <summary>
    /// Starts the store purchase for a general ID. Every branch that does not reach
    /// InitiatePurchase clears purchasePending, so a failed start never leaves the Buy methods
    /// locked. When InitiatePurchase is reached, the flag stays set until ProcessPurchase or
    /// OnPurchaseFailed runs.
    /// </summary>
    void BuyProductID(string productId)
    {
        try {
            if (IsInitialized())
            {
                // The lookup uses the general ID registered in InitializePurchasing; an ID that
                // was never registered yields no product.
                Product product = m_StoreController.products.WithID(productId);

                // A product can exist but be unavailable, for example when the store did not
                // return it; both cases take the failure branch.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // The result arrives later through ProcessPurchase on success or
                    // OnPurchaseFailed otherwise, and both of them clear purchasePending.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
					// Clearing the flag here lets the player retry right away, since no store
					// callback will follow.
					purchasePending = false;
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
				// Calls made before OnInitialized, or after a failed initialization, end here.
				purchasePending = false;
            }
        }
        catch (Exception e) {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
			// Any exception from the lookup or InitiatePurchase is logged and the flag released,
			// so the shop stays usable.
			purchasePending = false;
        }
    }

    /// <summary>
    /// Restores earlier purchases from two sources: Apple's transaction restore on iOS and macOS,
    /// and the Batch plugin's Unlock restore on any platform where initialization succeeded. Calls
    /// while another purchase or restore is pending are ignored.
    /// </summary>
    public void RestorePurchases()
    {
		if (!purchasePending) {
			purchasePending = true;
			// This early return skips the Batch restore as well, so nothing is restored before
			// store initialization.
			if (!IsInitialized()) {
				Debug.Log ("RestorePurchases FAIL. Not initialized.");
				purchasePending = false;
				return;
			}


			// Only Apple platforms expose RestoreTransactions here. Restored non-consumables are
			// delivered one by one to ProcessPurchase, which grants, equips and saves them exactly
			// as for a new purchase.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
				Debug.Log ("RestorePurchases started ...");

				// Fetch the Apple store-specific subsystem.
				var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
				// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
				// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
				apple.RestoreTransactions ((result) => {
					// The callback only reports completion and releases the flag; the restored
					// items themselves arrive separately in ProcessPurchase.
					Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
					purchasePending = false;
				});
			} else {
				// On other platforms the flag is released at once, and the code then continues to
				// the Batch restore below.
				Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
				purchasePending = false;
			}

			// Runs after either platform branch. Its results come back through the
			// BatchRestoreSuccess and BatchRestoreFailed handlers subscribed in Start, and not
			// through purchasePending.
			Singleton<BatchManager>.Instance.BatchPlugin.Unlock.Restore ();
		}

    }

	/// <summary>
	/// Handler for failed Batch restores; it takes no action, so saved state and the UI stay as
	/// they were.
	/// </summary>
	void BatchRestoreFailed(Batch.FailReason reason){
			
	}

	/// <summary>
	/// Grants each restored Batch feature by its Reference string. Each branch repeats the grant,
	/// save, sound and label refresh that ProcessPurchase performs for the matching store product.
	/// Skins are added to the inventory but not equipped here.
	/// </summary>
	void BatchRestoreSuccess(List<Batch.Feature> features){
			

		// An empty list grants nothing. A reference matching none of the six names is skipped
		// without a log or sound.
		foreach (Batch.Feature theFeature in features)
		{
			
			string reference = theFeature.Reference;
			string value = theFeature.Value;

			// Matching is exact and case-sensitive, so "unlock" would not match "UNLOCK".
			if (reference.Equals("UNLOCK")){
				// Same order as the Unlock branch of ProcessPurchase: unlock the map, save the
				// flag that BuyUnlock checks, save the game, then hide the popup.
				Singleton<MineManager>.Instance.UnlockMap ();
				ES2.Save (true, "global.dat?tag=unlocked");
				Singleton<MineManager>.Instance.SaveGame ();
				Singleton<UIManager_PopUp>.Instance.HideUnlockPopUp ();
				SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Unlock"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
				Singleton<UIManager_Shop>.Instance.UpdateSpecialLabels ();
			} else if (reference.Equals("ROBOT_SKIN")){
					
				// Adds the skin and saves its ownership tag. Unlike ProcessPurchase, it does not
				// call SetCharacterSkin, so the current skin is not changed.
				Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.RobotSkin,false);	
				ES2.Save (true, "global.dat?tag=OwnRobotSkin");
				SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Unlock"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
				Singleton<UIManager_Shop> .Instance.UpdateSpecialLabels ();
			  		
				
			} else if (reference.Equals("NINJA_SKIN")){
				
				// The ninja skin is restored the same way as the robot skin, with its own
				// ownership tag.
				Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.NinjaSkin,false);	
				ES2.Save (true, "global.dat?tag=OwnNinjaSkin");
				SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Unlock"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
				Singleton<UIManager_Shop>.Instance.UpdateSpecialLabels ();
				 
			}
			else if (reference.Equals("PIRATE_SKIN")){
					
				// The pirate skin is restored the same way, saved under OwnPirateSkin.
				Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.PirateSkin,false);
				ES2.Save (true, "global.dat?tag=OwnPirateSkin");
				SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Unlock"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
				Singleton<UIManager_Shop>.Instance.UpdateSpecialLabels ();

			}
			else if (reference.Equals("ZOMBIE_SKIN")){
				
				// The zombie skin is restored the same way, saved under OwnZombieSkin.
				Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.ZombieSkin,false);
				ES2.Save (true, "global.dat?tag=OwnZombieSkin");
				SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Unlock"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
				Singleton<UIManager_Shop>.Instance.UpdateSpecialLabels ();

			}
			else if (reference.Equals("ALIEN_SKIN")){
				
				// The alien skin is restored the same way, saved under OwnAlienSkin.
				Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.AlienSkin,false);
				ES2.Save (true, "global.dat?tag=OwnAlienSkin");
				SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Unlock"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
				Singleton<UIManager_Shop>.Instance.UpdateSpecialLabels ();

			} 

		}

	}


 
    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

		// On successful initialization, each price label gets the ISO currency code, a space, then
		// the store's localized price string, for example "USD $0.99". Lookups use the general
		// IDs, so every product added in InitializePurchasing must have a matching label here.
		ProductMetadata product = m_StoreController.products.WithID (kProductIDConsumable_Credits1).metadata;
        Credit1PriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDConsumable_Credits2).metadata;
        Credit2PriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDConsumable_Credits3).metadata;
        Credit3PriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDConsumable_Credits4).metadata;
        Credit4PriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDConsumable_Credits5).metadata;
        Credit5PriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDNonConsumable_GodMode).metadata;
        GodModePriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDNonConsumable_CreditDoubler).metadata;
        CreditDoublerPriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDNonConsumable_InfiniteFuel).metadata;
        InfiniteFuelPriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDNonConsumable_RobotSkin).metadata;
        RobotSkinPriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDNonConsumable_PirateSkin).metadata;
        PirateSkinPriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDNonConsumable_NinjaSkin).metadata;
        NinjaSkinPriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDNonConsumable_ZombieSkin).metadata;
        ZombieSkinPriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDNonConsumable_AlienSkin).metadata;
        AlienSkinPriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
		product = m_StoreController.products.WithID (kProductIDNonConsumable_Unlock).metadata;
        UnlockPriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
        // The popup text is built from two localized fragments around the bare price string, with
        // no currency code, giving "TEXT1 price TEXT2" in the current language.
        UnlockPopUpPriceText.text = I2.Loc.ScriptLocalization.Get("Game/UNLOCK TEXT1") + " " + product.localizedPriceString + " " + I2.Loc.ScriptLocalization.Get("Game/UNLOCK TEXT2");
		product = m_StoreController.products.WithID (kProductIDNonConsumable_InfiniteCredits).metadata;
        InfiniteCreditsPriceText.text = product.isoCurrencyCode + " " + product.localizedPriceString;
    }


    /// <summary>
    /// Only logs. The static references stay null, so IsInitialized stays false and every purchase
    /// or restore attempt fails fast afterwards.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Grants the reward for a confirmed or restored purchase by comparing the product's general ID
    /// ordinally against each known ID. It then saves the inventory, refreshes the shop labels,
    /// releases purchasePending and reports the purchase as complete. Because it also runs for
    /// restored items, every branch must be safe to repeat for a product the player already owns.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_Credits1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Credit packs map to fixed amounts: Credits1 gives 10000, Credits2 25000, Credits3
            // 60000, Credits4 150000 and Credits5 500000. Buying Credits2 twice therefore adds
            // 50000 in total.
            Singleton<PlayerManager>.Instance.inventory.AddCredits(10000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_Credits2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<PlayerManager>.Instance.inventory.AddCredits(25000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_Credits3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<PlayerManager>.Instance.inventory.AddCredits(60000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_Credits4, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<PlayerManager>.Instance.inventory.AddCredits(150000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_Credits5, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<PlayerManager>.Instance.inventory.AddCredits(500000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_CreditDoubler, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Non-consumables are added through inventory.Buy and also saved as a separate boolean
            // ownership tag in global.dat.
            Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.CreditDoubler,false);
			ES2.Save (true, "global.dat?tag=OwnCreditDoubler");
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("StoreSell"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_GodMode, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.GodMode,false);
            ES2.Save(true,"global.dat?tag=OwnGodMode");
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("StoreSell"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_InfiniteFuel, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.InfiniteFuel,false);
			ES2.Save(true,"global.dat?tag=OwnInfiniteFuel");
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("StoreSell"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
        }
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_InfiniteCredits, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.InfiniteCredits,false);
			ES2.Save(true,"global.dat?tag=OwnInfiniteCredits");
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("StoreSell"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_RobotSkin, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.RobotSkin,false);	
			// Skins are equipped as soon as they are bought. This also happens when a skin comes
			// back through an Apple restore, which replaces whatever skin was active.
			Singleton<PlayerManager>.Instance.SetCharacterSkin(CharacterSkin_ENUM.Robot);
			ES2.Save (true, "global.dat?tag=OwnRobotSkin");
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("StoreSell"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_NinjaSkin, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.NinjaSkin,false);	
			Singleton<PlayerManager>.Instance.SetCharacterSkin(CharacterSkin_ENUM.Ninja);
			ES2.Save (true, "global.dat?tag=OwnNinjaSkin");
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("StoreSell"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_PirateSkin, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.PirateSkin,false);
			Singleton<PlayerManager>.Instance.SetCharacterSkin(CharacterSkin_ENUM.Pirate);
			ES2.Save (true, "global.dat?tag=OwnPirateSkin");
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("StoreSell"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_ZombieSkin, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.ZombieSkin,false);
			Singleton<PlayerManager>.Instance.SetCharacterSkin(CharacterSkin_ENUM.Zombie);
			ES2.Save (true, "global.dat?tag=OwnZombieSkin");
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("StoreSell"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_AlienSkin, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.AlienSkin,false);
			Singleton<PlayerManager>.Instance.SetCharacterSkin(CharacterSkin_ENUM.Alien);
			ES2.Save (true, "global.dat?tag=OwnAlienSkin");
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("StoreSell"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_Unlock, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// Writes the same unlocked tag that BuyUnlock reads. After this, later taps on the
			// unlock button take the local branch without contacting the store.
			Singleton<MineManager>.Instance.UnlockMap ();
			ES2.Save (true, "global.dat?tag=unlocked");
			Singleton<MineManager>.Instance.SaveGame ();
			Singleton<UIManager_PopUp>.Instance.HideUnlockPopUp ();
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Unlock"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
        else{
			// An unknown ID grants nothing, but it still falls through to the save, label refresh
			// and Complete result below.
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Negative"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
			
		// These steps run for every product, including unrecognized ones, so the inventory is
		// saved and the labels refreshed after each purchase or restore.
		Singleton<PlayerManager>.Instance.inventory.SaveInventory ();
		Singleton<UIManager_Shop>.Instance.UpdateMoneyLabels ();
		Singleton<UIManager_Shop>.Instance.UpdateSpecialLabels ();
		// The flag is also released when this runs for a transaction delivered at startup or
		// during a restore, which leaves a pending state no stricter than before.
		purchasePending = false;
        // Complete tells Unity Purchasing the purchase is fully handled, so the store does not
        // deliver it again. This is also what lets a consumable pack be bought once more.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Store-side failures such as a cancelled purchase end here. The log shows the store-specific
    /// ID rather than the general one.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		// Releasing the flag lets the player retry; the negative sound is the only feedback given
		// to the player.
		purchasePending = false;
		SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Negative"), false, 0f, float.MaxValue, float.MaxValue, new Vector3 (), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

    }
}
