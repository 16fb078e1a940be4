/*
 * Weapon component. Awake finds the "Model" child and its WeaponStructure, spawns muzzle flash,
 * shell-eject and laser prefabs at its mount points, loads saved levels, unlock flag and ammo from
 * PlayerPrefs, enables max-level addons, and starts a state machine in Idle that Update drives.
 * Shoot casts up to bulletsPerShot rays, each taking one round from the magazine and reporting
 * hits, kills or misses to the Session singleton, then kicks recoil, emits particles and plays
 * sound. Scoping swaps camera FOV and look bounds and hides the model. Each upgrade-level setter
 * saves at once.
 */
using UnityEngine;
using System.Collections.Generic;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools.Audio;
using ZombieShooterXXL.Tools.StateMachine;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Props.Weapons.States;
using ZombieShooterXXL.Effects;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Tools.Model;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
namespace ZombieShooterXXL.Props.Weapons
{
	public class Weapon : MonoBehaviour
	{
		#region Inspector
		public WeaponID id;
		public int unlockLevel = 5;
		/// <summary>
		/// Persisted under the "Unlocked" key; Load forces it true when unlockLevel is 0.
		/// </summary>
		private bool unlocked;
		public int maxAmmo = 999;
		public int startingClips = 1;
		public int clipPrice = 50;
		public int clipsPerPurchase = 5;
		public int magazineSize = 30;
		/// <summary>
		/// Added once per ammo upgrade level; see MagazineSize.
		/// </summary>
		public int magazineSizeIncrease = 10;
		public int damage = 2;
		public bool unlimitedAmmo = false;
		public bool totallyUpgraded = false;
		/// <summary>
		/// Rays per Shoot call, capped by what is left in the magazine.
		/// </summary>
		public int bulletsPerShot = 1;
		private int ammoInMagazine;
		/// <summary>
		/// Camera field of view while scoped; the previous FOV is stored in originalFov and
		/// restored on scope out.
		/// </summary>
		[Range(0,360)]
		public float scopeFov = 15f;
		/// <summary>
		/// 1 gives no spread; 0 gives the full minimumAccuracyAngle on each axis.
		/// </summary>
		[Range(0, 1)]
		public float accuracy = 1f;
		public bool penetrates = false;
		public bool hasScope = false;
		private float originalFov;
		private float minimumAccuracyAngle = 45f;
		public float recoilDegrees = 5f;
		public float recoilTime = 0.05f;
		public float stabilizationTime = 1.2f;
		public float fireInterval = 1f;
		public float fireAnimationTime = 1f;
		public float reloadInterval = 2f;
		public float reloadAnimationTime = 2f;
		public Vector3 offset = new Vector3(0, 0, -0.1f);
		protected GameObject muzzleFlash;
		protected ParticleSystem[] muzzleFlashParticleSystems;
		protected ParticleSystem bulletEject;
		protected GameObject model;
		protected GameObject laserBeam;
		protected WeaponStructure structure;
		/// <summary>
		/// Hits of the last ray cast, kept for OnDrawGizmos.
		/// </summary>
		protected RaycastHit[] raycastHits;
		protected Color aimColor = Color.red;
		protected Color traceColor = Color.magenta;
		bool scoped = false;
		bool visible = true;
		#endregion
		#region Bindings
		public Animator Animator
		{
			get;
			private set;
		}
		public bool Unlocked
		{
			get { return this.unlocked; }
			set { this.unlocked = value; }
		}
		public int MagazineSize
		{
			// For example base 30, increase 10 and ammo level 2 give 30 + 2 * 10 = 50.
			get { return magazineSize + (ammoLevel * magazineSizeIncrease); }
		}
		public int Ammo
		{
			get { return AmmoStored + AmmoInMagazine; }
			// Clamps to maxAmmo, fills the magazine first and stores the rest; e.g. 75 with a
			// 30-round magazine leaves 30 loaded and 45 stored. Unlimited ammo overrides this with
			// a full magazine and 999 in total.
			set
			{
				value = Mathf.Min(value, maxAmmo);
				
				int ammoInMagazine = value < MagazineSize ? value : MagazineSize;
				AmmoStored = value - ammoInMagazine;
				this.ammoInMagazine = ammoInMagazine;

				// Force unlimited ammo conditions
				if (unlimitedAmmo)
				{
					AmmoStored = 999 - MagazineSize;
					this.ammoInMagazine = MagazineSize;
				}

				UpdateHud();
			}
		}
		public int AmmoStored
		{
			get;
			set;
		}
		public int AmmoInMagazine
		{
			get { return ammoInMagazine; }
			set
			{
				// The buy-more prompt only fires on the step down to an empty magazine with
				// nothing stored, not on every write of 0.
				if (ammoInMagazine > value && value == 0 && AmmoStored == 0)
				{
					Singleton<Hud>.Instance.ShowBuyMoreAmmo();
				}

				this.ammoInMagazine = value;
			}
		}
		protected Transform muzzle
		{
			// Null until LoadParts has found the WeaponStructure.
			get { return structure != null ? structure.muzzle : null; }
		}
		public bool Scoped
		{
			get { return this.scoped; }
			set { SetScoped(value); }
		}
		#region Upgrades
		int ammoLevel;
		int powerLevel;
		int reloadLevel;
		public int AmmoLevel
		{
			get { return ammoLevel; }
			// Each of the three level setters calls Save, which writes every key, including the
			// current ammo.
			set
			{
				ammoLevel = value;
				Save();
			}
		}
		public int PowerLevel
		{
			get { return powerLevel; }
			set
			{
				powerLevel = value;
				Save();
			}
		}
		public int ReloadLevel
		{
			get { return reloadLevel; }
			set
			{
				reloadLevel = value;
				Save();
			}
		}
		#endregion
		public StateMachine StateMachine
		{
			get;
			private set;
		}
		public Turret Turret
		{
			get { return Singleton<GameManager>.Instance.Turret; }
		}
		public bool Visible
		{
			get { return this.visible; }
			set { SetVisibility(value); }
		}
		#endregion
		#region Textures
		public Material defaultMaterial;
		public Texture defaultTexture;
		public Texture textureMaxLevel;
		#endregion
		#region Prefabs
		public AudioClip shootSound;
		public AudioClip reloadSound;
		public AudioClip emptySound;
		public GameObject muzzleFlashPrefab;
		public GameObject bulletEjectPrefab;
		public GameObject laserBeamPrefab;
		#endregion
		#region Sprites
		public Sprite sprite;
		public Sprite label;
		#endregion
		#region Runtime
		/// <summary>
		/// LoadParts must run first: UpdateAddons reads structure and the Animator comes from
		/// model.
		/// </summary>
		public virtual void Awake()
		{
			LoadParts();
			Load();

			UpdateAddons();

			StateMachine = new StateMachine(this);
			StateMachine.ChangeState(new Idle());

			Animator = model.GetComponent<Animator>();
		}
		public virtual void Start()
		{
			UpdateHud();
		}
		public virtual void Update()
		{
			StateMachine.Update();
		}
		#endregion
		#region GUI
		/// <summary>
		/// Returns early with no HUD. The ammo text is written only for the turret's active weapon,
		/// while the loadout indicator is updated for every weapon.
		/// </summary>
		public virtual void UpdateHud()
		{
			Hud hud = Singleton<Hud>.Instance;
			if (hud == null)
			{
				return;
			}

			if (Turret.ActiveWeapon == this)
			{
				hud.textAmmo.text = unlimitedAmmo ? AmmoInMagazine.ToString() : AmmoInMagazine + "/" + AmmoStored;
			}
			hud.loadout.UpdateAmmoIndicator(this);
		}
		#endregion
		#region Achievements
		public void CheckUnlockAchievements()
		{
		}
		#endregion
		#region Upgrades
		/// <summary>
		/// Level 5 counts as the maximum. Each upgrade at 5 turns on its parts; this never turns
		/// parts off. The max-level texture is used only in play mode with all three at 5,
		/// otherwise the default texture is put back.
		/// </summary>
		public void UpdateAddons()
		{
			if (powerLevel == 5) EnableAddons(structure.powerUpgrade);
			if (ammoLevel == 5) EnableAddons(structure.ammoUpgrade);
			if (reloadLevel == 5) EnableAddons(structure.reloadUpgrade);

			bool fullyUpgraded = powerLevel == 5 && ammoLevel == 5 && reloadLevel == 5;
			if (fullyUpgraded && defaultMaterial && textureMaxLevel && Application.isPlaying)
			{
				defaultMaterial.mainTexture = textureMaxLevel;
			}
			else if (defaultMaterial && defaultTexture)
			{
				defaultMaterial.mainTexture = defaultTexture;
			}
		}
		private void EnableAddons(List<Transform> addons)
		{
			if (addons == null)
			{
				return;
			}

			foreach (Transform part in addons)
			{
				part.gameObject.SetActive(true);
			}
		}
		#endregion
		#region Structure
		/// <summary>
		/// Needs a child named "Model" carrying a WeaponStructure; each mount point is optional.
		/// Spawned effects are parented to their mount so they follow the model.
		/// </summary>
		protected void LoadParts()
		{
			model = transform.FindChild("Model").gameObject;
			structure = model.GetComponent<WeaponStructure>();

			Transform muzzleFlash = structure.muzzleFlash;
			if (muzzleFlash != null)
			{
				this.muzzleFlash = (GameObject)Instantiate(muzzleFlashPrefab, muzzleFlash.position, muzzleFlash.rotation);
				this.muzzleFlash.transform.parent = muzzleFlash;


				muzzleFlashParticleSystems = this.muzzleFlash.GetComponentsInChildren<ParticleSystem>();
			}

			Transform bulletEject = structure.bulletEject;
			if (bulletEject != null)
			{
				GameObject bulletEjectObject = (GameObject)Instantiate(bulletEjectPrefab, bulletEject.position, bulletEject.rotation);
				bulletEjectObject.transform.parent = bulletEject;

				this.bulletEject = bulletEjectObject.GetComponent<ParticleSystem>();
			}

			Transform laser = structure.laser;
			if (laser != null)
			{
				this.laserBeam = (GameObject)Instantiate(laserBeamPrefab, laser.position, laser.rotation);
				this.laserBeam.transform.localScale = laserBeamPrefab.transform.localScale;
				this.laserBeam.transform.parent = laser;
			}
		}
		#endregion
		#region Shooting
		/// <summary>
		/// While scoped, rays start from the camera so shots follow the screen centre rather than
		/// the hidden model.
		/// </summary>
		protected Vector3 GetMuzzlePosition()
		{
			if (Scoped)
			{
				Camera camera = Turret.Player.Camera;
				return camera.transform.position;
			}

			return muzzle.position;
		}
		protected Vector3 GetMuzzleDirection()
		{
			if (Scoped)
			{
				Camera camera = Turret.Player.Camera;
				return camera.transform.forward;
			}

			return muzzle.forward;
		}
		private Vector3 GetBulletDirection()
		{
			// E.g. accuracy 0.8 gives 45 - 36 = 9, so pitch and yaw each get a random offset in
			// [-9, 9] degrees applied to the muzzle direction.
			float minimumAngle = minimumAccuracyAngle - (minimumAccuracyAngle * accuracy);

			Vector3 eulerDirection = new Vector3
			(
				Random.Range(-minimumAngle, minimumAngle),
				Random.Range(-minimumAngle, minimumAngle),
				0
			);
			Quaternion rotation = Quaternion.Euler(eulerDirection);
			Vector3 direction = rotation * GetMuzzleDirection();

			return direction;
		}
		public virtual int GetDamage()
		{
			// Each power level adds a fifth of the base damage, rounded up: damage 2 at level 3
			// gives ceil(2 * 8 / 5) = ceil(3.2) = 4; level 0 returns damage unchanged.
			return Mathf.CeilToInt(damage * (5 + powerLevel) / 5f);
		}
		public float GetReloadTime()
		{
			// E.g. an interval of 2 at reload level 5 gives 2 / (1 + 1) = 1 second.
			return reloadInterval / (1 + (reloadLevel * 0.2f));
		}

		public void Reload(bool animate)
		{
			// An animated reload only starts from Idle and is ignored in any other state.
			if (animate && StateMachine.CurrentState is Idle)
			{
				StateMachine.ChangeState(new Reloading());
			}
			else if(!animate)
			{
				// Writing the same total back through Ammo refills the magazine from the stored
				// rounds.
				Ammo = AmmoStored + AmmoInMagazine;
			}
		}

		public virtual void Shoot()
		{
			// Capped so no more rounds are spent than the magazine holds; each ShootBullet(1)
			// removes one.
			int bulletsToShoot = Mathf.Min(AmmoInMagazine, bulletsPerShot);

			// Calculate bullet trajectory & potential impacts
			for (int i = 0; i < bulletsToShoot; i++)
			{
				ShootBullet(1);
			}

			// Apply the desired recoil
			ApplyRecoil();

			// Activate all the emitters
			ActivateEmitters();

			// Play the weapon sound
			PlayAudio();
		}
		protected void ApplyRecoil()
		{
			// Camera and weapon look get the same kick and recovery so the two stay aligned.
			Player player = Singleton<GameManager>.Instance.Player;

			MouseLook cameraLook = player.MouseLookCamera;
			MouseLook weaponLook = player.MouseLookWeapon;
			cameraLook.ApplyRecoil(recoilDegrees, recoilTime, stabilizationTime);
			weaponLook.ApplyRecoil(recoilDegrees, recoilTime, stabilizationTime);
		}

		public virtual void PlayAudio()
		{
			if (audio.enabled && shootSound != null)
			{
				audio.pitch = Random.Range(0.95f, 1.1f);
				audio.PlayOneShot(shootSound);
			}
		}
		protected virtual RaycastHit[] ShootBullet()
		{
			return ShootBullet(GetBulletDirection(), 1);
		}
		protected virtual RaycastHit[] ShootBullet(int bulletDeduction)
		{
			return ShootBullet(GetBulletDirection(), bulletDeduction);
		}
		/// <summary>
		/// Ammo is taken before the ray is cast. Every entity along the ray gets OnEntityHit, and
		/// one miss goes to the Session when no character was hit.
		/// </summary>
		protected virtual RaycastHit[] ShootBullet(Vector3 direction, int bulletDeduction)
		{
			AmmoInMagazine -= bulletDeduction;

			raycastHits = Raycast(direction);
			bool hit = false;
			if (raycastHits.Length > 0)
			{
				foreach (RaycastHit raycastHit in raycastHits)
				{
					Entity entity = GetEntity(raycastHit);
					if (entity != null)
					{
						hit |= OnEntityHit(entity, raycastHit);
					}
				}
			}

			// With a penetrating ray any character hit makes it a hit, and a ray that hits
			// something without an entity counts as a miss.
			if (raycastHits.Length == 0 || !hit)
			{
				OnBulletMissed();
			}

			return raycastHits;
		}

		protected RaycastHit[] Raycast()
		{
			return Raycast(penetrates, GetMuzzleDirection());
		}
		protected RaycastHit[] Raycast(bool penetrate)
		{
			return Raycast(penetrate, GetMuzzleDirection());
		}
		protected RaycastHit[] Raycast(Vector3 direction)
		{
			return Raycast(penetrates, direction);
		}
		/// <summary>
		/// Penetrating rays return every collider along the ray. Otherwise at most the first hit is
		/// returned, and an empty array on a miss so callers can check Length without a null test.
		/// </summary>
		protected RaycastHit[] Raycast(bool penetrate, Vector3 direction)
		{
			RaycastHit[] result = null;
			if (penetrate)
			{
				result = Physics.RaycastAll(GetMuzzlePosition(), direction);
			}
			else
			{
				RaycastHit hit;
				if (Physics.Raycast(GetMuzzlePosition(), direction, out hit))
				{
					result = new RaycastHit[] { hit };
				}
				else
				{
					// Raycast didn't hit anything, return empty array
					result = new RaycastHit[] { };
				}
			}

			return result;
		}
		protected Entity GetEntity(RaycastHit hit)
		{
			// It's possible this collider has a callback redirection
			// Just do another check top confirm
			ColliderCallback callback = hit.collider.transform.GetComponent<ColliderCallback>();
			// A ColliderCallback on the collider sends the hit to its parent Entity; otherwise the
			// Entity on the collider itself is used, which may be null.
			Entity entity = callback ? callback.parent : hit.collider.GetComponent<Entity>();

			return entity;
		}
		#endregion
		#region Emitters
		protected virtual void ActivateEmitters()
		{
			// A hidden weapon, as when scoped, emits no particles.
			if (!Visible)
			{
				return;
			}

			// Spawn muzzle flash (a model may have no muzzle flash or bullet eject point)
			foreach (ParticleSystem particle in muzzleFlashParticleSystems ?? new ParticleSystem[0])
			{
				// Rotate the muzzle flash (20 degrees)
				particle.startRotation += 0.34906584f;
				particle.Emit(1);
			}

			// Eject bullet shell
			if (bulletEject != null)
				bulletEject.Emit(1);
		}
		#endregion
		#region Visibility
		/// <summary>
		/// Covers the model, muzzle flash and shell eject; the laser beam is not touched.
		/// </summary>
		protected void SetVisibility(bool visibility)
		{
			visible = visibility;

			if (muzzleFlash != null)
				muzzleFlash.SetActive(visibility);
			model.SetActive(visibility);
			if (bulletEject != null)
				bulletEject.gameObject.SetActive(visibility);
		}
		#endregion
		#region Scoping
		protected void SetScoped(bool scoped)
		{
			// Scoping is not available, discard
			if (!hasScope || this.scoped == scoped)
			{
				return;
			}

			// Detect a 'scope in'-movement
			bool scopeIn = !this.scoped && scoped;

			Camera camera = Turret.Player.Camera;
			if (scopeIn)
			{
				// FOV
				originalFov = camera.fieldOfView;
				camera.fieldOfView = scopeFov;

				OnScopeIn();
			}
			else
			{
				camera.fieldOfView = originalFov;

				OnScopeOut();
			}
			// Set only after OnScopeIn, so that call still sees Scoped as false and aims its ray
			// from the muzzle, not the camera.
			this.scoped = scoped;

			Hud hud = Singleton<Hud>.Instance;
			// Shows the HUD scope overlay and hides the weapon model while scoped.
			hud.scope.gameObject.SetActive(Scoped);
			SetVisibility(!Scoped);
		}
		[ContextMenu("Toggle scope")]
		public void ToggleScope()
		{
			SetScoped(!Scoped);
		}
		#endregion
		#region Serialization
		[ContextMenu("Save")]
		public void Save()
		{
			// Keys are "Weapon" + id + field name, matching Load.
			string prefix = GetIDPrefix();
			PlayerPrefs.SetInt(prefix + "Unlocked", unlocked ? 1 : 0);
			PlayerPrefs.SetInt(prefix + "AmmoLevel", AmmoLevel);
			PlayerPrefs.SetInt(prefix + "PowerLevel", PowerLevel);
			PlayerPrefs.SetInt(prefix + "ReloadLevel", ReloadLevel);
			PlayerPrefs.SetInt(prefix + "Ammo", Ammo);
		}
		public void Load()
		{
			string prefix = GetIDPrefix();

			// Missing keys give locked, level 0 and no ammo; ammo goes through the Ammo setter so
			// it is clamped and split into magazine and store.
			this.unlocked = PlayerPrefs.GetInt(prefix + "Unlocked", 0) == 1;
			this.ammoLevel = PlayerPrefs.GetInt(prefix + "AmmoLevel", 0);
			this.powerLevel = PlayerPrefs.GetInt(prefix + "PowerLevel", 0);
			this.reloadLevel = PlayerPrefs.GetInt(prefix + "ReloadLevel", 0);
			Ammo = PlayerPrefs.GetInt(prefix + "Ammo", 0);

			// First-gen weapons are always unlocked
			if (unlockLevel == 0)
			{
				unlocked = true;
			}
		}
		private string GetIDPrefix()
		{
			return "Weapon" + id;
		}

		/// <summary>
		/// Returns if already unlocked, so existing ammo is not reset. Grants startingClips
		/// magazines at the base size: 1 * 30 = 30 rounds.
		/// </summary>
		public void Unlock()
		{
			if (Unlocked)
			{
				return;
			}

			// Free weapon doesn't cost
			if (id == WeaponID.M1911)
			{
				Unlocked = true;
			}

			Unlocked = true;
			Ammo = startingClips * magazineSize;

			Save();
		}
		#endregion
		#region Events
		public virtual void OnBulletHit(bool headshot)
		{
			Singleton<Session>.Instance.OnBulletHit(this, headshot);
		}

		public virtual void OnBulletMissed()
		{
			Singleton<Session>.Instance.OnBulletMissed(this);
		}

		/// <summary>
		/// Draws a trace to each of the last shot's hits, skipping hits with zero distance, plus a
		/// ray along the weapon's forward axis.
		/// </summary>
		public virtual void OnDrawGizmos()
		{
			if (muzzle != null && raycastHits != null)
			{
				for (int i = 0; i < raycastHits.Length; i++)
				{
					RaycastHit raycastHit = raycastHits[i];
					if (raycastHit.distance == 0)
					{
						continue;
					}
					Gizmos.color = traceColor;
					Gizmos.DrawLine(GetMuzzlePosition(), raycastHit.point);
				}
			}

			if (muzzle != null)
			{
				Gizmos.color = aimColor;
				Gizmos.DrawRay(GetMuzzlePosition(), transform.forward);
			}
		}
		/// <summary>
		/// Each time the weapon is enabled its animator plays "idle" at normal speed.
		/// </summary>
		public virtual void OnEnable()
		{
			UpdateHud();

			if (Animator)
			{
				Animator.speed = 1f;
				Animator.Play("idle");
			}
		}
		public virtual void OnDisable()
		{

		}
		/// <summary>
		/// Spawns an impact effect picked by the entity's material, showing its bullet hole only if
		/// the entity allows it, and passes damage with the collider's tag. Only Character entities
		/// return true; a headshot counts only when this hit killed the target and the collider is
		/// tagged "CharacterHead", and kills are reported to the Session with this weapon's id.
		/// </summary>
		protected virtual bool OnEntityHit(Entity entity, RaycastHit rayCastHit)
		{
			// Spawn the effect
			Vector3 position = rayCastHit.point;
			Quaternion rotation = Quaternion.LookRotation(rayCastHit.normal);

			GameObject impact = Singleton<EffectManager>.Instance.SpawnImpact(entity.material, position, rotation);
			if (impact != null)
			{
				// Check if the entity allows bulletholes
				Transform bulletHole = impact.transform.FindChild("Bullet Hole");
				if (bulletHole && impact)
				{
					bulletHole.gameObject.SetActive(entity.allowBulletHoles);
				}
			}
			// Hit or headshot?
			string colliderTag = rayCastHit.collider.transform.tag;


			// Hit the entity
			entity.Hit(GetDamage(), colliderTag);

			// If the entity is also a character, it could be a headshot
			Character character = entity.GetComponent<Character>();
			if (character)
			{
				bool dead = entity.IsDead();
				bool headshot = dead && rayCastHit.collider.tag == "CharacterHead";
				OnBulletHit(headshot);

				if (dead)
				{
					Singleton<Session>.Instance.OnKill(character, id, headshot);
				}

				return true;
			}

			return false;
		}
		public virtual void OnGUI()
		{
		}
		public virtual void OnReload()
		{
			if (audio.enabled && reloadSound != null)
			{
				audio.PlayOneShot(reloadSound);
			}
		}
		/// <summary>
		/// Camera look bounds saved on scope in and restored on scope out; meaningful only between
		/// a matching pair of calls.
		/// </summary>
		private Vector2 previousMinBounds;
		private Vector2 previousMaxBounds;
		/// <summary>
		/// Limits the camera's look to the turret's bounds, turns it toward the point the muzzle
		/// was aiming at, and applies that at once with Update.
		/// </summary>
		public virtual void OnScopeIn()
		{
			Player player = Singleton<GameManager>.Instance.Player;

			Camera camera = player.Camera;
			MouseLook lookCamera = camera.GetComponent<MouseLook>();
			MouseLook lookTurret = Turret.MouseLook;

			previousMinBounds = lookCamera.minimumBounds;
			previousMaxBounds = lookCamera.maximumBounds;
			lookCamera.minimumBounds = lookTurret.minimumBounds;
			lookCamera.maximumBounds = lookTurret.maximumBounds;

			// Rotate towards the aiming point
			RaycastHit[] hits = Raycast(false);
			if (hits.Length > 0)
			{
				RaycastHit hit = hits[0];
				Quaternion rotation = Quaternion.LookRotation(hit.point - camera.transform.position);
				lookCamera.SetRotation(rotation);
			}

			lookCamera.Update();
		}
		public virtual void OnScopeOut()
		{
			Player player = Singleton<GameManager>.Instance.Player;

			Camera camera = player.Camera;
			MouseLook lookCamera = camera.GetComponent<MouseLook>();

			lookCamera.minimumBounds = previousMinBounds;
			lookCamera.maximumBounds = previousMaxBounds;
			lookCamera.Update();
		}
		/// <summary>
		/// Plays the empty-click clip when audio is enabled and a clip is set.
		/// </summary>
		public virtual void OnShootEmpty()
		{
			if (audio.enabled && emptySound != null)
			{
				audio.PlayOneShot(emptySound);
			}
		}
		public virtual void OnShootingStarted()
		{
		}
		public virtual void OnShootingEnded()
		{
		}
		#endregion
	}
}
