/*
 * Runs the ad side of the game until ads are bought. On start it destroys itself if the purchase
 * flag is set; otherwise it persists across scenes and starts the icon ad SDK. Static helpers show
 * or dismiss the icon and trigger interstitials, and a "RemoveAds" message tears the object down.
 */
using UnityEngine;
using DirectTapPluginAndroid;

public class AndroidAdMob : MonoBehaviour
{
	public static int portEnterAmount = 0;

	protected void
		Start ()
	{
		if (Game.sharedGame.PurchasedCheck)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad (gameObject);
			new Starter ("YOUR_DIRECTTAP_APP_KEY")
				.SetIconNumber (6)
					.SetIconPosition ("'top-right'")
					.SetTestMode (false)
					.Start ();
		}
	}

	/// <summary>
	/// Passing false shows the icon ad and true dismisses it; nothing happens once the purchase
	/// flag is set.
	/// </summary>
	public static void hideBanner (bool show) {
		if (!Game.sharedGame.PurchasedCheck)
		{
			if (!show) {
				new Icon ().Show ();
			}
			else
			{
				Icon.Dismiss ();
			}	
		}
	}

	void OnEnable()
	{
		Messenger.AddListener ("RemoveAds", RemoveAds);
	}

	void OnDisable()
	{
		Messenger.RemoveListener ("RemoveAds", RemoveAds);
	}

	void RemoveAds()
	{
		Icon.Dismiss ();
		Destroy (gameObject);
	}

	public static void ShowInterstitialAd ()
	{
		if (!Game.sharedGame.PurchasedCheck)
		{
			// The saved count only grows to 4. From then on each call computes 5 without saving,
			// bumps the static portEnterAmount, and shows a full-screen ad when that becomes even,
			// so every second call in a session shows one.
			int enterCount = PlayerPrefs.GetInt ("EnterPortAmount", 0);
			enterCount++;

			if (enterCount >= 5)
			{
				portEnterAmount++;

				if (portEnterAmount % 2 == 0) {
					FullScreenAd.showFullScreen ();
				}
			}
			else
			{
				PlayerPrefs.SetInt ("EnterPortAmount", enterCount);
				PlayerPrefs.Save ();
			}
		}
	}
}
