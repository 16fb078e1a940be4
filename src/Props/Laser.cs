/*
 * Casts a ray forward each frame, puts the Diffuse child at the hit point facing along the normal,
 * and stretches the beam on z to reach it; with no hit, Diffuse is hidden.
 */
using UnityEngine;

namespace ZombieShooterXXL.Props {
	public class Laser : MonoBehaviour {
		private Bounds bounds;
		private GameObject diffuse;

		public void Start() {
			MeshFilter meshFilter = GetComponent<MeshFilter>();
			Mesh mesh = meshFilter.mesh;
			bounds = mesh.bounds;

			diffuse = transform.FindChild("Diffuse").gameObject;
		}

		public void Update() {
			RaycastHit raycastHit;
			if( Physics.Raycast(transform.position, transform.forward, out raycastHit) ) {
				diffuse.SetActive(true);

				diffuse.transform.position = raycastHit.point;
				diffuse.transform.rotation = Quaternion.LookRotation(raycastHit.normal);
				var distance = Vector3.Distance(transform.position, raycastHit.point);

				// Ratio of hit distance to current beam length: mesh depth 1, world z scale 2 and
				// a hit at 5 give 2.5.
				var factor = distance / (transform.lossyScale.z * bounds.size.z);
				var newLocalScale = transform.localScale;
				newLocalScale.z *= factor;
				transform.localScale = newLocalScale;
			} else {
				diffuse.SetActive(false);
			}
		}
	}
}
