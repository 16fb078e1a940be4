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
			get {
				float duration = 0f;
				foreach( ParticleSystem system in GetComponentsInChildren<ParticleSystem>() ) {
					duration = Mathf.Max(duration, system.duration);
				}
				return duration;
			}
		}

		/// <summary>
		/// The longest start lifetime of the systems' particles, in seconds.
		/// </summary>
		public float StartLifeTime {
			get {
				float lifeTime = 0f;
				foreach( ParticleSystem system in GetComponentsInChildren<ParticleSystem>() ) {
					lifeTime = Mathf.Max(lifeTime, system.startLifetime);
				}
				return lifeTime;
			}
		}

		public void Play() {
			foreach( ParticleSystem system in GetComponentsInChildren<ParticleSystem>() ) {
				system.Play();
			}
		}
	}
}
