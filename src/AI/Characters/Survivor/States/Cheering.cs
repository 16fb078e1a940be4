/*
 * End state of a survivor: it plays the happy clip once and, once no clip of the state is playing,
 * calls the survivor's Die. It does not override OnMessage.
 */
using ZombieShooterXXL.AI.Characters.Survivor;
using ZombieShooterXXL.Tools.StateMachine;
using UnityEngine;

namespace ZombieShooterXXL.AI.Characters.Survivor.States
{
  public class Cheering : State
  {
    public Cheering()
    {
      animationNames = new[] { "happy" };
    }

    public override void Enter(MonoBehaviour entity)
    {
      if (debug) Debug.Log("Entered cheering");

      var character = (Survivor) entity;
      PlayRandomStateAnimation(character);
    }

    public override void Update(MonoBehaviour entity)
    {
      var character = (Survivor) entity;

      if (!IsStateAnimationPlaying(character))
      {
        character.Die();
      }

    }

    public override void Exit(MonoBehaviour entity)
    {
      if (debug) Debug.Log("Leaving cheering");
    }
  }
}
