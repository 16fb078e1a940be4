/*
 * Fires a spread of pellets as one shot and reports that shot to the session once. Pellet hits are
 * gathered through OnBulletHit into two flags, which are reset before the pellets and read after
 * them. A shot therefore counts as a hit if any pellet hit, and as a headshot if any pellet hit a
 * head.
 */
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Props.Weapons
{
    public class Shotgun: Weapon
    {
        private bool bulletHit = false;
        private bool headshot = false;

        public override void Shoot()
        {
            AmmoInMagazine--;

            bulletHit = false;
            headshot = false;

            List<RaycastHit> allRaycastHits = new List<RaycastHit>();
            for (int i = 0; i < bulletsPerShot; i++)
            {
                RaycastHit[] raycastHits = ShootBullet(0);
                if (raycastHits.Length > 0)
                {
                    // Only each pellet's first hit is kept; pellets that hit nothing add no entry.
                    allRaycastHits.Add(raycastHits[0]);
                }
            }
            this.raycastHits = allRaycastHits.ToArray();

            ApplyRecoil();
            ActivateEmitters();
            PlayAudio();

            if (bulletHit)
            {
                Session session = Singleton<Session>.Instance;
                session.OnBulletHit(this, headshot);
            }
            else
            {
                Session session = Singleton<Session>.Instance;
                session.OnBulletMissed(this);
            }
        }

        public override int GetDamage()
        {
            // Damage is split across pellets with integer division: base damage 100 with 8 pellets
            // gives 12 per pellet, or 96 if all of them hit.
            return base.GetDamage() / bulletsPerShot;
        }

        public override void OnBulletHit(bool headshot)
        {
            this.bulletHit = true;
            // Any headshot among the pellets makes the shot a headshot.
            this.headshot |= headshot;
        }

        /// <summary>
        /// Kept empty so that single pellet misses are not reported; Shoot reports the miss for the
        /// whole shot.
        /// </summary>
        public override void OnBulletMissed()
        {
        }
    }
}
