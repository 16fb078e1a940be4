/*
 * Base for damageable scene objects. Health drops through Hit or the Health setter, and reaching
 * zero runs Die, which disables colliders, raises OnDeath, shows the death effect and, if
 * despawnOnDeath is set, despawns. Despawn raises OnDespawn, shows the despawn effect and destroys
 * the object unless pool is set.
 */
using UnityEngine;
using ZombieShooterXXL.Effects;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Props {
	public class Entity : MonoBehaviour {
		public delegate void DeathHandler( Entity entity );

		public delegate void DespawnHandler( Entity entity );

		public DeathHandler OnDeath;
		public DespawnHandler OnDespawn;

		public PhysicalMaterial material;
		public int health = 100;
		public bool isDestructable = true;
		public bool allowBulletHoles = true;
		public bool despawnOnDeath = true;
		/// <summary>
		/// When true, Despawn keeps the game object, and every effect is spawned with the same
		/// flag.
		/// </summary>
		protected bool pool;
		public GameObject spawnEffect;
		public GameObject deathEffect;
		public GameObject despawnEffect;
		protected Collider[] colliders;

		public int Health {
			get { return health; }
			set { SetHealth(value); }
		}

		public virtual void Awake() {
			colliders = GetComponentsInChildren<Collider>();
		}

		public virtual void Start() {
			if( spawnEffect != null ) {
				ShowSpawnEffect();
			}

			// An object placed with zero health dies as soon as it starts.
			if( health == 0 ) {
				Die();
			}
		}

		public virtual void SetHealth( int newHealth ) {
			// The change is taken before assigning, so health 30 set to -10 gives a change of -40
			// and Die(40).
			int healthChange = newHealth - health;

			health = newHealth;
			if( health <= 0 ) {
				Die(Mathf.Abs(healthChange));
			}
		}

		public void Die() {
			Die(0);
		}

		public virtual void Die( int inflictedDamage ) {
			// Forces zero, which also covers a direct Die call on an entity that still had health.
			health = 0;
			SetCollidersEnabled(false);

			// Listeners run before effects and despawning, while the object still exists.
			if( OnDeath != null ) {
				OnDeath(this);
			}

			ShowDeathEffect(inflictedDamage);

			if( despawnOnDeath ) {
				Despawn();
			}
		}

		public virtual void Despawn() {
			Despawn(true);
		}

		public virtual void Despawn( bool showEffect ) {
			if( OnDespawn != null ) {
				OnDespawn(this);
			}

			if( despawnEffect != null && showEffect ) {
				ShowDespawnEffect();
			}
			if( !pool ) {
				Destroy(gameObject);
			}
		}

		public virtual void Hit( int damage ) {
			if( !isDestructable || Health <= 0 ) {
				return;
			}

			// Abs means a negative damage value still lowers health rather than healing.
			Health -= Mathf.Abs(damage);
		}

		public virtual void Hit( int damage, string colliderTag ) {
			Hit(damage);
		}

		public bool IsDead() {
			return health <= 0;
		}

		public virtual void Reset( Entity template ) {
			// Handlers are dropped so that listeners from the entity's earlier use are not called
			// again.
			OnDeath = null;
			OnDespawn = null;

			health = template.health;
			isDestructable = template.isDestructable;
			if( collider != null && template.collider != null ) {
				collider.enabled = template.collider.enabled;
			}
		}

		public void PlaySoundByChance( float chance, AudioClip audioClip ) {
			if( audio == null || !audio.enabled ) {
				return;
			}

			// With chance 0.25, 25 of the integers 0 to 99 fall below 25, so the clip plays a
			// quarter of the time; 1 or more always plays.
			int randomInt = Random.Range(0, 100);
			if( randomInt < 100 * chance ) {
				audio.clip = audioClip;
				audio.Play();
			}
		}

		public void SetCollidersEnabled( bool collisionsEnabled ) {
			foreach( Collider collider in colliders ) {
				collider.enabled = collisionsEnabled;
			}
		}

		protected virtual void ShowSpawnEffect() {
			if( spawnEffect == null ) {
				return;
			}

			var effectManager = Singleton<EffectManager>.Instance;
			effectManager.SpawnEffect(spawnEffect, transform.position, spawnEffect.transform.rotation, pool);
		}

		protected virtual void ShowDeathEffect( int inflictedDamage ) {
			if( deathEffect == null ) {
				return;
			}

			var effectManager = Singleton<EffectManager>.Instance;
			effectManager.SpawnEffect(deathEffect, transform.position, transform.rotation, pool);
		}

		protected virtual void ShowDespawnEffect() {
			if( despawnEffect == null ) {
				return;
			}

			var effectManager = Singleton<EffectManager>.Instance;
			effectManager.SpawnEffect(despawnEffect, transform.position, transform.rotation, pool);
		}
	}
}
