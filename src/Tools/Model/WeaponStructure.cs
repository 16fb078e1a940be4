/*
 * Mount points of a weapon model, plus part lists that Weapon turns on when each upgrade reaches
 * level 5.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ZombieShooterXXL.Tools.Model
{
	public class WeaponStructure : ModelStructure
	{
		public Transform muzzle;
		public Transform muzzleFlash;
		public Transform bulletEject;
		public Transform laser;
		public List<Transform> powerUpgrade;
		public List<Transform> ammoUpgrade;
		public List<Transform> reloadUpgrade;
	}
}
