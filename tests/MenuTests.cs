/*
 * Plays the menu, chapters and shop scenes as a player would, through Play's typed commands: each
 * test starts the example on a fresh prefs file and clicks at the centre of drawn GUI records or
 * of projected scene objects. After each step it checks the scene name, the stored prefs and the
 * GUI records drawn. Engine state is static and shared, so every test begins with Play.Start, and
 * a later Play.Start inside a test discards all earlier steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu, chapters and shop, played through the example as a player would.</summary>
public class MenuTests
{
	[Fact]
	public void StartShowsTheMenuAndAppliesTheStoredRank()
	{
		// 600 kills falls in the ice guard band (501 to 1300, as RulesTests shows), so that rank
		// icon is drawn, and the rank alone stores StunSnowball as 1.
		Play.Start("BodyCount=600");
		Assert.Equal("main_menu", EngineHost.sceneName);
		Assert.Single(Play.Drawn("customStyleButtonSoundOff"));
		Assert.Single(Play.Drawn("Textures/Common/rank_ice_guard"));
		// The four menu buttons are scene objects rather than GUI records, so they are found by
		// name and clicked through At(GameObject).
		foreach (string name in new[] { "PlayButton", "ChaptersButton", "ShopButton", "HighScoreButton" })
			Assert.Single(Play.Objects(name));
		Assert.Equal(1, Play.Pref("StunSnowball"));
	}

	[Fact]
	public void SoundButtonFlipsTheStoredVolume()
	{
		Play.Start();
		// With no volume pref stored, the off style is drawn; the click stores 1, and the frame
		// waited lets the on style be drawn before At looks it up.
		Play.Type("click " + Play.At("customStyleButtonSoundOff"), "wait 1");
		Assert.Equal(1, Play.Pref("volume"));
		Assert.Equal(1f, AudioListener.volume);
		Play.Type("click " + Play.At("customStyleButtonSoundOn"));
		Assert.Equal(0, Play.Pref("volume"));
	}

	[Fact]
	public void RankDialogShowsKillsAgainstTheNextRankAndCloses()
	{
		Play.Start();
		// A new prefs file has no kills, so the recruit icon shows and the dialog reads 0 against
		// the recruit requirement of 500.
		Play.Type("click " + Play.At("Textures/Common/rank_recruit"), "wait 30");
		Assert.True(Play.Shows("0 / 500"));
		Play.Type("click " + Play.At("closeButton"), "wait 2");
		Assert.False(Play.Shows("0 / 500"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void HighScoreDialogShowsTheBestAndShares()
	{
		Play.Start("MaxScore=120 MaxWave=4");
		Play.Type("click " + Play.At(Play.Objects("HighScoreButton")[0]), "wait 120");
		Assert.True(Play.Shows("120"));
		Assert.True(Play.Shows("4"));
		foreach (string share in new[] { "facebookButton", "twitterButton", "weiboButton" })
		{
			// Output captures the console, and only the text after "open url: " is searched, so
			// the 120 must be inside the shared link.
			string printed = Play.Output("click " + Play.At(share));
			Assert.Contains("open url: ", printed);
			Assert.Contains("120", printed.Substring(printed.IndexOf("open url: ")));
		}
		Play.Type("click " + Play.At("closeButton"), "wait 2");
		Assert.False(Play.Shows("HIGHSCORE"));
	}

	[Fact]
	public void ChaptersAreBoughtWithCoinsAndStartTheirWave()
	{
		// 100 coins is short of the second chapter's price, so a message is shown instead of the
		// confirm dialog.
		Play.Start("Coins=100");
		Play.Type("click " + Play.At(Play.Objects("ChaptersButton")[0]), "wait 3");
		Assert.Equal("chapters", EngineHost.sceneName);
		Play.Type("click " + Play.At("styleSecondChapter"), "wait 20");
		Assert.True(Play.Shows("Not enough coins"));

		Play.Start("Coins=600");
		Play.Type("click " + Play.At(Play.Objects("ChaptersButton")[0]), "wait 3");
		Play.Type("click " + Play.At("styleSecondChapter"), "wait 20");
		Assert.True(Play.Shows("Open chapter"));
		// 600 - 100 left = 500 is the price, and the second chapter is stored under Chapter1.
		Play.Type("click " + Play.At("okButtonStyle"), "wait 2");
		Assert.Equal(100, Play.Pref("Coins"));
		Assert.Equal(1, Play.Pref("Chapter1"));

		Play.Type("click " + Play.At("styleBackButton"), "wait 3");
		Assert.Equal("main_menu", EngineHost.sceneName);
		Play.Type("click " + Play.At(Play.Objects("ChaptersButton")[0]), "wait 3");
		// Once bought, the chapter is drawn with its _active style, and starting it begins the
		// game at wave 11.
		Play.Type("click " + Play.At("styleSecondChapter_active"), "wait 3");
		Assert.Equal("game", EngineHost.sceneName);
		Assert.Equal(11, SurvivalLevelManager.getWaveNumber());
	}

	[Fact]
	public void ShopSellsLaunchersAndPacksWhenCoinsAllow()
	{
		// With 100 coins the stun launcher is shown, but its buy button is drawn disabled.
		Play.Start("Coins=100");
		Play.Type("click " + Play.At(Play.Objects("ShopButton")[0]), "wait 3");
		Assert.Single(Play.Drawn("styleButtonStunSnowballs_active"));
		Play.Type("click " + Play.At("styleButtonStunSnowballTrack"), "wait 1");
		Assert.Single(Play.Drawn("styleButtonBuyDisabled"));

		// 400 coins buys the launcher exactly, leaving 0.
		Play.Start("Coins=400");
		Play.Type("click " + Play.At(Play.Objects("ShopButton")[0]), "wait 3");
		Play.Type("click " + Play.At("styleButtonStunSnowballTrack"), "wait 1");
		Play.Type("click " + Play.At("styleButtonBuy"));
		Assert.Equal(0, Play.Pref("Coins"));
		Assert.Equal(1, Play.Pref("StunSnowball"));

		// Once the launcher is owned, buy takes a pack of 50 stun snowballs; the two packs use all
		// 500 coins.
		Play.Start("Coins=500 StunSnowball=1");
		Play.Type("click " + Play.At(Play.Objects("ShopButton")[0]), "wait 3");
		Play.Type("click " + Play.At("styleButtonBuy"), "wait 1");
		Assert.Equal(50, Play.Pref("SnowballStun"));
		Play.Type("click " + Play.At("styleButtonIceCubes"), "wait 1");
		Play.Type("click " + Play.At("styleButtonBuy"));
		Assert.Equal(50, Play.Pref("IceResource"));
		Assert.Equal(0, Play.Pref("Coins"));

		Play.Type("click " + Play.At("styleBackButton"), "wait 3");
		Assert.Equal("main_menu", EngineHost.sceneName);
		// Escape in the shop returns to the main menu instead of quitting.
		Play.Type("click " + Play.At(Play.Objects("ShopButton")[0]), "wait 3", "key escape", "wait 3");
		Assert.Equal("main_menu", EngineHost.sceneName);
	}

	[Fact]
	public void LoadingRingShowsWhileASceneLoadsAndEscapeQuits()
	{
		Play.Start();
		Assert.False(Play.Objects("LoadingRing")[0].renderer.enabled);
		// Press holds the pointer without releasing, so the ring shows while the scene is still
		// main_menu; release completes the click.
		Play.Type("press " + Play.At(Play.Objects("ChaptersButton")[0]));
		Assert.Equal("main_menu", EngineHost.sceneName);
		Assert.True(Play.Objects("LoadingRing")[0].renderer.enabled);
		Play.Type("release", "wait 2");
		Assert.Equal("chapters", EngineHost.sceneName);

		Play.Start();
		Play.Type("key escape");
		Assert.True(EngineHost.quitRequested);
	}
}
