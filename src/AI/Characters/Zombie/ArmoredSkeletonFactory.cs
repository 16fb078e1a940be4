/*
 * Spawn set-up that registers each created character with the KillHandlerRegistry singleton; the
 * wave number is not used.
 */
using ZombieShooterXXL.AI.Characters;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Killing;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.AI.Characters.Zombie
{
  public class ArmoredSkeletonFactory : CharacterFactory
  {
    public override void SetupCharacter(Character character, int wave)
    {
      Singleton<KillHandlerRegistry>.Instance.RegisterEntity(character);
    }
  }
}
