/*
 * Singleton that maps each character type to the factory component on the same object and gathers
 * the wandering paths under pathsRoot. Awake builds the registry before it collects the paths, and
 * GetFactory rebuilds the registry if it is still missing.
 */
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.AI.Characters;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.AI.Characters.Zombie;
using ZombieShooterXXL.AI.Characters.Survivor;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management
{
	public class AIManager : Singleton<AIManager>
	{
		public Dictionary<CharacterType, CharacterFactory> registry;
		public Transform pathsRoot;
		public Transform unburrowPathsRoot;
		public Path[] paths;
		public GameObject creatureShadowBlob;

		protected override void Awake()
		{
			base.Awake();

			Reset();

			if (pathsRoot == null || unburrowPathsRoot == null)
				Debug.LogWarning("AI Paths missing. This can cause CharacterFactories to malfunction.");

			// Only paths under pathsRoot are collected. Paths under unburrowPathsRoot are not in
			// this array, and without a pathsRoot it is empty.
			paths = pathsRoot != null ? pathsRoot.GetComponentsInChildren<Path>() : new Path[0];
		}

		public void ResetPathLoads()
		{
			foreach (var path in paths)
				path.CharacterLoad = 0;
		}

		public void Reset()
		{
			// Builds a fresh dictionary on each call, and a type whose factory component is absent
			// maps to null rather than being left out.
			this.registry = new Dictionary<CharacterType, CharacterFactory>
			{
				// Zombies
                { CharacterType.Zombie,                 GetComponent<ZombieFactory>() },
				{ CharacterType.FatZombie,              GetComponent<FatZombieFactory>() },
				{ CharacterType.FlameZombie,            GetComponent<FlameZombieFactory>() },
				{ CharacterType.Skeleton,               GetComponent<SkeletonFactory>() },
				{ CharacterType.ArmoredSkeleton,        GetComponent<ArmoredSkeletonFactory>() },

				// Survivors
				{ CharacterType.Survivor,               GetComponent<SurvivorFactory>() },
				{ CharacterType.SkeletonLord,           GetComponent<SkeletonLordFactory>() },
			};
		}
		
		public CharacterFactory GetFactory(CharacterType ct)
		{
			// Lets callers reach the factories even if they run before Awake.
			if (registry == null)
				Reset();

			// Throws KeyNotFoundException for any character type not among the seven registered.
			return registry[ct];
		}
	}
}
