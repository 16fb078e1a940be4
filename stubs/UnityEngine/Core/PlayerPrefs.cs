// Stand-in for the engine (UnityEngine): PlayerPrefs in memory, kept in the file PLAYERPREFS_FILE names (if set).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		static bool loaded;

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); } }

		static void EnsureLoaded()
		{
			if( loaded ) return;
			loaded = true;
			string path = FilePath;
			if( string.IsNullOrEmpty(path) || !File.Exists(path) ) return;
			foreach( var line in File.ReadAllLines(path) ) {
				int tab = line.LastIndexOf('\t');
				int value;
				if( tab > 0 && int.TryParse(line.Substring(tab + 1), out value) ) ints[line.Substring(0, tab)] = value;
			}
		}

		internal static void Reload()
		{
			ints.Clear();
			loaded = false;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			EnsureLoaded();
			int value;
			return ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Each SetInt writes the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			EnsureLoaded();
			ints[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			EnsureLoaded();
			ints.Clear();
			Save();
		}

		public static void Save()
		{
			string path = FilePath;
			if( string.IsNullOrEmpty(path) ) return;
			var text = new StringBuilder();
			foreach( var pair in ints ) text.Append(pair.Key).Append('\t').Append(pair.Value).Append('\n');
			File.WriteAllText(path, text.ToString());
		}
	}
}
