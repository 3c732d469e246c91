/*
 * Handles Google Play billing. On start it initialises the billing plugin, queries inventory for
 * the five known products and persists across scenes. Owned purchases from the query and new
 * successful purchases both go through checkPurchase, which grants the reward and sets the static
 * flags isSuccess and inAppProgress for other code to poll.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidInApp : MonoBehaviour
{
	#region Methods

	public static bool isSuccess = false;
	/// <summary>
	/// Starts true and is cleared by a failed purchase or by a granted product.
	/// </summary>
	public static bool inAppProgress = true;

	void Awake()
	{
		
	}
	
	void Start()
	{
		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		GoogleIAB.queryInventory( new string[] { "100kcoins",  "300k_1", "1mk_1", "3mk_1", "remove_aow_ads"} );

		DontDestroyOnLoad (gameObject);
	}
	
	/// <summary>
	/// Handlers are attached here and detached in OnDisable because the manager's events are static
	/// and would otherwise keep calling into a disabled or destroyed component.
	/// </summary>
	void OnEnable()
	{
		// Listen to the IABAndroidManager event
		GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += HandleGoogleIABManagerqueryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent += HandleIABAndroidManagerpurchaseSucceededEvent;

		GoogleIABManager.consumePurchaseSucceededEvent += HandleGoogleIABManagerconsumePurchaseSucceededEvent;

		GoogleIABManager.purchaseFailedEvent += HandleGoogleIABManagerPurchaseFailedEvent;
	}
	
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;

		GoogleIABManager.queryInventorySucceededEvent -= HandleGoogleIABManagerqueryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;

		GoogleIABManager.consumePurchaseSucceededEvent -= HandleGoogleIABManagerconsumePurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= HandleGoogleIABManagerPurchaseFailedEvent;
	}
	
	void BillingSupportedEvent()
	{
	}
	
	void BillingNotSupportedEvent( string error )
	{
	}

	void HandleGoogleIABManagerPurchaseFailedEvent (string error)
	{
		isSuccess = false;
		inAppProgress = false;
	}
	
	/// <summary>
	/// arg1 holds purchases the account still owns. Re-running checkPurchase on each means an
	/// unconsumed coin pack is granted and consumed on the next launch, and the remove-ads product,
	/// which is not consumed, sets the purchase flag again on every launch.
	/// </summary>
	void HandleGoogleIABManagerqueryInventorySucceededEvent (List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2)
	{
		foreach (var purchase in arg1)
		{
			print ("$$$$$$$$$$$$$$ own " + purchase.productId);
			checkPurchase (purchase);
		}
	}

	void HandleGoogleIABManagerconsumePurchaseSucceededEvent (GooglePurchase purchase)
	{
	}


	void HandleIABAndroidManagerpurchaseSucceededEvent (GooglePurchase purchase)
	{
		checkPurchase (purchase);
	}

	/// <summary>
	/// The remove-ads product is left unconsumed, so it stays owned. Each coin pack adds its amount
	/// to the saved balance (for example, 300k_1 adds 300000) and is then consumed so it can be
	/// bought again.
	/// </summary>
	void checkPurchase (GooglePurchase purchase)
	{
		string productId = purchase.productId;

		Debug.Log("$$$$$$$$$$$$$$$$$purchaseSucceededEvent: " + productId);
		if (productId == "remove_aow_ads") {
			isSuccess = true;
			inAppProgress = false;
			Game.sharedGame.PurchasedCheck = true;

			// AndroidAdMob listens for this message; it dismisses its icon and destroys itself.
			Messenger.Invoke ("RemoveAds");
		}
		else {
			if (productId == "100kcoins")
			{
				isSuccess = true;
				inAppProgress = false;
				Controller.sharedController.moneys += 100000;
				Controller.sharedController.Save ();
			}
			
			if (productId == "300k_1")
			{
				isSuccess = true;
				inAppProgress = false;
				Controller.sharedController.moneys += 300000;
				Controller.sharedController.Save ();
			}
			
			if (productId == "1mk_1")
			{
				isSuccess = true;
				inAppProgress = false;
				Controller.sharedController.moneys += 1000000;
				Controller.sharedController.Save ();
			}
			
			if (productId == "3mk_1")
			{
				isSuccess = true;
				inAppProgress = false;
				Controller.sharedController.moneys += 3000000;
				Controller.sharedController.Save ();
			}

			GoogleIAB.consumeProduct (productId);
		}

		Google.analytics.logEventAction ("IAP Success " + productId);
		Game.sharedGame.anyItemPurchase = true;
	}

	#endregion
}
