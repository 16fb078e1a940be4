/*
 * Projectile launched along its facing at startingVelocity. On its first collision it spawns an
 * explosion aligned to the surface, gives it the firing weapon and destroys itself; with no hit,
 * it destroys itself after autoDestructDelay seconds.
 */
using UnityEngine;
using ZombieShooterXXL.Effects;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Props {
	public class Shell : MonoBehaviour {
		public GameObject explosion;
		public Vector3 startingVelocity = new Vector3(0, 0, 15);
		public float autoDestructDelay = 5;
		private bool exploded;
		private float currentTime;

		[HideInInspector]
		public Weapon weapon;

		private void Awake() {
			rigidbody.velocity = transform.rotation * startingVelocity;
		}

		private void Update() {
			currentTime += Time.deltaTime;
			if( currentTime >= autoDestructDelay ) {
				Destroy(gameObject);
			}
		}

		public void OnEnable() {
			exploded = false;
		}

		public void OnCollisionEnter(Collision collision) {
			// Several contacts can arrive before Destroy takes effect, so only the first one
			// explodes.
			if( exploded ) {
				return;
			}

			exploded = true;

			ContactPoint contact = collision.contacts[0];
			Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
			Vector3 position = contact.point;
			var go = Singleton<EffectManager>.Instance.SpawnEffect(explosion, position, rotation, true);
			var explosionEffect = go.GetComponent<Explosion>();
			explosionEffect.SetWeapon(weapon);
			Destroy(gameObject);
		}
	}
}
