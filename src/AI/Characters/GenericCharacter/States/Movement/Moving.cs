/*
 * Shared base for the walking, running and crawling states. Enter enables path following, arms the
 * jump timer and draws the first footstep interval; subclasses then set speed and clip. Update
 * switches to Attacking once the player is reached. Otherwise it may play a jump with the movement
 * clip queued behind it, and it runs the footstep timer. A hit that passes ShouldFlinch goes
 * through OnFlinch, which by default calls the character's Flinch, so each character type decides
 * between flinching and crawling.
 */
using System;
using UnityEngine;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.AI.Characters.GenericCharacter.States.Movement
{
  public abstract class Moving : State
  {
    /// <summary>
    /// Seconds to wait before the next footstep roll, drawn between the two soundPlayLimits;
    /// playIntervalCurrent counts up toward it.
    /// </summary>
    private float playInterval;
    private float playIntervalCurrent;

    /// <summary>
    /// Minimum and maximum footstep interval in seconds, read as index 0 and index 1.
    /// </summary>
    public float[] soundPlayLimits = {0.5f, 1.5f};
    /// <summary>
    /// Chance from 0 to 1 that a footstep plays when an interval ends.
    /// </summary>
    public float SoundPlayChance = 0.25f;

    /// <summary>
    /// Countdown to the next jump roll; rolls are jumpInterval seconds apart.
    /// </summary>
    private float timeTillRandomlyJump;
    private float jumpInterval = 3;

    protected Moving() { }

    public override void Enter(MonoBehaviour entity) {
      var character = (Character) entity;

      character.PathFollower.enabled = true;

      if (character.canJump) {
        timeTillRandomlyJump = jumpInterval;
      }

      UpdateRandomInterval();
    }

    public override void Update(MonoBehaviour entity) {
      var character = (Character) entity;

      // Update returns after this state change, so no jump or footstep plays over the attack.
      if (character.IsPlayerReached()) {
        character.PathFollower.enabled = false;
        character.ChangeState(CharacterStates.Attacking);
        return;
      }

      timeTillRandomlyJump -= Time.deltaTime;
      if (character.canJump && timeTillRandomlyJump <= 0) {
        // The upper bound is 100 / jumpChance and a roll of 1 or less jumps, so the chance is
        // about jumpChance percent. With jumpChance 25 the range is 0 to 4, and one roll in four
        // jumps.
        if (UnityEngine.Random.Range(0f, 100f / character.jumpChance) <= 1f) {
          character.animation.CrossFade("jump");

          var movementAnimationName = GetRandomStateAnimationName();
          // Queued so the movement clip takes over once the jump clip finishes.
          character.animation.CrossFadeQueued(movementAnimationName);
        }
        // The timer is rearmed whether or not a jump happened, so a roll comes every jumpInterval
        // seconds.
        timeTillRandomlyJump = jumpInterval;
      }

      UpdateSound(character);
    }

    protected void UpdateRandomInterval() {
      playInterval = UnityEngine.Random.Range(soundPlayLimits[0], soundPlayLimits[1]);
      playIntervalCurrent = 0;
    }

    protected void UpdateSound(Character character) {
      // Interval time builds up only while the character's audio source is silent, so a new step
      // never replaces a clip that is still playing.
      if (character.audio.isPlaying) return;

      playIntervalCurrent += Time.deltaTime;
      if (playIntervalCurrent >= playInterval) {
        var randomNumber = UnityEngine.Random.Range(0, 100);
        // The int Random.Range gives 0 to 99; with SoundPlayChance 0.25 the values 0 to 24 pass, a
        // 25 percent chance.
        if (randomNumber < 100f*SoundPlayChance) {
          PlayWalkingSound(character);
        }
        // A new interval is drawn after every roll, whether the sound played or not.
        UpdateRandomInterval();
      }
    }

    protected void PlayWalkingSound(Character character) {
      var numberOfWalkSounds = character.walkSounds.Count;
      if (numberOfWalkSounds > 0) {
        var index = UnityEngine.Random.Range(0, character.walkSounds.Count);

        var walkSound = character.walkSounds[index];
        character.audio.clip = walkSound;
        character.audio.Play();
      }
    }

    public override bool OnMessage(Message message) {
      switch (message.messageType) {
        case MessageType.CharacterHit:
          // receiver is character
          var character = message.receiver.GetComponent<Character>();

          // decide whether to remain in the current state or to flinch.
          if (character.ShouldFlinch()) {
            OnFlinch(character);
          }
          // This returns true for every hit, flinch or not, so the base state never sees hit
          // messages.
          return true;
        default:
          break;
      }

      return false;
    }

    protected virtual void OnFlinch(Character character) {
      character.Flinch();
    }
  }
}
