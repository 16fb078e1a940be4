/*
 * Parses the Sparrow config XML from Resources into static fields for the Android store, bundle
 * version and version code, so Load must run before those fields are read.
 */
using System.Collections.Generic;
using System.Xml.Linq;

using UnityEngine;
using static Sparrow;
using SparrowConfig;

public class SparrowConfigIO {

    public static AndroidStore _store;
    public static string _version;
    public static int    _versionCode;


    public SparrowConfigIO()
    {
    }
    
    public static void Load() {

        XElement el;

        string configText = (Resources.Load(SCPaths.CONFIG_RESOURCE_NAME) as TextAsset).ToString();

        XDocument xdoc = XDocument.Parse(configText);

        // GooglePlay stays when STORE is missing or holds no known store child; if several match,
        // the last one visited wins.
        _store = AndroidStore.GooglePlay;
        el = xdoc.Root.Element(SCXMLTags.STORE);
        if ( el != null )
        {
            foreach ( KeyValuePair<enTargetPlatform, Sparrow.AndroidStore> kp in SCTargets._targetStores )
            {
                if ( el.Element(kp.Value.ToString()) != null )
                {
                    _store = kp.Value;
                }
            }
        }

		el = xdoc.Root.Element(SCXMLTags.BUNDLE_VERSION);
		if ( el != null )
		{
			_version = el.Value;
		}

		el = xdoc.Root.Element(SCXMLTags.BUNDLE_VERSION_CODE);
		if ( el != null )
		{
			// A non-numeric value makes TryParse set _versionCode to 0.
			int.TryParse(el.Value, out _versionCode);
		}

    }
}
