/*
 * Accumulates the statistics of one play session as a singleton: score, gold, experience, kill and
 * headshot totals, the multi-kill count and per-weapon bullet and kill counts. Weapon, kill and
 * wave code report events through OnBulletMissed, OnBulletHit, OnKill, AddMultiKill and
 * AddComboKill. Score, gold, experience and weapon statistics are mirrored into
 * PlayerProfile.Instance as they change, so the lifetime profile grows alongside the session.
 * GetWeaponStatistics creates per-weapon records on first use. Save writes the highscore, the
 * reached wave, weapons, the profile and the kill totals to PlayerPrefs, and Finish calls Save
 * before showing the game over menu, stopping the waves and playing the result music.
 */
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.Effects;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Management.Audio;
using ZombieShooterXXL.Management.Killing;
using ZombieShooterXXL.Management.Waves;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management.Statistics
{
    public class Session : Singleton<Session>
    {
        /// <summary>
        /// Receives the new clamped total after every assignment to Score, including the bonus
        /// additions from kills, multi-kills and combos.
        /// </summary>
        public ScoreChangedHandler OnScoreChanged;
        public delegate void ScoreChangedHandler(int newScore);

        /// <summary>
        /// Holds only this session's per-weapon counts. Awake replaces it with an empty dictionary
        /// and GetWeaponStatistics fills it on demand, while the lifetime counts live in the
        /// profile's own dictionary.
        /// </summary>
        public Dictionary<WeaponID, WeaponStatistics> weaponStatistics = new Dictionary<WeaponID, WeaponStatistics>();

        public int Score
        {
            get { return score; }
            set
            {
                // Negative values become 0, so the session score never drops below zero.
                int newValue = Mathf.Clamp(value, 0, int.MaxValue);
                // Only increases flow into the profile. Going from 500 to 300 gives a change of
                // -200, which is clamped to 0, while going from 300 to 800 adds 500 to the profile
                // score.
                int change = Mathf.Clamp(newValue - score, 0, int.MaxValue);

                score = newValue;

                PlayerProfile profile = PlayerProfile.Instance;
                profile.Score += change;

                if (OnScoreChanged != null)
                    OnScoreChanged.Invoke(newValue);
            }
        }
        private int score;

        public int Gold
        {
            get { return gold; }
            set
            {
                // Unlike score and experience, gold is not clamped, so a negative change such as
                // spending 50 also lowers the profile gold by 50.
                int change = value - gold;
                gold = value;

                PlayerProfile profile = PlayerProfile.Instance;
                profile.Gold += change;
            }
        }
        private int gold;

        public int Xp
        {
            get { return xp; }
            set
            {
                int newValue = Mathf.Clamp(value, 0, int.MaxValue);
                // Same rule as Score: the session value stays at or above zero and the profile
                // only receives gains.
                int change = Mathf.Clamp(newValue - xp, 0, int.MaxValue);

                xp = newValue;

                PlayerProfile profile = PlayerProfile.Instance;
                profile.Xp += change;
            }
        }
        private int xp;
        
        public int totalKills;
        public int totalHeadshots;

        /// <summary>
        /// Keeps track of the player's completed wave count accross all (campaign or other) levels.
        /// </summary>
        public int WavesCompleted { get; set; }

        /// <summary>
        /// Runs every frame: the session's own achievement check, then the check of each weapon
        /// record collected so far.
        /// </summary>
        private void Update()
        {
            CheckUnlockAchievements();

            foreach (var kv in weaponStatistics)
            {
                var stats = kv.Value;
                stats.CheckUnlockAchievements();
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Load saved total kill stats, if any. These are saved separately and will persist after resetting stored
            // player profiles and scores.
            totalKills = PlayerPrefs.GetInt("TotalZombieKills", 0);
            totalHeadshots = PlayerPrefs.GetInt("TotalHeadshots", 0);
            Debug.Log("Saved TotalZombieKills is " + totalKills);
            Debug.Log("Saved TotalHeadshots is " + totalHeadshots);

            // Reset status
            weaponStatistics = new Dictionary<WeaponID, WeaponStatistics>();
        }

        /// <summary>
        /// Creates the record for a weapon the first time it is asked for, so callers get an entry
        /// that stays in the dictionary for the rest of the session.
        /// </summary>
        public WeaponStatistics GetWeaponStatistics(WeaponID weaponId)
        {
            if (!weaponStatistics.ContainsKey(weaponId))
                weaponStatistics[weaponId] = new WeaponStatistics(weaponId);

            return weaponStatistics[weaponId];
        }

        public void OnBulletMissed(Weapon weapon)
        {
            WeaponStatistics statistics = GetWeaponStatistics(weapon.id);
            // A miss counts as one fired bullet with no hit, in both the session record and the
            // profile's lifetime record. The profile entry is read by index without being created
            // first, so it must already exist for the weapon.
            statistics.PostBullet(bulletsFired: 1, bulletsHit: 0);

            PlayerProfile profile = PlayerProfile.Instance;
            WeaponStatistics profileStatistics = profile.weaponStatistics[weapon.id];
            profileStatistics.PostBullet(bulletsFired: 1, bulletsHit: 0);
        }

        public void OnBulletHit(Weapon weapon, bool headshot)
        {
            WeaponStatistics statistics = GetWeaponStatistics(weapon.id);
            statistics.PostBullet(bulletsFired: 1, bulletsHit: 1);

            PlayerProfile profile = PlayerProfile.Instance;
            WeaponStatistics profileStatistics = profile.weaponStatistics[weapon.id];
            profileStatistics.PostBullet(bulletsFired: 1, bulletsHit: 1);
        }

        public void OnKill(Character character, WeaponID weaponId, bool headshot)
        {
            KillHandlerRegistry handlerRegistry = Singleton<KillHandlerRegistry>.Instance;

            ComboKillHandler comboKillHandler = handlerRegistry.GetHandler<ComboKillHandler>();
            // A combo of 1 or less adds nothing, and each kill beyond the first adds 10 percent,
            // so a combo of 3 gives 1 + 0.1 * 2 = 1.2.
            int extraCombo = Mathf.Clamp(comboKillHandler.GetCombo() - 1, 0, int.MaxValue);
            float comboMultiplier = 1 + 0.1f * extraCombo;

            // Handle weapon statistics
            WeaponStatistics statistics = GetWeaponStatistics(weaponId);
            statistics.PostKill(headshot);

            PlayerProfile profile = PlayerProfile.Instance;
            WeaponStatistics profileStatistics = profile.weaponStatistics[weaponId];
            profileStatistics.PostKill(headshot);

            // Handle total kill statistics
            totalKills++;

            // Handle headshot special
            if (headshot)
            {
                totalHeadshots++;

                SpecialKillHandler specialKillHandler = Singleton<SpecialKillHandler>.Instance;
                specialKillHandler.TriggerHeadshot();
            }

            // Spawn score Feedback
            PickupManager pickupManager = Singleton<PickupManager>.Instance;

            // Worked example: a reward of 100 with a headshot becomes 125, the 1.2 combo
            // multiplier makes 150, and active double score makes 300. A reward of zero or less
            // skips the headshot bonus.
            int score = (headshot && character.scoreReward > 0)
                ? Mathf.RoundToInt(character.scoreReward * 1.25f)
                : character.scoreReward;
            score = Mathf.RoundToInt(score * comboMultiplier);
            score *= pickupManager.IsDoubleScoreActive() ? 2 : 1;

            // Goes through the Score setter, which clamps the value, mirrors the gain to the
            // profile and raises OnScoreChanged.
            Score += score;

            int xp = character.xpReward;
            // Experience ignores headshots and combos, and only the experience boost pickup
            // doubles it.
            xp *= pickupManager.IsExperienceBoostActive() ? 2 : 1;
            Xp += xp;
            
            EffectManager effectManager = Singleton<EffectManager>.Instance;
            // The floating number appears 0.3 units above the character and shows the final score
            // after all multipliers.
            effectManager.SpawnScoreFeedback(character.transform.position + new Vector3(0f, 0.3f, 0f), score);
        }

        /// <summary>
        /// Called when exiting the game (back to menu, pausing, ...)
        /// </summary>
        [ContextMenu("Force save")]
        public void Save()
        {
            // Each step writes to PlayerPrefs. The kill totals below use their own keys apart from
            // the profile, the same keys Awake reads back.
            SaveHighscore();
            SaveLastWaveReached();
            Singleton<WeaponManager>.Instance.SaveWeapons();

            PlayerProfile profile = PlayerProfile.Instance;
            profile.Save();

            // Save total kill statistics
            PlayerPrefs.SetInt("TotalZombieKills", totalKills);
            Debug.Log("Saving TotalZombieKills as " + totalKills);
            PlayerPrefs.SetInt("TotalHeadshots", totalHeadshots);
            Debug.Log("Saving TotalHeadshots as " + totalHeadshots);
        }

        private void SaveHighscore()
        {
            string levelName = Application.loadedLevelName;
            // The key is per scene, so each level keeps its own highscore. The stored value is
            // only replaced when the session score beats it; for example, a score of 900 leaves a
            // stored 1200 unchanged.
            string highscoreKey = "HighscoreLevel" + levelName;

            int currentHighscore = PlayerPrefs.GetInt(highscoreKey, 0);
            if (score > currentHighscore)
                PlayerPrefs.SetInt(highscoreKey, score);
        }

        private void SaveLastWaveReached()
        {
            string levelName = Application.loadedLevelName;
            string lastWaveKey = "LastWave" + levelName;

            int currentLastWave = PlayerPrefs.GetInt(lastWaveKey, 0);
            // Same rule as the highscore: the per-level record of completed waves only grows.
            // WaveManager raises WavesCompleted each time a wave ends.
            if (WavesCompleted > currentLastWave)
                PlayerPrefs.SetInt(lastWaveKey, WavesCompleted);
        }

        public WeaponStatistics GetCombinedStatistics()
        {
            // The + operator adds into its left operand, so starting from a fresh record with
            // WeaponID.None sums the totals while leaving the per-weapon entries unchanged.
            WeaponStatistics combined = new WeaponStatistics(WeaponID.None);

            foreach (var stat in weaponStatistics.Values)
                combined += stat;

            return combined;
        }

        public void Finish(bool playerWon)
        {
            // Saving happens before the menu, wave and music changes below. playerWon chooses
            // which title is shown and which track plays.
            Save();

            // Show game over
            MenuManager menuManager = Singleton<MenuManager>.Instance;
            menuManager.ActivateMenu<GameOverMenu>();

            GameOverMenu gameOverMenu = menuManager.GetMenu<GameOverMenu>();
            gameOverMenu.titleWin.gameObject.SetActive(playerWon);
            gameOverMenu.titleLose.gameObject.SetActive(!playerWon);

            WaveManager waveManager = Singleton<WaveManager>.Instance;
            waveManager.Stop();

            // Play music
            AudioManager audioManager = Singleton<AudioManager>.Instance;
            audioManager.Play(playerWon ? audioManager.musicVictory : audioManager.musicDefeat);
        }

        public void AddMultiKill(int kills, int combinedXp, int combinedScore)
        {
            // Besides counting the multi kill, this adds a bonus of 75 percent of the group's
            // combined score; for example, 200 gives 150 more.
            MultiKills++;

            // Add bonus score
            Score += Mathf.RoundToInt(combinedScore * 0.75f); // 75% bonus score
        }

        public void AddComboKill(int currentKills, int combinedXp, int combinedScore)
        {
            // A combo adds half the combined score through the Score setter; for example, 200
            // gives 100.
            Score += Mathf.RoundToInt(combinedScore * 0.5f); // 50% bonus score
        }

        /// <summary>
        /// Keeps track of amount of multi kills in a given match
        /// </summary>
        public int MultiKills { get; private set; }

        public void CheckUnlockAchievements()
        {
        }
    }
}
