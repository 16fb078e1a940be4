// Stand-in for the engine (UnityEngine): MonoBehaviour (script base) and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartByName(methodName, null, false); }

		Coroutine StartByName(string methodName, object value, bool hasValue)
		{
			var routine = Messages.Send(this, methodName, value, hasValue) as IEnumerator;
			if( routine == null ) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + name);
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }

		public void StopAllCoroutines() { Coroutines.Stop(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int lastFrame;
		internal double resumeAt;
		internal Coroutine waitingFor;
		internal Coroutine waiter;
	}

	// Runs every coroutine once a frame after Update, in start order.
	internal static class Coroutines
	{
		internal static List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if( routine == null ) return null;
			if( Object.IsNull(owner) || !owner.owner.inScene || !owner.owner.activeInHierarchy ) {
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, methodName = methodName };
			co.stack.Push(routine);
			running.Add(co);
			Advance(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach( var co in running ) {
				if( co.owner == (object)owner && (methodName == null || co.methodName == methodName) ) co.done = true;
			}
		}

		internal static void StopAllOf(GameObject go)
		{
			foreach( var co in running ) {
				if( co.owner.owner == go ) co.done = true;
			}
		}

		// Resumes the coroutine until it yields something that makes it wait.
		static void Advance(Coroutine co)
		{
			co.lastFrame = Time.frameCount;
			co.waitingFor = null;
			co.resumeAt = 0;
			while( !co.done ) {
				var top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				}
				catch( System.Exception e ) {
					Debug.LogError(e.ToString());
					co.done = true;
					return;
				}
				if( co.done ) return;
				if( !more ) {
					co.stack.Pop();
					if( co.stack.Count > 0 ) continue;
					co.done = true;
					// The coroutine waiting for this one goes on in the same frame.
					var w = co.waiter;
					if( w != null && !w.done && w.waitingFor == co ) Advance(w);
					return;
				}
				object y = top.Current;
				var wait = y as WaitForSeconds;
				var nested = y as IEnumerator;
				if( wait != null ) co.resumeAt = EngineHost.scaledTime + wait.seconds;
				else if( y is Coroutine && !((Coroutine)y).done ) {
					co.waitingFor = (Coroutine)y;
					co.waitingFor.waiter = co;
				}
				else if( nested != null ) { co.stack.Push(nested); continue; }
				return;
			}
		}

		internal static void Tick()
		{
			int count = running.Count;
			for( int i = 0; i < count; i++ ) {
				var co = running[i];
				if( co.done || co.lastFrame == Time.frameCount ) continue;
				if( co.owner.destroyed || !co.owner.owner.activeInHierarchy ) { co.done = true; continue; }
				if( co.waitingFor != null && !co.waitingFor.done ) continue;
				if( co.resumeAt > EngineHost.scaledTime + 1e-9 ) continue;
				Advance(co);
			}
			running.RemoveAll(c => c.done);
		}
	}
}
