using UnityEngine;
namespace ZombieShooterXXL.Tools.Model
{
	public abstract class ModelStructure : MonoBehaviour
	{
		/// <summary>
		/// Parents the copy to transform, then sets the prefab's local position, rotation and scale
		/// so it sits relative to the attachment point.
		/// </summary>
		public GameObject Attach(Transform transform, GameObject prefab)
		{
			GameObject @object = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
			@object.transform.parent = transform;
			@object.transform.localPosition = prefab.transform.localPosition;
			@object.transform.localRotation = prefab.transform.localRotation;
			@object.transform.localScale = prefab.transform.localScale;

			return @object;
		}

		public T Attach<T>(Transform transform, T prefab)
			where T : Component
		{
			// Returns null if the new instance has no T component on its root.
			GameObject result = Attach(transform, prefab.gameObject);
			return result.GetComponent<T>();
		}
	}
}
