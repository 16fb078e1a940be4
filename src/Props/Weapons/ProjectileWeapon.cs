/*
 * Fires physical shells rather than raycast bullets. Each Shoot uses one round and spawns the
 * shell prefab at the muzzle, facing the weapon's direction. It then gives the shell's Shell
 * component a reference back to this weapon.
 */
using UnityEngine;

namespace ZombieShooterXXL.Props.Weapons
{
    public class ProjectileWeapon: Weapon
    {
        public GameObject shell;

        public override void Shoot()
        {
            AmmoInMagazine--;

            GameObject shellProjectile = (GameObject)Instantiate(shell, GetMuzzlePosition(), transform.rotation);
            Shell shellScript = shellProjectile.GetComponent<Shell>();
            shellScript.weapon = this;

            PlayAudio();
            ApplyRecoil();
        }
    }
}
