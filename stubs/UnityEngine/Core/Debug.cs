// Stand-in for the engine (UnityEngine): Debug writes to standard output; Gizmos draws nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

		public static void LogError(object message) { Console.WriteLine("Error: " + message); }

		public static void Break() { Console.WriteLine("Debug.Break"); }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to) { }

		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}
}
