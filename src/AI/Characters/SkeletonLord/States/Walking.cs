/*
 * Moving version of the lord's timed state. It plays shamble with path following on. Besides the
 * fireball timer from AttackingBase, it stops and switches to the generic melee Attacking when the
 * player is reached.
 */
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.AI.Characters.SkeletonLord;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools.StateMachine;
using UnityEngine;

namespace ZombieShooterXXL.AI.Characters.SkeletonLord.States
{
  public class Walking : AttackingBase
  {
    private float currentTime;

    public Walking() {
      animationNames = new[] { "shamble" };
    }

    public override void Enter(MonoBehaviour entity) {
      base.Enter(entity);

      var character = (SkeletonLord) entity;
      character.PathFollower.enabled = true;
    }

    public override void Update(MonoBehaviour entity) {
      base.Update(entity);

      var character = (SkeletonLord) entity;
      if (character.IsPlayerReached()) {
        character.PathFollower.enabled = false;
        character.ChangeState(CharacterStates.Attacking);
      }
    }

  }
}
