using UnityEngine;

namespace ZombieShooterXXL.Tools.Particle {
	/// <summary>
	/// Treats the ParticleSystems of its object and children as one effect.
	/// </summary>
	public class GenericParticleSystem : MonoBehaviour {
		/// <summary>
		/// The longest duration of the systems, in seconds.
		/// </summary>
		public float Duration {
			get { return Longest(system => system.duration); }
		}

		/// <summary>
		/// The longest start lifetime of the systems' particles, in seconds.
		/// </summary>
		public float StartLifeTime {
			get { return Longest(system => system.startLifetime); }
		}

		public void Play() {
			foreach( ParticleSystem system in GetComponentsInChildren<ParticleSystem>() ) {
				system.Play();
			}
		}

		private float Longest( System.Func<ParticleSystem, float> value ) {
			float longest = 0f;
			foreach( ParticleSystem system in GetComponentsInChildren<ParticleSystem>() ) {
				longest = Mathf.Max(longest, value(system));
			}
			return longest;
		}
	}
}
