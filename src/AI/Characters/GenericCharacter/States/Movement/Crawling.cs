/*
 * Crawling state, reached through Humanoid.Flinch after repeated flinches. Enter reuses
 * Moving.Enter to turn path following on, then sets a speed of 0.5 and the crawl clip. Update
 * replaces Moving.Update, so there are no random jumps. When the player is reached the character
 * stops, plays a stand-up clip and switches to Attacking only after that clip ends. Footstep
 * sounds still run through UpdateSound.
 */
using UnityEngine;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.AI.Characters.GenericCharacter.States.Movement
{
  public class Crawling : Moving
  {
    /// <summary>
    /// True from the start of the stand-up clip until it ends; the survivor subclass runs the same
    /// sequence through this flag.
    /// </summary>
    protected bool isStandingUp;
    protected string standUpAnimationName = "standUpFromFace";

    public Crawling() {
      animationNames = new[] {"crawl"};
    }

    public override void Enter(MonoBehaviour entity) {
      base.Enter(entity);

      var character = (Character) entity;

      if (debug) Debug.Log("Entered crawling");

      // This is faster than walking (0.3) and slower than running (1.4).
      character.MovementSpeed = 0.5f;
      PlayRandomStateAnimation(character);
    }

    public override void Update(MonoBehaviour entity) {
      var character = (Character) entity;
      var animation = character.animation;

      // Checking the flag first stops the stand-up from being restarted on later frames while the
      // player is still in reach.
      if (isStandingUp && !animation.IsPlaying(standUpAnimationName)) {
        isStandingUp = false;
        character.ChangeState(CharacterStates.Attacking);
      } else if (!isStandingUp && character.IsPlayerReached()) {
        character.PathFollower.enabled = false;
        animation.CrossFade(standUpAnimationName);
        isStandingUp = true;
      }

      UpdateSound(character);
    }

    public override void Exit(MonoBehaviour entity) {
      base.Exit(entity);

      if (debug) Debug.Log("Leaving crawling");
    }
  }
}
