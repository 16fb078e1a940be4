/*
 * Swings the turret's weapon down out of view during a weapon switch. Each frame it eases the
 * turret's local rotation toward the mouse-look rotation tilted by holsterRotation. Once it is
 * within a few degrees it hands over to the Holstered state. MouseLook's automatic rotation is
 * turned off on entry so it does not fight this easing.
 */
using UnityEngine;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.Props.Turrets.States
{
    public class Holstering: State
    {
        public Holstering(): base() { }

        public override void Enter(MonoBehaviour entity)
        {
            Turret turret = (Turret)entity;
            turret.MouseLook.autoApplyRotation = false;
        }

        public override void Update(MonoBehaviour entity)
        {
            Turret turret = (Turret)entity;

            Quaternion rotation = turret.MouseLook.Rotation * turret.holsterRotation;

            Quaternion source = turret.transform.localRotation;
            Quaternion target = rotation;

            // Each frame covers a fraction of the remaining angle: at 60 fps with
            // weaponSwitchSpeed 15 that is 0.25 of the gap, so the target is only approached and a
            // threshold ends the state.
            Quaternion weaponRotation = Quaternion.Slerp(source, target, Time.deltaTime * turret.weaponSwitchSpeed);

            turret.transform.localRotation = weaponRotation;

            const float difference = 5f;

            float angle = Quaternion.Angle(weaponRotation, rotation);
            if (angle < difference)
            {
                turret.StateMachine.ChangeState(new Holstered());
            }
        }

        /// <summary>
        /// Leaves autoApplyRotation false; in the shown code only Unholstering's Exit turns it back
        /// on.
        /// </summary>
        public override void Exit(MonoBehaviour entity)
        {
        }
    }
}
