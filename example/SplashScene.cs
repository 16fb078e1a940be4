using UnityEngine;

/// <summary>The splash level: a camera and the Splash script, which loads the main menu after 5 s.</summary>
public static class SplashScene
{
	public static void Build()
	{
		var cam = Kit.Add<Camera>("Camera", null, Vector3.zero);
		cam.gameObject.tag = "MainCamera";
		Kit.Add<Splash>("Splash", null, Vector3.zero);
	}
}
