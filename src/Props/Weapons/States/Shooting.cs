/*
 * Fires the weapon while the fire button is held, at most once per fireInterval. Each update
 * either counts down the interval or, once it has passed, does one of four things: reloads on an
 * empty magazine with stored ammo, fires, signals an empty shot, or returns to Idle when fire is
 * released. Enter calls OnShootingStarted and Exit calls OnShootingEnded, which Minigun uses to
 * start and stop its looping sound.
 */
using UnityEngine;
using Rewired;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.Props.Weapons.States
{
    public class Shooting: State
    {
        private float currentTime = 0f;
        private bool waitingForInterval = false;

        public Shooting(): base() { }

        public override void Enter(MonoBehaviour entity)
        {
            Weapon weapon = (Weapon)entity;
            weapon.OnShootingStarted();
        }

        public override void Update(MonoBehaviour entity)
        {
            Weapon weapon = (Weapon)entity;

            bool shoot = RewiredPlayer.player.GetButton("Shoot") || InputManager.Instance.IsDown("Fire1");

            // The update that ends the wait only clears the flag, so the next shot comes on the
            // following update: with fireInterval 0.1 at 60 fps about 6 frames accumulate before
            // the flag clears.
            if (waitingForInterval)
            {
                currentTime += Time.deltaTime;
                waitingForInterval = currentTime < weapon.fireInterval;
            }
            else
            {
                currentTime = 0f;

                // An empty magazine triggers a reload even when fire is not held.
                if (weapon.AmmoInMagazine == 0 && weapon.AmmoStored > 0)
                {
                    weapon.StateMachine.ChangeState(new Reloading());
                }
                else if (shoot)
                {
                    if (weapon.AmmoInMagazine > 0)
                    {
                        weapon.Animator.Play("shoot");
                        // Scales the fire animation to span one interval; a 0.2 second clip with
                        // fireInterval 0.1 plays at speed 2.
                        weapon.Animator.speed = weapon.fireAnimationTime / weapon.fireInterval;
                        weapon.Shoot();

                        weapon.UpdateHud();
                    }
                    else if (weapon.AmmoInMagazine == 0)
                    {
                        weapon.Scoped = false;
                        weapon.OnShootEmpty();
                    }

                    // The interval also follows an empty shot, so OnShootEmpty repeats at most
                    // once per interval while fire is held.
                    waitingForInterval = true;
                    currentTime = 0f;
                }
                else
                {
                    weapon.StateMachine.ChangeState(new Idle());
                }
            }
        }

        public override void Exit(MonoBehaviour entity)
        {
            Weapon weapon = (Weapon)entity;
            weapon.OnShootingEnded();
        }
    }
}
