// Stand-in for the engine (UnityEngine): legacy Animation with timed clips, a play queue and
// animation events sent as messages; Animator only keeps its speed (no skinning or blending).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public float floatParameter;
		public string stringParameter;
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent( AnimationEvent evt ) { events.Add(evt); }
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;

		internal AnimationState( AnimationClip clip, string name )
		{
			this.clip = clip;
			this.name = name;
			speed = 1f;
		}

		public string name { get; private set; }
		public float length { get { return clip.length; } }
		public float time { get; set; }
		public float speed { get; set; }
	}

	public class Animation : Behaviour
	{
		// Serialised so that clones of a prefab get the clips.
		public List<AnimationClip> clips = new List<AnimationClip>();
		public List<string> clipNames = new List<string>();

		[NonSerialized] private Dictionary<string, AnimationState> states;
		[NonSerialized] private AnimationState current;
		[NonSerialized] private Queue<AnimationState> queued = new Queue<AnimationState>();

		public void AddClip( AnimationClip clip, string newName )
		{
			clips.Add(clip);
			clipNames.Add(newName);
			if( states != null ) states[newName] = new AnimationState(clip, newName);
		}

		private Dictionary<string, AnimationState> States()
		{
			if( states == null ) {
				states = new Dictionary<string, AnimationState>();
				for( int i = 0; i < clips.Count; i++ ) {
					states[clipNames[i]] = new AnimationState(clips[i], clipNames[i]);
				}
			}
			return states;
		}

		public AnimationState this[string name]
		{
			get {
				AnimationState s;
				return States().TryGetValue(name, out s) ? s : null;
			}
		}

		public bool IsPlaying( string name )
		{
			var s = this[name];
			return s != null && s.playing;
		}

		// A clip that is already playing goes on without rewinding.
		public bool Play( string animation )
		{
			var s = Find(animation);
			if( s == null ) return false;
			queued.Clear();
			Start(s);
			return true;
		}

		// No blending: the same as Play.
		public void CrossFade( string animation )
		{
			Play(animation);
		}

		// Starts when the current clip ends (at once if nothing plays).
		public AnimationState CrossFadeQueued( string animation )
		{
			var s = Find(animation);
			if( s == null ) return null;
			if( current == null ) Start(s);
			else queued.Enqueue(s);
			return s;
		}

		private AnimationState Find( string animation )
		{
			var s = this[animation];
			if( s == null ) Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
			return s;
		}

		private void Start( AnimationState s )
		{
			if( current == s && s.playing ) return;
			if( current != null ) {
				current.playing = false;
				current.time = 0f;
			}
			current = s;
			s.time = 0f;
			s.playing = true;
		}

		// Called by the frame loop after Update and coroutines, with the scaled frame time.
		internal static void Advance( float dt )
		{
			foreach( var a in new List<Animation>(EngineHost.Live<Animation>()) ) {
				if( a != null && a.enabled ) a.Tick(dt);
			}
		}

		private void Tick( float dt )
		{
			var s = current;
			if( s == null ) return;
			float len = s.length;
			float from = s.time, to = from + dt * s.speed;
			var mode = s.clip.wrapMode;

			if( mode == WrapMode.Loop || mode == WrapMode.PingPong ) {
				if( len <= 0f ) return;
				while( to >= len ) {
					s.time = to - len;
					if( !Fire(s, from, len, false) ) return;
					from = 0f;
					to -= len;
				}
				s.time = to;
				Fire(s, from, to, false);
			}
			else if( mode == WrapMode.ClampForever ) {
				to = Mathf.Min(to, len);
				s.time = to;
				Fire(s, from, to, to >= len && from < len);
			}
			else if( to >= len ) {
				s.time = len;
				if( !Fire(s, from, len, true) ) return;
				s.playing = false;
				s.time = 0f;
				current = null;
				if( queued.Count > 0 ) Start(queued.Dequeue());
			}
			else {
				s.time = to;
				Fire(s, from, to, false);
			}
		}

		// Sends the events in [from, to) (or [from, to] at the clip's end); false once the clip was
		// replaced or stopped by a receiver.
		private bool Fire( AnimationState s, float from, float to, bool end )
		{
			foreach( var e in s.clip.events ) {
				if( e.time < from || e.time > to || (e.time == to && !end) ) continue;
				Send(e);
				if( this == null || current != s || !s.playing ) return false;
			}
			return true;
		}

		// The argument follows the receiving method's parameter: an int or enum takes intParameter.
		private void Send( AnimationEvent e )
		{
			Type p = ParameterOf(e.functionName);
			object arg = null;
			if( p == typeof(int) || (p != null && p.IsEnum) ) arg = e.intParameter;
			else if( p == typeof(float) ) arg = e.floatParameter;
			else if( p == typeof(string) ) arg = e.stringParameter;
			else if( p == typeof(AnimationEvent) ) arg = e;
			if( p == null ) gameObject.SendMessage(e.functionName);
			else gameObject.SendMessage(e.functionName, arg);
		}

		private Type ParameterOf( string method )
		{
			foreach( var b in GetComponents<MonoBehaviour>() ) {
				var ms = Messages.Find(b.GetType(), method);
				if( ms == null ) continue;
				var ps = ms[0].GetParameters();
				return ps.Length == 1 ? ps[0].ParameterType : null;
			}
			return null;
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;

		public void Play( string stateName ) { }
	}
}
