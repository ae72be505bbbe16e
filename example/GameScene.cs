using UnityEngine;

/// <summary>The game scene and its prefabs, with inspector values that make a wave playable here.</summary>
public static partial class Scenes
{
	/// <summary>A creature's body: renderer, collider, rigidbody, audio and health bar.</summary>
	static GameObject Body(GameObject go, string tag, float size, float drag, bool kinematic)
	{
		go.tag = tag;
		go.transform.localScale = new Vector3(size, 0.2f, size);
		go.AddComponent<Renderer>();
		go.AddComponent<Collider>();
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.drag = drag;
		body.isKinematic = kinematic;
		go.AddComponent<AudioSource>();
		go.AddComponent<HealthBar>();
		return go;
	}

	/// <summary>Stats and a 4 x 4 sprite sheet of walk, stand, throw and death frames.</summary>
	static T Fighter<T>(GameObject go, float health, float speed, float damage, int exp, float reload) where T : SnowballFighter
	{
		T fighter = go.AddComponent<T>();
		fighter.parameters.maxHealth = health;
		fighter.parameters.moveSpeed = speed;
		fighter.parameters.baseDamage = damage;
		fighter.parameters.exp = exp;
		fighter.parameters.reloadTimeModifier = reload;
		fighter.parameters.throwDispersion = 0.1f;
		fighter.baseAnimation.animationFrameRate = 10;
		SpriteSheet sheet = fighter.baseAnimation.spriteSheet;
		sheet.spriteSheetSize = new Vector2(4, 4);
		sheet.animationWalk = new Vector2(0, 3);
		sheet.animationStand = new Vector2(4, 7);
		sheet.animationMelee = new Vector2(8, 11);
		sheet.animationDeath = new Vector2(12, 15);
		fighter.throwAnimationTimes = new float[] { 0.1f, 0.1f };
		fighter.delayAfterAttack = 0.3f;
		fighter.timeForDie = 0.5f;
		return fighter;
	}

	static GameObject EnemyPrefab(string name, float health, float speed, float damage, int exp, float size, GameObject stun)
	{
		GameObject go = Body(EngineHost.NewPrefab(name), Game.TAG_TEAM_ENEMIES, size, 4, false);
		Fighter<Enemy>(go, health, speed, damage, exp, 2.5f).stunIndicator = stun;
		return go;
	}

	/// <summary>A short-lived effect that shrinks away by itself.</summary>
	static GameObject Effect(string name)
	{
		ScaleAnimation fade = EngineHost.NewPrefab(name).AddComponent<ScaleAnimation>();
		fade.TIME_LIFE = 0.2f;
		fade.TIME_DESTROY = 0.1f;
		return fade.gameObject;
	}

	static GameObject SnowballPrefab<T>(string path) where T : Snowball
	{
		GameObject go = EngineHost.NewPrefab(path.Substring(path.LastIndexOf('/') + 1));
		go.transform.localScale = new Vector3(0.04f, 1, 0.04f);
		go.AddComponent<Renderer>();
		go.AddComponent<Collider>();
		T ball = go.AddComponent<T>();
		ball.destroyOnHitEffect = Effect("SnowHit");
		ball.destroyOnMissEffect = Effect("SnowMiss");
		EngineHost.RegisterResource(path, go);
		return go;
	}

	static GameObject BonusPrefab(string name, int heal, int ice, int stun, int strong, int coins)
	{
		GameObject go = EngineHost.NewPrefab(name);
		go.transform.localScale = new Vector3(0.12f, 0.1f, 0.12f);
		go.AddComponent<Renderer>();
		Bonus bonus = go.AddComponent<Bonus>();
		bonus.healValue = heal;
		bonus.iceCubes = ice;
		bonus.stunSnowballs = stun;
		bonus.strongSnowballs = strong;
		bonus.coins = coins;
		bonus.TIME_LIFE = 6;
		return go;
	}

	static GameObject Child(string name, Transform parent, float x, float z, float size)
	{
		GameObject go = Shape(name, 0, 0, size, size);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, 0.05f, z);
		return go;
	}

	/// <summary>A barrier with two places and its repair button.</summary>
	static GameObject BuildingPrefab()
	{
		GameObject go = EngineHost.NewPrefab("Barrier");
		go.tag = Game.TAG_BUILDING_PLAYER;
		go.transform.localScale = new Vector3(0.25f, 0.2f, 0.08f);
		go.AddComponent<Renderer>();
		go.AddComponent<Collider>();
		go.AddComponent<HealthBar>();
		Building building = go.AddComponent<Building>();
		building.statesCount = 4;
		building.statesSize = new Vector2(2, 2);
		building.parameters.maxStrenght = 60;
		building.places = new Place[] {
			Child("Place", go.transform, -0.3f, 0, 0.08f).AddComponent<Place>(),
			Child("Place", go.transform, 0.3f, 0, 0.08f).AddComponent<Place>()
		};
		building.popupMenuObj = Child("RepairButton", go.transform, 0, 0, 0.12f);
		building.popupMenuObj.AddComponent<BuildingPopupMenu>();
		return go;
	}

	static void GameScene()
	{
		MainCamera().gameObject.AddComponent<GameCamera>();

		GameObject stun = EngineHost.NewPrefab("StunStars");
		stun.transform.localScale = new Vector3(0.1f, 0.1f, 0.05f);
		stun.AddComponent<Renderer>();
		SnowballPrefab<Snowball>("Prefabs/Snowballs/Snowball_simple");
		SnowballPrefab<StunSnowball>("Prefabs/Snowballs/Snowball_stun");
		SnowballPrefab<StrongSnowball>("Prefabs/Snowballs/Snowball_strong");

		GameObject level = new GameObject("Level");
		SurvivalLevelManager manager = level.AddComponent<SurvivalLevelManager>();
		manager.prefab_Snowman = EnemyPrefab("Snowman", 30, 60, 2, 10, 0.15f, stun);
		manager.prefab_Elf = EnemyPrefab("Elf", 25, 90, 3, 12, 0.13f, stun);
		manager.prefab_Santa = EnemyPrefab("Santa", 50, 50, 4, 20, 0.17f, stun);
		manager.prefab_AngryKid = EnemyPrefab("AngryKid", 40, 80, 5, 25, 0.14f, stun);
		manager.prefab_Snowman_boss = EnemyPrefab("SnowmanBoss", 150, 40, 5, 100, 0.25f, stun);
		manager.prefab_Elf_boss = EnemyPrefab("ElfBoss", 180, 60, 6, 120, 0.22f, stun);
		manager.prefab_Santa_boss = EnemyPrefab("SantaBoss", 250, 40, 8, 150, 0.28f, stun);
		manager.prefab_Santos = EnemyPrefab("Santos", 400, 40, 10, 300, 0.3f, stun);
		GameObject helper = Body(EngineHost.NewPrefab("Helper"), Game.TAG_TEAM_PLAYER, 0.13f, 0, true);
		Fighter<PlayerHelper>(helper, 40, 0, 1, 0, 2);
		manager.prefab_Player_helper = helper;
		manager.prefab_Player_building = BuildingPrefab();
		GameObject background = EngineHost.NewPrefab("Background");
		background.transform.localScale = new Vector3(2.6f, 0.01f, 2);
		background.AddComponent<Renderer>();
		manager.scenePrefabs = new GameObject[] { background };
		Styled(level.AddComponent<DialogWave>());
		Styled(level.AddComponent<DialogCompleted>());
		Styled(level.AddComponent<PauseMenu>());
		level.AddComponent<GameGraphic>();

		GameObject playerObject = Body(new GameObject("Player"), Game.TAG_TEAM_PLAYER, 0.15f, 0, true);
		playerObject.transform.position = new Vector3(0, 0.1f, 0);
		Player player = Fighter<Player>(playerObject, 100, 1, 10, 0, 1);
		player.stunIndicator = stun;
		Styled(playerObject.AddComponent<PlayerStatsIndicator>());

		GameInputControl control = new GameObject(GameInputControl.TAG).AddComponent<GameInputControl>();
		control.player = player;
		control.snowballSelector = new GameObject("SnowballSelector");
		control.snowballSelector.transform.position = new Vector3(1.18f, 0, -0.62f);
		SnowballSelector selector = control.snowballSelector.AddComponent<SnowballSelector>();
		selector.buttonObjects = new GameObject[] {
			Child("SimpleButton", control.snowballSelector.transform, 0, 0.2f, 0.15f),
			Child("StunButton", control.snowballSelector.transform, 0, 0, 0.15f),
			Child("StrongButton", control.snowballSelector.transform, 0, -0.2f, 0.15f)
		};
		foreach (GameObject button in selector.buttonObjects) button.AddComponent<CustomButton>();
		control.bonuses = new GameObject[] {
			BonusPrefab("StunBonus", 0, 0, 10, 0, 0),
			BonusPrefab("IceBonus", 0, 2, 0, 0, 0),
			BonusPrefab("CoinsBonus", 0, 0, 0, 0, 10),
			BonusPrefab("HealthBonus", 20, 0, 0, 0, 0),
			BonusPrefab("StrongBonus", 0, 0, 0, 10, 0)
		};

		Counter(SnowballsFactory.TAG_SNOWBALL_STUN, 1.1f, -0.42f);
		Counter(SnowballsFactory.TAG_SNOWBALL_STRONG, 1.1f, -0.82f);
		Counter("IceCube", -1.0f, -0.72f);
		Counter("Helper", -1.0f, -0.87f);

		Styled(new GameObject("Help").AddComponent<HelpDialog>());
		Shape("LoadingRing", 1.15f, -0.85f, 0.15f, 0.15f).AddComponent<ProgressBar>();
	}

	static void Counter(string name, float x, float z)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, z);
		Styled(go.AddComponent<Counter>());
	}
}
