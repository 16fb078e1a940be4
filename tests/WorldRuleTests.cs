// Rules of the world the jobs rest on (enemies, weapons, shop, saving), driven through the Graveyard.
using System;
using File = System.IO.File;
using System.Linq;
using UnityEngine;
using Xunit;
using ZombieShooterXXL.AI.Characters;
using ZombieShooterXXL.AI.Characters.GenericCharacter.States;
using ZombieShooterXXL.AI.Characters.GenericCharacter.States.Movement;
using ZombieShooterXXL.AI.Characters.Survivor;
using Path = ZombieShooterXXL.AI.Pathing.Path;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Management.Waves;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Props.Weapons;
using Lord = ZombieShooterXXL.AI.Characters.SkeletonLord.SkeletonLord;
using LordStates = ZombieShooterXXL.AI.Characters.SkeletonLord.States;

/// <summary>
/// Each test builds a Graveyard game, either through JobTests.QuietGraveyard or through the local
/// Armed helper, and then spawns characters or opens menus. It advances time with game.Run script
/// commands such as "wait", "click", "aim" and "key", then asserts on character states, positions,
/// weapon statistics, gold or saved profile values. The steps depend on their order, because wait
/// lengths are chosen to land inside particular states. Every test calls game.AssertNoErrors after
/// its own assertions, so logged errors fail a test even when the other checks pass.
/// </summary>
public class WorldRuleTests
{
	/// <summary>
	/// Calls Game.Find on every read instead of caching, so each access sees the turret in the
	/// scene at that moment.
	/// </summary>
	static Turret Turret { get { return Game.Find<Turret>(); } }

	/// <summary>
	/// Returns object so Assert.IsType can check states from the generic, survivor and skeleton
	/// lord state namespaces alike.
	/// </summary>
	static object State(ZombieShooterXXL.AI.Characters.GenericCharacter.Character c) { return c.StateMachine.CurrentState; }

	/// <summary>A Graveyard with the waves stopped and these weapons unlocked with some ammo.</summary>
	static Game Armed(params WeaponID[] weapons)
	{
		var game = new Game();
		foreach (var id in weapons)
		{
			// Keys join the enum name, so WeaponID.Shotgun writes WeaponShotgunUnlocked and
			// WeaponShotgunAmmo; they are set before ToGraveyard enters the level.
			PlayerPrefs.SetInt("Weapon" + id + "Unlocked", 1);
			PlayerPrefs.SetInt("Weapon" + id + "Ammo", 30);
		}
		game.ToGraveyard();
		WaveManager.Instance.Stop();
		return game;
	}

	[Fact]
	public void HumanoidFlinchesOnceThenCrawls()
	{
		var game = JobTests.QuietGraveyard();
		var zombie = JobTests.Spawn(CharacterType.Zombie);
		game.Run("wait 1");
		// Set after the first second. With health 1000, each 1-damage hit below leaves the zombie
		// alive, and the first hit is expected to flinch.
		zombie.flinchChance = 100f;
		zombie.health = 1000;
		Assert.IsType<Running>(State(zombie));

		zombie.Hit(1);
		Assert.IsType<Flinching>(State(zombie));
		Assert.False(zombie.PathFollower.enabled);
		game.Run("wait 1");
		Assert.IsType<Running>(State(zombie));

		// The second hit does not flinch again. With flinchCount already 1, the zombie crawls at
		// 0.5 speed.
		zombie.Hit(1);
		Assert.IsType<Crawling>(State(zombie));
		Assert.Equal(0.5f, zombie.MovementSpeed);
		Assert.Equal(1, zombie.flinchCount);
		game.AssertNoErrors();
	}

	[Fact]
	public void UnburrowPathsRiseFirstAndTheLordWalksOnlyInWaveTen()
	{
		var game = JobTests.QuietGraveyard();
		var zombie = JobTests.Spawn(CharacterType.Zombie);
		// Index 1 takes the second unburrow path under the root.
		var path = AIManager.Instance.unburrowPathsRoot.GetComponentsInChildren<Path>()[1];
		zombie.SetPath(path, true);
		// At 1.5 s the zombie is still rising on the path's first node. One second later it walks,
		// and after two more it must be over 0.3 from that node.
		game.Run("wait 1.5");
		Assert.IsType<Unburrowing>(State(zombie));
		Assert.Equal(path.Nodes[0].position, zombie.transform.position);
		game.Run("wait 1");
		Assert.IsType<Walking>(State(zombie));
		game.Run("wait 2");
		Assert.True((zombie.transform.position - path.Nodes[0].position).magnitude > 0.3f);

		// The lord rises, stands (not wave 10) and throws only when its interval has passed.
		var lords = Game.Find<SkeletonLordFactory>();
		var lord = (Lord)lords.Spawn();
		// Timings against the 3 s interval: at 2.3 s and again at 4.7 s the lord idles with no
		// fireball. By 5.2 s it is attacking, and 1.2 s later exactly one fireball exists while
		// the lord has not left the spot recorded at 2.3 s.
		lord.fireballThrowInterval = 3f;
		Assert.IsType<LordStates.Unburrowing>(State(lord));
		game.Run("wait 2.3");
		var at = lord.transform.position;
		Assert.IsType<LordStates.Idling>(State(lord));
		game.Run("wait 2.4");
		Assert.IsType<LordStates.Idling>(State(lord));
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<Fireball>());
		game.Run("wait 0.5");
		Assert.IsType<LordStates.RangedAttacking>(State(lord));
		game.Run("wait 1.2");
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Fireball>());
		Assert.Equal(at, lord.transform.position);

		// Nine NextWave calls, each followed by Stop, advance to the wave in which the test
		// expects a new lord to walk instead of stand.
		for (int w = 1; w < 10; w++)
		{
			WaveManager.Instance.NextWave();
			WaveManager.Instance.Stop();
		}
		var walker = (Lord)lords.Spawn();
		game.Run("wait 2.5");
		Assert.IsType<LordStates.Walking>(State(walker));
		// A walking lord must lose more than 0.2 on z within one second.
		float z = walker.transform.position.z;
		game.Run("wait 1");
		Assert.True(walker.transform.position.z < z - 0.2f);
		game.AssertNoErrors();
	}

	[Fact]
	public void ArmourPiecesAreShotOffOneByOne()
	{
		var game = JobTests.QuietGraveyard();
		var skeleton = JobTests.Spawn(CharacterType.ArmoredSkeleton);
		var items = skeleton.GetComponentsInChildren<EquipmentItem>();
		Assert.Equal(4, items.Length);
		var helmet = items.Single(i => i.name.StartsWith("Helmet"));
		game.Run("wait 3");

		// The helmet that is shot is marked destroyed, unparented and made non-kinematic, while
		// the other three items stay attached.
		JobTests.ShootAt(game, "Helmet", 1f);
		Assert.True(helmet.IsDestroyed);
		Assert.Null(helmet.transform.parent);
		Assert.False(helmet.rigidbody.isKinematic);
		Assert.All(items.Where(i => i != helmet), i => Assert.False(i.IsDestroyed));
		Assert.All(items.Where(i => i != helmet), i => Assert.NotNull(i.transform.parent));
		game.Run("wait 2.5");
		// Uses == instead of Assert.Null because Unity's overloaded equality reports a destroyed
		// object as null.
		Assert.True(helmet == null);
		game.AssertNoErrors();
	}

	[Fact]
	public void SurvivorRunsToTheClosestSafeZone()
	{
		var game = JobTests.QuietGraveyard();
		var zones = Game.Find<SurvivorFactory>().safeZones;
		// From the common path end (0, 0, 1), this zone is sqrt(36 + 9) ≈ 6.7 away and the other
		// is sqrt(144 + 9) ≈ 12.4, so index 1 is the closer one.
		var near = zones.GetChild(1);
		near.position = new Vector3(6f, 0f, 4f);   // every path ends at (0, 0, 1); the other zone is at (-12, 0, 4)

		var survivor = JobTests.Spawn(CharacterType.Survivor);
		// The seek target is already chosen when the survivor spawns.
		Assert.Same(near, survivor.PathFollower.seekTarget);
		// Polls up to 60 half-second steps until the survivor cheers, then checks distance on x
		// and z only, ignoring height.
		for (int i = 0; i < 60 && !(State(survivor) is ZombieShooterXXL.AI.Characters.Survivor.States.Cheering); i++)
			game.Run("wait 0.5");
		var p = survivor.transform.position;
		Assert.True(new Vector2(p.x - near.position.x, p.z - near.position.z).magnitude < 1f);
		game.AssertNoErrors();
	}

	[Fact]
	public void ShotgunSplitsItsDamageAndShellsCreditTheirWeapon()
	{
		var game = Armed(WeaponID.Shotgun, WeaponID.M79);
		var turret = Turret;
		turret.SwitchToWeapon(WeaponID.Shotgun);
		var zombie = JobTests.Spawn(CharacterType.Zombie);
		zombie.health = 1000;
		game.Run("wait 6");
		var shotgun = turret.ActiveWeapon;
		Assert.Equal(3, shotgun.GetDamage()); // 24 over 8 pellets

		// With 3 per pellet, the loss must be a multiple of 3 between one pellet (3) and all eight
		// (24). The statistics count one shot fired and hit, not eight.
		JobTests.ShootAt(game, "Zombie", 0.2f);
		int lost = 1000 - zombie.health;
		Assert.InRange(lost, 3, 24);
		Assert.Equal(0, lost % 3);
		Assert.Equal(5, shotgun.AmmoInMagazine);
		var stats = Session.Instance.GetWeaponStatistics(WeaponID.Shotgun);
		Assert.Equal((1, 1), (stats.bulletsFired, stats.bulletsHit));
		game.Run("wait 1");
		// A shot at the safe zone hits nothing, so only bulletsFired rises.
		JobTests.ShootAt(game, "SafeZone1", 0.2f);
		Assert.Equal((2, 1), (stats.bulletsFired, stats.bulletsHit));

		// M79: one shell, an area blast that kills both zombies, both kills the M79's.
		zombie.health = 25;
		var second = JobTests.Spawn(CharacterType.Zombie);
		second.health = 25;   // the M79 does 30
		turret.SwitchToWeapon(WeaponID.M79);
		// Waits up to 15 s until both zombies have reached the player, so they stand close
		// together when the shell lands.
		for (int i = 0; i < 30 && !(second.IsPlayerReached() && zombie.IsPlayerReached()); i++)
			game.Run("wait 0.5");
		JobTests.ShootAt(game, "Zombie", 0.2f);
		game.Run("wait 1.5");
		Assert.True(zombie.IsDead() && second.IsDead());
		var m79 = Session.Instance.GetWeaponStatistics(WeaponID.M79);
		Assert.Equal((2, 1, 1), (m79.kills, m79.bulletsFired, m79.bulletsHit));
		// Both kills are credited to the M79 even though the single shell registered one hit.
		Assert.Equal(2, Session.Instance.totalKills);
		game.AssertNoErrors();
	}

	[Fact]
	public void ImpactsComeFromThePoolAndTheLaserEndsAtItsHit()
	{
		var game = Armed(WeaponID.SVD);
		var zombie = JobTests.Spawn(CharacterType.Zombie);
		zombie.health = 1000;
		game.Run("wait 3");
		// Ten inactive impacts exist before any shot. After the hit there are still ten, with
		// exactly one active, so the shot reused a pooled impact.
		Func<GameObject[]> impacts = () => EngineHost.SceneObjects.Where(go => go.name == "ImpactRottenFlesh(Clone)").ToArray();
		Assert.Equal(10, impacts().Length);
		Assert.DoesNotContain(impacts(), go => go.activeSelf);

		JobTests.ShootAt(game, "Zombie", 0.2f);
		Assert.True(zombie.health < 1000);
		Assert.Equal(10, impacts().Length);
		var impact = impacts().Single(go => go.activeSelf);
		var z = zombie.transform.position;
		// The active impact must lie within 0.5 of the zombie on x and z, and no metal impact may
		// be active.
		Assert.InRange(impact.transform.position.x, z.x - 0.5f, z.x + 0.5f);
		Assert.InRange(impact.transform.position.z, z.z - 0.5f, z.z + 0.5f);
		Assert.DoesNotContain(EngineHost.SceneObjects, go => go.activeSelf && go.name == "ImpactMetal(Clone)");
		game.Run("wait 1");
		Assert.DoesNotContain(impacts(), go => go.activeSelf);

		Turret.SwitchToWeapon(WeaponID.SVD);
		game.Run("wait 2", "aim Zombie", "wait 0.2");
		var beam = Turret.weapons[WeaponID.SVD].GetComponentInChildren<Laser>().transform;
		// The "Diffuse" child marks where the laser ends. It must be active, within 0.05 of the
		// beam's far end and within 0.5 of the zombie on z.
		var spot = beam.Find("Diffuse");
		Assert.True(spot.gameObject.activeSelf);
		var end = beam.position + beam.forward * beam.lossyScale.z; // the beam mesh is 1 deep
		Assert.True((end - spot.position).magnitude < 0.05f, end + " vs " + spot.position);
		Assert.InRange(spot.position.z, zombie.transform.position.z - 0.5f, zombie.transform.position.z + 0.5f);
		game.AssertNoErrors();
	}

	[Fact]
	public void ShopSellsClipsAndUpgradesToFiveForItsPriceOnly()
	{
		var game = Armed(WeaponID.AK47);
		var profile = PlayerProfile.Instance;
		var ak = WeaponManager.Instance.GetWeaponPrefab(WeaponID.AK47);
		var pistol = WeaponManager.Instance.GetWeaponPrefab(WeaponID.M1911);
		profile.Gold = 2000;
		game.Run("click Hud/Upgrade");

		// The pistol's row has no ammo button (unlimited), so the first BuyAmmo is the AK47's.
		game.Run("click WeaponRow/BuyAmmo");
		// A clip costs 50 (2000 to 1950) and adds 30 × clipsPerPurchase to the starting 30.
		Assert.Equal(1950, profile.Gold);
		Assert.Equal(30 + 30 * ak.clipsPerPurchase, ak.Ammo);
		// Six clicks buy only five ammo levels at 250 each, so gold ends at 1950 − 1250 = 700.
		for (int i = 0; i < 6; i++)
			game.Run("click WeaponRow/UpgradeAmmo");
		Assert.Equal(5, pistol.AmmoLevel);
		Assert.Equal(1950 - 5 * 250, profile.Gold);

		// 249 is one short of an upgrade and 49 one short of a clip, so neither purchase goes
		// through and nothing changes. The 180 also fixes clipsPerPurchase at 5 (30 + 30 × 5).
		profile.Gold = 249;
		game.Run("click WeaponRow/UpgradeReload");
		Assert.Equal((0, 249), (pistol.ReloadLevel, profile.Gold));
		profile.Gold = 49;
		game.Run("click WeaponRow/BuyAmmo");
		Assert.Equal((180, 49), (ak.Ammo, profile.Gold));

		// Pressing Play must carry the bought ammo and upgrade levels onto the turret's weapons.
		game.Run("click UpgradeShopMenu/Play");
		Assert.Equal(180, Turret.weapons[WeaponID.AK47].Ammo);
		Assert.Equal(5, Turret.weapons[WeaponID.M1911].AmmoLevel);
		game.AssertNoErrors();
	}

	[Fact]
	public void TheProfileIsRestoredFromThePrefsFileInANewRun()
	{
		// A unique temporary file per run, selected through PLAYERPREFS_FILE, keeps the test from
		// reading another run's saved profile.
		string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
		try
		{
			var game = JobTests.QuietGraveyard();
			Session.Instance.Xp += 4500;
			Session.Instance.Gold += 300;
			// Going home from the pause menu writes the profile. With 4500 XP it is saved as
			// tab-separated "ProfileLevel\t2".
			game.Run("key Escape", "click PauseMenu/Home", "wait 1");
			Assert.Contains("ProfileLevel\t2", File.ReadAllText(file));

			game = new Game();   // EngineHost.Reset, Game.ForgetProfile, Host.Start
			game.ToMainMenu();
			var screen = game.Show();
			// The new game's main menu shows level 2 of 20 and the 300 gold earned in the previous
			// run.
			Assert.Equal("2/20", JobTests.Text(screen, "GUI/MainMenu/Level"));
			Assert.Equal("$300", JobTests.Text(screen, "GUI/MainMenu/Money"));
			Assert.Equal((2, 4500, 300), (PlayerProfile.Instance.Level, PlayerProfile.Instance.Xp, PlayerProfile.Instance.Gold));
			game.AssertNoErrors();
		}
		finally
		{
			// Runs even when an assertion fails, so the variable is cleared and the temporary file
			// removed.
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
			File.Delete(file);
		}
	}
}
