using UnityEngine;
using System.Collections.Generic;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Props.Weapons;

namespace ZombieShooterXXL.Management.Statistics
{
	/// <summary>
	/// This is the main profile containing different statistics about the player.
	/// </summary>
	public class PlayerProfile
	{
		public const string keyPrefix = "Profile";
		public const string keyGold = "Gold";
		public const string keyScore = "Score";
		public const string keyXp = "Xp";
		public const string keyLevel = "Level";

		private static PlayerProfile instance;
		private int level;
		private int xp;
		private int score;

		public Dictionary<WeaponID, WeaponStatistics> weaponStatistics;

		public int MaxLevel = 20; // the level cap
		public int MaxGold = 9999999; // the gold cap

		public float xpIncreaseFactor = 1.02f; // used to influence the difficulty curve
		public float xpScale = 2000; // used to influence the overall required xp per level

		public delegate void OnXpChangedHandler(int newXp);
		public delegate void OnLeveledUpHandler(int newLevel);
		public delegate void OnGoldChangedHandler(int newGold);
		public delegate void OnScoreChangedHandler(int newScore);

		public OnXpChangedHandler OnXpChanged;
		public OnLeveledUpHandler OnLeveledUp;
		public OnGoldChangedHandler OnGoldChanged;
		public OnScoreChangedHandler OnScoreChanged;

		public PlayerProfile()
		{
			Load();
			TieSparrowEvents();
		}

		/// <summary>
		/// Returns the current instance of this singleton.
		/// Lazy-initialized if no instance exists.
		/// </summary>
		public static PlayerProfile Instance
		{
			get
			{
				// The first access loads the profile from PlayerPrefs and requires the
				// WeaponManager singleton for weapon statistics.
				return instance
					?? (instance = new PlayerProfile());
			}
		}

		public int Level
		{
			get
			{
				return level;
			}
			set
			{
				if (value <= level)
					return;

				// Raising the level works through experience: the target level, capped at
				// MaxLevel, becomes its xp threshold. Lower or equal values are ignored.
				int newXp = CalculateLevelXp(
					Mathf.Clamp(value, 0, MaxLevel)
				);

				LevelUp(newXp);
			}
		}

		public int Xp
		{
			get
			{
				return xp;
			}
			set
			{
				SetXp(value);
			}
		}

		public int Gold
		{
			get
			{
				var sparrow = Sparrow.GetInstance();
				if (sparrow == null)
					return 0;

				return sparrow.VcGetAmount();
			}
			set
			{
				SetGold(value);
			}
		}

		public int Score
		{
			get
			{
				return score;
			}
			set
			{
				SetScore(value);
			}
		}

		public void TieSparrowEvents()
		{
			Sparrow sparrow = Sparrow.GetInstance();
			if (sparrow == null)
				return;

			// If Sparrow is absent at construction, currency changes are not forwarded until this
			// is called again.
			sparrow.OnChangeVC += OnSparrowVirtualCurrencyChanged;
		}

		public void SetXp(int xp)
		{
			// Xp beyond the xp of MaxLevel stops at that xp.
			xp
				= Mathf.Min(xp, CalculateLevelXp(MaxLevel));

			if (xp == this.xp)
				return;

			// Never override prior revisions of the experience points.
			int newXp
				= Mathf.Max(this.xp, xp);

			// Will the new experience allow for leveling up?
			int levelXp
				= CalculateLevelXp(Level + 1);

			// Level has been reached. LevelUp stores the xp through Xp, which notifies once.
			if (newXp >= levelXp && Level < MaxLevel)
			{
				LevelUp(newXp);
				return;
			}

			this.xp = newXp;

			// Notify that the experience was modified.
			if (OnXpChanged != null)
				OnXpChanged(this.xp);
		}

		public int GetXpTillLevel()
		{
			int xpCap
				= CalculateLevelXp(Level + 1);

			return xpCap - Xp;
		}

		public float GetLevelProgress()
		{
			float levelXp
				= CalculateLevelXp(Level);

			float levelXpCap
				= CalculateLevelXp(Level + 1);

			float levelXpRange
				= (levelXpCap - levelXp);

			// Fraction of the way through the current level, e.g. level 1 at 3000 xp gives (3000 -
			// 2040) / (4161 - 2040), about 0.45.
			return (Xp - levelXp) / levelXpRange;
		}

		public int CalculateLevelXp(int level)
		{
			// Level 1 needs floor(2000 * 1 * 1.02) = 2040 xp, level 2 needs floor(2000 * 2 *
			// 1.0404) = 4161, and level 0 needs 0.
			float xp
				= xpScale * level
				* Mathf.Pow(xpIncreaseFactor, level);

			return Mathf.FloorToInt(xp);
		}

		private void LevelUp(int newXp)
		{
			// Already reached max level.
			if (level >= MaxLevel)
				return;

			// Several levels can be gained at once. Afterwards no threshold at or below newXp is
			// left, so the nested SetXp through Xp does not level up again.
			while (CalculateLevelXp(level + 1) <= newXp
			  && level < MaxLevel)
				level++;

			// Notify that the profile leveled up.
			if (OnLeveledUp != null)
				OnLeveledUp(level);

			// Trigger the XP change
			// and persist the new level.
			Xp = newXp;
			Save(keyLevel, level);
		}

		public void SetGold(int gold)
		{
			var sparrow = Sparrow.GetInstance();
			if (sparrow == null)
				return;

			// Modify virtual currency using Sparrow.
			int diff = Mathf.Abs(Gold - gold);
			if (gold > Gold)
				sparrow.VcAddAmount(diff);
			else if (gold < Gold)
				sparrow.VcSpendAmount(diff);

			// Notify about the change.
			if (OnGoldChanged != null)
				OnGoldChanged(Gold);
		}

		public void SetScore(int score)
		{
			this.score = Mathf
				.Clamp(
					score, 0, int.MaxValue
				);

			Save(keyScore, this.score);

			// Notify about the change.
			if (OnScoreChanged != null)
				OnScoreChanged(this.score);
		}

		/// <summary>
		/// Load data of different statistics of the player.
		/// </summary>
		public void Load()
		{
			// Level is restored first and seeds xp at that level's threshold. The stored xp can
			// then only raise it.
			Level = Mathf.Clamp(Load(keyLevel), 0, MaxLevel);
			Xp = Mathf.Clamp(Load(keyXp), 0, CalculateLevelXp(MaxLevel));
			Score = Load(keyScore);

			weaponStatistics = new Dictionary<WeaponID, WeaponStatistics>();

			WeaponManager wpManager
				= Singleton<WeaponManager>.Instance;
			foreach (var keywp in wpManager.weaponRegistry)
			{
				WeaponID id = keywp.Key;

				WeaponStatistics wpStats
					= new WeaponStatistics(id);

				wpStats.Load();
				weaponStatistics[id] = wpStats;
			}

			Debug.Log("Player profile loaded.");
		}

		private int Load(string key)
		{
			// Keys read as "Profile" plus the name, e.g. "ProfileLevel". Missing keys give 0.
			return PlayerPrefs.GetInt(
				keyPrefix + key, 0
			);
		}

		/// <summary>
		/// Save data of different statistics of the player.
		/// </summary>
		public void Save()
		{
			Save(keyLevel, Level);
			Save(keyXp, xp);
			Save(keyScore, score);

			foreach (var keyWeapon in weaponStatistics)
			{
				var wpStats = keyWeapon.Value;
				wpStats.Save();
			}

			Debug.Log("Player profile saved.");
		}

		private void Save(string key, int value)
		{
			PlayerPrefs.SetInt(
				keyPrefix + key, value
			);
		}

		public void ResetEvents()
		{
			// Only local listeners are cleared. The Sparrow subscription stays.
			OnXpChanged
				= null;

			OnLeveledUp
				= null;

			OnGoldChanged
				= null;

			OnScoreChanged
				= null;
		}

		private void OnSparrowVirtualCurrencyChanged(int oldVc, int newVc)
		{
			// Notify about the change.
			if (OnGoldChanged != null)
				OnGoldChanged(Gold);
		}
	}
}
