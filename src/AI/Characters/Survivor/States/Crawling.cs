/*
 * Survivor version of Crawling: its goal is the end of the path follower's seek rather than
 * reaching the player, and after the stand-up clip it switches to Cheering instead of Attacking.
 * This Update plays no footstep sounds.
 */
using ZombieShooterXXL.AI.Characters.Survivor;
using ZombieShooterXXL.Tools.StateMachine;
using UnityEngine;

namespace ZombieShooterXXL.AI.Characters.Survivor.States
{
  public class Crawling : AI.Characters.GenericCharacter.States.Movement.Crawling
  {
    public override void Update(MonoBehaviour entity)
    {
      var survivor = (Survivor) entity;
      var animation = survivor.animation;

      if (isStandingUp && !animation.IsPlaying(standUpAnimationName))
      {
        isStandingUp = false;
        survivor.ChangeState(CharacterStates.Cheering);
      }
      else if (!isStandingUp && survivor.PathFollower.IsSeekFinished)
      {
        survivor.PathFollower.enabled = false;
        animation.CrossFade(standUpAnimationName);
        isStandingUp = true;
      }
    }
  }
}
