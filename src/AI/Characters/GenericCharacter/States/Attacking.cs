/*
 * Melee attack state. Whenever none of the state's attack clips is playing, Update crossfades a
 * random one and calls OnAttack, which hurts the player and plays a random attack sound. The
 * player therefore takes one hit per attack animation cycle. Enter starts nothing, so the first
 * clip and the first hit come on the first Update. A hit may send the character to Flinching, and
 * a death message sends it to Dying.
 */
using UnityEngine;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.AI.Characters.GenericCharacter.States
{
  public class Attacking : State
  {
    public Attacking() {
      animationNames = new[] { "attack1", "attack2" };
    }

    public override void Enter(MonoBehaviour entity) {
      if (debug) Debug.Log("Entered attacking");
    }

    public override void Update(MonoBehaviour entity) {
      var character = (Character) entity;

      // This stays false while an attack clip runs and turns true only after the last one ends,
      // which is what paces the damage.
      if (!IsStateAnimationPlaying(character)) {
        var animation = character.animation;

        var animationName = GetRandomStateAnimationName();
        animation.CrossFade(animationName);

        OnAttack(character);
      }
    }

    public override void Exit(MonoBehaviour entity) {
      if (debug) Debug.Log("Leaving attacking");
    }

    public override bool OnMessage(Message message) {
      switch (message.messageType) {
        case MessageType.CharacterHit:
          // receiver is character
          var character = message.receiver.GetComponent<Character>();

          // decide whether to remain in the current state or to flinch.
          if (character.ShouldFlinch()) {
            // This goes straight to Flinching rather than through Character.Flinch, so the
            // Humanoid rule that turns a later flinch into Crawling is skipped here, though the
            // count still rises.
            character.flinchCount++;
            character.ChangeState(CharacterStates.Flinching);
          }

          return true;
        case MessageType.CharacterDie:
          // receiver is character
          var dyingCharacter = message.receiver.GetComponent<Character>();

          dyingCharacter.ChangeState(CharacterStates.Dying);
          return true;
        default:
          break;
      }
      // Unhandled messages return false here and are not passed to base.OnMessage.
      return false;
    }

    protected virtual void OnAttack(Character character) {
      var player = Singleton<GameManager>.Instance.Player;

      // Once the player is dead, no damage or sound happens, but the clip loop in Update keeps
      // running.
      if (player.isDead) {
        return;
      }

      player.Hit(character, character.damage, true);

      var audioSource = character.audio;

      var numberOfAttackSounds = character.attackSounds.Count;
      if (numberOfAttackSounds > 0) {
        // The int Random.Range leaves out its upper bound, so with three clips the index is 0, 1
        // or 2.
        var randomIndex = Random.Range(0, character.attackSounds.Count);

        var randomAudioClip = character.attackSounds[randomIndex];
        audioSource.clip = randomAudioClip;
        audioSource.Play();
      }
    }
  }
}
