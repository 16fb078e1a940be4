// Stand-in for the engine (UnityEngine): Instantiate's copy of a hierarchy with its serialised fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Skip = new object();
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if( Object.IsNull(original) ) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcRoot = original as GameObject;
			if( srcRoot == null && original is Component ) srcRoot = ((Component)original).owner;
			if( srcRoot == null ) {
				var copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<Component>();
			var created = new List<GameObject>();
			var root = CloneTree(srcRoot, null, map, pairs, created);
			root.name = srcRoot.name + "(Clone)";
			root.transform.localPosition = placed ? position : srcRoot.transform.position;
			root.transform.localRotation = placed ? rotation : srcRoot.transform.rotation;
			foreach( var src in pairs ) CopyFields(src, (Component)map[src], map);
			foreach( var go in created ) {
				EngineHost.Join(go);
				for( int i = 1; i < go.components.Count; i++ ) EngineHost.JoinComponent(go.components[i]);
			}
			EngineHost.Refresh(root, true);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs, List<GameObject> created)
		{
			var go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.activeFlag = src.activeFlag;
			created.Add(go);
			map[src] = go;
			map[src.transform] = go.transform;
			var t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if( parent != null ) {
				t.parentTransform = parent;
				parent.children.Add(t);
			}
			foreach( var c in src.components ) {
				if( c is Transform || c.destroyed ) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = go;
				if( c is Behaviour ) ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
				go.components.Add(n);
				map[c] = n;
				pairs.Add(c);
			}
			foreach( var child in src.transform.children ) CloneTree(child.owner, t, map, pairs, created);
			return go;
		}

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if( fieldCache.TryGetValue(type, out fields) ) return fields;
			var list = new List<FieldInfo>();
			for( var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType ) {
				foreach( var f in t.GetFields(Flags) ) {
					if( f.IsDefined(typeof(NonSerializedAttribute), false) ) continue;
					if( t.Assembly != engine ) {
						// Script fields: what the engine serialises.
						if( f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) ) continue;
						if( typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType) ) continue;
					}
					list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach( var f in Fields(src.GetType()) ) {
				object v = f.DeclaringType.Assembly == engine ? EngineValue(f.GetValue(src), map) : ScriptValue(f.GetValue(src), map);
				if( v != Skip ) f.SetValue(dst, v);
			}
		}

		static object Remap(Object o, Dictionary<object, object> map)
		{
			object mapped;
			return map.TryGetValue(o, out mapped) ? mapped : o;
		}

		// A script field's value as the engine would serialise it, or Skip.
		static object ScriptValue(object v, Dictionary<object, object> map)
		{
			// A null stays null and every value type is copied as it stands; Unity's serializer
			// instead gives a null field of a [Serializable] class a new instance and does not
			// copy custom structs that lack [Serializable].
			if( v == null || v is string || v.GetType().IsValueType ) return v;
			if( v is Object ) return Remap((Object)v, map);
			var type = v.GetType();
			if( type.Assembly == engine ) return EngineValue(v, map);
			// Arrays and lists nested inside one another are copied here too, while Unity's
			// serializer skips jagged arrays and nested container types.
			if( v is Array ) {
				var a = (Array)v;
				var copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for( int i = 0; i < a.Length; i++ ) {
					var e = ScriptValue(a.GetValue(i), map);
					copy.SetValue(e == Skip ? null : e, i);
				}
				return copy;
			}
			if( type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ) {
				var copy = (IList)Activator.CreateInstance(type);
				foreach( var item in (IList)v ) {
					var e = ScriptValue(item, map);
					copy.Add(e == Skip ? null : e);
				}
				return copy;
			}
			if( type.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) ) {
				var copy = RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(v, copy, map);
				return copy;
			}
			return Skip;
		}

		// An engine component's state: everything is copied, collections and engine objects deeply.
		static object EngineValue(object v, Dictionary<object, object> map)
		{
			if( v == null || v is string || v is Delegate || v.GetType().IsValueType ) return v;
			if( v is Object ) return Remap((Object)v, map);
			object done;
			if( map.TryGetValue(v, out done) ) return done;
			var type = v.GetType();
			if( v is Array ) {
				var a = (Array)v;
				var copy = Array.CreateInstance(type.GetElementType(), a.Length);
				map[v] = copy;
				for( int i = 0; i < a.Length; i++ ) copy.SetValue(EngineValue(a.GetValue(i), map), i);
				return copy;
			}
			if( v is IDictionary ) {
				var copy = (IDictionary)Activator.CreateInstance(type);
				map[v] = copy;
				foreach( DictionaryEntry e in (IDictionary)v ) copy[EngineValue(e.Key, map)] = EngineValue(e.Value, map);
				return copy;
			}
			if( v is IList ) {
				var copy = (IList)Activator.CreateInstance(type);
				map[v] = copy;
				foreach( var item in (IList)v ) copy.Add(EngineValue(item, map));
				return copy;
			}
			var add = type.IsGenericType && v is IEnumerable ? type.GetMethod("Add") : null;
			if( add != null && add.GetParameters().Length == 1 && type.GetConstructor(Type.EmptyTypes) != null ) {
				var copy = Activator.CreateInstance(type);
				map[v] = copy;
				foreach( var item in (IEnumerable)v ) add.Invoke(copy, new[] { EngineValue(item, map) });
				return copy;
			}
			if( type.Assembly == engine ) {
				var copy = RuntimeHelpers.GetUninitializedObject(type);
				map[v] = copy;
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}
	}
}
