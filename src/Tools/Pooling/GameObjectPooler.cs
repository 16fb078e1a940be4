using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZombieShooterXXL.Tools.Pooling {
	/// <summary>
	/// Keeps inactive instances of templates for reuse; an inactive instance is a free one.
	/// </summary>
	public class GameObjectPooler : Singleton<GameObjectPooler> {
		/// <summary>
		/// Instances made for a template that is first used without being registered; such a pool
		/// may grow.
		/// </summary>
		public int defaultCount = 5;

		private class Pool {
			public List<GameObject> instances = new List<GameObject>();
			public bool allowGrowth;
		}

		private Dictionary<GameObject, Pool> pools = new Dictionary<GameObject, Pool>();

		/// <summary>
		/// Makes count inactive instances of the template; allowGrowth lets GetInstance make more
		/// when none is free.
		/// </summary>
		public void RegisterTemplate( GameObject template, int count, bool allowGrowth ) {
			Pool pool;
			if( !pools.TryGetValue(template, out pool) ) {
				pool = new Pool();
				pools[template] = pool;
			}

			pool.allowGrowth = allowGrowth;
			for( int i = 0; i < count; i++ ) {
				pool.instances.Add(CreateInstance(template));
			}
		}

		/// <summary>
		/// Places and activates a free instance, or null when none is free and the pool may not
		/// grow.
		/// </summary>
		public GameObject GetInstance( GameObject template, Vector3 position, Quaternion rotation ) {
			if( !pools.ContainsKey(template) ) {
				RegisterTemplate(template, defaultCount, true);
			}

			Pool pool = pools[template];
			// Instances destroyed by others are dropped.
			pool.instances.RemoveAll(candidate => candidate == null);

			GameObject instance = null;
			foreach( GameObject candidate in pool.instances ) {
				if( !candidate.activeSelf ) {
					instance = candidate;
					break;
				}
			}

			if( instance == null ) {
				if( !pool.allowGrowth ) {
					return null;
				}

				instance = CreateInstance(template);
				pool.instances.Add(instance);
			}

			instance.transform.position = position;
			instance.transform.rotation = rotation;
			instance.SetActive(true);
			return instance;
		}

		/// <summary>
		/// Switches the instance off after delay seconds, which frees it.
		/// </summary>
		public void Dispose( GameObject instance, float delay ) {
			StartCoroutine(DisposeAfter(instance, delay));
		}

		private IEnumerator DisposeAfter( GameObject instance, float delay ) {
			yield return new WaitForSeconds(delay);

			if( instance != null ) {
				instance.SetActive(false);
			}
		}

		private GameObject CreateInstance( GameObject template ) {
			GameObject instance = (GameObject)Instantiate(template);
			instance.SetActive(false);
			instance.transform.parent = transform;
			return instance;
		}
	}
}
