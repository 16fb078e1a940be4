/*
 * Standing version of the lord's timed state: it plays idle_normal and turns path following off,
 * so the lord stays in place between fireball throws.
 */
using ZombieShooterXXL.AI.Characters.SkeletonLord;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools.StateMachine;
using UnityEngine;

namespace ZombieShooterXXL.AI.Characters.SkeletonLord.States
{
  public class Idling : AttackingBase
  {
    private float currentTime;

    public Idling() {
      animationNames = new[] {"idle_normal"};
    }

    public override void Enter(MonoBehaviour entity) {
      base.Enter(entity);

      var character = (SkeletonLord) entity;
      character.PathFollower.enabled = false;
    }
  }
}
