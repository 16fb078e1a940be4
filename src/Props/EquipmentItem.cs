/*
 * Item attached to a character and shown or hidden with that character's visibility. Destroying
 * it, directly or by dying, detaches it, turns on physics and throws it upward with a random
 * sideways push and a spin. After a one-second wait it fades out over one second and is then
 * destroyed.
 */
using System.Collections;
using UnityEngine;
using ZombieShooterXXL.AI.Characters.GenericCharacter;

namespace ZombieShooterXXL.Props {
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(Collider))]
	public class EquipmentItem : Entity {
		private const float forceMin = 15.0f;
		private const float forceMax = 25.0f;
		private MeshRenderer meshRenderer;
		private Character character;

		public bool IsDestroyed {get; private set;}

		public Character Character {
			get { return character; }
			set {
				character = value;
				// Setting the character also applies its current visibility at once.
				character.OnVisibilityChanged += OnCharacterVisiblityChanged;

				OnCharacterVisiblityChanged(character.IsVisible);
			}
		}

		public override void Awake() {
			base.Awake();
			meshRenderer = GetComponent<MeshRenderer>();
			rigidbody.isKinematic = true;
		}

		public override void Die( int inflictedDamage ) {
			base.Die(inflictedDamage);
			Destroy();
		}

		[ContextMenu("Destroy")]
		public void Destroy() {
			// Stops a second launch, for example when Die calls this after an earlier direct call.
			if( IsDestroyed ) {
				return;
			}

			IsDestroyed = true;

			collider.enabled = true;
			transform.parent = null;
			rigidbody.isKinematic = false;
			// Each sideways component gets a random sign and a size from 15 to 25, for example -15
			// to -25 on x.
			int xDir = Random.Range(0, 2) == 0 ? 1 : -1;
			int zDir = Random.Range(0, 2) == 0 ? 1 : -1;
			var launchForce = new Vector3(
				Random.Range(xDir * forceMin, xDir * forceMax),
				100,
				Random.Range(zDir * forceMin, zDir * forceMax));
			var rotationForce = Vector3.right * 30;
			rigidbody.AddForce(launchForce);
			rigidbody.AddTorque(rotationForce);

			StartCoroutine(FadeOut(1.0f, 1.0f));
		}

		private IEnumerator FadeOut( float delay, float fadeTime ) {
			yield return new WaitForSeconds(delay);

			var currentTime = 0.0f;
			while( currentTime < fadeTime ) {
				currentTime += Time.deltaTime;

				Color newColor = meshRenderer.material.color;
				// Alpha falls linearly: halfway through a one-second fade it is 0.5.
				newColor.a = 1.0f - currentTime / fadeTime;
				meshRenderer.material.color = newColor;
				yield return null;
			}

			Destroy(gameObject);
		}

		private void OnCharacterVisiblityChanged( bool newIsVisible ) {
			// Once destroyed, the fading item stays visible whatever the character does.
			if( IsDestroyed ) {
				return;
			}

			meshRenderer.enabled = newIsVisible;
		}
	}
}
