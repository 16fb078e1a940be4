/*
 * State for coming up out of the ground. Enter stops path following, crossfades a random burrow
 * clip and starts a coroutine on the character. The coroutine waits for the clip's length and then
 * calls OnUnburrowFinished, which by default switches to Walking. Update does nothing, because all
 * the timing lives in the coroutine. Subclasses override OnUnburrowFinished to pick a different
 * next state.
 */
using UnityEngine;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.Tools.StateMachine;
using System.Collections;

namespace ZombieShooterXXL.AI.Characters.GenericCharacter.States
{
  public class Unburrowing : State
  {
    /// <summary>
    /// The clip chosen in Enter, kept so the coroutine can look up its length.
    /// </summary>
    private string animationName;

    public Unburrowing() {
      animationNames = new[] { "burrowUp" };
    }

    public override void Enter(MonoBehaviour entity) {
      if (debug) Debug.Log("Entered unburrowing");

        var character = (Character) entity;
        character.PathFollower.enabled = false;

        animationName = GetRandomStateAnimationName();
        character.animation.CrossFade(animationName);
        // The coroutine belongs to the character, so StopAllCoroutines on it or destroying it ends
        // the wait.
        character.StartCoroutine(WaitForUnburrowFinish(character));
    }

    private IEnumerator WaitForUnburrowFinish(Character character) {
      var clip = character.animation[animationName];
      yield return new WaitForSeconds(clip.length);

      // Unity's null check is true once the character is destroyed, and a death during the wait
      // leaves it in Dying; in neither case is it moved to a new state.
      if (character != null && !character.IsDead()) {
        OnUnburrowFinished(character);
      }
    }

    protected virtual void OnUnburrowFinished(Character character) {
        character.ChangeState(CharacterStates.Walking);
    }

    public override void Update(MonoBehaviour entity) { }

    public override void Exit(MonoBehaviour entity) {
      if (debug) Debug.Log("Leaving unburrowing");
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
