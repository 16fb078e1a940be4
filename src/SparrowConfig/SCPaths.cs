/*
 * Holds the static path and resource-name strings used to locate the build configuration and the
 * runtime config file.
 */
namespace SparrowConfig
{
    public class SCPaths
    {

        public static string BUILD_CONFIG_PATH = "/../SparrowBuildConfig";
        public static string BUILD_CONFIG_FILE = "/SparrowBuildConfig.xml";
        public static string CONFIG_RESOURCE_NAME = "Sparrow/config";
        public static string CONFIG_FILE = "/Resources/Sparrow/config.xml";
        /// <summary>
        /// Static fields initialise in textual order, so CONFIG_FILE must stay above this line; the
        /// result here is Assets/Resources/Sparrow/config.xml.
        /// </summary>
        public static string CONFIG_ASSET_PATH = "Assets" + CONFIG_FILE;
        public static string MANIFEST_TARGET_PATH = "/Plugins/Android/AndroidManifest.xml";
    }
}
