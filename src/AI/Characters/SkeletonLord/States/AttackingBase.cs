/*
 * Base for the SkeletonLord's idle and walk states. Enter resets a timer and, unless one of the
 * state's clips is already playing, crossfades one at the lord's animationSpeed. Update adds frame
 * time, and once it reaches fireballThrowInterval, it resets the timer and switches to
 * RangedAttacking.
 */
using UnityEngine;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.AI.Characters.SkeletonLord.States
{
  public class AttackingBase : State
  {
    private float currentTime;

    public AttackingBase() { }

    public override void Enter(MonoBehaviour entity) {
      base.Enter(entity);

      var character = (SkeletonLord) entity;

      currentTime = 0f;

      if (!IsStateAnimationPlaying(character)) {
        var animationName = GetRandomStateAnimationName();
        character.animation.CrossFade(animationName);
        character.animation[animationName].speed = character.animationSpeed;
      }
    }

    public override void Update(MonoBehaviour entity) {
      base.Update(entity);

      var character = (SkeletonLord) entity;

      currentTime += Time.deltaTime;

      if (currentTime >= character.fireballThrowInterval) {
        currentTime = 0;
        character.ChangeState(CharacterStates.RangedAttacking);
      }
    }
  }
}
