/*
 * Entering this state activates the turret's pending weapon and moves straight to Unholstering. A
 * TurretUnholster message also switches to Unholstering; other messages go to the base state.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.Props.Turrets.States {
	public class Holstered : State {
		public override void Enter( MonoBehaviour entity ) {
			var turret = (Turret)entity;
			turret.ActivateWeapon(turret.pendingWeaponId);
			turret.StateMachine.ChangeState(new Unholstering());
		}

		public override void Update( MonoBehaviour entity ) {}

		public override void Exit( MonoBehaviour entity ) {}

		/// <summary>
		/// Returns true only when the message is handled here.
		/// </summary>
		public override bool OnMessage( Message message ) {
			if( message.messageType == MessageType.TurretUnholster ) {
				var turret = message.receiver.GetComponent<Turret>();
				turret.StateMachine.ChangeState(new Unholstering());
				return true;
			}
			return base.OnMessage(message);
		}
	}
}
