// Stand-in for the ad SDKs (DirectTap, StartApp, NativeX, AppLovin, DeeAds, Mobilecore): records each request in AdLog.log.
using System.Collections.Generic;
using static AdLog;

public static class AdLog
{
	public static readonly List<string> log = new List<string>();
	internal static void R(string s) => log.Add(s);
}

namespace DirectTapPluginAndroid
{
	public class Starter
	{
		public Starter(string appKey) { }
		public Starter SetIconNumber(int n) => this;
		public Starter SetIconPosition(string p) => this;
		public Starter SetTestMode(bool t) => this;
		/// <summary>
		/// Only appends to AdLog.log here, and the key and icon settings given above are dropped,
		/// unlike the ad SDK, which contacts its ad network.
		/// </summary>
		public void Start() => R("Starter.Start");
	}

	public class Icon
	{
		public void Show() => R("Icon.Show");
		public static void Dismiss() => R("Icon.Dismiss");
	}
}

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void loadAd() => R("StartAppWrapper.loadAd");
		public static void showAd() => R("StartAppWrapper.showAd");
	}
}

public class NativeXAndroid
{
	public NativeXAndroid(int id, string app, string publisher, string name) { }
}

public static class NativeXCore
{
	public static void initialization(NativeXAndroid a, object listener) => R("NativeXCore.initialization");
	public static void fetchAd(string p) => R("NativeXCore.fetchAd");
	public static void showAd(string p) => R("NativeXCore.showAd");
}

public static class AppLovin
{
	public static void SetSdkKey(string k) => R("AppLovin.SetSdkKey");
	public static void InitializeSdk() => R("AppLovin.InitializeSdk");
	public static void ShowInterstitial() => R("AppLovin.ShowInterstitial");
}

public static class DeeAds
{
	public static void showAd() => R("DeeAds.showAd");
}

namespace UnityAndroid
{
	public class MobilecoreAndroid
	{
		public MobilecoreAndroid(string key, int level, UnityEngine.GameObject listener) => R("MobilecoreAndroid.init");
		public void ShowOfferwall() => R("MobilecoreAndroid.ShowOfferwall");
	}
}
