/// <summary>
/// Zombie Shooter XXL
/// </summary>
namespace ZombieShooterXXL.Props.Pickups
{
    /// <summary>
    /// Different types of pickups in the game.
    /// </summary>
    public enum PickupType
    {
        /// <summary>
        /// Barrel is 0 and therefore the default pickup type.
        /// </summary>
        Barrel, Berserker, DoubleScore, Experience, Health, SuperHealth, Gold
    }
}
