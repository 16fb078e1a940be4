using UnityEngine;

namespace ZombieShooterXXL.Tools.StateMachine {
	/// <summary>
	/// A state of a StateMachine; the owner is passed to every call, so one instance serves one
	/// owner at a time.
	/// </summary>
	public class State {
		/// <summary>
		/// The owner's animation clips that belong to this state.
		/// </summary>
		public string[] animationNames;
		public bool debug;

		public virtual void Enter( MonoBehaviour entity ) {
		}

		public virtual void Update( MonoBehaviour entity ) {
		}

		public virtual void Exit( MonoBehaviour entity ) {
		}

		/// <summary>
		/// Returns true when the state took the message.
		/// </summary>
		public virtual bool OnMessage( Message message ) {
			return false;
		}

		public string GetRandomStateAnimationName() {
			if( animationNames == null || animationNames.Length == 0 ) {
				return null;
			}

			return animationNames[Random.Range(0, animationNames.Length)];
		}

		/// <summary>
		/// Cross-fades a random one of the state's clips on the entity's Animation.
		/// </summary>
		public void PlayRandomStateAnimation( MonoBehaviour entity ) {
			string animationName = GetRandomStateAnimationName();
			if( animationName != null ) {
				entity.animation.CrossFade(animationName);
			}
		}

		/// <summary>
		/// True while any of the state's clips plays on the entity's Animation.
		/// </summary>
		public bool IsStateAnimationPlaying( MonoBehaviour entity ) {
			if( animationNames == null ) {
				return false;
			}

			foreach( string animationName in animationNames ) {
				if( entity.animation.IsPlaying(animationName) ) {
					return true;
				}
			}
			return false;
		}
	}
}
