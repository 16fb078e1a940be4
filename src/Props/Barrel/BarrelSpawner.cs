/*
 * Keeps barrels on the child points of one parent transform, at most one per point. Each spawn
 * takes its point off the free list and maps the barrel to it, and the barrel's OnDeath returns
 * the point. Start can fill all points at once; Update then refills free points one at a time,
 * each after a random delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Props.Barrel {
	public class BarrelSpawner : Singleton<BarrelSpawner> {
		private Dictionary<Entity, Transform> spawnedBarrels = new Dictionary<Entity, Transform>();
		public GameObject barrel;
		public Transform barrelSpawnPoints;
		public float minimumTimeInterval = 7.0f;
		public float maximumTimeInterval = 10.0f;
		public bool spawnAllOnAwake = true;
		private List<Transform> spawnpoints;
		/// <summary>
		/// Points with no live barrel; spawns draw from it and deaths add back to it.
		/// </summary>
		private List<Transform> availableSpawnpoints;
		/// <summary>
		/// Set while a delayed spawn waits, so Update runs only one coroutine at a time.
		/// </summary>
		private bool waitingForSpawn;

		protected override void Awake() {
			base.Awake();
			spawnpoints = GetSpawnpoints();
			// A copy, so removing used points leaves the full list intact for ExplodeAll.
			availableSpawnpoints = new List<Transform>(spawnpoints);
		}

		public void Start() {
			if( spawnAllOnAwake ) {
				SpawnBarrels();
			}
		}

		public void Update() {

			//Stop updating if there are no more spawnpoints available.
			if( availableSpawnpoints == null || availableSpawnpoints.Count == 0 ) {
				return;
			}

			if( !waitingForSpawn ) {
				StartCoroutine(SpawnRandomBarrelInterval());
			}
		}

		//Collect the actual transform components from the spawn points.
		private List<Transform> GetSpawnpoints() {
			List<Transform> spawnpoints = new List<Transform>();

			for( int i = 0; i < barrelSpawnPoints.childCount; i++ ) {
				Transform childTransform = barrelSpawnPoints.GetChild(i);
				spawnpoints.Add(childTransform);
			}

			return spawnpoints;
		}

		public void SpawnBarrel() {
			SpawnRandomBarrel();
		}

		public void SpawnBarrel( Transform spawnpoint ) {
			var go = (GameObject)Instantiate(barrel, spawnpoint.transform.position, spawnpoint.transform.rotation);
			var entity = go.GetComponent<Entity>();
			entity.OnDeath += OnBarrelDestroyed;

			go.transform.parent = transform;
			availableSpawnpoints.Remove(spawnpoint);

			spawnedBarrels[entity] = spawnpoint;
		}

		public void SpawnBarrels() {
			// Read once because each spawn shrinks the list: three free points give three spawns.
			int numSpawnPoints = availableSpawnpoints.Count;
			for( int i = 0; i < numSpawnPoints; i++ ) {
				SpawnBarrel();
			}
		}

		public void SpawnRandomBarrel() {
			// Integer Random.Range excludes its upper bound, so the index stays in range; callers
			// need at least one free point.
			int randomIndex = Random.Range(0, availableSpawnpoints.Count);
			Transform spawnpoint = availableSpawnpoints[randomIndex];
			SpawnBarrel(spawnpoint);
		}

		private IEnumerator SpawnRandomBarrelInterval() {
			waitingForSpawn = true;
			float randomInterval = Random.Range(minimumTimeInterval, maximumTimeInterval);
			yield return new WaitForSeconds(randomInterval);

			// The list can empty during the wait, for example if Start filled every point
			// meanwhile; then nothing is spawned.
			if( availableSpawnpoints.Count > 0 ) {
				SpawnRandomBarrel();
			}
			waitingForSpawn = false;
		}

		public void OnBarrelDestroyed( Entity barrel ) {
			if( !spawnedBarrels.ContainsKey(barrel) ) {
				return;
			}

			Transform barrelSpawnPoint = spawnedBarrels[barrel];
			spawnedBarrels.Remove(barrel);
			availableSpawnpoints.Add(barrelSpawnPoint);
		}

		[ContextMenu("Explode all")]
		public void ExplodeAll() {
			// Die raises OnDeath, whose handler removes entries from spawnedBarrels, so the keys
			// are copied first.
			List<Entity> barrels = new List<Entity>(spawnedBarrels.Keys);
			foreach( Entity barrel in barrels ) {
				barrel.Die();
			}

			spawnedBarrels.Clear();
			// The handlers have already re-added the freed points, so rebuilding from the full
			// list leaves each point listed once.
			availableSpawnpoints = new List<Transform>(spawnpoints);
		}
	}
}
