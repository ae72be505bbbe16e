/*
 * Plays the game through the Play helper's scripts of clicks, presses, key strokes, touches and
 * waits, then checks the scene name, Time.timeScale, PlayerPrefs values, the GUI text and styles
 * drawn, and private fields of HealthBar, PlayerHelper and Building read by reflection. Each test
 * begins with Play.Start or Play.StartGame, some with key=value prefs that set stock or skip the
 * help. Where timing varies, a test polls with Play.WaitFor and a limit and asserts that the
 * condition came true.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The game scene, played through the example as a player would.</summary>
public class GameTests
{
	/// <summary>
	/// Read afresh on each use, so after a replay it gives the new scene's player, which the
	/// NotSame check in the pause test relies on.
	/// </summary>
	static Player player { get { return Game.sharedInstance().player; } }

	/// <summary>
	/// Wave enemies start above VisibleArea.top, so this is the condition to wait for before any of
	/// them can be hit.
	/// </summary>
	static bool EnemyVisible()
	{
		return Game.sharedInstance().getEnemies().Any(e => VisibleArea.isVisible(e.transform.position));
	}

	[Fact]
	public void PlayStartsWaveOneBehindTheHelpShownOnce()
	{
		// While the help is up, time is stopped (timeScale 0), and closing it restarts time.
		Play.Start();
		Play.Type("click " + Play.At(Play.Objects("PlayButton")[0]), "wait 60");
		Assert.Equal(1, SurvivalLevelManager.getWaveNumber());
		Assert.Single(Play.Drawn("helpStyle"));
		Assert.Equal(0f, Time.timeScale);
		Play.Type("click " + Play.At("closeBtnStyle"), "wait 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Play.Drawn("helpStyle"));

		// Escape leaves the game for the menu; a second play must neither draw the help again nor
		// stop time.
		Play.Type("key escape", "wait 3");
		Assert.Equal("main_menu", EngineHost.sceneName);
		Play.Type("click " + Play.At(Play.Objects("PlayButton")[0]), "wait 5");
		Assert.Equal("game", EngineHost.sceneName);
		Assert.Empty(Play.Drawn("helpStyle"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void WaveEnemiesWalkInFromAboveAndAClearedWavePaysAndLoadsTheNext()
	{
		Play.StartGame();
		Assert.All(Play.Objects("Snowman"), e => Assert.True(e.transform.position.z > VisibleArea.top));
		Assert.True(Play.WaitFor(EnemyVisible, 600));
		// The wave banner text has two spaces; reaching wave 2 also pays 5 coins for the cleared
		// first wave.
		Assert.True(Play.WaitFor(() => Play.Shows("WAVE  2"), 6000));
		Assert.Equal(5, Play.Pref("Coins"));
		Assert.Equal(2, SurvivalLevelManager.getWaveNumber());
		// The banner still shows 170 wait steps after it was first seen and is gone 20 steps
		// later, with time running.
		Play.Type("wait 170");
		Assert.True(Play.Shows("WAVE  2"));
		Play.Type("wait 20");
		Assert.False(Play.Shows("WAVE  2"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ClearingWaveThirtyLoadsTheLastWaveAndClearingThatEndsTheGame()
	{
		Play.Start("HELP_IS_ALREADY_SHOW=1");
		// Starting from wave 30 reaches the last wave, 31, after one clear.
		SurvivalLevelManager.startFromWave = 30;
		Application.LoadLevel("game");
		foreach (int wave in new[] { 31, 32 })
		{
			Assert.True(Play.WaitFor(() =>
			{
				// The loop runs over a copy, so it is unaffected if harm takes enemies out of the
				// game.
				foreach (Creature enemy in Game.sharedInstance().getEnemies().ToList()) enemy.harm(100000);
				return SurvivalLevelManager.getWaveNumber() == wave || Play.Drawn("mainMenuButton").Any();
			}, 20000));
			// Wave 32 never comes: the first round ends on wave 31, the second on the end dialog
			// with the wave still 31.
			Assert.Equal(31, SurvivalLevelManager.getWaveNumber());
			Assert.Equal(wave == 32, Play.Drawn("mainMenuButton").Any());
		}
	}

	[Fact]
	public void PlayerMovesToAClickedXThrowsWhileHeldAndScoresKills()
	{
		Play.StartGame();
		// After the click and 120 waits, the player stands under the clicked point.
		Play.Type("click 700 700", "wait 120");
		Assert.Equal("700 700", Play.At(player.gameObject));

		Play.Type("press 700 700", "wait 20");
		float x = player.transform.position.x;
		// A held press throws, so a simple snowball is found within 0.08 of the player's x.
		Assert.Contains(Play.Objects("Snowball_simple"), s => Mathf.Abs(s.transform.position.x - x) < 0.08f);
		Play.Type("release");

		Assert.True(Play.WaitFor(EnemyVisible, 600));
		Enemy target = (Enemy)Game.sharedInstance().getEnemies().First(e => VisibleArea.isVisible(e.transform.position));
		HealthBar bar = target.GetComponent<HealthBar>();
		// maxHealth and currentHealth are private, so they are read by reflection.
		float full = (float)typeof(HealthBar).GetField("maxHealth", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar);
		Assert.True(Play.WaitFor(() =>
		{
			if (target == null) return true;
			// Fires at the target's screen x on the player's row at y 700 until its health drops;
			// target == null covers a target already destroyed.
			string at = Play.At(target.gameObject).Split(' ')[0] + " 700";
			Play.Type("press " + at, "wait 20", "release");
			return (float)typeof(HealthBar).GetField("currentHealth", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar) < full;
		}, 3000));
		Assert.True(Play.WaitFor(() => Play.Pref("Score") > 0, 6000));
		Assert.True(Play.Pref("BodyCount") > 0);
		// The score shown on screen must match the saved Score pref.
		Assert.True(Play.WaitFor(() => Play.Shows("Score: " + Play.Pref("Score")), 20));
	}

	[Fact]
	public void HelpersAndTheirBuildingsArePlacedAndFightTheNearestEnemy()
	{
		Play.StartGame();
		// The scene starts with two helpers and two buildings, and the HelpersResource pref reads
		// 1.
		PlayerHelper[] helpers = Game.sharedInstance().getPlayerTeam().OfType<PlayerHelper>().ToArray();
		Assert.Equal(2, helpers.Length);
		Assert.Equal(2, Game.sharedInstance().getPlayerTeamBuildings().Count);
		Assert.Equal(1, Play.Pref("HelpersResource"));
		PlayerHelper helper = helpers[0];
		FieldInfo target = typeof(PlayerHelper).GetField("currentTarget", BindingFlags.Instance | BindingFlags.NonPublic);
		// The helper's private target, once set, must be the enemy nearest to it, and a snowball
		// near the helper shows that it fired.
		Assert.True(Play.WaitFor(() => target.GetValue(helper) != null, 600));
		Assert.Same(Game.sharedInstance().getNearestEnemy(helper.transform.position), target.GetValue(helper));
		Vector3 at = helper.transform.position;
		Assert.True(Play.WaitFor(() => Play.Objects("Snowball_simple").Any(s => (s.transform.position - at).magnitude < 0.1f), 600));
	}

	[Fact]
	public void ABonusThatAKilledEnemyDropsIsTakenWithAClick()
	{
		// Chapter1=1 makes the second chapter's button active, and that chapter is where bonuses
		// drop.
		Play.Start("Chapter1=1 HELP_IS_ALREADY_SHOW=1");
		Play.Type("click " + Play.At(Play.Objects("ChaptersButton")[0]), "wait 3");
		Play.Type("click " + Play.At("styleSecondChapter_active"), "wait 5");
		Assert.True(Play.WaitFor(() => Play.Objects("IceBonus").Concat(Play.Objects("CoinsBonus")).Any(), 6000));
		GameObject bonus = Play.Objects("IceBonus").Concat(Play.Objects("CoinsBonus")).First();
		int ice = Play.Pref("IceResource"), coins = Play.Pref("Coins");
		Play.Type("click " + Play.At(bonus), "wait 1");
		// The clicked bonus is gone; name still reads the stored field, so the kind can be checked
		// afterwards.
		Assert.True(bonus == null);
		// An ice bonus adds 2 ice, a coins bonus 10 coins, and neither gives stun snowballs.
		if (bonus.name == "IceBonus") Assert.Equal(ice + 2, Play.Pref("IceResource"));
		else Assert.Equal(coins + 10, Play.Pref("Coins"));
		Assert.Equal(0, Play.Pref("SnowballStun"));
	}

	[Fact]
	public void SelectorThrowsStunSnowballsWhileInStockAndCountersShowClosed()
	{
		// With two stun snowballs in stock, the counter shows 2 and a locked counter shows closed.
		Play.StartGame("StunSnowball=1 SnowballStun=2 HELP_IS_ALREADY_SHOW=1");
		Assert.True(Play.Shows("2"));
		Assert.True(Play.Shows("closed"));
		Play.Type("click " + Play.At(Play.Objects("StunButton")[0]), "press 512 700", "wait 120");
		Assert.Equal(SnowballsFactory.TAG_SNOWBALL_STUN, player.getActiveHolder().TAG);
		Assert.NotEmpty(Play.Objects("Snowball_stun"));
		// Firing empties the stun stock; once released, the selector falls back to simple
		// snowballs and shows 0.
		Assert.True(Play.WaitFor(() => PlayerParameters.instance().getStunSnowballsHolder().count == 0, 600));
		Play.Type("release", "wait 2");
		Assert.Equal(SnowballsFactory.TAG_SNOWBALL_SIMPLE, player.getActiveHolder().TAG);
		Assert.True(Play.Shows("0"));
	}

	static float Strength(Building building)
	{
		// The private field is read under its spelling in Building, currentStrenght.
		return (float)typeof(Building).GetField("currentStrenght", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(building);
	}

	[Fact]
	public void AHitBuildingIsRepairedForAnIceCubeAndNotWithout()
	{
		// Runs once with 3 ice and once with none; each run starts a fresh game.
		foreach (int ice in new[] { 3, 0 })
		{
			Play.StartGame("HELP_IS_ALREADY_SHOW=1 IceResource=" + ice);
			// A repair button's renderer is enabled only once its building has been hit.
			Assert.True(Play.WaitFor(() => Play.Objects("RepairButton").Any(b => b.renderer.enabled), 3000));
			GameObject button = Play.Objects("RepairButton").First(b => b.renderer.enabled);
			Building building = button.transform.parent.GetComponent<Building>();
			float before = Strength(building);
			Play.Type("click " + Play.At(button));
			if (ice > 0)
			{
				// One ice cube adds 10 strength, capped at the maximum, e.g. 35 of 40 becomes 40,
				// not 45.
				Assert.Equal(System.Math.Min(before + 10, building.parameters.maxStrenght), Strength(building));
				Assert.Equal(ice - 1, Play.Pref("IceResource"));
			}
			else
			{
				Assert.Equal(before, Strength(building));
				Assert.Equal(0, Play.Pref("IceResource"));
			}
		}
	}

	[Fact]
	public void PauseMenuResumesSwitchesVolumeReplaysAndLeaves()
	{
		Play.StartGame();
		Play.Type("click " + Play.At("pauseButton"), "wait 20");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Shows("Wave 1"));
		// Switching the volume off stores the volume pref as 1.
		Play.Type("click " + Play.At("volumeOffButton"), "wait 1");
		Assert.Equal(1, Play.Pref("volume"));
		Play.Type("click " + Play.At("resumeButton"), "wait 30");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Play.Shows("Wave 1"));

		Player first = player;
		Play.Type("click " + Play.At("pauseButton"), "wait 20");
		// Replay reloads the game scene with a new player object.
		Play.Type("click " + Play.At("replayButton"), "wait 5");
		Assert.Equal("game", EngineHost.sceneName);
		Assert.NotSame(first, player);

		Play.Type("click " + Play.At("pauseButton"), "wait 20");
		Play.Type("click " + Play.At("menuButton"), "wait 5");
		Assert.Equal("main_menu", EngineHost.sceneName);

		Play.Type("click " + Play.At(Play.Objects("PlayButton")[0]), "wait 5");
		// Escape held over four frames must leave the game for the menu without also quitting from
		// the menu.
		for (int i = 0; i < 4; i++) EngineHost.Step(new FrameInput { keys = { KeyCode.Escape } });
		Assert.Equal("main_menu", EngineHost.sceneName);
		Assert.False(EngineHost.quitRequested);
	}

	[Fact]
	public void EndDialogCountsUpSavesTheBestAndReplaysOrLeaves()
	{
		Play.StartGame();
		foreach (string leave in new[] { "replayButton", "mainMenuButton" })
		{
			Assert.True(Play.WaitFor(() => Play.Drawn("mainMenuButton").Any(), 12000));
			// The 120 waits let the end dialog finish counting up before its final numbers are
			// read.
			Play.Type("wait 120");
			int score = PlayerParameters.instance().getPlayerScore();
			Assert.True(Play.Shows("SCORE     " + score));
			Assert.True(Play.Shows("WAVE      " + SurvivalLevelManager.getWaveNumber()));
			Assert.True(Play.Shows("COINS     " + SurvivalLevelManager.COINS_THIS_GAME));
			Play.Type("click " + Play.At(leave), "wait 5");
			// Leaving either way stores the game's score as MaxScore and a MaxWave of at least 1.
			Assert.Equal(score, Play.Pref("MaxScore"));
			Assert.True(Play.Pref("MaxWave") >= 1);
			Assert.Equal(leave == "replayButton" ? "game" : "main_menu", EngineHost.sceneName);
		}
	}

	[Fact]
	public void TouchPlayMovesAndFiresWithOneFingerWhileAnotherSwitchesSnowballs()
	{
		Play.StartGame("StunSnowball=1 SnowballStun=20 HELP_IS_ALREADY_SHOW=1", "--touch");
		// Finger 0 holds the field while finger 1 taps the stun button, and the snowball type
		// switches without finger 0 letting go.
		Play.Type("press 512 700 0", "wait 10", "press " + Play.At(Play.Objects("StunButton")[0]) + " 1", "release 1");
		Assert.Equal(SnowballsFactory.TAG_SNOWBALL_STUN, player.getActiveHolder().TAG);
		// Dragging finger 0 moves the player to x 600, and stun snowballs were thrown on the way,
		// so fewer than 20 remain.
		Play.Type("move 600 700 0", "wait 120", "release 0");
		Assert.Equal("600 700", Play.At(player.gameObject));
		Assert.True(PlayerParameters.instance().getStunSnowballsHolder().count < 20);
	}
}
