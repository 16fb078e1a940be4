/*
 * Maps build target platforms to Android stores and to build names in two static dictionaries;
 * SparrowConfigIO.Load walks the store map to choose the configured store.
 */
using System.Collections.Generic;
using static Sparrow;

namespace SparrowConfig
{
    public class SCTargets
    {
        /// <summary>
        /// Only the three Android platforms have entries, so reading WP8, IOS or W8 through the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<enTargetPlatform, AndroidStore> _targetStores = new Dictionary<enTargetPlatform,AndroidStore>(
        ){
            {enTargetPlatform.AMAZON, AndroidStore.Amazon},
            {enTargetPlatform.GOOGLE, AndroidStore.GooglePlay},
            {enTargetPlatform.NOKIAX, AndroidStore.NokiaStore}
        };

        public static Dictionary<enTargetPlatform, string> _buildNames = new Dictionary<enTargetPlatform,string>(
        ){
            {enTargetPlatform.AMAZON, "AmazonDroid"},
            {enTargetPlatform.GOOGLE, "GoogleDroid"},
            {enTargetPlatform.NOKIAX, "NokiaXDroid"},
            {enTargetPlatform.WP8,    "WP8"},
            {enTargetPlatform.IOS,    "IOS"},
            {enTargetPlatform.W8,     "W8"},
        };

    }
}
