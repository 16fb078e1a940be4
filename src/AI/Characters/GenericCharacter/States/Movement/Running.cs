/*
 * Running state. Enter runs Moving.Enter and then sets a speed of 1.4 and the run clip, and Update
 * is Moving's unchanged. A death message goes to Dying, and everything else, including hits, falls
 * through to Moving.OnMessage.
 */
using ZombieShooterXXL.Tools.StateMachine;
using UnityEngine;

namespace ZombieShooterXXL.AI.Characters.GenericCharacter.States.Movement
{
  public class Running : Moving
  {
    /// <summary>
    /// The speed applied on Enter; it is protected so subclasses can change it, and 1.4 is well
    /// above walking's 0.3.
    /// </summary>
    protected float movementSpeed = 1.4f;

    public Running() {
      animationNames = new[]{"run"};
    }

    public override void Enter(MonoBehaviour entity) {
      base.Enter(entity);

      if (debug) Debug.Log("Entered running");

      var character = (Character) entity;

      character.MovementSpeed = movementSpeed;
      PlayRandomStateAnimation(character);
    }

    public override void Update(MonoBehaviour entity) {
      base.Update(entity);
    }

    public override void Exit(MonoBehaviour entity) {
      base.Exit(entity);

      if (debug) Debug.Log("Leaving running");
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
