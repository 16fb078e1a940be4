/*
 * Runs the game headless from console commands. Start registers the three level builders, loads
 * the config and the Splash level; Main then reads lines until end of input or a quit, passing
 * each to Execute. Each command sets the simulated Input (buttons, axes, keys, mouse) and advances
 * the engine by frames or seconds. Find and Matches pick active objects by a slash path, Click
 * projects an object's point to the screen, Aim steers the mouse axes in a measured feedback loop,
 * and Show prints the level, menu, GUI texts, player health and entities.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using ZombieShooterXXL;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.GUI;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Props;

/// <summary>
/// The console host: the engine's part of starting the game, and a player's commands.
/// </summary>
public static class Host
{
	/// <summary>Registers the levels, reads the bundled config and loads the splash.</summary>
	public static void Start()
	{
		// These names are the ones Application.LoadLevel uses.
		EngineHost.RegisterLevel("Splash", SplashScene.Build);
		EngineHost.RegisterLevel("MainMenu", MainMenuScene.Build);
		EngineHost.RegisterLevel("Graveyard", GraveyardScene.Build);
		// The config is read before the first level loads.
		SparrowConfigIO.Load();
		Application.LoadLevel("Splash");
		// Advances one frame before the first command is read.
		EngineHost.Step();
	}

	/// <summary>Runs one command line; false once the host should end (quit).</summary>
	public static bool Execute(string line, TextWriter output)
	{
		// Splits on spaces and tabs, dropping empties; a blank line does nothing and keeps the
		// host running.
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		// Null when only the command word is given; Number(null) then throws, and "hold" or "axis"
		// without a third word throws IndexOutOfRangeException.
		string arg = words.Length > 1 ? words[1] : null;

		switch (words[0])
		{
			case "wait":
				EngineHost.Run(Number(arg));
				break;
			case "click":
				// A click holds the button for 1/60 s, one frame at 60 fps.
				Click(arg, output, 1f / 60f);
				break;
			case "hold":
				Click(arg, output, Number(words[2]));
				break;
			case "press":
				Input.SetButton(arg, true);
				break;
			case "release":
				Input.SetButton(arg, false);
				break;
			// The button is down for exactly one step, and the release is seen on the next frame.
			case "tap":
				Input.SetButton(arg, true);
				EngineHost.Step();
				Input.SetButton(arg, false);
				break;
			case "axis":
				Input.SetAxis(arg, Number(words[2]));
				break;
			case "key":
				// Case-insensitive, so "escape" gives KeyCode.Escape; an unknown name throws.
				var key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
				Input.SetKey(key, true);
				EngineHost.Step();
				Input.SetKey(key, false);
				break;
			case "aim":
				Aim(arg, output);
				break;
			case "show":
				Show(output);
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown command: " + line.Trim());
				break;
		}
		// Also ends the host when the game asked to quit during this command.
		return !EngineHost.QuitRequested;
	}

	static float Number(string s)
	{
		// The invariant culture reads "0.5" the same under any locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>Active scene objects matching a path: "A/B" is a B with an A above it.</summary>
	static List<GameObject> Find(string path)
	{
		string[] names = path.Split('/');
		return EngineHost.SceneObjects.Where(go => go.activeInHierarchy && Matches(go.transform, names)).ToList();
	}

	/// <summary>
	/// The last name must match t itself, and the earlier names must appear among its ancestors in
	/// order, with ancestors in between skipped. "MainMenu/Start" matches Start under Buttons under
	/// MainMenu: Start matches, Buttons is skipped, MainMenu brings i to -1.
	/// </summary>
	static bool Matches(Transform t, string[] names)
	{
		if (!NameIs(t, names[names.Length - 1]))
			return false;
		int i = names.Length - 2;
		for (var p = t.parent; p != null && i >= 0; p = p.parent)
		{
			if (NameIs(p, names[i]))
				i--;
		}
		return i < 0;
	}

	static bool NameIs(Transform t, string name)
	{
		// Instantiated copies carry the "(Clone)" suffix.
		return t.name == name || t.name == name + "(Clone)";
	}

	/// <summary>The object's point: its box collider's centre, else its position.</summary>
	static Vector3 PointOf(GameObject go)
	{
		var box = go.GetComponent<BoxCollider>();
		return box != null ? go.transform.TransformPoint(box.center) : go.transform.position;
	}

	static Camera MainCamera()
	{
		var go = GameObject.FindGameObjectWithTag("MainCamera");
		return go != null ? go.GetComponent<Camera>() : null;
	}

	/// <summary>Mouse down on NAME, held for the given seconds of frames, then up the next frame.</summary>
	static void Click(string name, TextWriter output, float seconds)
	{
		var go = Find(name).FirstOrDefault();
		if (go == null)
		{
			output.WriteLine("no active object " + name);
			return;
		}
		Camera cam = null;
		// The nearest Camera up the hierarchy is used, such as the GUI root's camera for menu
		// buttons, and otherwise the main camera. If neither exists, cam stays null and the
		// projection below throws.
		for (var t = go.transform; t != null && cam == null; t = t.parent)
			cam = t.GetComponent<Camera>();
		if (cam == null)
			cam = MainCamera();

		Vector3 screen = cam.WorldToScreenPoint(PointOf(go));
		Input.SetMousePosition(new Vector3(screen.x, screen.y, 0f));
		Input.SetMouseButton(0, true);
		// Button held for the given seconds, then released, with one more step so the release
		// registers.
		EngineHost.Run(seconds);
		Input.SetMouseButton(0, false);
		EngineHost.Step();
	}

	/// <summary>
	/// Moves the mouse (axes Mouse X / Mouse Y) each frame until the main camera faces the
	/// nearest active NAME, for at most 10 s; the axes' effect is measured as it goes.
	/// </summary>
	static void Aim(string name, TextWriter output)
	{
		var cam = MainCamera();
		if (cam == null)
		{
			output.WriteLine("no camera");
			return;
		}
		// Gains are degrees of error change per unit of axis; while a gain is zero, each move is a
		// fixed 0.1 nudge toward the error.
		float gainX = 0f, gainY = 0f;
		// 600 frames, the 10 s limit at 60 fps.
		for (int frame = 0; frame < 600; frame++)
		{
			var targets = Find(name);
			if (targets.Count == 0)
			{
				output.WriteLine("no active object " + name);
				break;
			}
			// The nearest match is re-picked each frame by squared distance, so the target can
			// change as things move.
			var target = targets.OrderBy(go => (PointOf(go) - cam.transform.position).sqrMagnitude).First();
			Vector2 error = AimError(cam, PointOf(target));
			// Done once both angles are within 0.5°.
			if (Mathf.Abs(error.x) < 0.5f && Mathf.Abs(error.y) < 0.5f)
				break;

			// With error.x 6° and gainX 2, x is 3, clamped to ±10. Mathf.Sign(0) is 1, so a zero
			// error still nudges positive.
			float x = Mathf.Abs(gainX) > 1e-4f ? Mathf.Clamp(error.x / gainX, -10f, 10f) : Mathf.Sign(error.x) * 0.1f;
			float y = Mathf.Abs(gainY) > 1e-4f ? Mathf.Clamp(error.y / gainY, -10f, 10f) : Mathf.Sign(error.y) * 0.1f;
			Input.SetAxis("Mouse X", x);
			Input.SetAxis("Mouse Y", y);
			EngineHost.Step();

			// The gain is re-estimated from the change the move caused: 6° down to 0° with x = 3
			// gives 2. The old gain stays when the input or the change is too small.
			Vector2 after = AimError(cam, PointOf(target));
			if (Mathf.Abs(x) > 1e-3f && Mathf.Abs(error.x - after.x) > 1e-4f)
				gainX = (error.x - after.x) / x;
			if (Mathf.Abs(y) > 1e-3f && Mathf.Abs(error.y - after.y) > 1e-4f)
				gainY = (error.y - after.y) / y;
		}
		// Zeroed so the view stops moving after aiming.
		Input.SetAxis("Mouse X", 0f);
		Input.SetAxis("Mouse Y", 0f);
	}

	/// <summary>Degrees the target lies right of (x) and above (y) the camera's view direction.</summary>
	static Vector2 AimError(Camera cam, Vector3 point)
	{
		// The target is put into camera space: yaw comes from x against z, pitch from y against
		// horizontal distance, so local (1, 0, 1) gives yaw 45 and pitch 0.
		Vector3 local = Quaternion.Inverse(cam.transform.rotation) * (point - cam.transform.position);
		float yaw = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
		float pitch = Mathf.Atan2(local.y, Mathf.Sqrt(local.x * local.x + local.z * local.z)) * Mathf.Rad2Deg;
		return new Vector2(yaw, pitch);
	}

	static string PathOf(Transform t)
	{
		// Builds the full name from the root down, for example "GUI/MainMenu/Buttons/Start".
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static string Vec(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", v.x, v.y, v.z);
	}

	/// <summary>The screen: level, active menu, the GUI's texts, the player's hp, the world's entities.</summary>
	static void Show(TextWriter output)
	{
		output.WriteLine("level: " + Application.loadedLevelName);
		var menuManager = UnityEngine.Object.FindObjectOfType<MenuManager>();
		var menu = menuManager != null ? menuManager.ActiveMenu : null;
		output.WriteLine("menu: " + (menu != null ? menu.name : "-"));

		foreach (var go in EngineHost.SceneObjects)
		{
			// Only active objects under a root carrying GuiManager, which is the GUI tree.
			if (!go.activeInHierarchy || go.transform.root.GetComponent<GuiManager>() == null)
				continue;
			var textMesh = go.GetComponent<TextMesh>();
			if (textMesh != null)
				output.WriteLine("  " + PathOf(go.transform) + ": \"" + textMesh.text + "\"");
			var spriteText = go.GetComponent<SpriteText>();
			if (spriteText != null)
				output.WriteLine("  " + PathOf(go.transform) + ": \"" + spriteText.Text + "\"");
		}

		var player = UnityEngine.Object.FindObjectOfType<Player>();
		if (player != null)
			output.WriteLine("hp: " + player.HealthPoints + "/" + player.healthPointsMax + (player.isDead ? " dead" : ""));

		// Characters also report the type name of their current state.
		foreach (var entity in UnityEngine.Object.FindObjectsOfType<Entity>())
		{
			string line = "entity " + entity.name + " health " + entity.health + " at " + Vec(entity.transform.position);
			var character = entity as Character;
			if (character != null && character.StateMachine != null && character.StateMachine.CurrentState != null)
				line += " state " + character.StateMachine.CurrentState.GetType().Name;
			output.WriteLine(line);
		}
	}
}

public static class Program
{
	public static void Main()
	{
		Host.Start();
		string line;
		// Stops at end of input, on a quit request, or when Execute returns false.
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Host.Execute(line, Console.Out))
				break;
		}
	}
}
