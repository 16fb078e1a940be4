// Stand-in for the engine (UnityEngine): Component and Behaviour, the parts attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		// Life cycle state kept by EngineHost.
		internal bool awoken;
		internal bool enableNotified;
		internal bool started;

		internal override string GetName() { return owner != null ? owner.name : base.GetName(); }
		internal override void SetName(string value) { if( owner != null ) owner.name = value; else base.SetName(value); }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		/// <summary>
		/// The tag is read-only in this stub, unlike Unity, where Component.tag can also be set and
		/// then changes the tag of its GameObject.
		/// </summary>
		public string tag
		{
			get { return owner.tag; }
		}

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }

		public Animation animation { get { return owner.animation; } }
		public AudioSource audio { get { return owner.audio; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Camera camera { get { return owner.camera; } }
		public Renderer renderer { get { return owner.renderer; } }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if( enabledFlag == value ) return;
				enabledFlag = value;
				EngineHost.RefreshEnabled(this);
			}
		}
	}
}
