/*
 * Checks, by calling game types directly, the rules that the game plays on: the rank bands taken
 * from kill counts, what PlayerParameters keeps across a reset, the shop's unlocks and prices,
 * enemy rolls, reload timing, sprite offsets, wave data, damage to buildings and creatures, and
 * bonus amounts and drops. These types are static singletons that read PlayerPrefs, so each test
 * first calls Play.Fresh or Play.StartGame to start from known prefs. Read and the Hidden flags
 * reach private members through reflection, and where a check needs a wave running, the game is
 * played with typed commands.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RulesTests
{
	/// <summary>
	/// Holds both instance and static private members, so the same flags find the private instance
	/// fields, the static currentWaveNumber and the private methods.
	/// </summary>
	const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;

	/// <summary>
	/// Looks the field up by exact name on the runtime type, so a renamed field makes GetField
	/// return null and the call throws, and a field of another type fails the cast.
	/// </summary>
	static T Read<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, Hidden).GetValue(target);
	}

	/// <summary>
	/// Each row gives kills, rank, the next requirement and the shown kills; at ICE_MASTER both the
	/// requirement and the shown count stop at 6000, so 7000 shows as 6000.
	/// </summary>
	[Theory]
	[InlineData(500, PlayerRank.RECRUIT, 500, 500)]
	[InlineData(501, PlayerRank.ICE_GUARD, 1300, 501)]
	[InlineData(1301, PlayerRank.STORM_TROOPER, 2600, 1301)]
	[InlineData(2601, PlayerRank.ICE_HUNTER, 6000, 2601)]
	[InlineData(7000, PlayerRank.ICE_MASTER, 6000, 6000)]
	public void RankNextRequirementAndShownKillsFollowTheBodyCount(int kills, PlayerRank rank, int next, int shown)
	{
		Play.Fresh("BodyCount=" + kills);
		PlayerParameters player = PlayerParameters.instance();
		Assert.Equal(rank, player.getPlayerRank());
		Assert.Equal(next, player.getNextRankRequirements());
		Assert.Equal(shown, player.getPlayerBodyCount());
	}

	[Fact]
	public void ResetKeepsSnowballsAndBestValuesButNotScoreOrHelpers()
	{
		// Five stored helpers load as 2.
		Play.Fresh("HelpersResource=5 SnowballStun=3 MaxScore=50");
		PlayerParameters player = PlayerParameters.instance();
		Assert.Equal(2, player.getHelpersResourceCount());
		// One stun snowball of the three is spent; reset writes the remaining 2 to prefs, and the
		// next instance loads them.
		player.getStunSnowballsHolder().count -= 1;
		player.increaseScore(30);
		player.checkMaxValues();
		Assert.Equal(50, PlayerPrefs.GetInt(PlayerParameters.KEY_MAX_SCORE));
		PlayerParameters.reset();
		Assert.Equal(2, PlayerPrefs.GetInt(SnowballsFactory.TAG_SNOWBALL_STUN));
		PlayerParameters next = PlayerParameters.instance();
		Assert.NotSame(player, next);
		Assert.Equal(2, next.getStunSnowballsHolder().count);
		Assert.Equal(0, next.getPlayerScore());
		// Score restarts at 0, and the stored best changes only when beaten: 30 left 50, and 60
		// replaces it.
		next.increaseScore(60);
		next.checkMaxValues();
		Assert.Equal(60, PlayerPrefs.GetInt(PlayerParameters.KEY_MAX_SCORE));
	}

	[Fact]
	public void ShopOpensSnowballsByRankAndSellsOnlyWhatCoinsAndLaunchersAllow()
	{
		// 501 kills unlocks the stun launcher and stores it as owned; the strong one needs more
		// than 6000.
		Play.Fresh("BodyCount=501");
		Assert.True(Shop.getInstance().isStunSnowballAvailable());
		Assert.False(Shop.getInstance().isStrongSnowballAvailable());
		Assert.Equal(1, PlayerPrefs.GetInt("StunSnowball"));
		Play.Fresh("BodyCount=6001");
		Assert.True(Shop.getInstance().isStrongSnowballAvailable());

		Play.Fresh("Coins=399");
		Shop shop = Shop.getInstance();
		PlayerParameters player = PlayerParameters.instance();
		// With 399 coins and no launcher, neither the pack nor the launcher is sold, and no coins
		// are taken.
		shop.addStunSnowballs(399, 50, false);
		shop.buyStunSnowball(399);
		Assert.False(shop.isStunSnowballAvailable());
		Assert.Equal(0, player.getStunSnowballsHolder().count);
		Assert.Equal(399, player.getPlayerCoins());

		player.increaseCoins(601);
		// Between the two calls exactly 400 coins are taken, 1000 - 400 = 600, so the launcher is
		// bought once.
		shop.buyStunSnowball(1000);
		shop.buyStunSnowball(600);
		Assert.True(shop.isStunSnowballAvailable());
		Assert.Equal(600, player.getPlayerCoins());
		// A pack of 50 costs 250: 600 - 250 = 350.
		shop.addStunSnowballs(600, 50, false);
		Assert.Equal(50, player.getStunSnowballsHolder().count);
		Assert.Equal(350, player.getPlayerCoins());
		shop.addIceCube(100, 50, false);
		Assert.Equal(0, player.getIceResourceCount());
	}

	[Fact]
	public void AnEnemyOfChanceHundredAppearsOnceAndFailedRollsGiveTheFirstEntry()
	{
		SurvivalLevel level = new SurvivalLevel {
			enemies = new[] { new EA(EnemyType.SNOWMAN_BOSS, 100), new EA(EnemyType.ELF, 0), new EA(EnemyType.SNOWMAN, 0) }
		};
		// The chance-100 boss wins the first roll; later rolls give ELF, not the boss again, and
		// in the second list ELF is the first entry.
		Assert.Equal(EnemyType.SNOWMAN_BOSS, level.getAppearedEnemy().getEnemyType());
		Assert.Equal(EnemyType.ELF, level.getAppearedEnemy().getEnemyType());
		Assert.Equal(EnemyType.ELF, level.getAppearedEnemy().getEnemyType());

		level.enemies = new[] { new EA(EnemyType.ELF, 0), new EA(EnemyType.SANTOS, 100) };
		Assert.Equal(EnemyType.SANTOS, level.getAppearedEnemy().getEnemyType());
		Assert.Equal(EnemyType.ELF, level.getAppearedEnemy().getEnemyType());
	}

	[Fact]
	public void HolderReloadsAfterItsTimeAndStaysStoppedWhileStopped()
	{
		Play.Fresh();
		// A new holder starts reloaded; at a 0.1 second reload it is still loading after five
		// stepped frames and is done after seven, and once stopped it stays unloaded through 60
		// frames.
		SnowballHolder holder = SnowballsFactory.getStunSnowballsHolder(3);
		Assert.True(holder.isReloaded());
		holder.reloadTime = 0.1f;
		holder.reload();
		for (int i = 0; i < 5; i++) { EngineHost.Step(null); holder.update(); }
		Assert.False(holder.isReloaded());
		for (int i = 0; i < 2; i++) { EngineHost.Step(null); holder.update(); }
		Assert.True(holder.isReloaded());
		holder.stop();
		for (int i = 0; i < 60; i++) { EngineHost.Step(null); holder.update(); }
		Assert.False(holder.isReloaded());
	}

	[Fact]
	public void SpriteOffsetsRunRowByRowFromTheTop()
	{
		// Frame 5 on a 4 by 2 sheet is row 1, column 1: x = 1/4 + 0.01 = 0.26, and rows run from
		// the top, so row 1 has y 0 and row 0 has y 0.5.
		SpriteSheet sheet = new SpriteSheet { spriteSheetSize = new Vector2(4, 2), spriteSheetOriginOffset = new Vector2(0.01f, 0) };
		Assert.Equal(0.26f, sheet.calcOffset(5).x, 4);
		Assert.Equal(0f, sheet.calcOffset(5).y, 4);
		Assert.Equal(0.01f, sheet.calcOffset(0).x, 4);
		Assert.Equal(0.5f, sheet.calcOffset(0).y, 4);
	}

	[Fact]
	public void EveryWaveParsesAndNamesOnlyEnemiesWithAPrefab()
	{
		Play.StartGame();
		SurvivalLevelManager manager = Game.sharedInstance().manager;
		MethodInfo prefabFor = typeof(SurvivalLevelManager).GetMethod("prefabForEnemy", Hidden);
		// Only waves 10, 20, 30 and 31 may hold a boss; names ending in _BOSS, and SANTOS, count
		// as bosses, and every enemy named needs a prefab from the private prefabForEnemy.
		for (int wave = 1; wave <= 31; wave++)
		{
			SurvivalLevel level = LevelsContainer.getLevel(wave);
			Assert.True(level.amountOfEnemies > 0 && level.maxDelay > 0 && level.enemies.Length > 0);
			Assert.NotEqual(100, level.enemies.Last().chanceToAppear);
			foreach (EA enemy in level.enemies)
				Assert.NotNull(prefabFor.Invoke(manager, new object[] { enemy.getEnemyType() }));
			bool boss = level.enemies.Any(e => e.enemyType.EndsWith("_BOSS") || e.enemyType == "SANTOS");
			Assert.Equal(wave % 10 == 0 || wave == 31, boss);
		}
		Assert.Contains(LevelsContainer.getLevel(31).enemies, e => e.getEnemyType() == EnemyType.SANTOS);
	}

	[Fact]
	public void BuildingStrengthSetsItsStateAndRepairStaysWithinBounds()
	{
		Play.StartGame();
		Building building = Game.sharedInstance().getPlayerTeamBuildings().First();
		GameObject repairButton = building.popupMenuObj;
		Assert.False(repairButton.renderer.enabled);

		// At 30 of the full 60 the building is in state 2, and its repair button shows and is
		// listed for the game.
		building.harm(30);
		Assert.Equal(30f, Read<float>(building, "currentStrenght"));
		Assert.Equal(2, Read<int>(building, "currentState"));
		Assert.Equal(new Vector2(0, 0), building.renderer.material.mainTextureOffset);
		Assert.True(repairButton.renderer.enabled);
		Assert.Contains(repairButton.GetComponent<BuildingPopupMenu>(), Game.sharedInstance().repairButtons);

		// A negative repair changes nothing, and repair stops at 60.
		building.repair(-5);
		Assert.Equal(30f, Read<float>(building, "currentStrenght"));
		building.repair(100);
		Assert.Equal(60f, Read<float>(building, "currentStrenght"));
		Assert.Equal(new Vector2(0, 0.5f), building.renderer.material.mainTextureOffset);
		Assert.False(repairButton.renderer.enabled);
		Assert.Empty(Game.sharedInstance().repairButtons);

		building.parameters.armor = 5;
		// Armor 5 absorbs a hit of 2, and at full strength the state is 0.
		building.harm(2);
		Assert.Equal(60f, Read<float>(building, "currentStrenght"));
		Assert.Equal(0, Read<int>(building, "currentState"));
		building.harm(60);
		Assert.True(repairButton.renderer.enabled);
		building.harm(60);
		Assert.DoesNotContain(building, Game.sharedInstance().getPlayerTeamBuildings());
		Assert.Empty(Game.sharedInstance().repairButtons);
		// After one frame Unity's overloaded == reports the destroyed building as null.
		Play.Type("wait 1");
		Assert.True(building == null);
	}

	[Fact]
	public void CreaturesWalkTakeDamageAfterResistAndArmorAreStunnedAndDie()
	{
		Play.StartGame();
		// The spawn can take up to 300 frames to bring the first enemy, which then starts walking.
		Assert.True(Play.WaitFor(() => Game.sharedInstance().getEnemies().Count > 0, 300));
		Enemy enemy = (Enemy)Game.sharedInstance().getEnemies().First();
		Assert.True(Play.WaitFor(() => enemy.getState() == CreatureState.WALK, 100));
		HashSet<Vector2> frames = new HashSet<Vector2>();
		for (int i = 0; i < 20; i++)
		{
			Play.Type("wait 1");
			frames.Add(enemy.renderer.material.mainTextureOffset);
		}
		Assert.Equal(CreatureState.WALK, enemy.getState());
		Assert.True(frames.Count > 1);
		// The walk frames change, but each keeps the row at y 0.75.
		Assert.All(frames, f => Assert.Equal(0.75f, f.y));
		enemy.parameters.resist = 0.5f;
		enemy.parameters.armor = 1;
		// Resist and armor both lower the 10 damage, leaving currentHealth at 26.
		enemy.harm(10);
		Assert.Equal(26f, Read<float>(enemy, "currentHealth"));

		enemy.stunIt(1);
		Assert.Equal(CreatureState.STUN, enemy.getState());
		Assert.Single(Play.Objects("StunStars"));
		Play.Type("wait 70");
		Assert.NotEqual(CreatureState.STUN, enemy.getState());
		Assert.Empty(Play.Objects("StunStars"));

		// The second hit lands on a dead enemy, and the score and body count still grow only once.
		enemy.harm(100);
		enemy.harm(100);
		Assert.Equal(CreatureState.DEATH, enemy.getState());
		Assert.DoesNotContain(enemy, Game.sharedInstance().getEnemies());
		Assert.Equal(enemy.parameters.exp, PlayerParameters.instance().getPlayerScore());
		Assert.Equal(1, PlayerParameters.instance().getPlayerBodyCount());
		Play.Type("wait 40");
		Assert.True(enemy == null);
	}

	/// <summary>
	/// Makes one of each bonus prefab, keyed by prefab name, and plays a frame so that values set
	/// on that frame are in place when read.
	/// </summary>
	static Dictionary<string, Bonus> Bonuses()
	{
		Dictionary<string, Bonus> made = new Dictionary<string, Bonus>();
		foreach (GameObject prefab in Game.sharedInstance().bonusPrefabs)
			made[prefab.name] = ((GameObject)Object.Instantiate(prefab)).GetComponent<Bonus>();
		Play.Type("wait 1");
		return made;
	}

	[Fact]
	public void BonusesGrowWithRankButZeroStaysZero()
	{
		Play.StartGame("HELP_IS_ALREADY_SHOW=1 BodyCount=2601");
		Dictionary<string, Bonus> hunter = Bonuses();
		// At ICE_HUNTER the amounts grow, but a bonus whose base amount is zero, such as StunBonus
		// coins, stays 0.
		Assert.Equal(11, hunter["CoinsBonus"].coins);
		Assert.Equal(3, hunter["IceBonus"].iceCubes);
		Assert.Equal(11, hunter["StunBonus"].stunSnowballs);
		Assert.Equal(24, hunter["HealthBonus"].healValue);
		Assert.Equal(0, hunter["StunBonus"].coins);

		Play.StartGame("HELP_IS_ALREADY_SHOW=1 BodyCount=6001");
		Dictionary<string, Bonus> master = Bonuses();
		Assert.Equal(13, master["CoinsBonus"].coins);
		Assert.Equal(11, master["StrongBonus"].strongSnowballs);
		Assert.Equal(0, master["HealthBonus"].iceCubes);
	}

	[Theory]
	[InlineData("", "IceBonus CoinsBonus HealthBonus")]
	[InlineData("StunSnowball=1", "StunBonus IceBonus CoinsBonus HealthBonus")]
	[InlineData("StrongSnowball=1", "IceBonus CoinsBonus HealthBonus StrongBonus")]
	public void DropsSkipTheSnowballsNotOwned(string owned, string drops)
	{
		Play.StartGame("HELP_IS_ALREADY_SHOW=1 " + owned);
		Assert.True(Play.WaitFor(() => Game.sharedInstance().getEnemies().Count > 0, 300));
		Enemy enemy = (Enemy)Game.sharedInstance().getEnemies().First();
		// Setting the private wave number to 31 and forcing 80 deaths on the seed 1 that
		// Play.Start passes gives repeatable drops; names are joined in bonusPrefabs order, and
		// snowball bonuses drop only when that snowball is owned.
		typeof(SurvivalLevelManager).GetField("currentWaveNumber", Hidden).SetValue(null, 31);
		MethodInfo didDie = typeof(Enemy).GetMethod("didDie", Hidden);
		for (int i = 0; i < 80; i++) didDie.Invoke(enemy, null);
		string[] names = Game.sharedInstance().bonusPrefabs.Select(p => p.name).ToArray();
		string dropped = string.Join(" ", names.Where(n => Play.Objects(n).Count > 0));
		Assert.Equal(drops, dropped);
	}
}
