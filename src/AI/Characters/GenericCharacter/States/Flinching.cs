/*
 * Hit-reaction state. Enter stops path following and plays a random hit clip. Update waits for the
 * clip to end and then returns the state machine to the state that was active before. Exit turns
 * path following back on unless the player has been reached. The state never changes flinchCount;
 * callers raise it before switching here.
 */
using UnityEngine;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.AI.Characters.GenericCharacter.States
{
  public class Flinching : State
  {
    public Flinching() {
      animationNames = new[] { "hit1", "hit2" };
    }

    public override void Enter(MonoBehaviour entity) {
      if (debug) Debug.Log("Entered flinching");

      var character = (Character) entity;

      character.PathFollower.enabled = false;

      PlayRandomStateAnimation(character);
    }

    public override void Update(MonoBehaviour entity) {
      var character = (Character) entity;

      // It uses StateMachine.ChangeState with PrevState, not a CharacterStates value, so the
      // character resumes the exact state object it flinched out of, such as Walking or Attacking.
      if (!IsStateAnimationPlaying(character)) {
        // go back to the last state
        character.StateMachine.ChangeState(character.StateMachine.PrevState);
      }
    }

    public override void Exit(MonoBehaviour entity) {
      var character = (Character) entity;

      // A character that flinched within reach of the player stays still, and a character away
      // from the player resumes its path.
      if (!character.IsPlayerReached()) {
        character.PathFollower.enabled = true;
      }

      if (debug) Debug.Log("Leaving flinching");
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
