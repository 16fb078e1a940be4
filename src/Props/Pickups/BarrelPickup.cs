/*
 * On collection, detonates every barrel the barrel spawner holds and frees all its spawn points.
 */
using UnityEngine;
using ZombieShooterXXL.Props.Barrel;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Props.Pickups {
	public class BarrelPickup : Pickup {
		protected override void Activate() {
			BarrelSpawner barrelSpawner = Singleton<BarrelSpawner>.Instance;
			barrelSpawner.ExplodeAll();
		}
	}
}
