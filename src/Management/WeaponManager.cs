using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.GUI.Components.HUD;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management {
	/// <summary>
	/// Registry of weapon prefabs keyed by id; turret instances are looked up separately through
	/// the game manager's turret.
	/// </summary>
	public class WeaponManager : Singleton<WeaponManager> {
		public List<Weapon> weaponPrefabs;
		public List<WeaponID> weaponOrder;
		public Dictionary<WeaponID, Weapon> weaponRegistry;
		public WeaponID startingWeapon;

		private void Update() {
			// Every frame each registered prefab checks its own unlock achievements.
			foreach( var entry in weaponRegistry ) {
				Weapon weapon = entry.Value;
				weapon.CheckUnlockAchievements();
			}
		}

		/// <summary>
		/// Registers every prefab, loading its saved state, then subscribes to level-ups so weapons
		/// unlock as the player progresses.
		/// </summary>
		public override void InitializeSingleton() {
			weaponRegistry = new Dictionary<WeaponID, Weapon>();
			for( int i = 0; i < weaponPrefabs.Count; i++ ) {
				Weapon weaponPrefab = weaponPrefabs[i];
				RegisterWeapon(weaponPrefab.id, weaponPrefab);
			}

			PlayerProfile playerProfile = PlayerProfile.Instance;
			playerProfile.OnLeveledUp += OnPlayerLeveledUp;
		}

		//Called when the player levels up. Check if any new weapons can be unlocked.
		private void OnPlayerLeveledUp( int newLevel ) {
			Hud hud = Hud.Instance;

			foreach( var entry in weaponRegistry ) {
				Weapon weapon = entry.Value;

				//Check if weapon is unlockable, but still locked.
				if( newLevel >= weapon.unlockLevel && !weapon.Unlocked ) {

					//Unlock the weapon prefab.
					weapon.Unlock();

					//Unlock the instance.
					Weapon weaponInstance = GetWeaponInstance(weapon.id);
					// Outside combat there is no turret, so only the prefab is unlocked and the
					// HUD indicator is skipped.
					if( weaponInstance == null ) {
						continue;
					}
					
					weaponInstance.Unlock();
					weaponInstance.Save();

					//Show the "weapon unlocked" indicator in the HUD
					if( hud != null && weaponInstance.sprite != null ) {
						WeaponUnlockedIndicator weaponUnlockedIndicator = hud.weaponUnlockedIndicator;
						weaponUnlockedIndicator.ShowWeaponUnlocked(weapon);
					}
				}
			}

			// Saved once after the loop, even when nothing was unlocked.
			PlayerProfile.Instance.Save();

			//In combat, update the loadout to add the unlocked weapons.
			if( hud != null ) {
				Loadout loadout = hud.loadout;
				loadout.Reconstruct();
			}
		}

		//Registers a weapon prefab by its id.
		public void RegisterWeapon( WeaponID weaponId, Weapon weaponPrefab ) {
			// A duplicate id only warns; the later prefab still replaces the earlier one below.
			if( weaponRegistry.ContainsKey(weaponId) ) {
				Debug.LogWarning("Trying to register a weapon that has already been registered, or has the same id as another weapon: \"" + weaponPrefab.name + "\".");
			}

			Dictionary<WeaponID, WeaponStatistics> weapons = Session.Instance.weaponStatistics;
			if( weapons.ContainsKey(weaponId) ) {
				Debug.LogWarning("Overwriting existing weapon statistics for weapon \"" + weaponPrefab.name + "\".");
			}

			weaponPrefab.Load();
			weaponRegistry[weaponId] = weaponPrefab;
		}

		//Returns a weapon instance by its weapon id (the weapon instance needs to be spawned, obviously)
		public Weapon GetWeaponInstance( WeaponID weaponId ) {
			Turret turret = GameManager.Instance.Turret;
			if( turret == null ) {
				return null;
			}

			// Throws if the turret has no weapon with this id, rather than returning null.
			return turret.weapons[weaponId];
		}

		public Weapon GetWeaponPrefab( WeaponID weaponId ) {
			// Throws for an unregistered id.
			return weaponRegistry[weaponId];
		}

		//Save the loaded weapon instances.
		public void SaveWeapons() {
			Turret turret = GameManager.Instance.Turret;
			if( turret == null ) {
				return;
			}

			foreach( var entry in turret.weapons ) {
				Weapon weapon = entry.Value;
				weapon.Save();
			}
		}

		//Reload the loaded weapon instances.
		public void ReloadWeapons() {
			Turret turret = GameManager.Instance.Turret;
			if( turret == null ) {
				return;
			}

			foreach( var entry in turret.weapons ) {
				Weapon weapon = entry.Value;
				weapon.Load();
				// Addons are refreshed after loading so they match the reloaded state.
				weapon.UpdateAddons();
			}
		}
	}
}
