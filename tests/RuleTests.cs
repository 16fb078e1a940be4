using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ZombieShooterXXL.AI.Characters.Zombie;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Killing;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Management.Waves;
using ZombieShooterXXL.Props.Pickups;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Props.Weapons;
using CashShopMenu = ZombieShooterXXL.GUI.Menus.CashShop.CashShop;

/// <summary>The rules the jobs rest on, each driven through the live objects of a loaded scene.</summary>
public class RuleTests
{
	/// <summary>
	/// Builds a fresh Game and loads the Graveyard level exactly as the host normally builds it;
	/// most checks below start from this unchanged scene.
	/// </summary>
	static Game Graveyard()
	{
		var game = new Game();
		game.ToGraveyard();
		return game;
	}

	/// <summary>A game whose Graveyard gets a change right after the host builds it (before Start).</summary>
	static Game Graveyard(Action tweak)
	{
		var game = new Game();
		// The builder is registered again before ToGraveyard so the tweak runs straight after
		// GraveyardScene.Build; registering it after the load would leave the scene unchanged.
		EngineHost.RegisterLevel("Graveyard", () => { GraveyardScene.Build(); tweak(); });
		game.ToGraveyard();
		return game;
	}

	static Zombie LiveZombie(Game game)
	{
		// Four seconds of game time let the wave spawn its first zombies; First throws if none is
		// still alive by then.
		game.Run("wait 4");
		return UnityEngine.Object.FindObjectsOfType<Zombie>().First(z => !z.IsDead());
	}

	/// <summary>
	/// The turret is reached through the Player component found in the loaded scene.
	/// </summary>
	static Turret Turret() { return Game.Find<ZombieShooterXXL.Player>().Turret; }

	[Fact]
	public void XpCurveLevelsUpSeveralAtOnceUpToTheCap()
	{
		var game = Graveyard();
		var profile = PlayerProfile.Instance;
		// Level thresholds as asserted: level 0 at 0 XP, level 1 at 2040 and level 2 at 4161.
		Assert.Equal(new[] { 0, 2040, 4161 }, new[] { 0, 1, 2 }.Select(profile.CalculateLevelXp));

		// Adding 5000 XP through the session passes both thresholds in one step, so the profile
		// lands on level 2 directly; progress is (5000 − 4161) over the span from 4161 up to the
		// level-3 threshold.
		Session.Instance.Xp += 5000;
		Assert.Equal(2, profile.Level);
		Assert.Equal(5000, profile.Xp);
		Assert.Equal((5000f - 4161) / (profile.CalculateLevelXp(3) - 4161), profile.GetLevelProgress(), 4);
		Assert.Equal(profile.CalculateLevelXp(3) - 5000, profile.GetXpTillLevel());
		Assert.Contains("GUI/Hud/Level: \"2\"", game.Show());

		// A lower XP set directly is ignored and the profile keeps 5000, so XP only grows.
		profile.Xp = 100;
		Assert.Equal(5000, profile.Xp);

		// The level-20 threshold acts as a cap: XP above it is clamped to it, the level stops at
		// 20, and a direct Level of 25 is clamped the same way.
		int cap = profile.CalculateLevelXp(20);
		profile.Xp = cap + 1;
		Assert.Equal(20, profile.Level);
		Assert.Equal(cap, profile.Xp);
		profile.Xp = cap + 10;
		profile.Level = 25;
		Assert.Equal(20, profile.Level);
		Assert.Equal(cap, profile.Xp);
		game.AssertNoErrors();
	}

	[Fact]
	public void KillScoreAppliesHeadshotComboAndDoubleScoreWithAFloor()
	{
		var game = Graveyard();
		var zombie = LiveZombie(game);
		var session = Session.Instance;
		// Rewards of 10 keep the numbers easy to trace: with no combo, the first headshot kill
		// scores 12.
		zombie.scoreReward = 10;
		zombie.xpReward = 10;

		session.OnKill(zombie, WeaponID.M1911, true);
		Assert.Equal(12, session.Score);

		// Three kills through the registry build a combo without adding score, so the next
		// headshot kill earns 14 instead of 12.
		for (int i = 0; i < 3; i++)
			KillHandlerRegistry.Instance.OnKill(zombie);
		session.OnKill(zombie, WeaponID.M1911, true);
		Assert.Equal(12 + 14, session.Score);

		// Double score turns that same kill into 28 but leaves XP alone, so three session kills at
		// 10 XP give 30.
		PickupManager.Instance.ActivateDoubleScore();
		session.OnKill(zombie, WeaponID.M1911, true);
		Assert.Equal(12 + 14 + 28, session.Score);
		Assert.Equal(30, session.Xp);

		// With the experience boost the 10 XP reward counts as 20 (30 to 50). A −500 score reward
		// lowers the session score only to its floor of 0, while the profile score stays at 54,
		// the sum 12 + 14 + 28.
		PickupManager.Instance.ActivateExperienceBoost();
		zombie.scoreReward = -500;
		session.OnKill(zombie, WeaponID.M1911, false);
		Assert.Equal(0, session.Score);
		Assert.Equal(50, session.Xp);
		Assert.Equal(54, PlayerProfile.Instance.Score);
		game.AssertNoErrors();
	}

	[Fact]
	public void StreaksNeedMinimumKillsWithinTheIntervalAndPayBonuses()
	{
		var game = Graveyard();
		var zombie = LiveZombie(game);
		var registry = KillHandlerRegistry.Instance;
		var session = Session.Instance;
		zombie.scoreReward = 10;

		// Two kills show a combo of 2 on the HUD, but after 2.1 s without a kill the combo resets
		// to 0 and pays nothing, because two kills are below the minimum.
		registry.OnKill(zombie);
		registry.OnKill(zombie);
		Assert.Contains("GUI/Hud/Combo: \"2\"", game.Show());
		game.Run("wait 2.1");
		Assert.Equal(0, session.Score);
		Assert.Contains("GUI/Hud/Combo: \"0\"", game.Show());

		// Each kill comes 1.5 s after the one before, inside the interval, so the streak holds.
		// The bonus is not paid 1.5 s after the last kill, but it is paid by 2.5 s.
		for (int i = 0; i < 3; i++)
		{
			registry.OnKill(zombie);
			game.Run("wait 1.5");
		}
		Assert.Equal(0, session.Score);
		game.Run("wait 1");
		// combo 50 % of 30 = 15, multi-kill 75 % of 30 = round(22.5) = 22
		Assert.Equal(37, session.Score);
		Assert.Equal(1, session.MultiKills);
		game.AssertNoErrors();
	}

	[Fact]
	public void AmmoSplitsIntoMagazineAndStoreWithCapsAndTheBuyPrompt()
	{
		var game = Graveyard();
		var turret = Turret();
		var ak = turret.weapons[WeaponID.AK47];

		// At the base level 75 rounds fill a 30-round magazine and store 45. Setting 5000 caps the
		// store at 969, a total of 999.
		ak.Ammo = 75;
		Assert.Equal((30, 45), (ak.AmmoInMagazine, ak.AmmoStored));
		ak.Ammo = 5000;
		Assert.Equal((30, 969), (ak.AmmoInMagazine, ak.AmmoStored));
		// At AmmoLevel 2 the magazine holds 50, so the same 75 rounds split 50 and 25.
		ak.AmmoLevel = 2;
		ak.Ammo = 75;
		Assert.Equal((50, 25), (ak.AmmoInMagazine, ak.AmmoStored));

		var pistol = turret.weapons[WeaponID.M1911];
		// The pistol does not take the value set: after setting 3 it still holds a full 8-round
		// magazine and 991 stored.
		pistol.Ammo = 3;
		Assert.Equal((8, 991), (pistol.AmmoInMagazine, pistol.AmmoStored));

		// the buy prompt: only a decrease to an empty magazine with nothing stored
		var messages = Hud.Instance.messageDisplay;
		game.Run("wait 8");
		// Emptying the magazine while 5 rounds are still stored shows no prompt. Dropping the
		// magazine to 0 from a total of 1, which leaves nothing stored, does show it.
		ak.Ammo = 0;
		ak.AmmoInMagazine = 0;
		ak.Ammo = 6;
		ak.AmmoStored = 5;
		ak.AmmoInMagazine = 0;
		game.Run("wait 0.1");
		Assert.False(messages.IsDisplaying);
		ak.Ammo = 1;
		ak.AmmoInMagazine = 0;
		game.Run("wait 0.1");
		Assert.True(messages.IsDisplaying);
		game.AssertNoErrors();
	}

	[Fact]
	public void DamageAndReloadTimeFollowTheUpgradeLevels()
	{
		var game = Graveyard();
		var weapons = Turret().weapons;
		var svd = weapons[WeaponID.SVD];
		var ak = weapons[WeaponID.AK47];
		// SVD power levels 0 to 5 are read in turn, each level set before GetDamage.
		var damage = new int[6];
		for (int level = 0; level <= 5; level++)
		{
			svd.PowerLevel = level;
			damage[level] = svd.GetDamage();
		}
		// 25 plus 20 % a level, rounded up
		Assert.Equal(new[] { 25, 30, 35, 40, 45, 50 }, damage);
		ak.PowerLevel = 3;
		Assert.Equal(7, ak.GetDamage()); // damage 4: ceil(6.4)

		// These values match 2 s divided by 1 + 0.2 per level: level 5 gives 2 / 2 = 1 s and level
		// 1 gives 2 / 1.2 s.
		ak.ReloadLevel = 5;
		Assert.Equal(1f, ak.GetReloadTime(), 4);
		ak.ReloadLevel = 1;
		Assert.Equal(2f / 1.2f, ak.GetReloadTime(), 4);
		game.AssertNoErrors();
	}

	[Fact]
	public void AModelWithoutFlashOrEjectPointsShootsAndScopes()
	{
		var game = Graveyard(() =>
		{
			// Through PlayerPrefs the SVD is unlocked with 10 rounds, and its model loses both the
			// muzzle-flash and the shell-eject points before the scene starts.
			PlayerPrefs.SetInt("WeaponSVDUnlocked", 1);
			PlayerPrefs.SetInt("WeaponSVDAmmo", 10);
			var svd = Game.Find<WeaponManager>().weaponPrefabs.Single(w => w.id == WeaponID.SVD);
			var structure = svd.transform.Find("Model").GetComponent<ZombieShooterXXL.Tools.Model.WeaponStructure>();
			structure.muzzleFlash = null;
			structure.bulletEject = null;
		});
		// The scripted input picks loadout slot 4, fires for 0.3 s and taps scope. Spent rounds
		// and a field of view below 60 show that both shooting and scoping worked without those
		// points.
		game.Run("click Loadout/4", "wait 2", "press Shoot", "wait 0.3", "release Shoot", "wait 1", "tap Scope", "wait 1");
		Assert.True(Turret().ActiveWeapon.AmmoInMagazine < 10);
		Assert.True(Game.Find<ZombieShooterXXL.Player>().Camera.fieldOfView < 60f);
		game.AssertNoErrors();
	}

	[Fact]
	public void GoldDropSplitsIntoCoinsBiggestFirst()
	{
		var game = Graveyard();
		var zombie = LiveZombie(game);
		// A gold reward of 47 with a 100 chance and no other pickup types must split into coins
		// that sum to 47, the first two being 10s.
		zombie.goldReward = 47;
		zombie.goldSpawnChance = 100;
		zombie.pickupTypes.Clear();

		zombie.Die();
		var coins = UnityEngine.Object.FindObjectsOfType<GoldPickup>().Select(c => c.goldAmount).ToList();
		Assert.Equal(47, coins.Sum());
		Assert.Equal(new[] { 10, 10 }, coins.Take(2));
		game.AssertNoErrors();
	}

	[Fact]
	public void BerserkerHandsBackTheWeaponBeforeIt()
	{
		var game = Graveyard();
		var turret = Turret();
		var pickups = PickupManager.Instance;
		// The AK is made active first, so the check can tell which weapon berserker mode hands
		// back afterwards.
		turret.weapons[WeaponID.AK47].Unlock();
		turret.SwitchToWeapon(WeaponID.AK47);
		game.Run("wait 1");
		Assert.Equal(WeaponID.AK47, turret.ActiveWeapon.id);

		pickups.ActivateBerserkerMode();
		game.Run("wait 1");
		Assert.Equal(WeaponID.Minigun, turret.ActiveWeapon.id);
		// A second activation while the mode is running, followed by a switch to the pistol, keeps
		// the minigun. The mode is still active 9.5 s after that second activation and over by 11
		// s, and then the AK comes back rather than the pistol.
		pickups.ActivateBerserkerMode();
		turret.SwitchToWeapon(WeaponID.M1911);
		game.Run("wait 9.5");
		Assert.Equal(WeaponID.Minigun, turret.ActiveWeapon.id);
		Assert.True(pickups.IsBerserkerActive());

		game.Run("wait 1.5");
		Assert.False(pickups.IsBerserkerActive());
		Assert.Equal(WeaponID.AK47, turret.ActiveWeapon.id);
		game.AssertNoErrors();
	}

	[Fact]
	public void SwitchingStopsAtTheEndsAndAtALockedNeighbour()
	{
		var game = Graveyard();
		var turret = Turret();
		// Step applies one switch, lets a second pass so the change can finish, and returns the
		// active weapon.
		WeaponID Step(Action<Turret> step) { step(turret); game.Run("wait 1"); return turret.ActiveWeapon.id; }

		// With only the pistol unlocked, switching in either direction stays on it.
		Assert.Equal(WeaponID.M1911, Step(t => t.SwitchToPreviousWeapon()));
		Assert.Equal(WeaponID.M1911, Step(t => t.SwitchToNextWeapon()));

		turret.weapons[WeaponID.AK47].Unlock();
		turret.weapons[WeaponID.M79].Unlock();
		// Next from the AK stays on the AK even though the M79 is unlocked, so the locked weapon
		// between them stops the step instead of being skipped.
		Assert.Equal(WeaponID.AK47, Step(t => t.SwitchToNextWeapon()));
		Assert.Equal(WeaponID.AK47, Step(t => t.SwitchToNextWeapon()));

		turret.weapons[WeaponID.SVD].Unlock();
		turret.weapons[WeaponID.Minigun].Unlock();
		// The Minigun sits at the end: next stays on it, and previous lands on the SVD.
		Assert.Equal(WeaponID.Minigun, Step(t => t.SwitchToWeapon(WeaponID.Minigun)));
		Assert.Equal(WeaponID.Minigun, Step(t => t.SwitchToNextWeapon()));
		Assert.Equal(WeaponID.SVD, Step(t => t.SwitchToPreviousWeapon()));
		game.AssertNoErrors();
	}

	[Fact]
	public void SpawnsTakeTheLeastLoadedPath()
	{
		var game = Graveyard();
		var factory = Game.Find<ZombieFactory>();
		var paths = factory.Paths;
		// With loads 3, 1, 0 and 2, the first spawn takes path 2 and raises its load to 1. That
		// ties with path 1, so the second spawn may take either, and the total goes from 6 to 8.
		int[] loads = { 3, 1, 0, 2 };
		for (int i = 0; i < paths.Length; i++)
			paths[i].CharacterLoad = loads[i];

		var first = factory.Spawn();
		Assert.Same(paths[2], first.PathFollower.Path);
		Assert.Equal(1, paths[2].CharacterLoad);
		var second = factory.Spawn();
		Assert.Contains(second.PathFollower.Path, new[] { paths[1], paths[2] });
		Assert.Equal(6 + 2, paths.Sum(p => p.CharacterLoad));

		// With one path set missing a factory spawns on the other; with no Path at all, nothing.
		var ai = AIManager.Instance;
		var unburrowRoot = ai.unburrowPathsRoot;
		// Each new factory shares the scene factory's prefabs and may unburrow; the group sets the
		// unburrow chance to 100.
		Func<ZombieFactory> newFactory = () =>
		{
			var made = new GameObject("Factory").AddComponent<ZombieFactory>();
			made.Prefabs = factory.Prefabs;
			made.allowUnburrow = true;
			return made;
		};
		var group = new GameObject("Group").AddComponent<Group>();
		group.canCreaturesUnburrow = true;
		group.unburrowChance = 100;
		// Without unburrow paths, a group set to unburrow still spawns on a normal path.
		ai.unburrowPathsRoot = null;
		Assert.Contains(newFactory().Spawn(group).PathFollower.Path, paths);
		// With the normal paths gone and the unburrow paths back, the factory spawns on one of its
		// own unburrow paths.
		ai.pathsRoot = null;
		ai.unburrowPathsRoot = unburrowRoot;
		var unburrowOnly = newFactory();
		Assert.Contains(unburrowOnly.Spawn().PathFollower.Path, unburrowOnly.UnburrowPaths);
		// A root with no Path children and no unburrow root leaves Spawn returning null.
		ai.pathsRoot = new GameObject("NoPaths").transform;
		ai.unburrowPathsRoot = null;
		Assert.Null(newFactory().Spawn());
		game.AssertNoErrors();
	}

	[Fact]
	public void StartingWaveIsClampedToTheWaves()
	{
		// A starting wave of 0 is raised to 1, 3 is kept, and 99 is lowered to 10.
		foreach (var (start, expected) in new[] { (0, 1), (3, 3), (99, 10) })
		{
			var game = Graveyard(() => Game.Find<WaveManager>().startingWave = start);
			Assert.Equal(expected, WaveManager.Instance.CurrentWaveNumber);
			game.AssertNoErrors();
		}
	}

	[Fact]
	public void GroupsWaitWhileTheCharacterCapIsReached()
	{
		// wave 1 is "Z ZZ Z": with a cap of 2 the second group waits for the first zombie's death;
		// with a cap of 1 that group, bigger than the cap, spawns whole once none are left
		Func<int> alive = () => UnityEngine.Object.FindObjectsOfType<Zombie>().Count(z => !z.IsDead());
		foreach (int cap in new[] { 2, 1 })
		{
			// With either cap, exactly one zombie is alive after 10 s, and one death lets two more
			// be alive within 0.5 s.
			var game = Graveyard(() => Game.Find<WaveManager>().maxCharacters = cap);
			game.Run("wait 10");
			Assert.Equal(1, alive());
			UnityEngine.Object.FindObjectsOfType<Zombie>().First(z => !z.IsDead()).Die();
			game.Run("wait 0.5");
			Assert.Equal(2, alive());
			game.AssertNoErrors();
		}
	}

	[Fact]
	public void MenuStackHidesTheHudAndBackOnEmptyOpensPause()
	{
		var game = Graveyard();
		var menus = MenuManager.Instance;
		var hud = Hud.Instance;

		// Going back with no menu open returns null and opens the pause menu, which hides the HUD.
		Assert.Null(menus.DeactivateMenu());
		Assert.IsType<PauseMenu>(menus.ActiveMenu);
		Assert.False(hud.gameObject.activeSelf);

		// A menu opened on top hides the one beneath it. Going back shows that menu again, and
		// going back from the last menu leaves none open and shows the HUD.
		menus.ActivateMenu<UpgradeShopMenu>(false);
		Assert.False(menus.GetMenu<PauseMenu>().gameObject.activeSelf);
		menus.DeactivateMenu();
		Assert.IsType<PauseMenu>(menus.ActiveMenu);
		Assert.True(menus.ActiveMenu.gameObject.activeSelf);
		menus.DeactivateMenu();
		Assert.Null(menus.ActiveMenu);
		Assert.True(hud.gameObject.activeSelf);

		menus.ActivateMenu<PauseMenu>(false);
		var cash = menus.GetMenu<CashShopMenu>();
		// A menu flagged to clear the stack removes the pause menu beneath it, so a single back
		// returns straight to play with the time scale at 1.
		cash.clearMenuStack = true;
		menus.ActivateMenu(cash, false);
		Assert.False(menus.GetMenu<PauseMenu>().gameObject.activeSelf);
		menus.DeactivateMenu();
		Assert.Null(menus.ActiveMenu);
		Assert.True(hud.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		game.AssertNoErrors();
	}

	[Fact]
	public void HighlightAddsAStepToTheButtonsOwnScale()
	{
		var game = new Game();
		game.ToMainMenu();
		var button = new GameObject("Big").AddComponent<ZombieShooterXXL.GUI.Components.Button>();
		// A button scaled 2 grows by 0.15 on each axis when enabled, so its own scale gives 2.15,
		// and it returns to 2 when disabled.
		button.transform.localScale = new Vector3(2f, 2f, 2f);
		EngineHost.Step();
		button.SetObjectEnabled(true);
		Assert.Equal(new Vector3(2.15f, 2.15f, 2.15f), button.transform.localScale);
		button.SetObjectEnabled(false);
		Assert.Equal(new Vector3(2f, 2f, 2f), button.transform.localScale);
		game.AssertNoErrors();
	}

	[Fact]
	public void InputManagerClicksOnlyOnTheDownEdge()
	{
		var game = Graveyard();
		var input = InputManager.Instance;

		// A press is a click only on the frame it goes down. After a step the button is held but
		// not clicked, pressing again while held is no click, and a release followed by a press is
		// one.
		input.SetDown("Fire1", true);
		Assert.True(input.IsClicked("Fire1"));
		EngineHost.Step();
		Assert.False(input.IsClicked("Fire1"));
		Assert.True(input.IsDown("Fire1"));
		input.SetDown("Fire1", true);
		Assert.False(input.IsClicked("Fire1"));
		input.SetDown("Fire1", false);
		input.SetDown("Fire1", true);
		Assert.True(input.IsClicked("Fire1"));

		// An unknown button name reads as neither clicked nor down.
		input.SetDown("NotAButton", true);
		Assert.False(input.IsClicked("NotAButton") || input.IsDown("NotAButton"));
		game.AssertNoErrors();
	}

	[Fact]
	public void EntityDamageIsAbsoluteAndDeathHappensOnce()
	{
		var game = Graveyard();
		var zombie = LiveZombie(game);
		int deaths = 0;
		zombie.OnDeath += e => deaths++;
		// Hit applies the absolute amount, so −3 removes 3. Health stops at 0, and a further hit
		// neither lowers it nor raises OnDeath a second time.
		zombie.health = 10;

		zombie.Hit(-3);
		Assert.Equal(7, zombie.health);
		zombie.Hit(20);
		Assert.Equal(0, zombie.health);
		zombie.Hit(5);
		Assert.Equal((0, 1), (zombie.health, deaths));

		// A barrel instantiated and set to health 0 is destroyed within 0.1 s; Unity's overloaded
		// == null tells a destroyed object from a live one.
		var barrel = (GameObject)UnityEngine.Object.Instantiate(Game.Find<ZombieShooterXXL.Props.Barrel.BarrelSpawner>().barrel);
		barrel.GetComponent<ZombieShooterXXL.Props.Entity>().health = 0;
		game.Run("wait 0.1");
		Assert.True(barrel == null);
		game.AssertNoErrors();
	}

	[Fact]
	public void ConfigReadsStoreAndVersion()
	{
		// The bundled config is overwritten for each case and restored in finally, so later runs
		// read the original file.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Sparrow", "config.xml");
		string bundled = File.ReadAllText(file);
		try
		{
			// With two stores listed, the result is NokiaStore rather than Amazon, and a version
			// code that is not a number reads as 0.
			File.WriteAllText(file, "<CONFIG><STORE><Amazon/><NokiaStore/></STORE><BUNDLE_VERSION>2.3.1</BUNDLE_VERSION><BUNDLE_VERSION_CODE>x7</BUNDLE_VERSION_CODE></CONFIG>");
			new Game();
			Assert.Equal((Sparrow.AndroidStore.NokiaStore, "2.3.1", 0), (SparrowConfigIO._store, SparrowConfigIO._version, SparrowConfigIO._versionCode));

			// An unknown store falls back to GooglePlay, and a numeric version code is read as
			// written.
			File.WriteAllText(file, "<CONFIG><STORE><Unknown/></STORE><BUNDLE_VERSION_CODE>42</BUNDLE_VERSION_CODE></CONFIG>");
			new Game();
			Assert.Equal((Sparrow.AndroidStore.GooglePlay, 42), (SparrowConfigIO._store, SparrowConfigIO._versionCode));
		}
		finally
		{
			File.WriteAllText(file, bundled);
		}
	}

	[Fact]
	public void SaveKeepsKeysPerWeaponAndLevelAndOnlyRaisesTheHighscore()
	{
		var game = Graveyard();
		var session = Session.Instance;
		var ak = Turret().weapons[WeaponID.AK47];
		ak.Unlock();
		ak.PowerLevel = 2;
		session.Xp += 3000;
		session.Score = 300;
		session.WavesCompleted = 2;
		session.Save();
		// After saving 300 and 2 and then 100 and 1, the keys still hold 300 and 2.
		session.Score = 100;
		session.WavesCompleted = 1;
		session.Save();
		Assert.Equal((300, 2), (PlayerPrefs.GetInt("HighscoreLevelGraveyard"), PlayerPrefs.GetInt("LastWaveGraveyard")));
		// Weapon keys are per weapon: the AK's unlock and power level are stored, and the SVD's
		// power key reads 0.
		Assert.Equal((1, 2), (PlayerPrefs.GetInt("WeaponAK47Unlocked"), PlayerPrefs.GetInt("WeaponAK47PowerLevel")));
		Assert.Equal(0, PlayerPrefs.GetInt("WeaponSVDPowerLevel"));

		// a new run: the profile is made again from PlayerPrefs
		Game.ForgetProfile();
		Application.LoadLevel("Graveyard");
		game.Run("wait 0.5");
		var loaded = Turret().weapons[WeaponID.AK47];
		Assert.NotSame(ak, loaded);
		Assert.Equal((true, 2), (loaded.Unlocked, loaded.PowerLevel));
		Assert.Equal((1, 3000), (PlayerProfile.Instance.Level, PlayerProfile.Instance.Xp));
		game.AssertNoErrors();
	}
}
