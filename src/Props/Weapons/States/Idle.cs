/*
 * A weapon's resting state. It toggles the scope on each press of Scope and moves to Shooting
 * while Shoot or Fire1 is held and the game is not paused.
 */
using UnityEngine;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.Props.Weapons.States
{
    using MessageType = Tools.StateMachine.MessageType;

    public class Idle: State
    {
        public Idle(): base() { }

        public override void Enter(MonoBehaviour entity)
        {
        }

        public override void Update(MonoBehaviour entity)
        {
            Weapon weapon = (Weapon)entity;

            if (RewiredPlayer.player.GetButtonDown("Scope"))
            {
                weapon.ToggleScope();
            }

            // GetButton is true on every frame the button is held, unlike the GetButtonDown scope
            // check, so a held button enters Shooting on the next update.
            if ((RewiredPlayer.player.GetButton("Shoot") || InputManager.Instance.IsDown("Fire1")) && !Singleton<GameManager>.Instance.IsPaused)
            {
                weapon.StateMachine.ChangeState(new Shooting());
            }
        }

        public override void Exit(MonoBehaviour entity)
        {
        }

        public override bool OnMessage(Message message)
        {
            return base.OnMessage(message);
        }
    }
}
