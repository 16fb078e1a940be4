/*
 * Builds the Graveyard's whole GUI in code under one GUI root: the HUD with its bars, buttons,
 * indicators and overlays, then the cash shop, upgrade shop, pause and game over menus. Each
 * element is created with Kit helpers and stored in a field of the component that drives it. Build
 * creates the two shops before the pause and game over menus because those menus store the shops
 * as their buttons' menuEnable targets. Templates such as the loadout slot, scratch, weapon row
 * and cash rows are built with no parent and turned into prefabs with EngineHost.MakePrefab. While
 * building its rows, the cash shop registers each product's price with Sparrow.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using ZombieShooterXXL.Effects;
using ZombieShooterXXL.GUI;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.GUI.Components.HUD;
using ZombieShooterXXL.GUI.Components.MessageDisplay;
using ZombieShooterXXL.GUI.Effects;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.GUI.Menus.CashShop;
using ZombieShooterXXL.GUI.Menus.CashShop.Components;

/// <summary>
/// The Graveyard's GUI: root with camera, GuiManager and MenuManager; the HUD; the pause, game
/// over, upgrade shop and cash shop menus (inactive).
/// </summary>
public static class GraveyardGui
{
	/// <summary>The store's products of the cash shop: id, price, levels, gold, remove ads.</summary>
	static readonly (string id, float price, int levels, int dollars, bool removeAds)[] Products =
	{
		("levels_5", 0.99f, 5, 0, false),
		("levels_10", 1.99f, 10, 0, false),
		("gold_10000", 0.99f, 0, 10000, false),
		("remove_ads", 1.99f, 0, 0, true),
	};

	/// <summary>Builds the GUI; call it after the managers, world and player.</summary>
	public static void Build()
	{
		var gui = Kit.GuiRoot().transform;
		BuildHud(gui);
		// The shops are built first so their menus can be passed to the pause and game over
		// builders, which assign them to the Shop and Upgrade buttons' menuEnable.
		var cashShop = BuildCashShop(gui);
		var upgradeShop = BuildUpgradeShop(gui);
		BuildPauseMenu(gui, cashShop);
		BuildGameOverMenu(gui, upgradeShop);
	}

	/// <summary>An image with a Fader.</summary>
	static Fader Faded(string name, Transform parent, Vector3 local, int w = 64, int h = 64)
	{
		// The Fader goes on the image's own GameObject, so callers can reach the image's other
		// components through the returned Fader.
		return Kit.Image(name, parent, local, w, h).gameObject.AddComponent<Fader>();
	}

	static void BuildHud(Transform gui)
	{
		// HUD positions are local to this Hud: its top row sits at y 4.5 and its bottom row at y
		// -4.5.
		var hud = Kit.Add<Hud>("Hud", gui, new Vector3(0f, 0f, 10f));
		var h = hud.transform;
		hud.textLevel = Kit.Label("Level", h, new Vector3(-8f, 4.5f, 0f));
		hud.barLevelProgress = Kit.Bar("LevelProgress", h, new Vector3(-6f, 4.5f, 0f));
		hud.textScore = Kit.Label("Score", h, new Vector3(0f, 4.5f, 0f));
		hud.textCombo = Kit.Label("Combo", h, new Vector3(0f, 3.8f, 0f));
		hud.textGold = Kit.Label("Gold", h, new Vector3(5.5f, 4.5f, 0f));
		hud.textAmmo = Kit.Label("Ammo", h, new Vector3(7f, -4.5f, 0f));

		// The health bar uses a 24x48 segment sprite, with segments spaced 0.3 apart along x.
		hud.barHealth = Kit.Add<HealthBar>("Health", h, new Vector3(-8f, -4.5f, 0f));
		hud.barHealth.barSprite = Kit.Sprite(24, 48);
		hud.barHealth.childrenSpacing = new Vector3(0.3f, 0f, 0f);

		hud.messageDisplay = Kit.Add<MessageDisplay>("Messages", h, new Vector3(0f, 1.5f, 0f));
		hud.spriteLevelUp = Kit.Sprite(400, 100);
		hud.spriteAmmoGone = Kit.Sprite(400, 100);

		// The scope, with its 1000x1000 sight and label, is built active and then deactivated, so
		// it starts hidden.
		hud.scope = Kit.Add<GuiComponent>("Scope", h, new Vector3(0f, 0f, 1f));
		Kit.Image("Sight", hud.scope.transform, Vector3.zero, 1000, 1000);
		Kit.Label("Label", hud.scope.transform, Vector3.zero, "scope");
		hud.scope.gameObject.SetActive(false);

		hud.buttonFire = Kit.Button("Fire", h, new Vector3(7f, -2.5f, 0f), 160, 160);
		hud.buttonReload = Kit.Button("Reload", h, new Vector3(5.2f, -3.3f, 0f), 96, 96);
		hud.buttonUpgrade = Kit.Button("Upgrade", h, new Vector3(7.3f, 3.5f, 0f), 128, 64);
		// The Upgrade button also gets a Fader, unlike the other HUD buttons.
		hud.buttonUpgrade.gameObject.AddComponent<Fader>();
		hud.buttonPause = Kit.Button("Pause", h, new Vector3(8.3f, 4.5f, 0f), 64, 64);

		hud.loadout = Kit.Add<Loadout>("Loadout", h, new Vector3(-3f, -4.3f, 0f));
		hud.loadout.alignChildren = true;
		hud.loadout.childrenSpacing = new Vector3(1.4f, 0f, 0f);
		// The loadout builds its slots from this one prefab and lays them out 1.4 apart along x.
		hud.loadout.slotPrefab = LoadoutSlotPrefab();

		hud.waveIndicator = Kit.Add<WaveIndicator>("WaveIndicator", h, new Vector3(0f, 2.5f, 0f));
		Faded("Wave", hud.waveIndicator.transform, new Vector3(-0.6f, 0f, 0f), 128, 48);
		// The wave label and the wave number each get their own Fader.
		Kit.Text("WaveNumber", hud.waveIndicator.transform, new Vector3(0.6f, 0f, 0f)).gameObject.AddComponent<Fader>();

		hud.weaponUnlockedIndicator = Kit.Add<WeaponUnlockedIndicator>("WeaponUnlocked", h, new Vector3(0f, -1f, 0f));
		// Faded returns the Fader, so the indicator's SpriteRenderer fields are read back from the
		// same object.
		hud.weaponUnlockedIndicator.spriteRendererWeapon = Faded("Weapon", hud.weaponUnlockedIndicator.transform, Vector3.zero, 256, 96).GetComponent<SpriteRenderer>();
		hud.weaponUnlockedIndicator.spriteRendererLabel = Faded("Label", hud.weaponUnlockedIndicator.transform, new Vector3(0f, -0.7f, 0f), 256, 48).GetComponent<SpriteRenderer>();

		hud.berserkerOverlay = Kit.Add<BerserkerOverlay>("Berserker", h, new Vector3(0f, 0f, -1f));
		var b = hud.berserkerOverlay.transform;
		// Each glow is a 100x1000 image under an empty Left or Right parent at x -8 and 8. The
		// 1780x1000 overlay with its label sits between them, and the whole overlay starts
		// deactivated.
		Faded("Glow", Kit.Go("Left", b, new Vector3(-8f, 0f, 0f)).transform, Vector3.zero, 100, 1000);
		Faded("Glow", Kit.Go("Right", b, new Vector3(8f, 0f, 0f)).transform, Vector3.zero, 100, 1000);
		Kit.Label("Label", Faded("Overlay", b, Vector3.zero, 1780, 1000).transform, Vector3.zero, "berserker");
		hud.berserkerOverlay.gameObject.SetActive(false);

		hud.pickupEffectBar = Kit.Add<PickupEffectBar>("PickupEffects", h, new Vector3(-8f, 3.6f, 0f));
		hud.pickupEffectBar.alignChildren = true;
		hud.pickupEffectBar.childrenSpacing = new Vector3(0.7f, 0f, 0f);
		hud.pickupEffectBar.spriteDoubleXp = Kit.Sprite(64, 64);
		hud.pickupEffectBar.spriteDoubleScore = Kit.Sprite(64, 64);

		// The two indicators mirror each other at x -8 and x 8. They differ only in name and
		// label.
		hud.damageIndicatorLeft = DamageIndicator("DamageLeft", h, -8f, "hit from the left");
		hud.damageIndicatorRight = DamageIndicator("DamageRight", h, 8f, "hit from the right");

		// A scratch pops up, stays a second, shrinks away and is destroyed (set after Awake: clones only).
		var scratch = Kit.Image("Scratch", null, Vector3.zero, 300, 300).gameObject.AddComponent<SpawnEffect>();
		Kit.Label("Label", scratch.transform, Vector3.zero, "scratch");
		scratch.startScale = Vector3.zero;
		scratch.targetScale = Vector3.one;
		scratch.charge = Vector3.one * 0.25f;
		scratch.decline = Vector3.one * 0.05f;
		scratch.stayTime = 1f;
		scratch.playOnAwake = scratch.autoDestroy = true;
		// MakePrefab takes the configured scratch out of the scene; the Hud keeps the returned
		// GameObject to spawn copies from.
		hud.scratch = EngineHost.MakePrefab(scratch.gameObject);
	}

	/// <summary>
	/// Builds a hidden 64x256 faded image with a label at the given x. Its Fader's fade-out action
	/// is set to Deactivate, so after fading it returns to the inactive state it starts in. The
	/// GameObject is returned for the Hud's field.
	/// </summary>
	static GameObject DamageIndicator(string name, Transform hud, float x, string label)
	{
		var fader = Faded(name, hud, new Vector3(x, 0f, 0f), 64, 256);
		Kit.Label("Label", fader.transform, Vector3.zero, label);
		fader.fadeOutAction = Fader.FadeOutAction.Deactivate;
		fader.gameObject.SetActive(false);
		return fader.gameObject;
	}

	/// <summary>The loadout's slot: Button with LoadoutSlot, children Sprite, Label and Ammo.</summary>
	static GameObject LoadoutSlotPrefab()
	{
		// The slot is built with a null parent, so it is not part of the GUI root before becoming
		// a prefab.
		var slot = Kit.Button("Slot", null, Vector3.zero, 128, 96);
		slot.gameObject.AddComponent<LoadoutSlot>();
		var s = slot.transform;
		// The children sit at z -0.01, just off the button's plane: the sprite above the centre,
		// the label below it and the ammo text at the lower right.
		Kit.Image("Sprite", s, new Vector3(0f, 0.1f, -0.01f), 112, 48);
		Kit.Image("Label", s, new Vector3(0f, -0.25f, -0.01f), 112, 24);
		Kit.Text("Ammo", s, new Vector3(0.5f, -0.35f, -0.01f));
		return EngineHost.MakePrefab(slot.gameObject);
	}

	/// <summary>
	/// The five main buttons stack from y 2.5 down to -1.5 in steps of 1. Sound and Leaderboard sit
	/// side by side below them.
	/// </summary>
	static void BuildPauseMenu(Transform gui, CashShop cashShop)
	{
		var menu = Kit.Menu<PauseMenu>("PauseMenu", gui);
		var m = menu.transform;
		menu.buttonResume = Kit.Button("Resume", m, new Vector3(0f, 2.5f, 0f), 256, 80);
		menu.buttonReplay = Kit.Button("Replay", m, new Vector3(0f, 1.5f, 0f), 256, 80);
		menu.buttonUpgrade = Kit.Button("Upgrade", m, new Vector3(0f, 0.5f, 0f), 256, 80);
		menu.buttonShop = Kit.Button("Shop", m, new Vector3(0f, -0.5f, 0f), 256, 80);
		// Shop is the only button in this menu given a target menu; it enables the cash shop.
		menu.buttonShop.menuEnable = cashShop;
		menu.buttonHome = Kit.Button("Home", m, new Vector3(0f, -1.5f, 0f), 256, 80);
		menu.buttonSound = Kit.SoundButton(m, new Vector3(-2f, -3f, 0f));
		menu.buttonLeaderboard = Kit.Button("Leaderboard", m, new Vector3(2f, -3f, 0f));
		menu.textLevel = Kit.Text("Level", m, new Vector3(-6f, 4f, 0f));
		menu.textGold = Kit.Text("Gold", m, new Vector3(6f, 4f, 0f));
	}

	static void BuildGameOverMenu(Transform gui, UpgradeShopMenu upgradeShop)
	{
		var menu = Kit.Menu<GameOverMenu>("GameOverMenu", gui);
		menu.gameObject.AddComponent<GuiAnimation>();
		// Escape and Back are the menu's own (to the main menu), not the menu manager's back.
		menu.disableBackButton = true;
		var m = menu.transform;
		menu.titleWin = Kit.Add<GuiComponent>("Win", m, new Vector3(0f, 4f, 0f));
		Kit.Label("Title", menu.titleWin.transform, Vector3.zero, "you win");
		menu.titleLose = Kit.Add<GuiComponent>("Lose", m, new Vector3(0f, 4f, 0f));
		Kit.Label("Title", menu.titleLose.transform, Vector3.zero, "game over");

		// The order of these names must match the texts[] indices assigned below. Each row is 0.6
		// lower than the last: Kills at y 2.8, Gold at 2.8 - 0.6 × 6 = -0.8.
		string[] names = { "Kills", "Headshots", "MultiKills", "Waves", "Score", "Xp", "Gold" };
		var texts = new SpriteText[names.Length];
		for (int i = 0; i < names.Length; i++)
			texts[i] = Kit.Text(names[i], m, new Vector3(-1f, 2.8f - 0.6f * i, 0f));
		menu.textZombiesKilled = texts[0];
		menu.textHeadshots = texts[1];
		menu.textMultiKills = texts[2];
		menu.textWavesComplete = texts[3];
		menu.textTotalScore = texts[4];
		menu.textXpCollected = texts[5];
		menu.textGoldCollected = texts[6];

		menu.textCurrentLevel = Kit.Text("Level", m, new Vector3(-3.5f, -1.8f, 0f));
		// The 500x30 progress bar is centred between the current and next level texts at x -3.5
		// and 3.5.
		menu.barLevelProgress = Kit.Bar("LevelProgress", m, new Vector3(0f, -1.8f, 0f), 500, 30);
		menu.textNextLevel = Kit.Text("NextLevel", m, new Vector3(3.5f, -1.8f, 0f));
		menu.textXpToNextLevel = Kit.Text("XpToNextLevel", m, new Vector3(0f, -2.4f, 0f));

		menu.buttonReplay = Kit.Button("Replay", m, new Vector3(-4.5f, -3.8f, 0f), 256, 80);
		menu.buttonUpgrade = Kit.Button("Upgrade", m, new Vector3(-1.5f, -3.8f, 0f), 256, 80);
		// Upgrade opens the upgrade shop built earlier in Build.
		menu.buttonUpgrade.menuEnable = upgradeShop;
		menu.buttonScore = Kit.Button("Score", m, new Vector3(1.5f, -3.8f, 0f), 256, 80);
		menu.buttonNext = Kit.Button("Next", m, new Vector3(4.5f, -3.8f, 0f), 256, 80);
	}

	static UpgradeShopMenu BuildUpgradeShop(Transform gui)
	{
		var menu = Kit.Menu<UpgradeShopMenu>("UpgradeShopMenu", gui);
		var m = menu.transform;
		menu.weaponScrollView = Kit.Scroll("Weapons", m, new Vector3(1.5f, -0.5f, 0f), new Vector2(12f, 8f), 100f);
		// A view 6 units high: the five rows (about 8 units) scroll.
		menu.weaponScrollView.cameraSize = 3f;
		// Set to the same value as cameraSize; an orthographic size of 3 is half of the 6-unit
		// view height.
		menu.weaponScrollView.scrollViewController.camera.orthographicSize = 3f;
		menu.weaponRowPrefab = WeaponRowPrefab();
		// Gap of 0.2 between stacked weapon rows.
		menu.verticalSpacing = 0.2f;
		menu.buttonPlay = Kit.Button("Play", m, new Vector3(-7f, -4f, 0f));
		menu.buttonShop = Kit.Button("Shop", m, new Vector3(-7f, -2.5f, 0f));
		menu.textLevel = Kit.Text("Level", m, new Vector3(-6f, 4f, 0f));
		menu.textGold = Kit.Text("Gold", m, new Vector3(6f, 4f, 0f));
		return menu;
	}

	/// <summary>The upgrade shop's row (a prefab), pivot on its top edge.</summary>
	static WeaponRow WeaponRowPrefab()
	{
		// Built with a null parent; the menu receives the WeaponRow component rather than the
		// GameObject.
		var row = Kit.Add<WeaponRow>("WeaponRow", null, Vector3.zero);
		var r = row.transform;
		// Centred on the pivot, so the bounds are too and the rows stack straight down.
		Kit.Image("Background", r, new Vector3(0f, -0.7f, 0.1f), 1100, 140);
		row.spriteWeapon = Kit.Image("Weapon", r, new Vector3(-4.2f, -0.6f, 0f), 160, 64);
		row.spriteWeaponLabel = Kit.Image("WeaponLabel", r, new Vector3(-4.2f, -1.2f, 0f), 160, 32);
		row.textAmmo = Kit.Text("Ammo", r, new Vector3(-2.2f, -0.5f, 0f));
		row.textAmmoPrice = Kit.Text("AmmoPrice", r, new Vector3(-2.2f, -1.1f, 0f));
		row.buttonAmmo = Kit.Button("BuyAmmo", r, new Vector3(-1f, -0.8f, 0f), 96, 64);
		// Each stat bar has its upgrade button 0.7 below it. The power, ammo and reload columns
		// are 1.5 apart, at x 0.5, 2 and 3.5.
		row.statBarPower = StatBar("PowerBar", r, new Vector3(0.5f, -0.4f, 0f));
		row.buttonStatPower = Kit.Button("UpgradePower", r, new Vector3(0.5f, -1.1f, 0f), 96, 48);
		row.statBarAmmo = StatBar("AmmoBar", r, new Vector3(2f, -0.4f, 0f));
		row.buttonStatAmmo = Kit.Button("UpgradeAmmo", r, new Vector3(2f, -1.1f, 0f), 96, 48);
		row.statBarReload = StatBar("ReloadBar", r, new Vector3(3.5f, -0.4f, 0f));
		row.buttonStatReload = Kit.Button("UpgradeReload", r, new Vector3(3.5f, -1.1f, 0f), 96, 48);
		// The Unlock button and level text are placed relative to this parent. The button ends up
		// at (4.8, -0.8) in the row, and the level text at (4.8, -0.3).
		row.unlockRoot = Kit.Go("UnlockRoot", r, new Vector3(0f, -0.8f, -0.1f));
		row.buttonUnlock = Kit.Button("Unlock", row.unlockRoot.transform, new Vector3(4.8f, 0f, 0f), 96, 64);
		row.textUnlockLevel = Kit.Text("UnlockLevel", row.unlockRoot.transform, new Vector3(4.8f, 0.5f, 0f));
		// The return value is not needed, because the row component already belongs to the prefab
		// object.
		EngineHost.MakePrefab(row.gameObject);
		return row;
	}

	/// <summary>A SegmentedBar of blank segments.</summary>
	static SegmentedBar StatBar(string name, Transform parent, Vector3 local)
	{
		// A 120x16 base image whose segments are 20x16 sprites spaced 0.22 apart along x.
		var bar = Kit.Image(name, parent, local, 120, 16).gameObject.AddComponent<SegmentedBar>();
		bar.sprite = Kit.Sprite(20, 16);
		bar.alignChildren = true;
		bar.childrenSpacing = new Vector3(0.22f, 0f, 0f);
		return bar;
	}

	static CashShop BuildCashShop(Transform gui)
	{
		var menu = Kit.Menu<CashShop>("CashShop", gui);
		var m = menu.transform;
		var scroll = Kit.Scroll("Products", m, new Vector3(1.5f, -0.5f, 0f), new Vector2(12f, 8f), 200f);
		menu.scrollViewController = scroll.scrollViewController;
		// The shop puts every row at the content's origin; the content lays them out in a column.
		var content = menu.scrollViewController.Content.GetComponent<GuiComponent>();
		content.alignChildren = true;
		// Rows step 1.6 down from the content's origin. With the four products, the rows sit at y
		// 0, -1.6, -3.2 and -4.8.
		content.childrenSpacing = new Vector3(0f, -1.6f, 0f);
		menu.cashRows = new List<CashRow>();
		foreach (var p in Products)
		{
			// The invariant culture keeps a dot separator whatever the device locale: 0.99f
			// becomes "0.99 EUR" and 1.99f becomes "1.99 EUR". The string is registered under the
			// product id.
			Sparrow.SetPurchasePrice(p.id, p.price.ToString("0.00", CultureInfo.InvariantCulture) + " EUR");
			// cashRows holds the row prefabs in the same order as Products.
			menu.cashRows.Add(CashRowPrefab(p.id, p.price, p.levels, p.dollars, p.removeAds));
		}
		menu.buttonResume = Kit.Button("Resume", m, new Vector3(-7f, -4f, 0f));
		menu.textLevel = Kit.Text("Level", m, new Vector3(-6f, 4f, 0f));
		menu.textMoney = Kit.Text("Money", m, new Vector3(6f, 4f, 0f));
		return menu;
	}

	/// <summary>A cash shop row (a prefab named after its product), pivot on its top edge.</summary>
	static CashRow CashRowPrefab(string id, float price, int levels, int dollars, bool removeAds)
	{
		// The prefab's GameObject is named after the product id, for example "levels_5".
		var row = Kit.Add<CashRow>(id, null, Vector3.zero);
		var r = row.transform;
		row.purchaseID = id;
		row.price = price;
		row.levels = levels;
		row.dollars = dollars;
		row.removeAds = removeAds;
		Kit.Image("Background", r, new Vector3(0f, -0.7f, 0.1f), 1000, 140);
		row.removeAdsSprite = Kit.Image("NoAds", r, new Vector3(-3f, -0.7f, 0f), 96, 96);
		// The NoAds sprite stays active only on a remove-ads row; in Products, that is only
		// "remove_ads".
		row.removeAdsSprite.gameObject.SetActive(removeAds);
		row.textPrice = Kit.Label("Price", r, new Vector3(1.5f, -0.7f, 0f));
		row.buttonBuy = Kit.Button("Buy", r, new Vector3(3.8f, -0.7f, 0f), 160, 80);
		// Every row field is set before MakePrefab, so the prefab carries its product's id, price
		// and rewards.
		EngineHost.MakePrefab(row.gameObject);
		return row;
	}
}
