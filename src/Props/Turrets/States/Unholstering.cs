/*
 * Brings the weapon back up after a switch by easing the turret's local rotation toward the plain
 * mouse-look rotation each frame. Once within 2 degrees it snaps exactly onto that rotation and
 * returns to Idle. Its Exit turns MouseLook's automatic rotation back on, so mouse look drives the
 * turret again from then on.
 */
using UnityEngine;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.Props.Turrets.States
{
    public class Unholstering: State
    {
        public Unholstering(): base() { }

        public override void Enter(MonoBehaviour entity)
        {
        }

        public override void Update(MonoBehaviour entity)
        {
            Turret turret = (Turret)entity;

            Quaternion rotation = turret.MouseLook.Rotation;

            Quaternion source = turret.transform.localRotation;
            Quaternion target = rotation;

            Quaternion weaponRotation = Quaternion.Slerp(source, target, Time.deltaTime * turret.weaponSwitchSpeed);

            turret.transform.localRotation = weaponRotation;

            const float difference = 2f;

            float angle = Quaternion.Angle(weaponRotation, rotation);
            if (angle < difference)
            {
                // Snapping removes the last small gap the easing would otherwise leave before
                // mouse look takes over.
                turret.transform.localRotation = rotation;

                turret.StateMachine.ChangeState(new Idle());
            }
        }

        public override void Exit(MonoBehaviour entity)
        {
            Turret turret = (Turret)entity;
            turret.MouseLook.autoApplyRotation = true;
        }
    }
}
