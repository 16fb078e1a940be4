/*
 * Holds the kill, headshot, fired-bullet and hit counts for one weapon and persists them in
 * PlayerPrefs under keys built from "Weapon" plus the weapon ID, such as WeaponAK47Kills. Session
 * keeps one instance per weapon for the current session and updates it through PostBullet and
 * PostKill, while the profile keeps a second, lifetime instance. Load and Save are the only points
 * where the values touch storage, and the + operator sums records into a combined total.
 */
using UnityEngine;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management.Statistics
{
    /// <summary>
    /// Keeps track of weapon statistics.
    /// </summary>
    public class WeaponStatistics
    {
        public WeaponID weaponId;
        public int kills;
        public int headshots;
        public int bulletsFired;
        public int bulletsHit;

        public WeaponStatistics(WeaponID weaponId)
        {
            this.weaponId = weaponId;
        }

        private void Update()
        {
            CheckUnlockAchievements();
        }

        public float GetAccuracy()
        {
            // Hits divided by fired, as a fraction from 0 to 1; for example, 30 hits from 40
            // bullets gives 0.75. With no bullets fired, the float division yields NaN.
            return (float) bulletsHit/bulletsFired;
        }

        public void PostKill(bool headshot)
        {
            kills++;
            if (headshot)
                headshots++;
        }

        public void PostBullet(int bulletsFired, int bulletsHit)
        {
            // Adds rather than sets, so callers can post one bullet at a time as Session does.
            this.bulletsFired += bulletsFired;
            this.bulletsHit += bulletsHit;
        }

        public void Load()
        {
            string idPrefix = GetIDPrefix();
            // Missing keys default to 0, so a weapon that was never saved starts with empty
            // counts.
            kills = PlayerPrefs.GetInt(idPrefix + "Kills", 0);
            headshots = PlayerPrefs.GetInt(idPrefix + "Headshots", 0);
            bulletsFired = PlayerPrefs.GetInt(idPrefix + "BulletsFired", 0);
            bulletsHit = PlayerPrefs.GetInt(idPrefix + "BulletsHit", 0);

            if (weaponId == WeaponID.M1911)
                Debug.Log("Loaded Pistol Kills = " + kills);
            if (weaponId == WeaponID.AK47)
                Debug.Log("Loaded AK47 Kills = " + kills);
        }

        public void Save()
        {
            string idPrefix = GetIDPrefix();
            PlayerPrefs.SetInt(idPrefix + "Kills", kills);
            PlayerPrefs.SetInt(idPrefix + "Headshots", headshots);
            PlayerPrefs.SetInt(idPrefix + "BulletsFired", bulletsFired);
            PlayerPrefs.SetInt(idPrefix + "BulletsHit", bulletsHit);

            if (weaponId == WeaponID.M1911)
                Debug.Log("Saved Pistol Kills = " + kills);
            if (weaponId == WeaponID.AK47)
                Debug.Log("Saved AK47 Kills = " + kills);
        }

        private string GetIDPrefix()
        {
            // The enum name becomes part of every key, so renaming a WeaponID value leaves earlier
            // saved counts under keys that are no longer read.
            return "Weapon" + weaponId;
        }

        public void Clear()
        {
            // Resets the counts in memory only; the stored values stay until Save is called.
            kills = 0;
            headshots = 0;
            bulletsFired = 0;
            bulletsHit = 0;
        }
        
        public void CheckUnlockAchievements()
        {
        }

        public static WeaponStatistics operator +(WeaponStatistics ws1, WeaponStatistics ws2)
        {
            // A null side returns the other operand itself. Otherwise ws1 is changed in place and
            // returned, so a + b alters a.
            if (ws1 == null)
                return ws2;
            if (ws2 == null)
                return ws1;

            ws1.bulletsFired += ws2.bulletsFired;
            ws1.bulletsHit += ws2.bulletsHit;
            ws1.headshots += ws2.headshots;
            ws1.kills += ws2.kills;

            return ws1;
        }
    }
}
