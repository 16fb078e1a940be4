/*
 * This is the final state of the generic character: nothing in it changes state again, and it does
 * not override OnMessage, so later hits or death messages get State's default handling. The
 * character leaves only through Despawn.
 */
using UnityEngine;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.AI.Characters.GenericCharacter.States
{
  /// <summary>
  /// Plays the death clip and then despawns the character after timeUntilDespawn seconds have built
  /// up in Update.
  /// </summary>
  public class Dying : State
  {
    /// <summary>
    /// Seconds added up by Update; this class only ever increases it.
    /// </summary>
    private float currentTime;
    private float timeUntilDespawn = 1;
    private string DeathAnimationName { get; set; }

    public Dying() {
      DeathAnimationName = "fallToBack";
   }

    /// <summary>
    /// Lets a caller pick a death clip other than fallToBack.
    /// </summary>
    public Dying(string deathAnimationName) {
      DeathAnimationName = deathAnimationName;
    }

    public override void Enter(MonoBehaviour entity) {
      if (debug) Debug.Log("Entered flinching");

      var character = (Character) entity;
      character.PathFollower.enabled = false;

      var animation = character.animation;
      animation.CrossFade(DeathAnimationName);
    }

    public override void Update(MonoBehaviour entity) {
      var character = (Character) entity;

      currentTime += Time.deltaTime;

      // With the default of 1 second and frames of about 0.0167 s at 60 fps, this becomes true
      // after about 60 frames.
      if (currentTime >= timeUntilDespawn) {
        character.Despawn();
      }
    }

    public override void Exit(MonoBehaviour entity) {
      if (debug) Debug.Log("Leaving flinching");
    }
  }
}
