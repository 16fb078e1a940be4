/// <summary>
/// Zombie Shooter XXL
/// </summary>
namespace ZombieShooterXXL.GUI.Font
{
    /// <summary>
    /// This is the way the GUI Text Alignment is considered for the font writing.
    /// </summary>
    public enum FontAlign
    {
        /// <summary>
        /// Values run -1, 0, 1, so Center is the default value of a FontAlign.
        /// </summary>
        Left=-1, Center, Right
    }
}
