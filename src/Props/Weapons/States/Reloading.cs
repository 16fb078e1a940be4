/*
 * Runs a weapon reload. On entry it unscopes the weapon, plays the reload animation scaled to the
 * reload time, and calls OnReload. Once that time has passed it refills through Reload, updates
 * the HUD and restores the earlier scope. It then continues to Shooting if fire is held, otherwise
 * to Idle.
 */
using UnityEngine;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.Props.Weapons.States
{
    public class Reloading: State
    {
        /// <summary>
        /// Each entry creates a new Reloading, so the timer and the saved scope start fresh.
        /// </summary>
        private float currentTime = 0f;
        private bool wasPlayerScoped;

        public Reloading(): base()
        {
        }

        public override void Enter(MonoBehaviour entity)
        {
            Weapon weapon = (Weapon)entity;

            this.wasPlayerScoped = weapon.Scoped;
            weapon.Scoped = false;

            weapon.Animator.Play("reload");
            // Stretches the clip to the reload time: a 2 second clip with a 1 second reload plays
            // at speed 2.
            weapon.Animator.speed = weapon.reloadAnimationTime / weapon.GetReloadTime();
            weapon.OnReload();
        }

        public override void Update(MonoBehaviour entity)
        {
            Weapon weapon = (Weapon)entity;

            currentTime += Time.deltaTime;
            if (currentTime < weapon.GetReloadTime())
            {
                return;
            }

            // Fire is read as the reload ends, so a held button resumes shooting without another
            // press.
            bool shoot = RewiredPlayer.player.GetButton("Shoot") || InputManager.Instance.IsDown("Fire1");
            weapon.Reload(false);
            weapon.UpdateHud();

            weapon.Scoped = this.wasPlayerScoped;

            if (shoot)
            {
                weapon.StateMachine.ChangeState(new Shooting());
            }
            else
            {
                weapon.StateMachine.ChangeState(new Idle());
            }
        }

        public override void Exit(MonoBehaviour entity)
        {
        }
    }
}
