using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.AI.Characters.SkeletonLord.States;

namespace ZombieShooterXXL.AI.Characters.SkeletonLord
{
  /// <summary>
  /// Only these four states exist for the boss, so asking for any other state, such as Attacking or
  /// Dying, depends on how the factory handles a missing one.
  /// </summary>
  public class SkeletonLordStateFactory : StateFactory
  {
    public SkeletonLordStateFactory() {
      RegisterState(CharacterStates.Idling, new Idling());
      RegisterState(CharacterStates.Walking, new Walking());
      RegisterState(CharacterStates.Unburrowing, new Unburrowing());
      RegisterState(CharacterStates.RangedAttacking, new RangedAttacking());
    }
  }
}
