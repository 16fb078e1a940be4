/*
 * Keeps the inherited run speed and clip but replaces Update: no jumps, sounds or attack switch,
 * only a switch to Cheering when the seek finishes.
 */
using ZombieShooterXXL.AI.Characters.Survivor;
using ZombieShooterXXL.Tools.StateMachine;
using UnityEngine;

namespace ZombieShooterXXL.AI.Characters.Survivor.States
{
  public class Running : AI.Characters.GenericCharacter.States.Movement.Running
  {
    public override void Update(MonoBehaviour entity)
    {
      var character = (Survivor) entity;

      if (character.PathFollower.IsSeekFinished)
      {
        character.ChangeState(CharacterStates.Cheering);
      }
    }
  }
}
