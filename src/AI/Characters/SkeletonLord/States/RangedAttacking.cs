/*
 * Fireball-throw state of the SkeletonLord. Enter stops path following and starts a coroutine. The
 * coroutine crossfades a random attack clip and queues a clip of the next movement state behind
 * it, both at animationSpeed. It waits until the attack clip stops and then enters that state.
 * Update is emptied, so the melee damage loop of the generic Attacking does not run here.
 */
using System.Collections;
using UnityEngine;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.Tools.StateMachine;
using ZombieShooterXXL.AI.Characters.GenericCharacter.States;

namespace ZombieShooterXXL.AI.Characters.SkeletonLord.States
{
  public class RangedAttacking : AI.Characters.GenericCharacter.States.Attacking
  {
    public RangedAttacking() {
      animationNames = new[] {"attack1event", "attack2event"};
    }

    public override void Enter(MonoBehaviour entity) {
      var character = (SkeletonLord) entity;

      character.PathFollower.enabled = false;
      character.StartCoroutine(Attack(character, GetRandomStateAnimationName())); // Starts attack -> walk coroutine prior to wait for anim
    }

    public override void Update(MonoBehaviour entity) {}

    private IEnumerator Attack(SkeletonLord character, string attackAnim) {
      character.animation.CrossFade(attackAnim);
      character.animation[attackAnim].speed = character.animationSpeed;

      // The next state is fixed when the throw starts: Walking if walkTowardsPlayer is set,
      // otherwise Idling.
      var nextState = character.GetMovementStateType();
      var walkingState = character.GetState(nextState);

      // Queued so the movement clip starts as soon as the attack clip ends, with no gap before the
      // state change below.
      var animState =
        character.animation.CrossFadeQueued(walkingState.GetRandomStateAnimationName());

      animState.speed = character.animationSpeed;

      // Checked once a frame through yield return null; at animationSpeed 0.15, a 1 second clip
      // keeps this loop going for about 6.7 seconds.
      while (character.animation.IsPlaying(attackAnim)) {
        yield return null;
      }

      character.ChangeState(nextState);
    }

    public override bool OnMessage(Message message) {
      switch (message.messageType) {
        case MessageType.CharacterHit:
          // receiver is character
          var character = message.receiver.GetComponent<Character>();

          // decide whether to remain in the current state or to flinch.
          if (character.ShouldFlinch()) {
            character.flinchCount++;
            character.ChangeState(CharacterStates.Flinching);
          }

          return true;
        case MessageType.CharacterDie:
          // receiver is character
          var dyingCharacter = message.receiver.GetComponent<Character>();

          // This stops the pending Attack coroutine so it cannot switch out of Dying when the
          // attack clip ends; it also stops every other coroutine on the character.
          dyingCharacter.StopAllCoroutines();
          dyingCharacter.ChangeState(CharacterStates.Dying);

          return true;
        default:
          break;
      }

      return false;
    }
  }
}
