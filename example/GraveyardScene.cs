/*
 * Builds the Graveyard level as a hierarchy of GameObjects in code, in a fixed order: managers,
 * AI, waves, player, world, then the GUI. The static tables of points and wave strings are the
 * only data; each builder turns one table into child objects, such as path nodes, spawn points,
 * safe zones, or wave and group children. Factories, kill handlers and managers are added as
 * components and filled with blank prefabs, sprites and silent clips. The builders share no state
 * apart from these read-only tables.
 */
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL;
using ZombieShooterXXL.AI.Characters;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.AI.Characters.Survivor;
using ZombieShooterXXL.AI.Characters.Zombie;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.Effects;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Killing;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Management.Waves;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Props.Barrel;
using ZombieShooterXXL.Props.Pickups;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.Audio;
using ZombieShooterXXL.Tools.Pooling;

/// <summary>
/// The Graveyard level: managers, AI with its paths and factories, the waves, the player with
/// camera and turret, ground, barrels and ambience, then the GUI (GraveyardGui). The player
/// stands at the origin looking along +z; the camera sits 1.5 m behind the spot the enemies
/// walk to, so a character attacking there is still in front of it.
/// </summary>
public static class GraveyardScene
{
	/// <summary>The player's eye (camera and turret), relative to the player.</summary>
	static readonly Vector3 Eye = new Vector3(0f, 1.6f, -1.5f);

	/// <summary>Walking paths: nodes from a start far in front to the player.</summary>
	static readonly Vector3[][] Paths =
	{
		new[] { new Vector3(-7f, 0f, 15f), new Vector3(-4f, 0f, 9f), new Vector3(-1f, 0f, 3f), new Vector3(0f, 0f, 1f) },
		new[] { new Vector3(-2.5f, 0f, 17f), new Vector3(-1.5f, 0f, 10f), new Vector3(0f, 0f, 1f) },
		new[] { new Vector3(2.5f, 0f, 17f), new Vector3(1.5f, 0f, 10f), new Vector3(0f, 0f, 1f) },
		new[] { new Vector3(7f, 0f, 15f), new Vector3(4f, 0f, 9f), new Vector3(1f, 0f, 3f), new Vector3(0f, 0f, 1f) },
	};

	/// <summary>Unburrow paths: characters rise from the ground near the player first.</summary>
	static readonly Vector3[][] UnburrowPaths =
	{
		new[] { new Vector3(-4f, 0f, 8f), new Vector3(-1f, 0f, 3f), new Vector3(0f, 0f, 1f) },
		new[] { new Vector3(4f, 0f, 9f), new Vector3(1f, 0f, 3f), new Vector3(0f, 0f, 1f) },
	};

	/// <summary>The skeleton lord rises at the first node; in wave 10 it walks the rest.</summary>
	static readonly Vector3[] LordPath = { new Vector3(0f, 0f, 16f), new Vector3(0f, 0f, 6f), new Vector3(0f, 0f, 1.5f) };

	/// <summary>
	/// Turned into children of the survivor factory's safeZones transform, far out to either side
	/// of the paths (x = ±12).
	/// </summary>
	static readonly Vector3[] SafeZones = { new Vector3(-12f, 0f, 4f), new Vector3(12f, 0f, 4f) };

	/// <summary>Barrel spots, off to the sides of the paths.</summary>
	static readonly Vector3[] BarrelPoints = { new Vector3(-4.5f, 0f, 6f), new Vector3(5f, 0f, 7f), new Vector3(-8f, 0f, 12f), new Vector3(8f, 0f, 12f) };

	/// <summary>
	/// The waves: one string a wave, groups split by spaces, a letter a creature (Z zombie, F fat
	/// zombie, L flame zombie, S skeleton, A armoured skeleton, V survivor, B skeleton lord).
	/// Creatures may jump and unburrow from wave 2, run from wave 3.
	/// </summary>
	static readonly string[] Waves =
	{
		"Z ZZ Z",
		"ZZ V ZZ",
		"ZZ F ZZ L",
		"ZL S ZZ F",
		"B ZZ S ZF",
		"ZZ A F V ZL",
		"SS L A ZZ F",
		"ZF SA LZ SS",
		"AA FL V SS ZZ",
		"B ZZ AS LF AZ",
	};

	/// <summary>
	/// Maps each wave letter to its CharacterType. A letter missing from this map makes the indexer
	/// in BuildWaves throw KeyNotFoundException, so wave strings may hold only these seven letters
	/// and spaces.
	/// </summary>
	static readonly Dictionary<char, CharacterType> Creatures = new Dictionary<char, CharacterType>
	{
		{ 'Z', CharacterType.Zombie }, { 'F', CharacterType.FatZombie }, { 'L', CharacterType.FlameZombie },
		{ 'S', CharacterType.Skeleton }, { 'A', CharacterType.ArmoredSkeleton }, { 'V', CharacterType.Survivor },
		{ 'B', CharacterType.SkeletonLord },
	};

	/// <summary>
	/// The builder registered under "Graveyard" by Host.Start, so loading that level runs it.
	/// </summary>
	public static void Build()
	{
		BuildManagers();
		BuildAI();
		BuildWaves();
		BuildPlayer();
		BuildWorld();
		GraveyardGui.Build();
	}

	static void BuildManagers()
	{
		var managers = Kit.Go("Managers", null, Vector3.zero);
		managers.AddComponent<GameManager>();
		managers.AddComponent<RewiredPlayer>();
		managers.AddComponent<InputManager>();
		// Session goes on before WeaponManagerOn, the same order the main menu scene uses, where
		// WeaponManager registers its weapons with the session's statistics.
		managers.AddComponent<Session>();
		MainMenuScene.WeaponManagerOn(managers);
		MainMenuScene.AudioManagerOn(managers);

		Kit.Add<GameObjectPooler>("Pooler", null, Vector3.zero);

		var pickups = Kit.Add<PickupManager>("PickupManager", null, Vector3.zero);
		// The cast below reads index 5, which must stay the SuperHealth entry; reordering this
		// list would cast the wrong prefab or throw InvalidCastException.
		pickups.pickupPrefabs = new List<Pickup>
		{
			GraveyardPrefabs.PickupPrefab<BarrelPickup>("BarrelPickup", PickupType.Barrel),
			GraveyardPrefabs.PickupPrefab<BerserkerPickup>("BerserkerPickup", PickupType.Berserker),
			GraveyardPrefabs.PickupPrefab<DoubleScorePickup>("DoubleScorePickup", PickupType.DoubleScore),
			GraveyardPrefabs.PickupPrefab<ExperiencePickup>("ExperiencePickup", PickupType.Experience),
			GraveyardPrefabs.PickupPrefab<HealthPickup>("HealthPickup", PickupType.Health),
			GraveyardPrefabs.PickupPrefab<HealthPickup>("SuperHealthPickup", PickupType.SuperHealth),
		};
		((HealthPickup)pickups.pickupPrefabs[5]).super = true;
		pickups.goldPickupPrefabs = new List<GoldPickup>();
		// One coin prefab per denomination, named from its amount (50 gives "Gold50") and carrying
		// that goldAmount.
		foreach (int gold in new[] { 1, 5, 10, 50 })
		{
			var coin = GraveyardPrefabs.PickupPrefab<GoldPickup>("Gold" + gold, PickupType.Gold);
			coin.goldAmount = gold;
			pickups.goldPickupPrefabs.Add(coin);
		}
		// Blank 256×64 banners, one for each timed pickup.
		pickups.berserkerSprite = Kit.Sprite(256, 64);
		pickups.doubleScoreSprite = Kit.Sprite(256, 64);
		pickups.doubleXpSprite = Kit.Sprite(256, 64);

		// One impact prefab for each of the eight physical materials, plus the floating score
		// prefab.
		var effects = Kit.Add<EffectManager>("EffectManager", null, Vector3.zero);
		effects.impactEffectConcrete = GraveyardPrefabs.Impact(PhysicalMaterial.Concrete);
		effects.impactEffectWood = GraveyardPrefabs.Impact(PhysicalMaterial.Wood);
		effects.impactEffectFlesh = GraveyardPrefabs.Impact(PhysicalMaterial.Flesh);
		effects.impactEffectFleshRotten = GraveyardPrefabs.Impact(PhysicalMaterial.RottenFlesh);
		effects.impactEffectGlass = GraveyardPrefabs.Impact(PhysicalMaterial.Glass);
		effects.impactEffectMetal = GraveyardPrefabs.Impact(PhysicalMaterial.Metal);
		effects.impactEffectSand = GraveyardPrefabs.Impact(PhysicalMaterial.Sand);
		effects.impactEffectDirt = GraveyardPrefabs.Impact(PhysicalMaterial.Dirt);
		effects.scoreFeedback = GraveyardPrefabs.ScoreFeedbackPrefab();

		// The AudioSource is passed to Kit.Go so it is on the object before SpecialKillHandler is
		// added.
		var special = Kit.Go("SpecialKillHandler", null, Vector3.zero, typeof(AudioSource)).AddComponent<SpecialKillHandler>();
		special.headshotSprite = Kit.Sprite(256, 64);
		special.headshotAudio = Kit.Clip("headshot", 1f);

		var barrels = Kit.Add<BarrelSpawner>("BarrelSpawner", null, Vector3.zero);
		barrels.barrel = GraveyardPrefabs.Barrel();
		// The four BarrelPoints become SpawnPoint0 to SpawnPoint3, children of one SpawnPoints
		// object under the spawner.
		barrels.barrelSpawnPoints = Kit.Go("SpawnPoints", barrels.transform, Vector3.zero).transform;
		for (int i = 0; i < BarrelPoints.Length; i++)
			Kit.Go("SpawnPoint" + i, barrels.barrelSpawnPoints, BarrelPoints[i]);

		// Both kill handlers are children of the registry object: combo with no message delay,
		// multi-kill with 0.5 s.
		var killHandlers = Kit.Add<KillHandlerRegistry>("KillHandlers", null, Vector3.zero).transform;
		AddKillHandler<ComboKillHandler>("ComboKillHandler", killHandlers, 0f);
		AddKillHandler<MultiKillHandler>("MultiKillHandler", killHandlers, 0.5f);
	}

	/// <summary>
	/// Each handler gets its own object with an AudioSource, a 1 s silent clip named after it, and
	/// a blank sprite. The constraint on KillHandler is what gives access to these fields.
	/// </summary>
	static void AddKillHandler<T>(string name, Transform parent, float messageDelay) where T : KillHandler
	{
		var handler = Kit.Go(name, parent, Vector3.zero, typeof(AudioSource)).AddComponent<T>();
		handler.audioClip = Kit.Clip(name, 1f);
		handler.sprite = Kit.Sprite(256, 64);
		handler.messageDelay = messageDelay;
	}

	static void BuildAI()
	{
		// Every factory below is a component on this one AIManager object, next to the manager.
		var ai = Kit.Go("AIManager", null, Vector3.zero);
		var aiManager = ai.AddComponent<AIManager>();
		aiManager.creatureShadowBlob = MainMenuScene.ShadowBlob();
		// The same point tables become two roots; the flag marks every path under UnburrowPaths as
		// requiring unburrow.
		aiManager.pathsRoot = PathsRoot("Paths", ai.transform, Paths, false);
		aiManager.unburrowPathsRoot = PathsRoot("UnburrowPaths", ai.transform, UnburrowPaths, true);

		// The arguments are isEnemy and allowUnburrow: fat zombies and the lord never unburrow,
		// and survivors are neither enemies nor unburrowers.
		Factory<ZombieFactory>(ai, true, true, GraveyardPrefabs.Zombie());
		Factory<FatZombieFactory>(ai, true, false, GraveyardPrefabs.FatZombie());
		Factory<FlameZombieFactory>(ai, true, true, GraveyardPrefabs.FlameZombie());
		Factory<SkeletonFactory>(ai, true, true, GraveyardPrefabs.Skeleton());
		// It registers its characters with the kill handlers itself.
		Factory<ArmoredSkeletonFactory>(ai, false, true, GraveyardPrefabs.ArmoredSkeleton());

		var survivors = Factory<SurvivorFactory>(ai, false, false, GraveyardPrefabs.Survivor());
		survivors.safeZones = Kit.Go("SafeZones", ai.transform, Vector3.zero).transform;
		for (int i = 0; i < SafeZones.Length; i++)
			Kit.Go("SafeZone" + i, survivors.safeZones, SafeZones[i]);

		// The lord's single path hangs directly under the AI object, outside both path roots, and
		// is flagged as requiring unburrow.
		var lords = Factory<SkeletonLordFactory>(ai, true, false, GraveyardPrefabs.SkeletonLord());
		lords.spawnPoint = MakePath("LordSpawn", ai.transform, LordPath, true);
	}

	/// <summary>
	/// Adds T to the shared AI object and gives it a one-prefab list.
	/// </summary>
	static T Factory<T>(GameObject ai, bool isEnemy, bool allowUnburrow, GameObject prefab) where T : CharacterFactory
	{
		var factory = ai.AddComponent<T>();
		factory.isEnemy = isEnemy;
		factory.allowUnburrow = allowUnburrow;
		factory.Prefabs = new List<GameObject> { prefab };
		return factory;
	}

	/// <summary>
	/// Child paths are named from the root name and index, for example "Paths0" to "Paths3" and
	/// "UnburrowPaths0" to "UnburrowPaths1".
	/// </summary>
	static Transform PathsRoot(string name, Transform parent, Vector3[][] paths, bool unburrow)
	{
		var root = Kit.Go(name, parent, Vector3.zero).transform;
		for (int i = 0; i < paths.Length; i++)
			MakePath(name + i, root, paths[i], unburrow);
		return root;
	}

	/// <summary>A path: one child node a point, the spawn glow under the first node.</summary>
	static Path MakePath(string name, Transform parent, Vector3[] nodes, bool unburrow)
	{
		// The new object has no children, so the nodes become children 0..n-1 in table order; an
		// empty nodes array would make GetChild(0) below throw.
		var path = Kit.Add<Path>(name, parent, Vector3.zero);
		path.requiresUnburrow = unburrow;
		for (int n = 0; n < nodes.Length; n++)
			Kit.Go("Node" + n, path.transform, nodes[n]);
		path.spawnEffect = GraveyardPrefabs.SpawnGlow(path.transform.GetChild(0));
		return path;
	}

	/// <summary>
	/// New groups come every 4 s, with 4 s between waves and at most 8 characters at once, starting
	/// from wave 1.
	/// </summary>
	static void BuildWaves()
	{
		var waveManager = Kit.Add<WaveManager>("WaveManager", null, Vector3.zero);
		waveManager.groupSpawnInterval = 4f;
		waveManager.waveDowntime = 4f;
		waveManager.maxCharacters = 8;
		waveManager.startingWave = 1;
		waveManager.wavesRoot = Kit.Go("Waves", waveManager.transform, Vector3.zero).transform;
		for (int w = 0; w < Waves.Length; w++)
		{
			// Wave numbers start at 1. For wave 3, "ZZ F ZZ L" gives four groups and number 3, so
			// creatures may jump, unburrow and run; wave 1 allows none of these.
			int number = w + 1;
			var wave = Kit.Add<Wave>("Wave" + number, waveManager.wavesRoot, Vector3.zero);
			// Split on a single space, so two spaces in a row produce an empty group with no
			// creatures.
			string[] groups = Waves[w].Split(' ');
			for (int g = 0; g < groups.Length; g++)
			{
				var group = Kit.Add<Group>("Group" + g, wave.transform, Vector3.zero);
				group.canCreaturesJump = number >= 2;
				group.canCreaturesUnburrow = number >= 2;
				group.canCreaturesRun = number >= 3;
				group.creatures = new List<CharacterType>();
				foreach (char c in groups[g])
					group.creatures.Add(Creatures[c]);
			}
		}
	}

	static void BuildPlayer()
	{
		// Tagged "Player" with 16 maximum health points.
		var player = Kit.Go("Player", null, Vector3.zero);
		player.tag = "Player";
		player.AddComponent<Player>().healthPointsMax = 16;

		// The camera and turret are separate objects at the same Eye offset, each with its own
		// MouseLook using identical bounds, so the same mouse input turns both. Jitter is added
		// switched off.
		var cam = Kit.Add<Camera>("Camera", player.transform, Eye);
		cam.gameObject.tag = "MainCamera";
		cam.fieldOfView = 60f;
		Look(cam.gameObject);
		cam.gameObject.AddComponent<Jitter>().enabled = false;

		// The AudioSource comes before Turret, which takes a 0.3 s switch sound.
		var turret = Kit.Go("Turret", player.transform, Eye, typeof(AudioSource));
		turret.tag = "Turret";
		turret.AddComponent<Turret>().switchSound = Kit.Clip("switch", 0.3f);
		Look(turret);

		// The fireball's target: a trigger box from the spot the enemies reach back past the eye
		// (rays from the eye start inside it, so shots pass).
		var hitboxes = Kit.Go("PlayerHitboxes", player.transform, Vector3.zero);
		// With centre (0, 0.8, -0.8) and size (1.2, 2, 2), the box spans z from -1.8 to 0.2 and y
		// from -0.2 to 1.8, which puts the eye (z -1.5, y 1.6) inside it.
		var body = Kit.Add<BoxCollider>("Body", hitboxes.transform, new Vector3(0f, 0.8f, -0.8f));
		body.isTrigger = true;
		body.size = new Vector3(1.2f, 2f, 2f);
	}

	/// <summary>
	/// Both look components get the same limits, minimum (-70, -35) and maximum (70, 30).
	/// </summary>
	static void Look(GameObject go)
	{
		var look = go.AddComponent<MouseLook>();
		look.minimumBounds = new Vector2(-70f, -35f);
		look.maximumBounds = new Vector2(70f, 30f);
	}

	static void BuildWorld()
	{
		// A 60×1×60 box centred at y -0.5 puts its top face at y 0, where every path node lies,
		// and covers x and z from -30 to 30.
		var ground = Kit.Go("Ground", null, new Vector3(0f, -0.5f, 0f), typeof(BoxCollider));
		ground.GetComponent<BoxCollider>().size = new Vector3(60f, 1f, 60f);

		// A looping source; the switcher plays one of three silent clips of 20, 12 or 8 s, chosen
		// at random.
		var ambience = Kit.Go("Ambience", null, Vector3.zero, typeof(AudioSource));
		ambience.GetComponent<AudioSource>().loop = true;
		var switcher = ambience.AddComponent<AudioClipSwitcher>();
		switcher.playOnAwake = true;
		switcher.playRandomClip = true;
		switcher.clips = new List<AudioClip> { Kit.Clip("wind", 20f), Kit.Clip("crows", 12f), Kit.Clip("owl", 8f) };
	}
}
