/*
 * Base for model structures. Attach instantiates a prefab under a mount transform, then copies the
 * prefab's local position, rotation and scale so its own offsets stay relative to the mount.
 */
using UnityEngine;
namespace ZombieShooterXXL.Tools.Model
{
	public abstract class ModelStructure : MonoBehaviour
	{
		public GameObject Attach(Transform transform, GameObject prefab)
		{
			GameObject instance = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
			instance.transform.parent = transform;
			instance.transform.localPosition = prefab.transform.localPosition;
			instance.transform.localRotation = prefab.transform.localRotation;
			instance.transform.localScale = prefab.transform.localScale;

			return instance;
		}

		public T Attach<T>(Transform transform, T prefab)
			where T : Component
		{
			GameObject result = Attach(transform, prefab.gameObject);
			return result.GetComponent<T>();
		}
	}
}
