/*
 * Build targets that key the SCTargets store and build-name maps.
 */
namespace SparrowConfig
{
    public enum enTargetPlatform
    {
        GOOGLE,
        AMAZON,
        NOKIAX,
        WP8,
        IOS,
        W8
    };
}
