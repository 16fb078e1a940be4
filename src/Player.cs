using UnityEngine;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL {
	/// <summary>
	/// Holds health in hp, where 4 hp make one HUD bar; dying ends the session.
	/// </summary>
	public class Player : MonoBehaviour {
		private int healthPointsCurrent;
		public int healthPointsMax = 16;

		private int totalDeaths;
		public bool isDead;

		public int HealthPoints {
			get { return healthPointsCurrent; }
			set {
				if( value < healthPointsCurrent ) {
					// Rumbles on any decrease, including the one that kills.
					MouseLookCamera.Rumble(1.0f, 0.5f, 2.0f);
				}

				// Checked before clamping so overkill damage still counts as death.
				bool playerDied = value <= 0;

				healthPointsCurrent = Mathf.Clamp(value, 0, healthPointsMax);
				UpdateHealthbar();

				if( playerDied ) {
					OnDie();
				}
			}
		}

		public Turret Turret {get; private set;}
		public Camera Camera {get; private set;}

		public MouseLook MouseLookCamera {get; private set;}

		public MouseLook MouseLookWeapon {get; private set;}

		public void Start() {
			Turret = GameObject.FindGameObjectWithTag("Turret").GetComponent<Turret>();
			Camera = transform.FindChild("Camera").GetComponent<Camera>();
			MouseLookCamera = Camera.GetComponent<MouseLook>();
			MouseLookWeapon = Turret.GetComponent<MouseLook>();

			totalDeaths = PlayerPrefs.GetInt("TotalPlayerDeaths", 0);
			// Health starts full each run; only the death count persists.
			healthPointsCurrent = healthPointsMax;
			Screen.showCursor = false;

			UpdateHealthbar();
		}

		public void Update() {}

		public void UpdateHealthbar() {
			var hud = Singleton<Hud>.Instance;
			// Rounds up to whole bars, e.g. 5 hp shows 2 bars.
			hud.barHealth.SetHealth(Mathf.CeilToInt(HealthPoints / 4.0f));
		}

		/// <summary>
		/// Apply damage to the player. 
		/// </summary>
		/// <param name="inflictor">The creature that inflicted the damage to the player.</param>
		/// <param name="damage">The amount of damage done to the player.</param>
		/// <param name="isMelee">If true, a "scratch" on the screen effect is displayed.</param>
		public void Hit( Character inflictor, int damage, bool isMelee ) {
			Hit(inflictor.transform.position, damage, isMelee);
		}

		/// <summary>
		/// Apply damage to the player. 
		/// </summary>
		/// <param name="originPosition">Approximate position from where the damage was inflicted.</param>
		/// <param name="damage">The amount of damage done to the player.</param>
		/// <param name="isMelee">If true, a "scratch" on the screen effect is displayed.</param>
		public void Hit( Vector3 originPosition, int damage, bool isMelee ) {
			HealthPoints -= damage;

			if( isMelee ) {
				var hud = Singleton<Hud>.Instance;
				hud.ApplyScratch(originPosition);
			}
		}

		[ContextMenu("Kill")]
		public void OnDie() {
			// Stops repeated damage after death from counting extra deaths or finishing the
			// session twice.
			if( isDead ) {
				return;
			}

			isDead = true;

			//Increment player's dead counter.
			totalDeaths++;
			PlayerPrefs.SetInt("TotalPlayerDeaths", totalDeaths);

			//Finish the game
			var session = Singleton<Session>.Instance;
			session.Finish(false);
		}

		[ContextMenu("Reset player")]
		public void ResetPlayer() {
			// Wipes all saved preferences, not just player data.
			PlayerPrefs.DeleteAll();
		}

		[ContextMenu("Test player money")]
		private void TestPlayerMoney() {
			var stats = PlayerProfile.Instance;
			stats.Gold = 999999999;
		}

		[ContextMenu("Test player level")]
		private void TestPlayerLevel() {
			var stats = PlayerProfile.Instance;
			stats.Xp = stats.Xp + 9999999;
		}
	}
}
