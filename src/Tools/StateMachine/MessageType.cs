/// <summary>
/// Zombie Shooter XXL
/// </summary>
namespace ZombieShooterXXL.Tools.StateMachine
{
    /// <summary>
    /// The type of messages sent by objects.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Values follow declaration order, starting with CharacterHit at 0.
        /// </summary>
        CharacterHit, CharacterDie, WeaponShoot, WeaponHolster, TurretUnholster
    }
}
