/*
 * Drives the menu, options, info page, in-app purchases and ad logic through Play's helpers, then
 * checks the recorded screen lines, sounds, opened URLs and the ad and purchase logs. Each test
 * gets a fresh PlayerPrefs file from the Play constructor. Restart keeps that file while it clears
 * the host and resets the purchase and ad flags, so a test can check that a setting survives a
 * restart. Asserting that Host.errors is empty at the end checks that nothing was reported during
 * the whole run.
 */
using System.Linq;
using UnityEngine;

namespace Tests;

using Xunit;

public class MenuTests : Play
{
	// Ad networks' show calls; Icon.Show is the banner.
	static int Ads() { return AdLog.log.Count(s => s.Contains("how") && !s.StartsWith("Icon")); }
	/// <summary>
	/// Gives the latest banner call. Enumerable.Last throws when no Icon line has been logged yet.
	/// </summary>
	static string Icon() { return AdLog.log.Last(s => s.StartsWith("Icon")); }
	/// <summary>
	/// Fires Google's purchase-success callback directly, which skips the store UI and the failure
	/// that Restart sets up. The 0.2 seconds let the handler's effects land.
	/// </summary>
	static void Buy(string sku) { GoogleIABManager.purchaseSucceeded(new GooglePurchase { productId = sku }); Host.Run(0.2f); }

	[Fact]
	public void OptionsSwitchesStayAfterARestart()
	{
		Click("Options");
		// Each ON click turns one switch OFF. The second click therefore takes the first ON still
		// left and reaches the other switch, and the two OFF lines prove that both flipped.
		Click("ON");
		Click("ON");
		Click("Wheel");
		Assert.Equal(2, Count("button: OFF"));
		Restart();
		Click("Options");
		Assert.Equal(2, Count("button: OFF"));
		Assert.True(Shows("button: Tilt"));
		Assert.DoesNotContain("effect: audioTap", Host.sounds);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MusicPlaysInTheMenuAndStopsWhenOff()
	{
		AudioSource a = Game.sharedGame.audio;
		// On the menu the shared game's AudioSource plays the "music" clip. The first ON switch
		// stops it, the stop survives a restart, and clicking OFF starts it again.
		Assert.True(a.isPlaying && a.clip.name == "music");
		Click("Options");
		Click("ON");
		Assert.False(a.isPlaying);
		Restart();
		Assert.False(Game.sharedGame.audio.isPlaying);
		Click("Options");
		Click("OFF");
		Assert.True(Game.sharedGame.audio.isPlaying);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheSlotListShowsEmptyForUnusedSlots()
	{
		Game.SetSlotTitle(2, "Eastbay");
		Click("Play");
		// Three Empty lines plus the titled slot make four slots. Only one textureNo button shows,
		// matching the one used slot.
		Assert.Equal(3, Count("button: Empty"));
		Assert.Equal(1, Count("button: textureNo"));
		Assert.True(Shows("button: Eastbay"));
	}

	[Fact]
	public void TheInfoPageButtonsOpenTheirAddresses()
	{
		Click("infoTexture");
		// Each click must find its button and then records one URL. The order of the expected list
		// is the order of the clicks.
		foreach (string b in new[] { "www.studio.example", "Write us", "Privacy policy", "License" })
			Click(b);
		Assert.Equal(new[] { "http://www.studio.example", "mailto:contact@studio.example",
			"http://www.studio.example/ageofwind/privacy", "http://www.studio.example/ageofwind/license" }, Host.openedUrls);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void RemoveAdsFailsAndRestorePurchaseWaits()
	{
		Click("Options");
		Click("Remove ads");
		// Restart sets AndroidInApp.isSuccess to false, so this purchase fails. It also sets
		// inAppProgress to true, which is why Restore purchase below still shows "Please wait ..."
		// with no confirm button after two seconds.
		Click("textureYes");
		Assert.Equal("purchaseProduct: remove_aow_ads", GoogleIAB.log.Last());
		Assert.True(Shows("label: Your purchase failed"));
		Assert.False(Game.sharedGame.PurchasedCheck);
		Click("textureYes");
		Click("Restore purchase");
		Host.Run(2);
		Assert.True(Shows("label: Please wait ..."));
		Assert.False(Shows("button: textureYes"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void FullScreenAdPicksTheNetworkForTheStoredCountry()
	{
		// In this answer '*' separates entries, and each entry is a country code followed by its
		// networks, separated by '+'. For DE that is nativex, deeads, startapp and mobilecore, so
		// four shows call each one once. The calls are compared sorted because their order is not
		// checked, and loadAd lines are dropped.
		PlayerPrefs.SetString("ServerAnswer", "DE+nativex+deeads+startapp+mobilecore*XX+applovin+applovin+applovin+applovin");
		PlayerPrefs.SetString("CountryCode", "DE");
		FullScreenAd.initFullScreen();
		AdLog.log.Clear();
		for (int i = 0; i < 4; i++)
			FullScreenAd.showFullScreen();
		Assert.Equal(new[] { "DeeAds.showAd", "MobilecoreAndroid.ShowOfferwall", "NativeXCore.showAd", "StartAppWrapper.showAd" },
			AdLog.log.Where(s => s != "StartAppWrapper.loadAd").OrderBy(s => s));
		// An unlisted country gets the last entry's networks.
		PlayerPrefs.SetString("CountryCode", "FR");
		FullScreenAd.showFullScreen();
		Assert.Equal("AppLovin.ShowInterstitial", AdLog.log.Last());
	}

	[Fact]
	public void TheMainMenuLeadsToItsScreensAndBack()
	{
		Click("Play");
		Assert.True(Shows("button: Empty"));
		// Escape on the slot list returns to the main menu, which the Options click below needs.
		Press(KeyCode.Escape);
		Click("Options");
		Assert.True(Shows("label: Music:"));
		Click("textureExit");
		Click("infoTexture");
		Assert.True(Shows("button: Write us"));
		Click("Back");
		Click("Play");
		Click("Back");
		Assert.True(Shows("button: Play") && !Host.quit);
		// Escape held on the slot list goes back when it is let go, and the main screen does not quit.
		Click("Play");
		HoldThenRelease(KeyCode.Escape);
		Assert.True(Shows("button: Play") && !Host.quit);
		Press(KeyCode.Escape);
		Assert.True(Host.quit);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EachDifficultyStartsTheNewGame()
	{
		string[] names = { "Easy", "Normal", "Hard" };
		for (int i = 0; i < 3; i++)
		{
			Restart();
			NewGame(names[i]);
			// The difficulty's index in names is expected in controller.difficult: Easy 0, Normal
			// 1, Hard 2. A timeScale of 1 shows that the new game is not paused.
			Assert.Equal(i, controller.difficult);
			Assert.NotNull(ship);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(ControllerSail)));
			Assert.Equal(1f, Time.timeScale);
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BuyCoinsFailsUnpaidAndAddsCoinsOnAPurchase()
	{
		Sail();
		SailInto("Eastbay");
		// With isSuccess false from Restart, each store button fails. Buy is the only path here
		// that adds coins: 100kcoins adds 100000.
		Click("textureBuyCoins");
		Assert.False(Shows("label: 3,000,000 coins for 9.99$"));
		int money = controller.moneys;
		Buy("100kcoins");
		Assert.Equal(money + 100000, controller.moneys);
		Assert.True(Game.sharedGame.anyItemPurchase);
		string[] skus = { "100kcoins", "300k_1", "1mk_1", "3mk_1" };
		for (int i = 0; i < 4; i++)
		{
			// The i-th textureBuyInApp button buys skus[i]. After the failure, textureExit goes
			// back to the port screen and the coin store is opened again for the next button.
			Click("textureBuyInApp", i);
			Assert.Equal("purchaseProduct: " + skus[i], GoogleIAB.log.Last());
			Assert.True(Shows("label: Your purchase failed"));
			Click("textureExit");
			Assert.True(Shows("label: Eastbay"));
			Click("textureBuyCoins");
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheBannerShowsWhileSailingOnly()
	{
		NewGame();
		Assert.Equal("Icon.Show", Icon());
		// After 3.5 seconds the start quest is offered and the banner is dismissed. Accepting the
		// quest shows the banner again, and entering a port dismisses it.
		Host.Run(3.5f);
		Assert.Equal("Icon.Dismiss", Icon());
		Click("textureYes");
		Assert.Equal("Icon.Show", Icon());
		SailInto("Eastbay");
		Assert.Equal("Icon.Dismiss", Icon());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AFullScreenAdShowsOnEverySecondPortEntryFromTheFifth()
	{
		Sail();
		for (int i = 1; i <= 8; i++)
		{
			SailInto("Eastbay");
			// Ads() counts all show calls so far. The expected count is 0 for entries 1 to 5, 1
			// for entries 6 and 7 (6/2-2 and 7/2-2), and 2 for entry 8, so ads come at the sixth
			// and eighth entries.
			Assert.Equal(i >= 6 ? i / 2 - 2 : 0, Ads());
			Click("textureSetSail");
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BuyingAdRemovalStopsAllAds()
	{
		PlayerPrefs.SetInt("EnterPortAmount", 4); // four entries made: the next two would show one ad
		Sail();
		Buy("remove_aow_ads");
		Assert.Equal("Icon.Dismiss", Icon());
		AdLog.log.Clear();
		for (int i = 0; i < 2; i++)
		{
			SailInto("Eastbay");
			Click("textureSetSail");
		}
		// Without the purchase, the count of four plus these two entries would reach the sixth
		// entry and show an ad. Here not even a load or banner call is logged.
		Assert.Empty(AdLog.log);
		Assert.Empty(Host.errors);
	}
}
