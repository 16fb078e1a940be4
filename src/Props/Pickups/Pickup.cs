/*
 * Base for collectables: any hit, whatever its damage, runs the subclass's Activate and then dies.
 * The pickup spins every physics step, can bob, and can expire after expireTime seconds. It either
 * launches with a random force or sits kinematic, raised by verticalOffset.
 */
using UnityEngine;
using ZombieShooterXXL.AI;

namespace ZombieShooterXXL.Props.Pickups {
	public abstract class Pickup : Entity {
		public PickupType type;

		private Rigidbody targetRigidbody;
		public float bobbingDistance = 0.03f;
		public float bobbingSpeed = 1.0f;
		public float horizontalSpawnForce = 1.0f;
		public float verticalSpawnForce = 3.0f;
		public float spawnForceDuration = 0.4f;
		public float expireTime = 10.0f;
		public float rotationSpeed = 1.5f;
		public float verticalOffset = 0.05f;
		public bool useBobbing;
		public bool launchOnAwake;
		public bool expire;
		private float t;
		private float currentTime;

		protected abstract void Activate();

		public override void Awake() {
			base.Awake();
			targetRigidbody = rigidbody;
			if( launchOnAwake ) {
				Launch();
			} else {
				targetRigidbody.isKinematic = true;
				Vector3 position = transform.position;
				position.y += verticalOffset;
				transform.position = position;
			}
		}

		protected virtual void FixedUpdate() {
			if( useBobbing ) {
				UpdateBob();
			}

			UpdateRotation();

			if( expire ) {
				UpdateTimeout();
			}
		}

		protected void UpdateBob() {
			t += Time.deltaTime * bobbingSpeed;
			// y is verticalOffset plus a fixed offset plus a sine swing of plus or minus
			// bobbingDistance; t grows by bobbingSpeed per second, so one cycle lasts 2 /
			// bobbingSpeed seconds.
			var offset = bobbingDistance * 4.712389f;
			Vector3 newPosition = transform.localPosition;
			newPosition.y =
				verticalOffset
				+ offset
				+ bobbingDistance * Mathf.Sin(t * Mathf.PI);
			transform.localPosition = newPosition;
		}

		protected void UpdateRotation() {
			Quaternion newRotation = transform.rotation;
			newRotation *= Quaternion.Euler(0.0f, rotationSpeed, 0.0f);
			// The same turn is applied each physics step, so 1.5 degrees at 50 steps per second
			// gives 75 degrees per second.
			targetRigidbody.MoveRotation(newRotation);
		}

		protected void UpdateTimeout() {
			currentTime += Time.deltaTime;
			if( currentTime >= expireTime ) {
				Die();
			}
		}

		public override void Hit( int damage ) {
			Activate();
			Die();
		}

		[ContextMenu("Launch")]
		public void Launch() {
			Vector3 spawnForce = new Vector3(
				GetRandomHorizontalForce(),
				Random.Range(verticalSpawnForce * 0.9f, verticalSpawnForce),
				GetRandomHorizontalForce()
			);
			// VelocityChange ignores mass, so the vector is the added velocity itself.
			targetRigidbody.AddForce(spawnForce, ForceMode.VelocityChange);
		}

		public float GetRandomHorizontalForce() {
			float minimumForce = 0.75f * horizontalSpawnForce;
			int sign = Random.Range(0, 2) == 1 ? 1 : -1;
			// Random sign, with a size of 75% to 100% of horizontalSpawnForce; for 1.0 this is
			// 0.75 to 1.0 or -1.0 to -0.75.
			return Random.Range(sign * minimumForce, sign * horizontalSpawnForce);
		}
	}
}
