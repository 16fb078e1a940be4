using UnityEngine;
/// <summary>
/// Zombie Shooter XXL
/// </summary>
namespace ZombieShooterXXL.AI.Characters
{
    /// <summary>
    /// Different character types in the game
    /// </summary>
    public enum CharacterType
    {
        /// <summary>
        /// Numeric values follow declaration order, starting with Zombie at 0.
        /// </summary>
        Zombie, FatZombie, FlameZombie, Skeleton, ArmoredSkeleton, Survivor, SkeletonLord
    }
}
