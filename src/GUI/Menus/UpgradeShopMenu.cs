/*
 * Upgrade shop that lists one row per weapon, in WeaponManager's order. OnEnable calls SaveWeapons
 * and rebuilds the rows. OnDisable reloads the weapons and refreshes the HUD loadout and the
 * active weapon display, except during application quit. Reconstruct is the single rebuild path:
 * it refreshes the gold and level labels, destroys the old rows, stacks new ones vertically and
 * resets the scroll view so its limits follow the new content.
 */
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.GUI.Menus
{
	public class UpgradeShopMenu : Menu
	{
		public ScrollView weaponScrollView;
		public Button buttonPlay;
		public Button buttonShop;
		public SpriteText textGold;
		public SpriteText textLevel;
		public WeaponRow weaponRowPrefab;
		public float verticalSpacing;

		private List<WeaponRow> weaponRows;

		/// <summary>
		/// Set in OnApplicationQuit, which Unity calls before objects are disabled on exit, so
		/// OnDisable can skip its work during shutdown.
		/// </summary>
		private bool isQuitting;

		private void Awake()
		{
			var playerProfile = PlayerProfile.Instance;
            playerProfile.OnGoldChanged += OnGoldChanged;

			Screen.showCursor = true;

			buttonPlay.OnClicked += OnPlayClicked;
			buttonShop.OnClicked += OnShopClicked;
			Reconstruct();

		}

		private void OnEnable()
		{
			var weaponManager = WeaponManager.Instance;

			if (weaponManager != null)
				weaponManager.SaveWeapons();

			Screen.showCursor = true;

			Reconstruct();
		}

        private void OnDisable()
        {
            if (isQuitting)
                return;
				
			var weaponManager = WeaponManager.Instance;

			// On quit or when the object is disabled, discard the changes made in-game
			if (weaponManager != null)
				weaponManager.ReloadWeapons();

			var hud = Hud.Instance;

			if (hud != null)
			{
				hud.loadout.Reconstruct();
				hud.loadout.Refresh();

				var turret = GameManager.Instance.Turret;
				turret.ActiveWeapon.UpdateHud();
			}
		}

		private void OnApplicationQuit()
		{
			isQuitting = true;
		}

		private void OnGoldChanged(int newGold)
		{
			textGold.Text = "$" + newGold;
		}

        private void OnPlayClicked(GuiComponent sender)
		{
			MenuManager.Instance.DeactivateMenu();
		}

		private void OnShopClicked(GuiComponent sender)
		{
			var playerProfile = PlayerProfile.Instance;
			// Adds 1000 gold and saves the profile at once.
			playerProfile.Gold += 1000;
			playerProfile.Save();
		}

		[ContextMenu("Test gold")]
		public void TestGold()
		{
			var playerProfile = PlayerProfile.Instance;
			playerProfile.Gold = 1000;
			playerProfile.Save();
		}

		[ContextMenu("Test reset stats")]
		public void TestResetStats()
		{
			foreach (var weaponRow in weaponRows)
			{
				var weapon = weaponRow.WeaponPrefab;

				// Zeroes the prefab's levels, and Reconstruct below then rebuilds every row from
				// the prefabs.
				weapon.PowerLevel = 0;
				weapon.AmmoLevel = 0;
				weapon.ReloadLevel = 0;
			}

			Reconstruct();
		}

		[ContextMenu("Reconstruct")]
		public void Reconstruct()
		{
			var playerProfile = PlayerProfile.Instance;
			textLevel.Text = playerProfile.Level + "/" + playerProfile.MaxLevel;
			OnGoldChanged(playerProfile.Gold);

			var weaponManager = WeaponManager.Instance;
			
			var content = weaponScrollView.scrollViewController;
			var contentObject = content.Content;
			GuiComponent guiComponent = contentObject.GetComponent<GuiComponent>();
			// Removes the previous rows first, so calling Reconstruct again does not duplicate
			// them.
			guiComponent.DestroyChildren();

			weaponRows = new List<WeaponRow>();
			WeaponRow previousRow = null;

			foreach (var weaponId in weaponManager.weaponOrder)
			{
                if (weaponId == WeaponID.Minigun)
                    continue;

                var weaponPrefab = weaponManager.GetWeaponPrefab(weaponId);

                if (weaponPrefab == null)
				{
					Debug.LogWarning("Couldn't fetch prefab of weapon \"" + weaponId + "\"! Skipping weapon slot creation.");
					continue;
				}

                weaponPrefab.Load();
            
				Vector3 position;

				// The first row sits at the content origin. Each later row goes below the previous
				// row's centre by that row's half height plus the spacing, e.g. centre y 0,
				// extents.y 0.5 and spacing 0.2 give y -0.7.
				if (!previousRow)
				{
					position = contentObject.transform.position;
				}
				else
				{
					var rowBounds = previousRow.Bounds;
					position = rowBounds.center;
					position.y -= rowBounds.extents.y + verticalSpacing;
				}
				var weaponRow = (WeaponRow)Instantiate(weaponRowPrefab, position, Quaternion.identity);

				// Parenting under the content object lets the scroll view move all rows by moving
				// that one object.
				weaponRow.transform.parent = contentObject.transform;
				weaponRow.transform.rotation = Quaternion.identity;

				weaponRow.SetWeapon(weaponPrefab);
				// Bounds must be current here, because the next iteration reads them from
				// previousRow.
				weaponRow.UpdateBounds();

				weaponRows.Add(weaponRow);
				previousRow = weaponRow;
			}
			// Recomputes the maximum scroll for the new content height and returns to the top.
			content.Reset();
		}
	}
}
