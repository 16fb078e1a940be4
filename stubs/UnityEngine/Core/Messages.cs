// Stand-in for the engine (UnityEngine): calls script messages by name (nearest declaration, any visibility).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		sealed class Handler
		{
			internal MethodInfo method;
			internal Type parameter;
		}

		static readonly Dictionary<(Type, string), Handler[]> cache = new Dictionary<(Type, string), Handler[]>();

		// The overloads of name declared by the type nearest to the runtime type, or null.
		static Handler[] Handlers(Type type, string name)
		{
			Handler[] found;
			if( cache.TryGetValue((type, name), out found) ) return found;
			for( var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType ) {
				var list = new List<Handler>();
				foreach( var m in t.GetMethods(Flags) ) {
					if( m.Name != name || m.IsGenericMethodDefinition ) continue;
					var ps = m.GetParameters();
					if( ps.Length <= 1 ) list.Add(new Handler { method = m, parameter = ps.Length == 1 ? ps[0].ParameterType : null });
				}
				if( list.Count > 0 ) { found = list.ToArray(); break; }
			}
			cache[(type, name)] = found;
			return found;
		}

		// The methods a message name reaches on type (nearest declaration), or null.
		internal static MethodInfo[] Find(Type type, string name)
		{
			var handlers = Handlers(type, name);
			return handlers == null ? null : Array.ConvertAll(handlers, h => h.method);
		}

		internal static bool Has(Type type, string name) { return Handlers(type, name) != null; }

		// Calls the message on target; exceptions are logged like the engine does. Returns the method's result.
		internal static object Send(MonoBehaviour target, string name, object value, bool hasValue)
		{
			var handlers = Handlers(target.GetType(), name);
			if( handlers == null ) return null;
			Handler h = handlers[0];
			foreach( var c in handlers ) {
				if( (c.parameter != null) == hasValue ) { h = c; break; }
			}
			object[] args = h.parameter == null ? null : new[] { Convert(value, h.parameter) };
			try {
				return h.method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch( Exception e ) {
				Debug.LogError(e.ToString());
				return null;
			}
		}

		static object Convert(object value, Type type)
		{
			if( value == null ) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if( type.IsInstanceOfType(value) ) return value;
			if( type.IsEnum ) return Enum.ToObject(type, value);
			return System.Convert.ChangeType(value, type);
		}
	}
}
