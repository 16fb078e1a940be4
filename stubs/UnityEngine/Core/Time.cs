// Stand-in for the engine (UnityEngine): Time (simulated clocks driven by EngineHost.Step) and Application.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float time { get { return (float)EngineHost.scaledTime; } }
		public static float realtimeSinceStartup { get { return (float)EngineHost.realTime; } }
		public static int frameCount { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>
		/// Fixed true here; in the Unity editor it is false outside Play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }

		public static void LoadLevel(string name) { EngineHost.RequestLevel(name); }

		public static void Quit()
		{
			if( EngineHost.QuitRequested ) return;
			EngineHost.SendToAll("OnApplicationQuit");
			EngineHost.QuitRequested = true;
		}
	}
}
