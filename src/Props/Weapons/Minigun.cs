/*
 * A weapon with a continuous firing sound and an infinite ammo readout. Each Shoot fires up to
 * bulletsPerShot bullets, limited by the magazine, without playing audio itself. The looping shoot
 * sound starts when the Shooting state begins. It stops when that state ends, when the weapon is
 * disabled, or when it is re-enabled, and re-enabling also resets its state machine to Idle.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Props.Weapons
{
    public class Minigun: Weapon
    {
        private bool activated = false;

        public override void Shoot()
        {
            // With 3 bullets in the magazine and bulletsPerShot 5, three bullets are fired; with
            // an empty magazine none are, though the emitters still activate.
            int bullets = Mathf.Min(AmmoInMagazine, bulletsPerShot);
            for (int i = 0; i < bullets; i++)
            {
                ShootBullet(0);
            }

            ActivateEmitters();
        }

        public override void UpdateHud()
        {
            base.UpdateHud();

            Hud hud = Singleton<Hud>.Instance;
            if (hud == null)
            {
                return;
            }

            // Replaces the count written by the base update with an infinity sign.
            hud.textAmmo.text = "∞";
        }

        public override void OnEnable()
        {
            base.OnEnable();

            this.audio.Stop();

            this.StateMachine.ChangeState(new States.Idle());
        }

        public override void PlayAudio()
        {
            // Returning while the clip is already playing keeps one continuous loop across
            // repeated calls instead of restarting it.
            if (!this.audio.enabled || this.audio.isPlaying)
            {
                return;
            }

            this.audio.clip = shootSound;
            this.audio.loop = true;
            this.audio.Play();
        }

        public override void OnShootingStarted()
        {
            PlayAudio();
        }

        public override void OnShootingEnded()
        {
            this.audio.Stop();
        }

        public override void OnDisable()
        {
            base.OnDisable();

            this.audio.Stop();
        }
    }
}
