// Stand-in for the engine (UnityEngine): GameObject, a named holder of components in a hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool inScene;
		Transform transformComponent;

		/// <summary>
		/// This field accepts any string, unlike Unity, where setting a tag that is not defined in
		/// the tag manager throws.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach( var type in components ) AddComponent(type);
		}

		internal GameObject(string name, bool joinScene)
		{
			this.name = name;
			transformComponent = new Transform();
			transformComponent.owner = this;
			components.Add(transformComponent);
			if( joinScene ) EngineHost.Join(this);
		}

		public Transform transform { get { return transformComponent; } }

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				for( var t = transformComponent; t != null; t = t.parentTransform ) {
					if( !t.owner.activeFlag ) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if( activeFlag == value ) return;
			activeFlag = value;
			EngineHost.Refresh(this, true);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach( RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true) ) {
				Type needed = req.m_Type0;
				if( needed == null || GetComponent(needed) != null ) continue;
				AddComponent(needed == typeof(Collider) ? typeof(BoxCollider) : needed);
			}
			var component = (Component)Activator.CreateInstance(type, true);
			component.owner = this;
			components.Add(component);
			if( inScene ) {
				EngineHost.JoinComponent(component);
				EngineHost.Refresh(this, false);
			}
			return component;
		}

		public Component GetComponent(Type type)
		{
			foreach( var c in components ) {
				if( !c.destroyed && type.IsInstanceOfType(c) ) return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() where T : Component
		{
			var result = new List<T>();
			CollectOwn(result);
			return result.ToArray();
		}

		void CollectOwn<T>(List<T> result)
		{
			foreach( var c in components ) {
				if( !c.destroyed && c is T ) result.Add((T)(object)c);
			}
		}

		void CollectInChildren<T>(List<T> result, bool includeInactive)
		{
			if( !includeInactive && !activeInHierarchy ) return;
			CollectOwn(result);
			foreach( var child in transformComponent.children ) child.owner.CollectInChildren(result, includeInactive);
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			var all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var result = new List<T>();
			CollectInChildren(result, includeInactive);
			return result.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var all = new List<Component>();
			CollectInChildren(all, includeInactive);
			return all.FindAll(type.IsInstanceOfType).ToArray();
		}

		public void SendMessage(string methodName) { Send(methodName, null, false); }

		public void SendMessage(string methodName, object value) { Send(methodName, value, true); }

		/// <summary>
		/// No error is logged when no component has the method, unlike Unity, where the default
		/// SendMessageOptions.RequireReceiver logs one.
		/// </summary>
		void Send(string methodName, object value, bool hasValue)
		{
			foreach( var c in components.ToArray() ) {
				var mb = c as MonoBehaviour;
				if( mb != null && !mb.destroyed ) Messages.Send(mb, methodName, value, hasValue);
			}
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, where
		/// FindGameObjectWithTag throws for such a tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach( var go in EngineHost.SceneObjects ) {
				if( go.tag == tag && go.activeInHierarchy ) return go;
			}
			return null;
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}
}
