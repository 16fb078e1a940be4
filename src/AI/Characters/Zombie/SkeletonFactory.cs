/*
 * SetupCharacter leaves each spawned skeleton unchanged, whatever the wave number is.
 */
using UnityEngine;
using ZombieShooterXXL.AI.Characters;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Killing;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.AI.Characters.Zombie
{
  public class SkeletonFactory : CharacterFactory
  {
    public override void SetupCharacter(Character character, int wave)
    {
    }
  }
}
