using UnityEngine;

namespace ZombieShooterXXL.Tools {
	/// <summary>
	/// Base of the managers: one instance per scene, reachable through the static Instance.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		private static T instance;

		private bool singletonInitialized;

		/// <summary>
		/// The scene's active object of type T, or null where the scene has none. A destroyed
		/// instance (after a level load) compares equal to null, so it is looked up again.
		/// </summary>
		public static T Instance {
			get {
				if( (MonoBehaviour)instance == null ) {
					instance = (T)FindObjectOfType(typeof(T));
					var singleton = instance as Singleton<T>;
					if( singleton != null ) {
						singleton.EnsureInitialized();
					}
				}
				return instance;
			}
		}

		protected virtual void Awake() {
			instance = this as T;
			EnsureInitialized();
		}

		/// <summary>
		/// Runs once per object, at its Awake or at the first Instance access, whichever comes
		/// first.
		/// </summary>
		public virtual void InitializeSingleton() {
		}

		private void EnsureInitialized() {
			if( singletonInitialized ) {
				return;
			}

			// Set before the call, since the setup may reach Instance again.
			singletonInitialized = true;
			InitializeSingleton();
		}
	}
}
