/*
 * Chooses and shows full-screen ads across several ad SDKs. A single persistent instance
 * initialises the SDKs in Awake. initFullScreen turns the server answer cached in preferences into
 * per-country AdInfo entries of four network names each. showFullScreen picks the entry for the
 * stored country code and rotates through its networks on successive calls. OnApplicationPause
 * shows an ad on every second return to the app, using isShowingFullScreenAd to tell a return from
 * an ad apart from an ordinary one.
 */
using System;
using UnityEngine;
using StartApp;

public class FullScreenAd : MonoBehaviour
{
	static int index = 0;
	public static int finishCount = 0;
	static AdInfo[] AdInfos;
	public static NativeXAndroid nativeXAndroid;
	public static bool isShowingFullScreenAd = true;
	public static bool shouldShowFullScreen = false;
	static String[] countries;
	static String[] networks;

	public static string userCountry = String.Empty;

	public static FullScreenAd _sharedApp = null;

	/// <summary>
	/// The instantiated prefab's Awake runs during Instantiate and assigns _sharedApp, which is
	/// what lets this getter return it.
	/// </summary>
	public static FullScreenAd SharedApp
	{
		get
		{
			if (!_sharedApp)
			{
				Instantiate(Resources.Load("FullScreenAd", typeof(FullScreenAd)));
			}
			
			return _sharedApp;
		}
	}

	void Awake () 
	{
		// A second copy, such as one in a newly loaded scene, destroys itself, so the SDKs are
		// initialised once.
		if (_sharedApp == null) 
		{
			_sharedApp = this;
			DontDestroyOnLoad(this);
		    nativeXAndroid = new NativeXAndroid(0, "com.prilelor.wind2demo", string.Empty, "Age Of Wind 2 Free");
		    NativeXCore.initialization(nativeXAndroid, null);
		    NativeXCore.fetchAd("FullScreen");
			AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
			AppLovin.InitializeSdk ();

			StartAppWrapper.loadAd ();

			if (mMobileCore == null)
			{
				//Create the MobileCore instance object
				mMobileCore = new UnityAndroid.MobilecoreAndroid("YOUR_MOBILECORE_APP_HASH_KEY", 1, gameObject);
			}
		}
		else 
		{
			Destroy(gameObject);
		}
	}

	public static void openGMGLink () {
	}

	static UnityAndroid.MobilecoreAndroid mMobileCore;

	public static void showFullScreen () {
		AdInfo currentAdInfo = null;

		// index is incremented before use, so the first call picks networks[1], then 2, 3, 0 and
		// so on.
		index++;

		// This flag is set even when ads are purchased, so the next resume is still treated as
		// coming back from an ad.
		isShowingFullScreenAd = true;
		
		if (!Game.sharedGame.PurchasedCheck)
		{
			userCountry = PlayerPrefs.GetString("CountryCode", "XX");
			print ("!!!!!!!!!!!!!!!!!!!!!UserCountry Show is " + userCountry);

			String currentNetwork = String.Empty;
			if (AdInfos != null) {
				// The loop ends with the first entry whose country matches; if none matches, the
				// last entry is used as the fallback.
				for (int i = 0;i < AdInfos.Length; i++) {
					
					if (AdInfos [i].GetCountry ().Equals (userCountry)) {
						currentAdInfo = AdInfos [i];
						break;
					} else {
						currentAdInfo = AdInfos [AdInfos.Length - 1];
					}
				}
			}
			else
			{
				print("!!!!!!!!!!!!!!!!!!!!!!!! no adInofs");
			}

			// Without a parsed server answer, every call goes to the first branch below.
			if (AdInfos == null) {
				currentNetwork = "applovin";
			} else {
				
				
				String[] networks = currentAdInfo.GetNetworks ();
				if (index % 4 == 0) {
					currentNetwork = networks [0];
				} else if (index % 4 == 1) {
					currentNetwork = networks [1];
				} else if (index % 4 == 2) {
					currentNetwork = networks [2];
				} else if (index % 4 == 3) {
					currentNetwork = networks [3];
				}
			}

			print ("!!!!!!!!!!!!!!!!!!!!!!!! new current network to show is " + currentNetwork);

			isShowingFullScreenAd = true;
			if (currentNetwork.Equals ("applovin")) {
				AppLovin.ShowInterstitial ();
			} else if (currentNetwork.Equals ("mobilecore")) {
				print ("********************* show mobileCore **********************");
				mMobileCore.ShowOfferwall ();
			} else if (currentNetwork.Equals ("startapp")) {
				print ("!!!!!!!!!!!! show startapp");
				StartAppWrapper.showAd ();
				StartAppWrapper.loadAd ();
			} else if (currentNetwork.Equals ("nativex")) {
				print ("!!!!!!!!!!!! show nativex");
				NativeXCore.showAd ("FullScreen");
			} else if (currentNetwork.Equals ("deeads")) {
				print ("!!!!!!!!!!!! show nativex");
				DeeAds.showAd ();
			}
			
		}
	}

	protected void OnApplicationPause (bool pause)
	{
		// focusCount is saved in preferences, so the alternation carries over between launches.
		// The flag starts true, so the first resume after launch only clears it.
		if (!pause)
		{
			int focusCount = PlayerPrefs.GetInt("focusCount", 0);
			
			if (isShowingFullScreenAd)
			{
				isShowingFullScreenAd = false;
				print ("!!!!!!!!back from full screen");
			}
			else
			{
				print ("!!!!!!!back from pause count");
				print ("!!!!!!! focuse count is " + focusCount);
				if (focusCount % 2 == 0) {
					showFullScreen ();
				}

				focusCount++;

				PlayerPrefs.SetInt("focusCount", focusCount);
			}
		}
		else
		{

		}
	}

	public static void initFullScreen () {
		userCountry = PlayerPrefs.GetString("CountryCode", "XX");
		print ("!!!!!!!!!!!!!!!!!!!!!UserCountry is " + userCountry);

		string serverAnswer = PlayerPrefs.GetString ("ServerAnswer", String.Empty);
		print ("!!!!!!!!!!!!!!!!!! ServerAnswer is " + serverAnswer);

		if (!serverAnswer.Equals (String.Empty)) {
			ParseRespond (serverAnswer);
		}
	}

	/// <summary>
	/// Entries are split on '*' and fields on '+'; the first field is the country code and the next
	/// four are network names, as in "DE+n1+n2+n3+n4". An entry with fewer than five fields makes
	/// the copy throw IndexOutOfRangeException, and extra fields are ignored.
	/// </summary>
	public static void ParseRespond (String serverAnswer)
	{
		string[] answers = serverAnswer.Split (new Char[] { '*' });
		AdInfos = new AdInfo[answers.Length];
		for (int i = 0; i < answers.Length; i++) {
			AdInfos [i] = new AdInfo ();
			String[] currentAns = answers [i].Split (new Char[] { '+' });
			AdInfos [i].SetCountry (currentAns [0]);
			int networkCount = 4;
			String[] cNetworks = new String[networkCount];
			for (int j = 0; j < cNetworks.Length; j++) {
				cNetworks [j] = currentAns [j + 1];
			}

			AdInfos [i].SetNetworks (cNetworks);
		}
	}

	public static void printAdsInfo () {
		for (int i = 0; i < AdInfos.Length; i++) {
			String[] networks = AdInfos [i].GetNetworks ();
			for (int j = 0; j < networks.Length; j++) {
				print ("!!!!!!! adInfo Country is " + AdInfos [i].GetCountry ());
				print ("!!!!!! adInfo network " + networks [j]);
			}
		}
	}
}
