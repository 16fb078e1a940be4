using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.AI.Characters.SkeletonLord.States;

namespace ZombieShooterXXL.AI.Characters.SkeletonLord
{
  /// <summary>
  /// Replaces the generic Idling, Walking and Unburrowing with the boss's own and adds
  /// RangedAttacking; the other generic states, such as Attacking and Dying, stay.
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
