using System;
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.GUI;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.GUI.Font;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Management;

/// <summary>
/// Small builders for the shapes the scenes repeat. Art is blank: sprites on empty textures,
/// silent clips. Sizes are in pixels at 100 pixels a unit.
/// </summary>
public static class Kit
{
	/// <summary>Where a scene's GUI root sits: far below the world, so world rays never reach it.</summary>
	static readonly Vector3 GuiPosition = new Vector3(0f, -1000f, 0f);

	/// <summary>Glyphs of the blank sprite font.</summary>
	const string Glyphs = "0123456789$/&+-%x:.";

	static SpriteFont font;

	/// <summary>A GameObject under parent (null: top level) at a local position, with components.</summary>
	public static GameObject Go(string name, Transform parent, Vector3 local, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = local;
		foreach (var type in components)
			go.AddComponent(type);
		return go;
	}

	/// <summary>A GameObject under parent at a local position, with component T (returned).</summary>
	public static T Add<T>(string name, Transform parent, Vector3 local) where T : Component
	{
		return Go(name, parent, local).AddComponent<T>();
	}

	/// <summary>A blank sprite of w×h pixels, pivot in the middle.</summary>
	public static Sprite Sprite(int w = 64, int h = 64)
	{
		return UnityEngine.Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(.5f, .5f), 100f);
	}

	/// <summary>A silent clip of the given length.</summary>
	public static AudioClip Clip(string name = "clip", float seconds = 0.5f)
	{
		return AudioClip.Create(name, Mathf.Max(1, (int)(seconds * 44100)), 1, 44100, false);
	}

	/// <summary>A GameObject with a SpriteRenderer showing a blank w×h sprite.</summary>
	public static SpriteRenderer Image(string name, Transform parent, Vector3 local, int w = 64, int h = 64)
	{
		var sr = Add<SpriteRenderer>(name, parent, local);
		sr.sprite = Sprite(w, h);
		return sr;
	}

	/// <summary>The game's GUI Button: blank w×h sprite, BoxCollider sized to it.</summary>
	public static Button Button(string name, Transform parent, Vector3 local, int w = 128, int h = 64)
	{
		var button = Image(name, parent, local, w, h).gameObject.AddComponent<Button>();
		button.GetComponent<BoxCollider>().size = new Vector3(w / 100f, h / 100f, 0.2f);
		return button;
	}

	/// <summary>A button with the sound icons On and Off.</summary>
	public static Button SoundButton(Transform parent, Vector3 local)
	{
		var button = Button("Sound", parent, local);
		Label("On", button.transform, Vector3.zero, "sound on");
		Label("Off", button.transform, Vector3.zero, "sound off");
		return button;
	}

	/// <summary>A SpriteText in the blank sprite font.</summary>
	public static SpriteText Text(string name, Transform parent, Vector3 local, string text = "")
	{
		var st = Add<SpriteText>(name, parent, local);
		st.spriteFont = Font();
		st.text = text;
		return st;
	}

	/// <summary>A TextMesh (its MeshRenderer comes with it).</summary>
	public static TextMesh Label(string name, Transform parent, Vector3 local, string text = "")
	{
		var tm = Add<TextMesh>(name, parent, local);
		tm.text = text;
		return tm;
	}

	/// <summary>A progress Bar on a blank w×h sprite.</summary>
	public static Bar Bar(string name, Transform parent, Vector3 local, int w = 200, int h = 20)
	{
		var sr = Image(name, parent, local, w, h);
		var bar = sr.gameObject.AddComponent<Bar>();
		bar.maxBarSize = new Vector2(w / 100f, h / 100f);
		return bar;
	}

	/// <summary>A menu of type T under the GUI root, in front of its camera; inactive unless asked.</summary>
	public static T Menu<T>(string name, Transform parent, bool active = false) where T : Menu
	{
		var menu = Add<T>(name, parent, new Vector3(0f, 0f, 10f));
		menu.gameObject.SetActive(active);
		return menu;
	}

	/// <summary>
	/// The scene's GUI root "GUI": orthographic Camera (size 5) with GuiManager and a MenuManager
	/// over it, with a hidden background. Menus and HUD go under it.
	/// </summary>
	public static MenuManager GuiRoot()
	{
		var go = Go("GUI", null, GuiPosition, typeof(GuiManager));
		var cam = go.GetComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 5f;
		cam.nearClipPlane = 0.3f;
		cam.farClipPlane = 50f;
		var menuManager = go.AddComponent<MenuManager>();
		menuManager.menuRoot = go.transform;
		menuManager.background = Image("Background", go.transform, new Vector3(0f, 0f, 20f), 1780, 1000).gameObject;
		menuManager.background.SetActive(false);
		return menuManager;
	}

	/// <summary>
	/// A ScrollView of size (GUI units) whose controller camera sits awayX units to the side, out
	/// of the GUI camera's view, with an empty "Content" (rows go under scrollView.scrollViewController.Content).
	/// Content lays out its children from the top of the view: give a row its pivot on its top edge.
	/// </summary>
	public static ScrollView Scroll(string name, Transform parent, Vector3 local, Vector2 size, float awayX)
	{
		var sv = Add<ScrollView>(name, parent, local);
		sv.customSize = true;
		sv.size = new Vector3(size.x, size.y, 0f);
		var ctrl = Add<ScrollViewController>("ScrollViewController", sv.transform, new Vector3(awayX, 0f, 0f));
		ctrl.camera.orthographic = true;
		ctrl.camera.orthographicSize = sv.cameraSize;
		var content = Add<GuiComponent>("Content", ctrl.transform, new Vector3(0f, 0f, 1f));
		ctrl.Content = content.gameObject;
		sv.scrollViewController = ctrl;
		return sv;
	}

	/// <summary>The blank sprite font: one 24×32 glyph per character of Glyphs (a prefab, shared).</summary>
	public static SpriteFont Font()
	{
		if (font != null)
			return font;
		font = Add<SpriteFont>("SpriteFont", null, Vector3.zero);
		font.characters = new List<string>();
		font.characterSprites = new List<Sprite>();
		foreach (char c in Glyphs)
		{
			font.characters.Add(c.ToString());
			font.characterSprites.Add(Sprite(24, 32));
		}
		EngineHost.MakePrefab(font.gameObject);
		return font;
	}
}
