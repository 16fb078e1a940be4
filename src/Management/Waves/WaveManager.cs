using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.AI.Characters;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.GUI.Components.HUD;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Tools;
using Character = ZombieShooterXXL.AI.Characters.GenericCharacter.Character;

namespace ZombieShooterXXL.Management.Waves
{
    /// <summary>
    /// Manages waves, spawning the prefixed number of creatures at a given spawn point.
    /// </summary>
    public class WaveManager : Singleton<WaveManager>
    {
        public float groupSpawnInterval;
        public float waveDowntime;
        public Transform wavesRoot;

        /// <summary>
        /// Limits the maximum number of characters spawned at any given time.
        /// </summary>
        public int maxCharacters = 15;

        /// <summary>
        /// Defines the wave that the player can first play.
        /// </summary>
        public int startingWave = 1;

        /// <summary>
        /// List of all waves to play for this session.
        /// </summary>
        private List<Wave> waves;

        private int currentWaveIndex = -1;

        /// <summary>
        /// Keeps track of all spawned groups, to prevent spawning more characters than allowed.
        /// </summary>
        private List<Character> spawnedCharacters = new List<Character>(); 
        private float currentTime;


        /// <summary>
        /// Obtains the current wave the player played. Returns null if all waves were played.
        /// </summary>
        public Wave CurrentWave
        {
            // Returns null when the index is past the end. An index of -1 with waves present would
            // still throw.
            get { return waves != null && currentWaveIndex < waves.Count ? waves[currentWaveIndex] : null; }
        }

        public int CurrentWaveNumber
        {
            get { return currentWaveIndex + 1; }
        }

        public int TotalWaves
        {
            get { return waves != null ? waves.Count : 0; }
        }

        /// <summary>
        /// Indicates if a downtime is currently happening.
        /// </summary>
        public bool DowntimeActive { get; private set; }

        /// <summary>
        /// Indicates if all waves were played.
        /// </summary>
        public bool Finished { get; private set; }

        /// <summary>
        /// Obtains the current group.
        /// </summary>
        public Group CurrentGroup { get; private set; }

        /// <summary>
        /// Initializes the <see cref="WaveManager"/>, registering all waves (depending on the ordering when dragged
        /// into the inspector).
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            waves = new List<Wave>();
            foreach (Transform child in wavesRoot)
            {
                var wave = child.GetComponent<Wave>();
                if (!wave)
                    continue;

                waves.Add(wave);
            }

        }

        private void Start()
        {
            // This only logs. NextWave then finds the run finished and ends the session as a win.
            if (waves.Count == 0)
            {
                Debug.Log("WaveManager stopping: no waves available.");
            }

            // Converts the one-based startingWave to an index just before it, because NextWave
            // increments first. Wave 3 gives index 1, then NextWave moves to 2. The upper bound
            // keeps at least the last wave playable; with no waves the index stays -1.
            currentWaveIndex = Mathf.Max(Mathf.Min(startingWave - 2, TotalWaves - 2), -1);
            NextWave();
        }

        private IEnumerator SpawnGroups()
        {
            foreach (var group in CurrentWave.groups)
            {
                CurrentGroup = group;

                // limit number of spawned creatures at the same time; a group larger than the
                // limit waits until none are left
                while (spawnedCharacters.Count > 0 && spawnedCharacters.Count + group.creatures.Count > maxCharacters)
                    yield return null;

                SpawnGroup(group);

                yield return new WaitForSeconds(groupSpawnInterval);
            }

            // Wait until all creatures have died.
            while (spawnedCharacters.Count > 0)
                yield return null;

            CurrentGroup = null;

            OnWaveCompleted();
        }

        private void SpawnGroup(Group group)
        {
            var aiManager = Singleton<AIManager>.Instance;

	        // Reset alternating paths
	        aiManager.ResetPathLoads();

            foreach (CharacterType creature in group.creatures)
            {
                var factory = aiManager.GetFactory(creature);
                var character = factory.Spawn(group);

                if (character != null) // was spawn successful?
                    RegisterCharacter(character);
                else
                    Debug.LogWarning("Unable to spawn creature \"" + creature + "\". The associated CharacterFactory returned null (prefab or path not set?)");
            }
        }

        private void RegisterCharacter(Character character)
        {
            // bookkeeping
            spawnedCharacters.Add(character);
            // Death events remove the character from the list, which releases the spawn limit.
            character.OnDeath += UnregisterCharacter;

            // Register with pickup manager
            var pickupManager = Singleton<PickupManager>.Instance;
            pickupManager.RegisterCharacter(character);
        }

        private void UnregisterCharacter(Entity entity)
        {
            var character = (Character) entity;

            spawnedCharacters.Remove(character);
            character.OnDeath -= UnregisterCharacter;
        }

        [ContextMenu("Force next wave")]
        public void NextWave()
        {
            // A running spawn or downtime of the wave left behind stops here.
            StopAllCoroutines();

            // Clear all characters
            if (spawnedCharacters.Count > 0)
            {
                // Die unregisters each character, so the list is walked from its end.
                for (int i = spawnedCharacters.Count - 1; i >= 0; i--)
                {
                    var character = spawnedCharacters[i];
                    character.Die();
                }
            }

            // The index is advanced before the finished check, so one step past the last wave ends
            // the run.
            currentWaveIndex++;
            if (IsFinished())
                OnFinished();
            else
            {
                StartCoroutine(UpdateDowntime());
                Debug.Log("Entering wave " + CurrentWaveNumber + ".");
            }
        }

        private IEnumerator UpdateDowntime()
        {
            var hud = Singleton<Hud>.Instance;
            WaveIndicator waveIndicator = hud.waveIndicator;
            // Shows the one-based wave number for the length of the downtime.
            waveIndicator.ShowWave(currentWaveIndex + 1, waveDowntime);

            yield return new WaitForSeconds(waveDowntime);

            StartCoroutine(SpawnGroups());
        }

        public void OnWaveCompleted()
        {
            var session = Singleton<Session>.Instance;
            session.WavesCompleted++;
            
            NextWave();
        }

        public bool IsFinished()
        {
            // True once the index has moved past the last wave, and immediately true when there
            // are no waves.
            return currentWaveIndex > waves.Count - 1;
        }

        [ContextMenu("Force finish")]
        public void ForceFinish()
        {
            // Coroutines are stopped before finishing so that a pending spawn cannot restart play.
            StopAllCoroutines();
            OnFinished();
        }

        public void Stop()
        {
            StopAllCoroutines();
        }

        public void OnFinished()
        {
            Finished = true;
            Debug.Log("Waves finished.");

            var session = Singleton<Session>.Instance;
            session.Finish(true);
        }

        private void OnGUI()
        {
        }
    }
}
