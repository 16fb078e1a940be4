using UnityEngine;
/// <summary>
/// Zombie Shooter XXL
/// </summary>
namespace ZombieShooterXXL.AI.Characters
{
    /// <summary>
    /// Different states that a character can have.
    /// </summary>
    public enum CharacterStates
    {
        /// <summary>
        /// Member order fixes the numeric values; append new states at the end to keep them stable.
        /// </summary>
        Walking, Running, Crawling, Jumping, Flying, Flinching, Attacking, RangedAttacking, Idling, Dying, Cheering, Unburrowing
    }
}
