/*
 * The turret's resting state turns SwitchLeft and SwitchRight presses into weapon switches. When a
 * WeaponHolster message arrives, it starts the holster animation. Turret.SwitchToWeapon sends that
 * message to the turret's own state machine, so every switch request has to pass through this
 * state to take effect.
 */
using UnityEngine;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.Props.Turrets.States
{
    using MessageType = ZombieShooterXXL.Tools.StateMachine.MessageType;

    public class Idle: State
    {
        public Idle(): base() { }

        public override void Enter(MonoBehaviour entity)
        {
        }

        public override void Update(MonoBehaviour entity)
        {
            Turret turret = (Turret)entity;

            // GetButtonDown is true on the pressed frame only, so one press switches one weapon.
            if (RewiredPlayer.player.GetButtonDown("SwitchLeft"))
            {
                turret.SwitchToPreviousWeapon();
            }
            else if (RewiredPlayer.player.GetButtonDown("SwitchRight"))
            {
                turret.SwitchToNextWeapon();
            }
        }

        public override void Exit(MonoBehaviour entity)
        {
        }

        public override bool OnMessage(Message message)
        {
            if (message.messageType == MessageType.WeaponHolster)
            {
                // The turret is taken from the message's receiver because OnMessage is given no
                // entity, unlike Update.
                Turret turret = message.receiver.GetComponent<Turret>();
                turret.StateMachine.ChangeState(new Holstering());
            }
            return base.OnMessage(message);
        }
    }
}
