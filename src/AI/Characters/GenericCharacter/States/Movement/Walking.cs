/*
 * Walking state with four walk clips. Enter runs Moving.Enter, sets a speed of 0.3 and plays one
 * clip at random, and Update is Moving's unchanged. A death message goes to Dying; hits and other
 * messages fall through to Moving.OnMessage, which may make the character flinch.
 */
using ZombieShooterXXL.Tools.StateMachine;
using UnityEngine;

namespace ZombieShooterXXL.AI.Characters.GenericCharacter.States.Movement
{
  public class Walking : Moving
  {
    protected float movementSpeed = 0.3f;

    public Walking() {
      // One of these is picked on each Enter, and Moving queues a random one after every jump, so
      // the gait can change mid-walk.
      animationNames = new[] {"funnyWalk", "funnierWalk", "shamble", "simpleWalk"};
    }

    public override void Enter(MonoBehaviour entity) {
      base.Enter(entity);

      if (debug) Debug.Log("Entered walking");

      var character = (Character) entity;

      character.MovementSpeed = movementSpeed;
      PlayRandomStateAnimation(character);
    }

    public override void Update(MonoBehaviour entity) {
      base.Update(entity);
    }

    public override void Exit(MonoBehaviour entity) {
      base.Exit(entity);

      if (debug) Debug.Log("Leaving walking");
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
