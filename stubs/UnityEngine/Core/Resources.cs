// Stand-in for the engine (UnityEngine): Resources.Load reads text assets from Resources/ beside the program.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			// Only .xml or .txt files are found, always as TextAsset; Unity loads any asset type.
			foreach( var ext in new[] { ".xml", ".txt" } ) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if( File.Exists(file) ) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		internal TextAsset(string text) { content = text; }

		public string text { get { return content; } }

		public override string ToString() { return content; }
	}

	public class ScriptableObject : Object
	{
	}
}
