// Stand-in for the engine (UnityEngine): the host side — scene registry, life cycle and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>
		/// Every frame in this stub lasts exactly 1/60 s of real and unscaled time, unlike Unity,
		/// where the frame time follows the real time that has passed.
		/// </summary>
		const double FrameTime = 1.0 / 60.0;
		const double Epsilon = 1e-9;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static string pendingLevel;
		static bool building;
		static double fixedAccumulator;
		internal static double scaledTime;
		internal static double realTime;

		public static bool QuitRequested { get; internal set; }

		public static void RegisterLevel(string name, Action builder) { levels[name] = builder; }

		public static IEnumerable<GameObject> SceneObjects
		{
			get
			{
				for( int i = 0; i < objects.Count; i++ ) {
					if( !objects[i].destroyed ) yield return objects[i];
				}
			}
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			for( int i = 0; i < components.Count; i++ ) {
				var c = components[i] as T;
				if( c != null && !c.destroyed && c.owner.inScene && c.owner.activeInHierarchy ) yield return c;
			}
		}

		internal static IEnumerable<Object> FindLive(Type type)
		{
			if( type == typeof(GameObject) ) {
				foreach( var go in SceneObjects ) {
					if( go.activeInHierarchy ) yield return go;
				}
			}
			else if( typeof(Component).IsAssignableFrom(type) ) {
				foreach( var c in Live<Component>() ) {
					if( type.IsInstanceOfType(c) ) yield return c;
				}
			}
		}

		public static GameObject MakePrefab(GameObject go)
		{
			if( go.transform.parentTransform != null ) {
				go.transform.parentTransform.children.Remove(go.transform);
				go.transform.parentTransform = null;
			}
			TakeOut(go);
			return go;
		}

		static void TakeOut(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			foreach( var c in go.components ) {
				components.Remove(c);
				var mb = c as MonoBehaviour;
				if( mb != null ) { behaviours.Remove(mb); startQueue.Remove(mb); }
			}
			Coroutines.StopAllOf(go);
			foreach( var child in go.transform.children ) TakeOut(child.owner);
		}

		internal static void Join(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
			components.Add(go.transform);
		}

		internal static void JoinComponent(Component c)
		{
			components.Add(c);
			var mb = c as MonoBehaviour;
			if( mb != null ) behaviours.Add(mb);
		}

		// Brings the life cycle of go (and its children) up to its current active state.
		internal static void Refresh(GameObject go, bool withChildren)
		{
			if( building || !go.inScene || go.destroyed ) return;
			RefreshSelf(go);
			if( !withChildren ) return;
			foreach( var child in go.transform.children.ToArray() ) Refresh(child.owner, true);
		}

		static void RefreshSelf(GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach( var c in go.components.ToArray() ) {
				if( c.destroyed || c.owner != go ) continue;
				var mb = c as MonoBehaviour;
				if( active ) {
					if( !go.activeInHierarchy ) break;
					if( !c.awoken ) {
						c.awoken = true;
						if( mb != null ) {
							startQueue.Add(mb);
							Messages.Send(mb, "Awake", null, false);
						}
					}
					var b = c as Behaviour;
					if( b != null && b.enabledFlag && !c.enableNotified && !c.destroyed && go.activeInHierarchy ) {
						c.enableNotified = true;
						if( mb != null ) Messages.Send(mb, "OnEnable", null, false);
					}
				}
				else if( c.enableNotified ) {
					c.enableNotified = false;
					if( mb != null ) Messages.Send(mb, "OnDisable", null, false);
				}
			}
			if( !active ) Coroutines.StopAllOf(go);
		}

		internal static void RefreshEnabled(Behaviour b)
		{
			if( building || b.destroyed || !b.awoken || !b.owner.inScene || !b.owner.activeInHierarchy ) return;
			var mb = b as MonoBehaviour;
			if( b.enabledFlag && !b.enableNotified ) {
				b.enableNotified = true;
				if( mb != null ) Messages.Send(mb, "OnEnable", null, false);
			}
			else if( !b.enabledFlag && b.enableNotified ) {
				b.enableNotified = false;
				if( mb != null ) Messages.Send(mb, "OnDisable", null, false);
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, double>(obj, scaledTime + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if( obj.destroyed ) return;
			var go = obj as GameObject;
			var c = obj as Component;
			if( go != null ) {
				var parent = go.transform.parentTransform;
				DestroyTree(go);
				if( parent != null ) parent.children.Remove(go.transform);
			}
			else if( c is Transform ) {
				Debug.LogError("Destroying the transform component is not permitted.");
			}
			else if( c != null ) {
				DestroyComponent(c);
				c.owner.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			var mb = c as MonoBehaviour;
			if( c.enableNotified ) {
				c.enableNotified = false;
				if( mb != null ) Messages.Send(mb, "OnDisable", null, false);
			}
			if( mb != null ) {
				if( c.awoken ) Messages.Send(mb, "OnDestroy", null, false);
				Coroutines.Stop(mb, null);
			}
			c.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach( var c in go.components.ToArray() ) {
				if( !c.destroyed ) DestroyComponent(c);
			}
			Coroutines.StopAllOf(go);
			go.destroyed = true;
			foreach( var child in go.transform.children.ToArray() ) DestroyTree(child.owner);
		}

		internal static void RequestLevel(string name)
		{
			if( !levels.ContainsKey(name) ) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = name;
		}

		static void ClearScene()
		{
			objects.Clear();
			components.Clear();
			behaviours.Clear();
			startQueue.Clear();
			pendingDestroys.Clear();
			Coroutines.running.Clear();
		}

		static void LoadPendingLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach( var go in objects.ToArray() ) {
				if( !go.destroyed && go.transform.parentTransform == null ) DestroyTree(go);
			}
			ClearScene();
			Application.loadedLevelName = name;
			building = true;
			try {
				levels[name]();
			}
			finally {
				building = false;
			}
			for( int i = 0; i < objects.Count; i++ ) {
				var go = objects[i];
				if( !go.destroyed && go.inScene && go.activeInHierarchy ) RefreshSelf(go);
			}
		}

		static void RunStarts()
		{
			var waiting = new List<MonoBehaviour>();
			for( int i = 0; i < startQueue.Count; i++ ) {
				var mb = startQueue[i];
				if( mb.destroyed || mb.started || !mb.owner.inScene ) continue;
				if( !mb.enabledFlag || !mb.owner.activeInHierarchy ) { waiting.Add(mb); continue; }
				mb.started = true;
				var routine = Messages.Send(mb, "Start", null, false) as IEnumerator;
				if( routine != null ) Coroutines.Start(mb, routine, null);
			}
			startQueue = waiting;
		}

		// Only behaviours that are enabled and active when the pass begins get it this frame: one
		// switched on during the pass waits for the next frame.
		static void Call(string message)
		{
			var ready = behaviours.FindAll(mb => Ready(mb, message));
			foreach( var mb in ready ) {
				if( Ready(mb, message) ) Messages.Send(mb, message, null, false);
			}
		}

		static bool Ready(MonoBehaviour mb, string message)
		{
			return !mb.destroyed && mb.started && mb.enabledFlag && mb.owner.activeInHierarchy && Messages.Has(mb.GetType(), message);
		}

		internal static void SendToAll(string message)
		{
			foreach( var mb in behaviours.ToArray() ) {
				if( !mb.destroyed ) Messages.Send(mb, message, null, false);
			}
		}

		static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		public static void Step()
		{
			Time.frameCount++;
			realTime += FrameTime;

			if( pendingLevel != null ) LoadPendingLevel();

			RunStarts();

			double scale = Time.timeScale;
			if( scale > 0 ) {
				fixedAccumulator += FrameTime * scale;
				double step = Time.fixedDeltaTime;
				// This loop runs as many fixed steps as the accumulated time allows, unlike Unity,
				// where Time.maximumDeltaTime limits how much time one frame can catch up.
				while( fixedAccumulator >= step - Epsilon ) {
					fixedAccumulator -= step;
					Time.deltaTime = (float)step;
					Call("FixedUpdate");
					Physics.Step((float)step);
				}
			}

			double dt = FrameTime * scale;
			scaledTime += dt;
			Time.deltaTime = (float)dt;
			Call("Update");
			Coroutines.Tick();
			Animation.Advance((float)dt);
			AudioSource.Advance((float)dt);
			Call("LateUpdate");

			var due = new List<Object>();
			do {
				due.Clear();
				pendingDestroys.RemoveAll(p => {
					if( p.Value > scaledTime + Epsilon ) return false;
					due.Add(p.Key);
					return true;
				});
				foreach( var obj in due ) DestroyNow(obj);
			} while( due.Count > 0 );
			Input.EndFrame();
			Compact();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60.0);
			for( int i = 0; i < frames && !QuitRequested; i++ ) Step();
		}

		public static void Reset()
		{
			foreach( var go in objects ) {
				go.destroyed = true;
				foreach( var c in go.components ) c.destroyed = true;
			}
			ClearScene();
			levels.Clear();
			pendingLevel = null;
			building = false;
			fixedAccumulator = 0;
			scaledTime = 0;
			realTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Time.deltaTime = 0f;
			Application.loadedLevelName = "";
			Input.ResetState();
			PlayerPrefs.Reload();
			AudioListener.volume = 1f;
			QuitRequested = false;
			Sparrow.ResetForHost();
		}
	}
}
