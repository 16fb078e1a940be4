/*
 * Spawns characters from a random prefab onto the least-loaded path, taken from a normal or an
 * unburrow path set. Initialize runs once, from Awake or lazily from Spawn, and fills both sets
 * from AIManager's path roots. Spawn then uses GetBestPath to choose a path and instantiates the
 * prefab at the path's first node. It also raises that path's load, rolls run and jump abilities
 * from the group, attaches a shadow blob and registers enemies with the kill registry. Last, it
 * passes the current wave number to the SetupCharacter hook.
 */
using UnityEngine;
using System.Collections.Generic;
using ZombieShooterXXL.Management.Waves;
using ZombieShooterXXL.Management.Killing;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.AI.Characters.GenericCharacter
{
    public class CharacterFactory : Singleton<CharacterFactory>
    {
        /// <summary>
        /// The unburrow set is used only when this flag and the group's own flag are both set.
        /// </summary>
        public bool allowUnburrow = false;

        /// <summary>
        /// Only when set is each spawned character registered with KillHandlerRegistry.
        /// </summary>
        public bool isEnemy;
        /// <summary>
        /// Spawn indexes this list with Random.Range, so it must hold at least one prefab.
        /// </summary>
        public List<GameObject> Prefabs;

        /// <summary>
        /// Stays null when AIManager has no pathsRoot.
        /// </summary>
        public Path[] Paths { get; protected set; }
        public Path[] UnburrowPaths { get; protected set; }

        /// <summary>
        /// Guards Initialize so repeated calls from Awake and Spawn gather the paths only once.
        /// </summary>
        bool initialized = false;

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        private void Initialize()
        {
            if (initialized)
                return;

            AIManager aiManager = AIManager.Instance;

            if (aiManager.pathsRoot)
            {
                Paths = aiManager.pathsRoot.GetComponentsInChildren<Path>();
            }

            if (aiManager.unburrowPathsRoot)
            {
                UnburrowPaths = aiManager.unburrowPathsRoot.GetComponentsInChildren<Path>();
            }

            // Only a warning: spawning still works while at least one of the two sets exists.
            if (Paths == null || UnburrowPaths == null)
            {
                Debug.LogWarning("Some paths are missing from the CharacterFactory.");
            }

            initialized = true;
        }

        public Character Spawn()
        {
            return Spawn(null);
        }

        #region Spawn
        public Character Spawn(Group group)
        {
            if (!initialized)
                Initialize();

            // With neither set gathered there is nowhere to place a character, so callers must
            // handle a null result.
            if (Paths == null && UnburrowPaths == null)
            {
                return null;
            }

            // The integer overload of Random.Range excludes its upper bound, so every prefab index
            // is reachable.
            GameObject prefab = Prefabs[Random.Range(0, Prefabs.Count)];

            Path path = null;
            // The roll succeeds with about unburrowChance percent odds: a chance of 25 gives a
            // range of 0 to 4, and only values up to 1 pass. A chance of 100 or more always
            // passes. Where only one path set exists, every spawn takes that set.
            if (group != null && group.canCreaturesUnburrow && allowUnburrow && UnburrowPaths != null && (Random.Range(0.0f, 100.0f / group.unburrowChance) <= 1.0f))
            {
                path = GetBestPath(UnburrowPaths);
            }
            else
            {
                path = GetBestPath(Paths ?? UnburrowPaths);
            }

            // A path root without Path children gives no path, and nothing is spawned.
            if (path == null)
                return null;

            // A path without nodes falls back to the prefab's own stored position.
            Vector3 position = path.Nodes.Count > 0 ? path.Nodes[0].position : prefab.transform.position;

            GameObject goCreature = (GameObject)GameObject.Instantiate(prefab);

            Character character = goCreature.GetComponent<Character>();

            goCreature.transform.parent = transform;
            goCreature.transform.position = position;
            goCreature.transform.rotation = Quaternion.identity;
            goCreature.SetActive(true);

            character.SetPath(path);
            // Raising the load steers later GetBestPath calls toward less used paths.
            path.CharacterLoad++;

            if (group)
            {
                // Uses the same roll as unburrowing, so a runChance of 50 lets about half pass.
                // The roll can only keep an existing canRun, never grant it.
                if (group.canCreaturesRun)
                    character.canRun = character.canRun && (Random.Range(0.0f, 100.0f / group.runChance) <= 1.0f);
                else
                    character.canRun = false;

                // As with running, a jump roll never turns on canJump for a prefab that lacks it.
                if (group.canCreaturesJump)
                    character.canJump = character.canJump && (Random.Range(0.0f, 100.0f / group.jumpingCreatureChance) <= 1.0f);
                else
                    character.canJump = false;
            }

            // The blob becomes a child at zero local offset and unit scale, so it follows the
            // creature.
            GameObject blob = (GameObject)GameObject.Instantiate(AIManager.Instance.creatureShadowBlob);
            blob.transform.parent = goCreature.transform;
            blob.transform.localPosition = Vector3.zero;
            blob.transform.localRotation = Quaternion.identity;
            blob.transform.localScale = Vector3.one;

            if (isEnemy)
            {
                KillHandlerRegistry killHandlerRegistry = KillHandlerRegistry.Instance;

                if (killHandlerRegistry != null)
                {
                    killHandlerRegistry.RegisterEntity(character);
                }
            }

            WaveManager waveManager = WaveManager.Instance;
            // Without a WaveManager, setup is told wave 0.
            int wave = waveManager != null ? waveManager.CurrentWaveNumber : 0;
            SetupCharacter(character, wave);

            // spawn effect
            if (path.spawnEffect)
            {
                path.spawnEffect.Activate();
            }

            return character;
        }

        /// <summary>
        /// Empty hook for subclasses. It runs after registration and before the spawn effect.
        /// </summary>
        public virtual void SetupCharacter(Character character, int wave)
        {
        }
        #endregion

        /// <summary>
        /// Get random path
        /// </summary>
        public virtual Path GetRandomPath()
        {
            // Draws only from Paths, never from UnburrowPaths, and ignores load.
            int number = Random.Range(0, Paths.Length);
            return Paths[number];
        }

        /// <summary>
        /// Get best path considering path load
        /// </summary>
        protected virtual Path GetBestPath(Path[] paths)
        {
            // An empty array makes Spawn return null.
            if (paths.Length == 0)
                return null;

            // Starting at int.MaxValue lets the first path always set the minimum.
            int load = int.MaxValue;
            List<Path> possibleResults = new List<Path>();

            foreach (Path p in paths)
            {
                if (p.CharacterLoad < load)
                {
                    possibleResults.Clear();

                    load = p.CharacterLoad;
                    possibleResults.Add(p);

                }
                else if (p.CharacterLoad == load)
                {
                    possibleResults.Add(p);
                }
            }

            // With loads 2, 1 and 1, the list holds the two paths with load 1, and each is picked
            // half the time.
            return possibleResults[Random.Range(0, possibleResults.Count)];
        }

    }
}
