using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.AI.Characters.Zombie;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Audio;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Props.Weapons;

/// <summary>
/// The main menu level: managers, a camera on a strip of ground where zombies walk their paths,
/// and the GUI with the main menu and the level select.
/// </summary>
public static class MainMenuScene
{
	/// <summary>Where the menu's zombies walk: each path's nodes, left to right across the view or back.</summary>
	static readonly Vector3[][] Paths =
	{
		new[] { new Vector3(-10f, 0f, 6f), new Vector3(10f, 0f, 6f) },
		new[] { new Vector3(10f, 0f, 9f), new Vector3(-10f, 0f, 9f) },
		new[] { new Vector3(-9f, 0f, 13f), new Vector3(0f, 0f, 10f), new Vector3(9f, 0f, 14f) },
	};

	public static void Build()
	{
		// Managers
		var managers = Kit.Go("Managers", null, Vector3.zero);
		managers.AddComponent<GameManager>();
		managers.AddComponent<RewiredPlayer>();
		AudioManagerOn(managers);
		// WeaponManager registers its weapons with the session's statistics.
		managers.AddComponent<Session>();
		WeaponManagerOn(managers);
		var ad = managers.AddComponent<SfAd>();
		var adManager = managers.AddComponent<AdManager>();
		adManager._ad = ad;
		adManager._showOnStart = true;

		// Camera
		var cam = Kit.Add<Camera>("Main Camera", null, new Vector3(0f, 1.6f, -4f));
		cam.gameObject.tag = "MainCamera";
		cam.fieldOfView = 60f;

		// AI
		var ai = Kit.Go("AI", null, Vector3.zero);
		var aiManager = ai.AddComponent<AIManager>();
		aiManager.pathsRoot = Kit.Go("Paths", ai.transform, Vector3.zero).transform;
		aiManager.unburrowPathsRoot = Kit.Go("UnburrowPaths", ai.transform, Vector3.zero).transform;
		for (int i = 0; i < Paths.Length; i++)
		{
			var path = Kit.Add<Path>("Path" + i, aiManager.pathsRoot, Vector3.zero);
			for (int n = 0; n < Paths[i].Length; n++)
				Kit.Go("Node" + n, path.transform, Paths[i][n]);
		}
		aiManager.creatureShadowBlob = ShadowBlob();
		var zombies = ai.AddComponent<ZombieFactory>();
		zombies.isEnemy = false;
		zombies.Prefabs = new List<GameObject> { GraveyardPrefabs.Zombie() };

		// GUI
		var menuManager = Kit.GuiRoot();
		var gui = menuManager.transform;

		var levelSelect = LevelSelect(gui);
		var mainMenu = Kit.Menu<MainMenu>("MainMenu", gui);
		// Escape is the main menu's own (it quits), not the menu manager's back.
		mainMenu.disableBackButton = true;
		var m = mainMenu.transform;
		var buttons = Kit.Go("Buttons", m, Vector3.zero, typeof(MenuScroll)).transform;
		mainMenu.buttonStart = Kit.Button("Start", buttons, new Vector3(0f, 1.5f, 0f), 256, 96);
		mainMenu.buttonStart.menuEnable = levelSelect;
		mainMenu.buttonToggleSound = Kit.SoundButton(buttons, Vector3.zero);
		mainMenu.buttonScore = Kit.Button("Score", buttons, new Vector3(-2f, -1.5f, 0f));
		mainMenu.buttonLeaderboard = Kit.Button("Leaderboard", buttons, new Vector3(2f, -1.5f, 0f));
		mainMenu.textLevel = Kit.Text("Level", m, new Vector3(-6f, 4f, 0f));
		mainMenu.textMoney = Kit.Text("Money", m, new Vector3(6f, 4f, 0f));
		mainMenu._moreGames = ad;
		var help = Kit.Label("Help", m, new Vector3(0f, -3.5f, 0f));
		help.gameObject.AddComponent<TextArea>().longString =
			"Shoot the zombies before they reach you.\nEarn gold and xp to unlock and upgrade weapons.";
		menuManager.startingMenu = mainMenu;
	}

	/// <summary>The level select: a scroll view of level rows, Back, the level, and controller navigation.</summary>
	static LevelSelectMenu LevelSelect(Transform gui)
	{
		var menu = Kit.Menu<LevelSelectMenu>("LevelSelectMenu", gui);
		var m = menu.transform;
		menu.scrollViewLevels = Kit.Scroll("Levels", m, new Vector3(1.5f, 0f, 0f), new Vector2(12f, 8f), 100f);
		var content = menu.scrollViewLevels.scrollViewController.Content.transform;
		var graveyard = Row("Graveyard", content, new Vector3(0f, 0f, 0f), "Graveyard", 0);
		var locked = Row("Locked", content, new Vector3(0f, -2.4f, 0f), "", 5);
		menu.buttonBack = Kit.Button("Back", m, new Vector3(-7f, -4f, 0f));
		menu.textLevel = Kit.Text("Level", m, new Vector3(-6f, 4f, 0f));

		var scroll = Kit.Go("UnityMenuScroll", m, new Vector3(-7f, 0f, 0f), typeof(UnityMenuScroll)).transform;
		foreach (var row in new[] { graveyard, locked })
		{
			var choose = row.buttonChoose;
			var uiButton = Kit.Add<UnityEngine.UI.Button>("Select " + row.name, scroll, Vector3.zero);
			uiButton.onClick.AddListener(choose.Click);
		}
		return menu;
	}

	/// <summary>A level row, pivot on its top edge: background, highscore, waves, unlock notice, Choose.</summary>
	static LevelRow Row(string name, Transform parent, Vector3 local, string levelName, int unlockAtLevel)
	{
		var row = Kit.Add<LevelRow>(name, parent, local);
		var r = row.transform;
		row.levelName = levelName;
		row.unlockAtLevel = unlockAtLevel;
		row.spriteRendererBackground = Kit.Image("Background", r, new Vector3(0f, -1f, 0.1f), 1000, 200);
		row.textHighscore = Kit.Text("Highscore", r, new Vector3(-3f, -0.7f, 0f));
		row.textLastWave = Kit.Label("LastWave", r, new Vector3(0f, -0.7f, 0f));
		row.textWavesTotal = Kit.Label("WavesTotal", r, new Vector3(1.5f, -0.7f, 0f));
		var unlock = Kit.Go("Unlock", r, new Vector3(0f, -1.4f, 0f)).transform;
		row.textUnlockLevel = Kit.Text("UnlockLevel", unlock, Vector3.zero);
		row.buttonChoose = Kit.Button("Choose", r, new Vector3(3.5f, -1f, 0f), 160, 80);
		return row;
	}

	/// <summary>An AudioManager (with its AudioSource) and blank clips on go.</summary>
	public static void AudioManagerOn(GameObject go)
	{
		var audio = go.AddComponent<AudioManager>();
		audio.soundButton = Kit.Clip("button", 0.2f);
		audio.soundBuyAmmo = Kit.Clip("buyAmmo", 0.5f);
		audio.soundUpgradeWeapon = Kit.Clip("upgradeWeapon", 0.5f);
		audio.musicVictory = Kit.Clip("victory", 3f);
		audio.musicDefeat = Kit.Clip("defeat", 3f);
	}

	/// <summary>A WeaponManager on go with the six weapon prefabs, starting with the M1911.</summary>
	public static void WeaponManagerOn(GameObject go)
	{
		var weaponManager = go.AddComponent<WeaponManager>();
		weaponManager.weaponPrefabs = GraveyardPrefabs.Weapons();
		weaponManager.weaponOrder = new List<WeaponID> { WeaponID.M1911, WeaponID.AK47, WeaponID.Shotgun, WeaponID.M79, WeaponID.SVD, WeaponID.Minigun };
		weaponManager.startingWeapon = WeaponID.M1911;
	}

	/// <summary>The shadow blob put under each spawned character (a prefab).</summary>
	public static GameObject ShadowBlob()
	{
		return EngineHost.MakePrefab(Kit.Image("ShadowBlob", null, new Vector3(0f, 0.01f, 0f), 100, 100).gameObject);
	}
}
