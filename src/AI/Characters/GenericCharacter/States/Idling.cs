/*
 * Idle state. It stops path following and plays idle_normal. Every 3 to 10 random seconds it
 * crossfades one of two fidget clips and queues idle_normal after it, so the idle loop resumes by
 * itself. Only a death message changes state from here; other messages go to the base state.
 */
using ZombieShooterXXL.Tools.StateMachine;
using UnityEngine;

namespace ZombieShooterXXL.AI.Characters.GenericCharacter.States
{
  public class Idling : State
  {
    /// <summary>
    /// A running total of seconds; nextIdleDeviationTime is measured on this same clock.
    /// </summary>
    private float currentTime;
    private float nextIdleDeviationTime;

    private string[] idleDeviations = new[] {"idle_lookAround", "idle_scratchHead"};

    public Idling() {
      animationNames = new [] { "idle_normal" };
    }

    public override void Enter(MonoBehaviour entity) {
      if (debug) Debug.Log("Entered idling");

      var character = (Character) entity;
      character.PathFollower.enabled = false;

      PlayRandomStateAnimation(character);

      ResetDeviationTime();
    }

    public override void Update(MonoBehaviour entity) {
      currentTime += Time.deltaTime;

      // For example, if currentTime was 12.0 at the last reset and Random.Range gave 4.5, the
      // fidget plays once currentTime reaches 16.5.
      if (currentTime >= nextIdleDeviationTime) {
        // The reset comes before playing, so the next deadline counts from this frame.
        ResetDeviationTime();

        var idleDeviationAnimation = idleDeviations[Random.Range(0, idleDeviations.Length)];
        entity.animation.CrossFade(idleDeviationAnimation);

        var normalIdleAnimation = animationNames[Random.Range(0, animationNames.Length)];
        // This is queued, not crossfaded, so it starts only after the fidget clip ends; with one
        // entry in animationNames it is always idle_normal.
        entity.animation.CrossFadeQueued(normalIdleAnimation);
      }
    }

    private void ResetDeviationTime() {
      // The float Random.Range includes both ends, so the gap is anywhere from 3 to 10 seconds.
      nextIdleDeviationTime = currentTime + Random.Range(3f, 10f);
    }

    public override bool OnMessage(Message message) {
      switch (message.messageType) {
        case MessageType.CharacterDie:
          // receiver is character
          var character = message.receiver.GetComponent<Character>();
          character.ChangeState(CharacterStates.Dying);
          return true;
        default:
          break;
      }

      return base.OnMessage(message);
    }
  }
}
