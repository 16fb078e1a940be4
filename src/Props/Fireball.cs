/*
 * Homes in on the player by a fixed step each physics update while facing them. On touching a
 * player hitbox it deals 4 damage without a scratch effect, then dies.
 */
using UnityEngine;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Props {
	public class Fireball : Entity {
		public float speed = 0.1f;

		private Player Player {
			get { return Singleton<GameManager>.Instance.Player; }
		}

		private void FixedUpdate() {
			UpdatePosition();
			UpdateRotation();
		}

		private void UpdatePosition() {
			Vector3 direction = Player.transform.position - transform.position;
			direction.Normalize();

			// Speed is distance per physics step, so 0.1 moves 0.1 units each FixedUpdate.
			Vector3 movement = direction * speed;
			Vector3 newPosition = transform.position + movement;
			transform.position = newPosition;
		}

		private void UpdateRotation() {
			Quaternion newRotation = Quaternion.LookRotation(Player.transform.position - transform.position);
			transform.rotation = newRotation;
		}

		public void OnTriggerEnter( Collider collider ) {
			if( collider.transform.parent && collider.transform.parent.name == "PlayerHitboxes" ) {
				// 4 damage is one health bar on the HUD.
				Player.GetComponent<Player>().Hit(transform.position, 4, false);
				Die();
			}
		}
	}
}
