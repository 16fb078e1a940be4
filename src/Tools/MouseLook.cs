using UnityEngine;

namespace ZombieShooterXXL.Tools {
	/// <summary>
	/// Turns its object by the mouse axes within yaw and pitch bounds, with recoil and rumble added
	/// on top of the look rotation.
	/// </summary>
	public class MouseLook : MonoBehaviour {
		/// <summary>
		/// Degrees turned per unit of the "Mouse X" and "Mouse Y" axes.
		/// </summary>
		public float sensitivity = 2f;
		/// <summary>
		/// Look limits in degrees: x is yaw, y is pitch (positive looks up).
		/// </summary>
		public Vector2 minimumBounds = new Vector2(-60f, -30f);
		public Vector2 maximumBounds = new Vector2(60f, 30f);
		/// <summary>
		/// While true, Update writes Rotation to the local rotation.
		/// </summary>
		public bool autoApplyRotation = true;

		private float yaw;
		private float pitch;
		/// <summary>
		/// Input, recoil and rumble advance once per frame, even if Update is called again.
		/// </summary>
		private int lastUpdateFrame = -1;

		private float recoilOffset;
		private float recoilFrom;
		private float recoilPeak;
		private float recoilTime;
		private float stabilizationTime;
		private float recoilElapsed;
		private bool isRecoiling;

		private float rumbleIntensity;
		private float rumbleDuration;
		private float rumbleSpeed;
		private float rumbleElapsed;
		private float rumbleYaw;
		private float rumblePitch;

		/// <summary>
		/// The look rotation with recoil and rumble.
		/// </summary>
		public Quaternion Rotation {
			get { return Quaternion.Euler(-(pitch + recoilOffset + rumblePitch), yaw + rumbleYaw, 0f); }
		}

		private void Awake() {
			// Starts from the rotation the object was placed with.
			SetRotation(transform.localRotation);
		}

		/// <summary>
		/// Sets the look rotation (without recoil and rumble); the bounds apply at the next Update.
		/// </summary>
		public void SetRotation( Quaternion rotation ) {
			Vector3 euler = rotation.eulerAngles;
			yaw = NormalizeAngle(euler.y);
			pitch = -NormalizeAngle(euler.x);
		}

		/// <summary>
		/// Public so that a change of rotation or bounds can be applied at once.
		/// </summary>
		public void Update() {
			if( lastUpdateFrame != Time.frameCount ) {
				lastUpdateFrame = Time.frameCount;

				if( enabled ) {
					yaw += Input.GetAxis("Mouse X") * sensitivity;
					pitch += Input.GetAxis("Mouse Y") * sensitivity;
				}

				UpdateRecoil(Time.deltaTime);
				UpdateRumble(Time.deltaTime);
			}

			yaw = Mathf.Clamp(yaw, minimumBounds.x, maximumBounds.x);
			pitch = Mathf.Clamp(pitch, minimumBounds.y, maximumBounds.y);

			if( autoApplyRotation ) {
				transform.localRotation = Rotation;
			}
		}

		/// <summary>
		/// Raises the pitch to degrees above the rest over recoilTime, then settles back over
		/// stabilizationTime. Shots in a row keep the kick at degrees instead of climbing.
		/// </summary>
		public void ApplyRecoil( float degrees, float recoilTime, float stabilizationTime ) {
			recoilFrom = recoilOffset;
			recoilPeak = Mathf.Max(recoilOffset, degrees);
			this.recoilTime = recoilTime;
			this.stabilizationTime = stabilizationTime;
			recoilElapsed = 0f;
			isRecoiling = true;
		}

		/// <summary>
		/// Shakes the rotation by up to intensity degrees, speed times a second, for duration
		/// seconds; a new rumble replaces the running one.
		/// </summary>
		public void Rumble( float intensity, float duration, float speed ) {
			rumbleIntensity = intensity;
			rumbleDuration = duration;
			rumbleSpeed = speed;
			rumbleElapsed = 0f;
		}

		private void UpdateRecoil( float deltaTime ) {
			if( !isRecoiling ) {
				return;
			}

			recoilElapsed += deltaTime;
			if( recoilElapsed < recoilTime ) {
				recoilOffset = Mathf.Lerp(recoilFrom, recoilPeak, recoilElapsed / recoilTime);
			} else if( recoilElapsed < recoilTime + stabilizationTime ) {
				recoilOffset = Mathf.Lerp(recoilPeak, 0f, (recoilElapsed - recoilTime) / stabilizationTime);
			} else {
				recoilOffset = 0f;
				isRecoiling = false;
			}
		}

		private void UpdateRumble( float deltaTime ) {
			if( rumbleElapsed >= rumbleDuration ) {
				rumbleYaw = 0f;
				rumblePitch = 0f;
				return;
			}

			rumbleElapsed += deltaTime;
			// The shake dies down linearly over the duration.
			float strength = rumbleIntensity * Mathf.Clamp01(1f - rumbleElapsed / rumbleDuration);
			float phase = rumbleElapsed * rumbleSpeed * 2f * Mathf.PI;
			rumbleYaw = Mathf.Sin(phase) * strength;
			rumblePitch = Mathf.Sin(2f * phase) * strength;
		}

		/// <summary>
		/// Maps an angle of 0 to 360 degrees to -180 to 180.
		/// </summary>
		private static float NormalizeAngle( float angle ) {
			angle = angle % 360f;
			if( angle > 180f ) {
				angle -= 360f;
			} else if( angle < -180f ) {
				angle += 360f;
			}
			return angle;
		}
	}
}
