// Usage (one fresh game per test; tests never run in parallel):
//   var game = new Game();              // clean engine, PlayerPrefs, profile; host started (Splash)
//   game.ToGraveyard();                 // or game.ToMainMenu()
//   string screen = game.Run("wait 2", "click Pause", "show");  // host commands; returns their output
//   Assert.Contains("menu: PauseMenu", screen);
//   game.AssertNoErrors();              // no "Error:" line in the log since the start
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using ZombieShooterXXL.Management.Statistics;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game
{
	/// <summary>Everything the host printed and the game logged since the start.</summary>
	public readonly StringWriter Log = new StringWriter();

	public Game()
	{
		Console.SetOut(Log);
		EngineHost.Reset();
		UnityEngine.Random.seed = 1; // the same rolls on every run
		ForgetProfile();
		Host.Start();
	}

	/// <summary>Drops the static PlayerProfile (it outlives EngineHost.Reset; src/ has no reset for it).</summary>
	public static void ForgetProfile()
	{
		typeof(PlayerProfile).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>Runs host commands (see shared/scenes.md) and returns what they printed.</summary>
	public string Run(params string[] lines)
	{
		var output = new StringWriter();
		foreach (var line in lines)
			Host.Execute(line, output);
		Log.Write(output.ToString());
		return output.ToString();
	}

	public string Show() { return Run("show"); }

	public void ToMainMenu() { Run("wait 5.5"); }

	public void ToGraveyard()
	{
		ToMainMenu();
		Run("click Start", "click Graveyard/Choose", "wait 0.5");
	}

	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	public void AssertNoErrors()
	{
		foreach (var line in Log.ToString().Split('\n'))
			Assert.False(line.StartsWith("Error:"), line);
	}
}
