// One test per job of shared/jobs.md (J1–J20), each driving the real scenes through the host.
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using ZombieShooterXXL.AI.Characters;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.GUI.Menus.CashShop;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Management.Waves;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Props.Pickups;
using ZombieShooterXXL;
using BarrelSpawner = ZombieShooterXXL.Props.Barrel.BarrelSpawner;
using WeaponRow = ZombieShooterXXL.GUI.Components.WeaponRow;

/// <summary>
/// Each test builds a fresh Game, drives it with host command strings and then checks three things:
/// the printed screen text, PlayerPrefs, and live objects found through the engine. The static
/// helpers below parse that screen text and wrap the aim-and-shoot sequences the tests repeat.
/// </summary>
public class JobTests
{
	/// <summary>The text shown at a GUI path ("GUI/Hud/Score"), null when not shown.</summary>
	internal static string Text(string screen, string path)
	{
		// Scans the screen line by line. A match must start, after trimming, with the path, a
		// colon, a space and an opening quote, and the value is what follows with trailing quotes
		// cut. For example, GUI/Hud/Score: "200" gives 200. The first matching line wins, and a
		// value that itself ends in a quote loses it too.
		foreach (var line in screen.Split('\n'))
		{
			var l = line.Trim();
			if (l.StartsWith(path + ": \""))
				return l.Substring(path.Length + 3).TrimEnd('"');
		}
		// Null, not an empty string, when no line carries the path, so tests can tell an element
		// that is not shown (Assert.Null) from one shown empty.
		return null;
	}

	static int Count(string screen, string entity)
	{
		// Counts only untrimmed lines that start with "entity NAME(Clone) ", so only spawned
		// copies named exactly NAME count. For example, Zombie does not match FlameZombie(Clone),
		// because the whole name up to (Clone) must match.
		return screen.Split('\n').Count(l => l.StartsWith("entity " + entity + "(Clone) "));
	}

	static bool Active(string name)
	{
		// Reads the engine's scene objects directly rather than the printed screen. One active
		// object named NAME or NAME(Clone) is enough; inactive copies are ignored.
		return EngineHost.SceneObjects.Any(go => go.activeInHierarchy && (go.name == name || go.name == name + "(Clone)"));
	}

	/// <summary>
	/// Looked up again on every read, so after a level reload it refers to the Turret of the new
	/// scene.
	/// </summary>
	static Weapon ActiveWeapon { get { return Game.Find<Turret>().ActiveWeapon; } }

	/// <summary>Graveyard with the waves stopped: only what the test spawns walks.</summary>
	internal static Game QuietGraveyard()
	{
		var game = new Game();
		game.ToGraveyard();
		// The waves are stopped only after ToGraveyard has loaded the level and waited half a
		// second.
		WaveManager.Instance.Stop();
		return game;
	}

	internal static Character Spawn(CharacterType type)
	{
		// Returns the spawned Character, so a test can follow its position and health directly
		// instead of parsing the screen.
		return AIManager.Instance.GetFactory(type).Spawn();
	}

	/// <summary>Drops a pickup in front of the player, lets it land and shoots it.</summary>
	static void ShootPickup(Game game, GameObject prefab, string name)
	{
		Object.Instantiate(prefab, new Vector3(0f, 1f, 5f), Quaternion.identity);
		// Two seconds for the pickup to land. Then up to three half-second bursts follow, stopping
		// as soon as no active object with the name is left. A pickup that survives all three is
		// left for the caller's asserts to catch.
		game.Run("wait 2");
		for (int i = 0; i < 3 && Active(name); i++)
			ShootAt(game, name, 0.5f);
	}

	/// <summary>Aims at the nearest NAME and holds Shoot for the given seconds.</summary>
	internal static void ShootAt(Game game, string name, float seconds)
	{
		// The seconds are printed with InvariantCulture, so 0.5 reaches the wait command as 0.5
		// whatever the current culture's decimal separator.
		game.Run("aim " + name, "press Shoot", "wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture), "release Shoot");
	}

	/// <summary>Shoots the nearest NAME until none is left alive (at most the given tries).</summary>
	static void KillAll(Game game, string name, int tries = 20)
	{
		// Stops when no Character whose name starts with NAME has health above 0, or when the
		// tries run out. Running out does not fail the test; the caller's asserts do. Each try
		// aims at NAME/Head, so the target needs a child named Head.
		for (int i = 0; i < tries && Object.FindObjectsOfType<Character>().Any(c => c.name.StartsWith(name) && c.health > 0); i++)
			ShootAt(game, name + "/Head", 0.5f);
	}

	[Fact]
	public void J01_Start()
	{
		var game = new Game();
		// Right after the host starts, the Splash level is showing.
		Assert.Contains("level: Splash", game.Show());
		// The version fields on SparrowConfigIO must already be filled once the host has started.
		Assert.False(string.IsNullOrEmpty(SparrowConfigIO._version));
		Assert.True(SparrowConfigIO._versionCode > 0);
		// Splash lasts longer than 4.5 s but ends within 5.5 s, which is why ToMainMenu waits 5.5.
		Assert.Contains("level: Splash", game.Run("wait 4.5", "show"));
		Assert.Contains("level: MainMenu", game.Run("wait 1", "show"));
		game.AssertNoErrors();
	}

	[Fact]
	public void J02_MainMenu()
	{
		var game = new Game();
		game.ToMainMenu();
		var screen = game.Show();
		// A fresh profile shows level 0 of 20 and no money.
		Assert.Equal("0/20", Text(screen, "GUI/MainMenu/Level"));
		Assert.Equal("$0", Text(screen, "GUI/MainMenu/Money"));
		Assert.Equal(3, Count(screen, "Zombie"));
		Assert.Contains("SfAd: ad requested", game.Log.ToString());
		// Snapshot of the menu zombies. After 30 s there are still three, but at least one is a
		// new object, so walkers are replaced rather than kept.
		var first = Object.FindObjectsOfType<Character>().ToList();
		screen = game.Run("wait 30", "show");
		Assert.Equal(3, Count(screen, "Zombie"));
		Assert.Contains(Object.FindObjectsOfType<Character>(), c => !first.Contains(c));
		game.AssertNoErrors();
		// Escape on the main menu asks the engine to quit.
		game.Run("key Escape");
		Assert.True(EngineHost.QuitRequested);

		// With ads removed no ad is asked for.
		game = new Game();
		// Set after the host has started but before the main menu loads, which is when the first
		// run logged its ad request.
		PlayerPrefs.SetInt("TH_NO_ADS", 1);
		game.ToMainMenu();
		Assert.DoesNotContain("ad requested", game.Log.ToString());
	}

	[Fact]
	public void J03_Sound()
	{
		var game = new Game();
		game.ToMainMenu();
		// Turning sound off shows only the Off state, mutes the AudioListener and stores 0 under
		// SoundEnabled. The read defaults to 1, so a missing key would fail the check.
		var screen = game.Run("click Sound", "show");
		Assert.Contains("Sound/Off", screen);
		Assert.DoesNotContain("Sound/On", screen);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled", 1));

		game.Run("click Start", "click Graveyard/Choose", "wait 0.5");
		// The setting carries into the Graveyard: its pause menu opens already Off, and the volume
		// stays 0 until toggled back to 1.
		Assert.Contains("PauseMenu/Sound/Off", game.Run("key Escape", "show"));
		Assert.Equal(0f, AudioListener.volume);
		screen = game.Run("click PauseMenu/Sound", "show");
		Assert.Contains("PauseMenu/Sound/On", screen);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("SoundEnabled", 0));
		game.AssertNoErrors();
	}

	[Fact]
	public void J04_LevelSelect()
	{
		var game = new Game();
		// Saved values are written before the main menu loads, so the level list reads them. The
		// Graveyard row then shows highscore 1234, last wave 3 of 10, and the locked row needs
		// profile level 5.
		PlayerPrefs.SetInt("HighscoreLevelGraveyard", 1234);
		PlayerPrefs.SetInt("LastWaveGraveyard", 3);
		game.ToMainMenu();
		var screen = game.Run("click Start", "show");
		Assert.Contains("menu: LevelSelectMenu", screen);
		Assert.Equal("1234", Text(screen, "GUI/LevelSelectMenu/Levels/ScrollViewController/Content/Graveyard/Highscore"));
		Assert.Equal("3", Text(screen, "GUI/LevelSelectMenu/Levels/ScrollViewController/Content/Graveyard/LastWave"));
		Assert.Equal("10", Text(screen, "GUI/LevelSelectMenu/Levels/ScrollViewController/Content/Graveyard/WavesTotal"));
		Assert.Equal("5", Text(screen, "GUI/LevelSelectMenu/Levels/ScrollViewController/Content/Locked/Unlock/UnlockLevel"));
		// Choosing a locked level starts nothing; half a second later the level is still MainMenu.
		Assert.Contains("level: MainMenu", game.Run("click Locked/Choose", "wait 0.5", "show"));
		Assert.Contains("menu: MainMenu", game.Run("click LevelSelectMenu/Back", "show"));

		// Controller: Start opens the level select, MenuScrollRight twice wraps to the first row, Confirm chooses it.
		screen = game.Run("tap Start", "wait 0.1", "show");
		Assert.Contains("menu: LevelSelectMenu", screen);
		screen = game.Run("tap MenuScrollRight", "tap MenuScrollRight", "tap Confirm", "wait 0.5", "show");
		Assert.Contains("level: Graveyard", screen);
		game.AssertNoErrors();
	}

	[Fact]
	public void J05_Waves()
	{
		var game = new Game();
		game.ToGraveyard();
		Assert.Equal("1", Text(game.Show(), "GUI/Hud/WaveIndicator/WaveNumber"));
		int most = 0;
		// At most 80 steps while wave 1 lasts. Each step records the most zombies on screen, then
		// shoots once (KillAll with one try) if any character lives, or otherwise waits half a
		// second.
		for (int i = 0; i < 80 && WaveManager.Instance.CurrentWaveNumber == 1; i++)
		{
			most = Mathf.Max(most, Count(game.Show(), "Zombie"));
			if (Object.FindObjectsOfType<Character>().Any(c => c.health > 0))
				KillAll(game, "Zombie", 1);
			else
				game.Run("wait 0.5");
		}
		// At least one zombie appeared, and never more than maxCharacters at once.
		Assert.InRange(most, 1, WaveManager.Instance.maxCharacters);
		Assert.Equal(2, WaveManager.Instance.CurrentWaveNumber);
		Assert.Equal(1, Session.Instance.WavesCompleted);
		Assert.Equal("2", Text(game.Show(), "GUI/Hud/WaveIndicator/WaveNumber"));
		game.AssertNoErrors();

		// Forcing the next wave kills every character still alive.
		for (int i = 0; i < 40 && Object.FindObjectsOfType<Character>().Count(c => c.health > 0) < 2; i++)
			game.Run("wait 0.5");
		// Up to 20 s are first spent waiting for at least two living characters, so the forced
		// wave has someone to kill.
		WaveManager.Instance.NextWave();
		Assert.DoesNotContain(Object.FindObjectsOfType<Character>(), c => c.health > 0);

		// Past the last wave the run ends as a win.
		for (int w = 3; w <= 10; w++)
			WaveManager.Instance.NextWave();
		// The forced call and the eight loop calls (w from 3 to 10) take the run past the tenth
		// wave. One second is enough for the win menu to show.
		var screen = game.Run("wait 1", "show");
		Assert.Contains("menu: GameOverMenu", screen);
		Assert.Contains("you win", screen);
	}

	[Fact]
	public void J06_Enemies()
	{
		var game = QuietGraveyard();
		var zombie = Spawn(CharacterType.Zombie);
		// The start position is kept to prove the zombie walks more than 0.5 units in two seconds.
		var start = zombie.transform.position;
		game.Run("wait 2");
		Assert.True((zombie.transform.position - start).magnitude > 0.5f);
		var screen = "";
		// Up to 30 s for the zombie to reach the Attacking state. After that, up to 5 s in 0.1 s
		// steps for a scratch to appear in the output.
		for (int i = 0; i < 30 && !screen.Contains("state Attacking"); i++)
			screen = game.Run("wait 1", "show");
		Assert.Contains("state Attacking", screen);
		bool scratched = false;
		for (int i = 0; i < 50 && !scratched; i++)
			scratched = game.Run("wait 0.1", "show").Contains("scratch");
		Assert.True(scratched);
		// The player starts at 16 hit points, so any hit brings it below 16.
		Assert.True(Game.Find<Player>().HealthPoints < 16);

		// Shot dead, it falls and goes.
		KillAll(game, "Zombie");
		Assert.True(zombie.health <= 0);
		// Ten seconds after death, the body is gone from the screen.
		Assert.Equal(0, Count(game.Run("wait 10", "show"), "Zombie"));
		game.AssertNoErrors();
	}

	[Fact]
	public void J07_SpecialEnemies()
	{
		var game = QuietGraveyard();
		Spawn(CharacterType.FlameZombie);
		// Waits while the player is untouched. One flame zombie costs exactly 4 points (16 to 12)
		// and is gone a second later. A skeleton lord then also costs 4 (12 to 8).
		for (int i = 0; i < 40 && Game.Find<Player>().HealthPoints == 16; i++)
			game.Run("wait 0.5");
		Assert.Equal(12, Game.Find<Player>().HealthPoints);
		Assert.Equal(0, Count(game.Run("wait 1", "show"), "FlameZombie"));

		Spawn(CharacterType.SkeletonLord);
		for (int i = 0; i < 40 && Game.Find<Player>().HealthPoints == 12; i++)
			game.Run("wait 0.5");
		Assert.Equal(8, Game.Find<Player>().HealthPoints);
		game.AssertNoErrors();
	}

	[Fact]
	public void J08_Survivors()
	{
		var game = QuietGraveyard();
		var survivor = Spawn(CharacterType.Survivor);
		string screen = "";
		// A survivor left alone reaches Cheering within 30 s and is gone 10 s after that.
		for (int i = 0; i < 60 && !screen.Contains("state Cheering"); i++)
			screen = game.Run("wait 0.5", "show");
		Assert.Contains("state Cheering", screen);
		Assert.Equal(0, Count(game.Run("wait 10", "show"), "Survivor"));

		// Each survivor shot costs 500 points: 700 drops to 200, and the second kill gives 0
		// rather than -300.
		Session.Instance.Score = 700;
		Spawn(CharacterType.Survivor);
		game.Run("wait 1");
		KillAll(game, "Survivor");
		Assert.Equal(200, Session.Instance.Score);
		Assert.Equal("200", Text(game.Show(), "GUI/Hud/Score"));
		Spawn(CharacterType.Survivor);
		game.Run("wait 1");
		KillAll(game, "Survivor");
		Assert.Equal(0, Session.Instance.Score);
		game.AssertNoErrors();
	}

	[Fact]
	public void J09_Shooting()
	{
		var game = new Game();
		// Unlocked guns with stored ammo are written before the level loads: the AK47 with 40
		// rounds and the SVD with 10.
		PlayerPrefs.SetInt("WeaponAK47Unlocked", 1);
		PlayerPrefs.SetInt("WeaponAK47Ammo", 40);
		PlayerPrefs.SetInt("WeaponSVDUnlocked", 1);
		PlayerPrefs.SetInt("WeaponSVDAmmo", 10);
		game.ToGraveyard();
		// The starting pistol shows only its magazine count, 8, with no stored part.
		Assert.Equal("8", Text(game.Show(), "GUI/Hud/Ammo"));
		game.Run("press Shoot", "wait 0.5", "release Shoot");
		int left = int.Parse(Text(game.Show(), "GUI/Hud/Ammo"));
		// Half a second of fire leaves between 1 and 7 rounds: at least one shot, without emptying
		// the magazine.
		Assert.InRange(left, 1, 7);
		game.Run("tap Reload", "wait 3");
		Assert.Equal("8", Text(game.Show(), "GUI/Hud/Ammo"));

		// A weapon with stored ammo: magazine/stored; all gone → "buy more ammo".
		game.Run("tap SwitchRight", "wait 2");
		// One SwitchRight from the pistol reaches the AK47. Twenty seconds of fire then empty both
		// the magazine and the store, and the HUD message shows the ammo-gone sprite.
		Assert.Equal(WeaponID.AK47, ActiveWeapon.id);
		Assert.Matches(@"^\d+/\d+$", Text(game.Show(), "GUI/Hud/Ammo"));
		game.Run("press Shoot", "wait 20", "release Shoot");
		Assert.Equal("0/0", Text(game.Show(), "GUI/Hud/Ammo"));
		Assert.Same(Game.Find<Hud>().spriteAmmoGone, Game.Find<Hud>().messageDisplay.GetComponent<SpriteRenderer>().sprite);

		// Scope (SVD): narrower view and the scope shown.
		game.Run("click Loadout/4", "wait 2");
		// Loadout/4 selects the SVD. The scope narrows the view, and a second tap restores 60
		// degrees to one decimal place.
		Assert.Equal(WeaponID.SVD, ActiveWeapon.id);
		var cam = Game.Find<Player>().GetComponentInChildren<Camera>();
		game.Run("tap Scope", "wait 1");
		Assert.True(cam.fieldOfView < 60f);
		Assert.True(Active("Scope"));
		game.Run("tap Scope", "wait 1");
		Assert.Equal(60f, cam.fieldOfView, 1);
		game.AssertNoErrors();
	}

	[Fact]
	public void J10_ScoreAndStreaks()
	{
		var game = new Game();
		game.ToGraveyard();
		game.Run("wait 4.5");
		KillAll(game, "Zombie", 10);
		// Score and XP above 0 prove that a kill was scored. The HUD prints the score as a plain
		// integer, and a ScoreFeedback object remains in the scene.
		var session = Session.Instance;
		Assert.True(session.Score > 0);
		Assert.True(session.Xp > 0);
		Assert.Equal(session.Score.ToString(), Text(game.Show(), "GUI/Hud/Score"));
		Assert.True(session.totalKills >= 1);
		Assert.Contains(EngineHost.SceneObjects, go => go.name.StartsWith("ScoreFeedback"));
		game.AssertNoErrors();
	}

	[Fact]
	public void J11_WeaponSwitching()
	{
		var game = new Game();
		PlayerPrefs.SetInt("WeaponAK47Unlocked", 1);
		game.ToGraveyard();
		var screen = game.Show();
		// Slot 1 shows ammo because the AK47 is unlocked; slot 2 shows nothing.
		Assert.NotNull(Text(screen, "GUI/Hud/Loadout/1/Ammo"));
		Assert.Null(Text(screen, "GUI/Hud/Loadout/2/Ammo"));

		// The order the asserts trace is minigun, M1911, AK47, shotgun. Right goes from M1911 to
		// AK47 and no further while the shotgun is locked, and left stops at M1911.
		game.Run("tap SwitchRight", "wait 2");
		Assert.Equal(WeaponID.AK47, ActiveWeapon.id);
		game.Run("tap SwitchRight", "wait 2");
		Assert.Equal(WeaponID.AK47, ActiveWeapon.id);   // the shotgun is locked
		game.Run("tap SwitchLeft", "wait 2");
		Assert.Equal(WeaponID.M1911, ActiveWeapon.id);
		game.Run("tap SwitchLeft", "wait 2");
		Assert.Equal(WeaponID.M1911, ActiveWeapon.id);  // never back to the minigun
		game.Run("click Loadout/1", "wait 2");
		Assert.Equal(WeaponID.AK47, ActiveWeapon.id);

		// SwitchRight held down moves one weapon only.
		Game.Find<Turret>().weapons[WeaponID.Shotgun].Unlock();
		// After going back to M1911, SwitchRight is held 1.5 s. The weapon is AK47, not the
		// now-unlocked shotgun.
		game.Run("tap SwitchLeft", "wait 2", "press SwitchRight", "wait 1.5", "release SwitchRight", "wait 1");
		Assert.Equal(WeaponID.AK47, ActiveWeapon.id);
		game.AssertNoErrors();
	}

	[Fact]
	public void J12_Pickups()
	{
		var game = QuietGraveyard();
		var pm = PickupManager.Instance;
		var player = Game.Find<Player>();
		// Health is set to 10 so the health pickup's single point (10 to 11) shows below the
		// maximum.
		player.HealthPoints = 10;
		ShootPickup(game, pm.GetPickup(PickupType.Health).gameObject, "HealthPickup");
		Assert.Equal(11, player.HealthPoints);

		// goldPickupPrefabs[1] is the Gold5 prefab. Its 5 gold goes to both the session and the
		// profile, and the HUD shows it.
		ShootPickup(game, pm.goldPickupPrefabs[1].gameObject, "Gold5");
		Assert.Equal(5, Session.Instance.Gold);
		Assert.Equal(5, PlayerProfile.Instance.Gold);
		Assert.Equal("5", Text(game.Show(), "GUI/Hud/Gold"));

		ShootPickup(game, pm.GetPickup(PickupType.DoubleScore).gameObject, "DoubleScorePickup");
		Assert.True(pm.IsDoubleScoreActive());
		// Double score is on right after the shot and off again within 6 s.
		game.Run("wait 6");
		Assert.False(pm.IsDoubleScoreActive());

		ShootPickup(game, pm.GetPickup(PickupType.Berserker).gameObject, "BerserkerPickup");
		game.Run("wait 2");
		// Two seconds after the shot, berserk mode has swapped in the minigun with infinite ammo.
		// Eleven seconds later it is over and the M1911 is back.
		Assert.True(pm.IsBerserkerActive());
		Assert.Equal(WeaponID.Minigun, ActiveWeapon.id);
		Assert.True(Active("Berserker"));
		Assert.Equal("∞", Text(game.Show(), "GUI/Hud/Ammo"));
		game.Run("wait 11");
		Assert.False(pm.IsBerserkerActive());
		Assert.Equal(WeaponID.M1911, ActiveWeapon.id);

		// Left alone, a pickup expires.
		Object.Instantiate(pm.GetPickup(PickupType.Health).gameObject, new Vector3(3f, 1f, 8f), Quaternion.identity);
		// The pickup is put at (3, 1, 8) and nothing shoots it; after 11 s no active HealthPickup
		// is left.
		game.Run("wait 11");
		Assert.False(Active("HealthPickup"));
		game.AssertNoErrors();
	}

	[Fact]
	public void J13_Barrels()
	{
		var game = QuietGraveyard();
		// The graveyard starts with four barrels. A shot barrel is gone within half a second, and
		// a replacement appears within 10.5 s.
		Assert.Equal(4, Count(game.Show(), "Barrel"));
		ShootAt(game, "Barrel", 0.5f);
		Assert.Equal(3, Count(game.Run("wait 0.5", "show"), "Barrel"));
		Assert.Equal(4, Count(game.Run("wait 10.5", "show"), "Barrel"));

		// Points filled by another spawn during the timed wait: that spawn adds none, later ones go on.
		ShootAt(game, "Barrel", 0.5f);
		// After this shot there are 3 barrels, and this call refills the empty point at once. The
		// pending timed respawn then adds nothing, the next shot drops the count to 3, and its own
		// respawn brings it back to 4.
		BarrelSpawner.Instance.SpawnBarrels();
		game.Run("wait 10.5");
		ShootAt(game, "Barrel", 0.5f);
		Assert.Equal(3, Count(game.Run("wait 0.5", "show"), "Barrel"));
		Assert.Equal(4, Count(game.Run("wait 10.5", "show"), "Barrel"));
		game.AssertNoErrors();
	}

	[Fact]
	public void J14_PlayerHealthAndDeath()
	{
		var game = QuietGraveyard();
		var bars = Game.Find<Hud>().barHealth.transform;
		// Active children of the health bar measure it: four segments when the player has all 16
		// hit points.
		int full = bars.Cast<Transform>().Count(t => t.gameObject.activeSelf);
		Assert.Equal(4, full);
		// Four zombies at once, then up to 60 s until the screen reports the player dead.
		for (int i = 0; i < 4; i++)
			Spawn(CharacterType.Zombie);
		string screen = "";
		for (int i = 0; i < 60 && !screen.Contains(" dead"); i++)
			screen = game.Run("wait 1", "show");
		Assert.Contains("hp: 0/16 dead", screen);
		Assert.Contains("menu: GameOverMenu", screen);
		Assert.Contains("game over", screen);
		// Death ends the run with the game-over menu, raises TotalPlayerDeaths from 0 to 1 and
		// empties at least one bar segment.
		Assert.Equal(1, PlayerPrefs.GetInt("TotalPlayerDeaths", 0));
		Assert.True(bars.Cast<Transform>().Count(t => t.gameObject.activeSelf) < full);
		game.AssertNoErrors();
	}

	[Fact]
	public void J15_GameOver()
	{
		var game = new Game();
		game.ToGraveyard();
		game.Run("wait 4.5");
		KillAll(game, "Zombie", 10);
		int score = Session.Instance.Score;
		// ForceFinish ends the run as a win. The menu shows the score and kills, profile level 0
		// with next level 1, and the score and kill totals are saved to PlayerPrefs.
		WaveManager.Instance.ForceFinish();
		var screen = game.Run("wait 2", "show");
		Assert.Contains("menu: GameOverMenu", screen);
		Assert.Contains("you win", screen);
		Assert.Equal(score.ToString(), Text(screen, "GUI/GameOverMenu/Score"));
		Assert.Equal(Session.Instance.totalKills.ToString(), Text(screen, "GUI/GameOverMenu/Kills"));
		Assert.Equal("0", Text(screen, "GUI/GameOverMenu/Level"));
		Assert.Equal("1", Text(screen, "GUI/GameOverMenu/NextLevel"));
		Assert.Equal(score, PlayerPrefs.GetInt("HighscoreLevelGraveyard", 0));
		Assert.Equal(Session.Instance.totalKills, PlayerPrefs.GetInt("TotalZombieKills", 0));

		var before = Game.Find<Player>();
		// Replay reloads the Graveyard with a new Player object and no menu open.
		screen = game.Run("click GameOverMenu/Replay", "wait 3", "show");
		Assert.Contains("level: Graveyard", screen);
		Assert.Contains("menu: -", screen);
		Assert.NotSame(before, Game.Find<Player>());

		WaveManager.Instance.ForceFinish();
		// A second forced finish, and then Next goes back to the main menu.
		Assert.Contains("level: MainMenu", game.Run("wait 2", "click GameOverMenu/Next", "wait 1", "show"));
		game.AssertNoErrors();
	}

	[Fact]
	public void J16_Pause()
	{
		var game = new Game();
		game.ToGraveyard();
		// Five extra seconds so a Character exists for Find<Character> to track.
		game.Run("wait 5");
		var screen = game.Run("key Escape", "show");
		Assert.Contains("menu: PauseMenu", screen);
		Assert.Equal(0f, Time.timeScale);
		var zombie = Game.Find<Character>();
		var at = zombie.transform.position;
		var look = Game.Find<Player>().GetComponentInChildren<Camera>().transform.rotation;
		// Mouse input plus half a second while timeScale is 0: neither the zombie nor the camera
		// may move.
		Input.SetAxis("Mouse X", 5f);
		game.Run("wait 0.5");
		Input.SetAxis("Mouse X", 0f);
		Assert.Equal(at, zombie.transform.position);
		Assert.Equal(look, Game.Find<Player>().GetComponentInChildren<Camera>().transform.rotation);

		screen = game.Run("click PauseMenu/Resume", "show");
		Assert.Contains("menu: -", screen);
		Assert.Equal(1f, Time.timeScale);

		// The upgrade shop and the cash shop each return to the pause menu they were opened from.
		Assert.Contains("menu: UpgradeShopMenu", game.Run("click Pause", "click PauseMenu/Upgrade", "show"));
		Assert.Contains("menu: PauseMenu", game.Run("click UpgradeShopMenu/Play", "show"));
		Assert.Contains("menu: CashShop", game.Run("click PauseMenu/Shop", "show"));
		Assert.Contains("menu: PauseMenu", game.Run("click CashShop/Resume", "show"));

		// A score of 77 set just before going Home is saved as the highscore, and time runs at
		// scale 1 again.
		Session.Instance.Score = 77;
		screen = game.Run("click PauseMenu/Home", "wait 1", "show");
		Assert.Contains("level: MainMenu", screen);
		Assert.Equal(77, PlayerPrefs.GetInt("HighscoreLevelGraveyard", 0));
		Assert.Equal(1f, Time.timeScale);
		game.AssertNoErrors();
	}

	[Fact]
	public void J17_UpgradeShop()
	{
		var game = new Game();
		game.ToGraveyard();
		var screen = game.Run("click Hud/Upgrade", "show");
		Assert.Contains("menu: UpgradeShopMenu", screen);
		// Five weapon rows, each with an ammo price line.
		Assert.Equal(5, screen.Split('\n').Count(l => l.Contains("WeaponRow(Clone)/AmmoPrice")));
		// The upgrade shop shows $1000 for a fresh profile, while the main menu in J02 showed $0.
		// The power upgrade then takes 250, leaving $750.
		Assert.Equal("$1000", Text(game.Run("click UpgradeShopMenu/Shop", "show"), "GUI/UpgradeShopMenu/Gold"));

		// M1911's row (the first): power upgrade for 250.
		screen = game.Run("click WeaponRow/UpgradePower", "show");
		Assert.Equal("$750", Text(screen, "GUI/UpgradeShopMenu/Gold"));
		Assert.Equal(1, WeaponManager.Instance.GetWeaponPrefab(WeaponID.M1911).PowerLevel);
		// AK47 (unlock level 1) stays locked at level 0: the cash shop opens.
		game.Run("click WeaponRow/UnlockRoot/Unlock");
		// Unlocking the AK47 at profile level 0 fails, and the cash shop opens instead.
		Assert.False(WeaponManager.Instance.GetWeaponPrefab(WeaponID.AK47).Unlocked);
		Assert.Contains("menu: CashShop", game.Show());
		game.Run("click CashShop/Resume");

		screen = game.Run("click UpgradeShopMenu/Play", "show");
		Assert.Contains("menu: -", screen);
		// The upgrade was made on the WeaponManager prefab, and the Turret's own M1911 carries the
		// same level once play resumes.
		Assert.Equal(1, Game.Find<Turret>().weapons[WeaponID.M1911].PowerLevel);
		game.AssertNoErrors();

		// A level-1 save with the AK47 still locked: its row unlocks it and shows its ammo button.
		game = new Game();
		// Set before the level loads, so the profile starts at level 1 with the AK47 still locked.
		PlayerPrefs.SetInt("ProfileLevel", 1);
		game.ToGraveyard();
		game.Run("click Hud/Upgrade", "click WeaponRow/UnlockRoot/Unlock");
		var row = Object.FindObjectsOfType<WeaponRow>().Single(r => r.WeaponPrefab.id == WeaponID.AK47);
		Assert.True(row.WeaponPrefab.Unlocked);
		Assert.True(row.buttonAmmo.gameObject.activeSelf);
	}

	[Fact]
	public void J18_CashShop()
	{
		var game = new Game();
		game.ToGraveyard();
		var screen = game.Run("key Escape", "click PauseMenu/Shop", "show");
		Assert.Contains("menu: CashShop", screen);
		// The level pack's price is shown as 0.99 EUR, and the profile is at level 0 of 20.
		Assert.Contains("levels_5(Clone)/Price: \"0.99 EUR\"", screen);
		Assert.Equal("0/20", Text(screen, "GUI/CashShop/Level"));

		// Buy alone completes nothing: half a second later no purchase is open and the level is
		// still 0.
		game.Run("click levels_5/Buy", "wait 0.5");
		Assert.False(CashShop.isPurchasing);
		Assert.Equal(0, PlayerProfile.Instance.Level);

		// Completing by product id lifts the profile from 0 to 5 (levels_5) and turns ads off
		// (remove_ads). A tenth of a second lets the shop text update to 5/20.
		Sparrow.GetInstance().CompletePurchaseForTest("levels_5");
		Sparrow.GetInstance().CompletePurchaseForTest("remove_ads");
		screen = game.Run("wait 0.1", "show");
		Assert.Equal(5, PlayerProfile.Instance.Level);
		Assert.Equal("5/20", Text(screen, "GUI/CashShop/Level"));
		Assert.True(CashShop.AdsRemoved());
		Assert.Contains("menu: PauseMenu", game.Run("click CashShop/Resume", "show"));
		game.AssertNoErrors();
	}

	[Fact]
	public void J19_Progression()
	{
		var game = QuietGraveyard();
		// 2100 XP lifts the profile from level 0 to 1, unlocks the AK47 and shows WeaponUnlocked.
		// The progress bar toward level 2 restarts near empty (0 to 0.1).
		Session.Instance.Xp += 2100;
		var screen = game.Run("wait 0.5", "show");
		Assert.Equal("1", Text(screen, "GUI/Hud/Level"));
		Assert.True(WeaponManager.Instance.GetWeaponPrefab(WeaponID.AK47).Unlocked);
		Assert.NotNull(Text(screen, "GUI/Hud/Loadout/1/Ammo"));
		Assert.True(Active("WeaponUnlocked"));
		Assert.InRange(Game.Find<Hud>().barLevelProgress.Progress, 0f, 0.1f);

		Session.Instance.Gold += 300;
		// Gold added to the session is mirrored in Sparrow's currency amount, here 300.
		Assert.Equal(300, Sparrow.GetInstance().VcGetAmount());
		game.Run("key Escape", "click PauseMenu/Home", "wait 1");
		// Going Home writes the unlock, level 1 and 2100 XP to PlayerPrefs.
		Assert.Equal(1, PlayerPrefs.GetInt("WeaponAK47Unlocked", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("ProfileLevel", 0));
		Assert.Equal(2100, PlayerPrefs.GetInt("ProfileXp", 0));

		// A new run reads the saved profile.
		typeof(PlayerProfile).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		// With the static profile dropped, this run must read level and XP back from PlayerPrefs.
		screen = game.Run("click Start", "click Graveyard/Choose", "wait 0.5", "key Escape", "show");
		Assert.Equal("1/20", Text(screen, "GUI/PauseMenu/Level"));
		Assert.Equal(2100, PlayerProfile.Instance.Xp);
		game.AssertNoErrors();
	}

	[Fact]
	public void J20_InputPlumbing()
	{
		var game = QuietGraveyard();
		Assert.Contains("menu: PauseMenu", game.Run("click Hud/Pause", "show"));
		game.Run("click PauseMenu/Resume");

		// Holding the on-screen fire button shoots through InputManager.
		game.Run("hold Hud/Fire 0.5");
		// Fewer than 8 rounds prove the button fired. Fire1 not being down afterwards proves the
		// hold was released.
		Assert.True(ActiveWeapon.AmmoInMagazine < 8);
		Assert.False(InputManager.Instance.IsDown("Fire1"));

		// No clicks while a purchase is open.
		CashShop.isPurchasing = true;
		// While isPurchasing is true, the Pause click opens no menu. The flag is reset at once so
		// later steps are unaffected.
		Assert.Contains("menu: -", game.Run("click Hud/Pause", "show"));
		CashShop.isPurchasing = false;

		// Debug action Reload fills the magazine.
		game.Run("tap Reload", "wait 3");
		// After the reload, the magazine is back to its full 8.
		Assert.Equal(8, ActiveWeapon.AmmoInMagazine);

		// Real-time waits end while paused.
		GameManager.Instance.SetPaused(true);
		// While paused, a 1 s real-time wait must still finish within 1.2 s of host waiting.
		bool done = false;
		GameManager.Instance.StartCoroutine(Wait(1f, () => done = true));
		game.Run("wait 1.2");
		Assert.True(done);
		GameManager.Instance.SetPaused(false);
		game.AssertNoErrors();
	}

	static IEnumerator Wait(float seconds, System.Action then)
	{
		// Yields the inner coroutine started on GameManager, so then runs only after that
		// real-time wait ends; the flag it sets is what the test checks.
		yield return GameManager.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(seconds));
		then();
	}

}
