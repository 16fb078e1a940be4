/// <summary>
/// Zombie Shooter XXL
/// </summary>
namespace ZombieShooterXXL.Props
{
    /// <summary>
    /// Different physical materials
    /// </summary>
    public enum PhysicalMaterial
    {
        /// <summary>
        /// None is last, so it is not the default value; default(PhysicalMaterial) is Concrete.
        /// </summary>
        Concrete, Wood, Glass, Flesh, RottenFlesh, Metal, Dirt, Sand, None
    }
}
