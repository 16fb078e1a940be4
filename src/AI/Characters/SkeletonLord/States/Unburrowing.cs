/*
 * After the burrow clip, the lord goes to Walking or Idling as its walkTowardsPlayer flag says,
 * instead of always going to Walking.
 */
using UnityEngine;
using ZombieShooterXXL.AI.Characters.GenericCharacter;

namespace ZombieShooterXXL.AI.Characters.SkeletonLord.States
{
  public class Unburrowing : AI.Characters.GenericCharacter.States.Unburrowing
  {
    protected override void OnUnburrowFinished(Character character) {
      var skeletonLordCharacter = (SkeletonLord) character;
      skeletonLordCharacter.ChangeState(skeletonLordCharacter.GetMovementStateType());
    }
  }
}
