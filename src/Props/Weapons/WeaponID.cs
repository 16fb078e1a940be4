/// <summary>
/// Zombie Shooter XXL
/// </summary>
namespace ZombieShooterXXL.Props.Weapons
{
    /// <summary>
    /// Weapon IDs.
    /// </summary>
    public enum WeaponID
    {
        /// <summary>
        /// None is 0, so an unset WeaponID means no weapon.
        /// </summary>
        None, M1911, AK47, Shotgun, M79, SVD, Minigun
    }
}
