using UnityEngine;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.Props.Turrets.States
{
    using MessageType = ZombieShooterXXL.Tools.StateMachine.MessageType;

    /// <summary>
    /// Resting state of the turret; polls the weapon-switch buttons and reacts to holster messages.
    /// </summary>
    public class Idle: State
    {
        public Idle(): base() { }

        public override void Enter(MonoBehaviour entity)
        {
        }

        public override void Update(MonoBehaviour entity)
        {
            Turret turret = (Turret)entity;
            float movement = RewiredPlayer.player.GetAxis("MoveY");

            // GetButton is true on every held frame, so this fires repeatedly; it stops once
            // SwitchToWeapon has moved the turret to Holstering.
            if (RewiredPlayer.player.GetButton("SwitchLeft"))
            {
                turret.SwitchToPreviousWeapon();
            }
            else if (RewiredPlayer.player.GetButton("SwitchRight"))
            {
                turret.SwitchToNextWeapon();
            }
        }

        public override void Exit(MonoBehaviour entity)
        {
        }

        public override bool OnMessage(Message message)
        {
            // Holstering is only entered from here, so a switch request sent while already
            // switching is ignored.
            if (message.messageType == MessageType.WeaponHolster)
            {
                Turret turret = message.receiver.GetComponent<Turret>();
                turret.StateMachine.ChangeState(new Holstering());
            }
            // Still passes the message to the base handler after changing state.
            return base.OnMessage(message);
        }
    }
}
