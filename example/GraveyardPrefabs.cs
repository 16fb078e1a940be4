using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.AI.Characters.Humanoid;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.Effects;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Props.Pickups;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.Model;
using ZombieShooterXXL.Tools.Particle;
using BodyParts = ZombieShooterXXL.Tools.Model.HumanoidStructure.BodyParts;
using ZombieScript = ZombieShooterXXL.AI.Characters.Zombie.Zombie;
using FlamingZombieScript = ZombieShooterXXL.AI.Characters.Zombie.FlamingZombie;
using SkeletonScript = ZombieShooterXXL.AI.Characters.Skeleton.Skeleton;
using SkeletonLordScript = ZombieShooterXXL.AI.Characters.SkeletonLord.SkeletonLord;
using SurvivorScript = ZombieShooterXXL.AI.Characters.Survivor.Survivor;

/// <summary>
/// The Graveyard's prefabs (each built fresh and taken out of the scene with EngineHost.MakePrefab):
/// weapons, characters, pickups, effects and props. Blank art throughout.
/// </summary>
public static class GraveyardPrefabs
{
	/// <summary>Every clip a character's states play: name, length in seconds, looping.</summary>
	static readonly (string name, float length, bool loop)[] CharacterClips =
	{
		("attack1", 1.5f, false), ("attack2", 1.8f, false), ("hit1", 0.5f, false), ("hit2", 0.6f, false),
		("idle_normal", 2f, true), ("idle_lookAround", 2f, false), ("idle_scratchHead", 2f, false),
		("crawl", 1f, true), ("standUpFromFace", 1.5f, false), ("run", 0.7f, true),
		("funnyWalk", 1.2f, true), ("funnierWalk", 1.2f, true), ("shamble", 1.2f, true), ("simpleWalk", 1.2f, true),
		("burrowUp", 2f, false), ("fallToBack", 1f, false), ("jump", 0.8f, false), ("danceThriller", 4f, true),
		("happy", 2f, false), ("attack1event", 1f, false), ("attack2event", 1f, false),
	};

	// ---------------------------------------------------------------- weapons

	/// <summary>The six weapon prefabs in the game's order: M1911, AK47, Shotgun, M79, SVD, Minigun.</summary>
	public static List<Weapon> Weapons()
	{
		var flash = Particles("MuzzleFlash", 0.05f, 0.05f);
		var eject = Particles("BulletEject", 0.5f, 0.5f);

		var m1911 = WeaponPrefab<Weapon>(WeaponID.M1911, flash, eject, false);
		Stats(m1911, unlockLevel: 0, damage: 5, magazine: 8, clips: 0, price: 0, fire: 0.35f, reload: 1.2f, recoil: 2f, accuracy: 1f);
		m1911.unlimitedAmmo = true;

		var ak47 = WeaponPrefab<Weapon>(WeaponID.AK47, flash, eject, false);
		Stats(ak47, unlockLevel: 1, damage: 4, magazine: 30, clips: 4, price: 50, fire: 0.1f, reload: 2f, recoil: 1f, accuracy: 0.98f);

		var shotgun = WeaponPrefab<Shotgun>(WeaponID.Shotgun, flash, eject, false);
		Stats(shotgun, unlockLevel: 3, damage: 24, magazine: 6, clips: 4, price: 80, fire: 0.8f, reload: 2.5f, recoil: 6f, accuracy: 0.9f);
		shotgun.bulletsPerShot = 8;
		shotgun.magazineSizeIncrease = 2;

		var m79 = WeaponPrefab<ProjectileWeapon>(WeaponID.M79, flash, eject, false);
		Stats(m79, unlockLevel: 5, damage: 30, magazine: 1, clips: 8, price: 120, fire: 1.2f, reload: 2.5f, recoil: 5f, accuracy: 1f);
		m79.magazineSizeIncrease = 1;
		m79.shell = ShellPrefab();

		var svd = WeaponPrefab<Weapon>(WeaponID.SVD, flash, eject, true);
		Stats(svd, unlockLevel: 7, damage: 25, magazine: 10, clips: 3, price: 150, fire: 0.9f, reload: 2.5f, recoil: 4f, accuracy: 1f);
		svd.hasScope = true;
		svd.scopeFov = 15f;
		svd.penetrates = true;
		svd.laserBeamPrefab = LaserBeam();

		var minigun = WeaponPrefab<Minigun>(WeaponID.Minigun, flash, eject, false);
		Stats(minigun, unlockLevel: 20, damage: 3, magazine: 100, clips: 1, price: 0, fire: 0.06f, reload: 1f, recoil: 0.5f, accuracy: 0.97f);
		minigun.unlimitedAmmo = true;

		var weapons = new List<Weapon> { m1911, ak47, shotgun, m79, svd, minigun };
		foreach (var weapon in weapons)
			EngineHost.MakePrefab(weapon.gameObject);
		return weapons;
	}

	static void Stats(Weapon w, int unlockLevel, int damage, int magazine, int clips, int price, float fire, float reload, float recoil, float accuracy)
	{
		w.unlockLevel = unlockLevel;
		w.damage = damage;
		w.magazineSize = magazine;
		w.startingClips = clips;
		w.clipPrice = price;
		w.fireInterval = fire;
		w.fireAnimationTime = Mathf.Min(fire, 0.5f);
		w.reloadInterval = reload;
		w.reloadAnimationTime = reload;
		w.recoilDegrees = recoil;
		w.recoilTime = 0.05f;
		w.stabilizationTime = Mathf.Max(0.1f, fire * 0.8f);
		w.accuracy = accuracy;
	}

	/// <summary>
	/// A weapon root (script T, AudioSource, sprites, sounds) with a "Model" child holding its
	/// WeaponStructure, Animator and attachment points (muzzle on the axis, so shots go where the
	/// turret looks). Not yet a prefab.
	/// </summary>
	static T WeaponPrefab<T>(WeaponID id, GameObject flash, GameObject eject, bool laser) where T : Weapon
	{
		var go = new GameObject(id.ToString());
		var weapon = go.AddComponent<T>();
		go.AddComponent<AudioSource>();
		weapon.id = id;
		weapon.muzzleFlashPrefab = flash;
		weapon.bulletEjectPrefab = eject;
		weapon.sprite = Kit.Sprite(128, 64);
		weapon.label = Kit.Sprite(128, 32);
		weapon.shootSound = Kit.Clip(id + "Shoot", 0.3f);
		weapon.reloadSound = Kit.Clip(id + "Reload", 1f);
		weapon.emptySound = Kit.Clip(id + "Empty", 0.2f);

		var model = Kit.Go("Model", go.transform, Vector3.zero, typeof(Animator));
		var structure = model.AddComponent<WeaponStructure>();
		structure.muzzle = Kit.Go("Muzzle", model.transform, new Vector3(0f, 0f, 0.3f)).transform;
		structure.muzzleFlash = Kit.Go("MuzzleFlash", model.transform, new Vector3(0f, 0f, 0.32f)).transform;
		structure.bulletEject = Kit.Go("BulletEject", model.transform, new Vector3(0.05f, 0.03f, 0.1f)).transform;
		if (laser)
			structure.laser = Kit.Go("Laser", model.transform, new Vector3(0f, -0.03f, 0.3f)).transform;
		structure.powerUpgrade = Addon("PowerUpgrade", model.transform);
		structure.ammoUpgrade = Addon("AmmoUpgrade", model.transform);
		structure.reloadUpgrade = Addon("ReloadUpgrade", model.transform);
		return weapon;
	}

	/// <summary>An inactive add-on part, shown when its upgrade reaches level 5.</summary>
	static List<Transform> Addon(string name, Transform model)
	{
		var part = Kit.Go(name, model, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer));
		part.SetActive(false);
		return new List<Transform> { part.transform };
	}

	/// <summary>The M79's shell: a body thrown forward by its velocity, exploding on contact.</summary>
	static GameObject ShellPrefab()
	{
		var go = Kit.Go("Shell", null, Vector3.zero, typeof(Rigidbody), typeof(BoxCollider));
		go.GetComponent<BoxCollider>().size = new Vector3(0.08f, 0.08f, 0.15f);
		var shell = go.AddComponent<Shell>();
		shell.explosion = ExplosionPrefab();
		shell.startingVelocity = new Vector3(0f, 1.5f, 30f);
		return EngineHost.MakePrefab(go);
	}

	/// <summary>The SVD's laser beam: a one-unit mesh along z that Laser stretches to its hit, with the "Diffuse" spot.</summary>
	static GameObject LaserBeam()
	{
		var go = Kit.Go("LaserBeam", null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer));
		var mesh = new Mesh();
		mesh.bounds = new Bounds(new Vector3(0f, 0f, 0.5f), new Vector3(0.01f, 0.01f, 1f));
		go.GetComponent<MeshFilter>().mesh = mesh;
		go.AddComponent<Laser>();
		Kit.Image("Diffuse", go.transform, Vector3.zero, 8, 8);
		return EngineHost.MakePrefab(go);
	}

	// ---------------------------------------------------------------- effects

	/// <summary>A particle effect prefab (GenericParticleSystem over one ParticleSystem).</summary>
	static GameObject Particles(string name, float duration, float lifetime)
	{
		return EngineHost.MakePrefab(ParticlesGo(name, duration, lifetime));
	}

	static GameObject ParticlesGo(string name, float duration, float lifetime)
	{
		var go = Kit.Go(name, null, Vector3.zero, typeof(ParticleSystem), typeof(GenericParticleSystem));
		var ps = go.GetComponent<ParticleSystem>();
		ps.duration = duration;
		ps.startLifetime = lifetime;
		return go;
	}

	/// <summary>A bullet impact for one material, with its "Bullet Hole" child.</summary>
	public static GameObject Impact(PhysicalMaterial material)
	{
		var go = ParticlesGo("Impact" + material, 0.3f, 0.5f);
		Kit.Image("Bullet Hole", go.transform, Vector3.zero, 16, 16);
		return EngineHost.MakePrefab(go);
	}

	/// <summary>An explosion: area damage through a trigger box that Explosion switches on.</summary>
	public static GameObject ExplosionPrefab()
	{
		var go = ParticlesGo("Explosion", 1f, 0.5f);
		var box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(5f, 3f, 5f);
		var explosion = go.AddComponent<Explosion>();
		explosion.damage = 1000;
		explosion.damageStayTime = 1f;
		return EngineHost.MakePrefab(go);
	}

	/// <summary>The floating score shown at a killed body.</summary>
	public static GameObject ScoreFeedbackPrefab()
	{
		var tm = Kit.Label("ScoreFeedback", null, Vector3.zero);
		var feedback = tm.gameObject.AddComponent<ScoreFeedback>();
		feedback.useBillboarding = true;
		feedback.useRandomColor = true;
		return EngineHost.MakePrefab(tm.gameObject);
	}

	/// <summary>The glow that grows at a path's start when a character spawns there (a scene object).</summary>
	public static SpawnEffect SpawnGlow(Transform parent)
	{
		var sr = Kit.Image("SpawnEffect", parent, Vector3.zero, 100, 100);
		var effect = sr.gameObject.AddComponent<SpawnEffect>();
		effect.startScale = Vector3.zero;
		sr.transform.localScale = Vector3.zero;
		return effect;
	}

	// ---------------------------------------------------------------- props

	/// <summary>A barrel: one shot kills it and its death effect is an explosion.</summary>
	public static GameObject Barrel()
	{
		var go = Kit.Go("Barrel", null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
		var box = go.GetComponent<BoxCollider>();
		box.center = new Vector3(0f, 0.5f, 0f);
		box.size = new Vector3(0.6f, 1f, 0.6f);
		var barrel = go.AddComponent<Entity>();
		barrel.health = 1;
		barrel.material = PhysicalMaterial.Metal;
		barrel.deathEffect = ExplosionPrefab();
		return EngineHost.MakePrefab(go);
	}

	/// <summary>A pickup of script T: launched on spawn, collected by a shot, expiring after 10 s.</summary>
	public static T PickupPrefab<T>(string name, PickupType type) where T : Pickup
	{
		var go = Kit.Go(name, null, Vector3.zero, typeof(Rigidbody), typeof(BoxCollider));
		Kit.Image("Sprite", go.transform, Vector3.zero, 30, 30);
		var box = go.GetComponent<BoxCollider>();
		box.center = new Vector3(0f, 0.15f, 0f);
		box.size = new Vector3(0.3f, 0.3f, 0.3f);
		var pickup = go.AddComponent<T>();
		pickup.type = type;
		pickup.material = PhysicalMaterial.None;
		pickup.launchOnAwake = true;
		pickup.expire = true;
		pickup.expireTime = 10f;
		EngineHost.MakePrefab(go);
		return pickup;
	}

	/// <summary>The boss's homing fireball: a shootable trigger that hurts the player's hitboxes.</summary>
	static GameObject FireballPrefab()
	{
		var go = Kit.Go("Fireball", null, Vector3.zero, typeof(Rigidbody), typeof(BoxCollider));
		go.GetComponent<Rigidbody>().isKinematic = true;
		go.GetComponent<Rigidbody>().useGravity = false;
		var box = go.GetComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(0.3f, 0.3f, 0.3f);
		var fireball = go.AddComponent<Fireball>();
		fireball.health = 1;
		fireball.material = PhysicalMaterial.None;
		fireball.speed = 0.1f;
		return EngineHost.MakePrefab(go);
	}

	/// <summary>A piece of armour that can be shot off: kinematic body, collider, mesh.</summary>
	static EquipmentItem EquipmentPrefab(string name, Vector3 local, Vector3 size)
	{
		var go = Kit.Go(name, null, local, typeof(MeshFilter), typeof(MeshRenderer));
		var item = go.AddComponent<EquipmentItem>();
		go.GetComponent<BoxCollider>().size = size;
		item.health = 6;
		item.material = PhysicalMaterial.Metal;
		item.despawnOnDeath = false;
		EngineHost.MakePrefab(go);
		return item;
	}

	// ---------------------------------------------------------------- characters

	/// <summary>The zombie (also the main menu's walker).</summary>
	public static GameObject Zombie()
	{
		var zombie = CharacterPrefab<ZombieScript>("Zombie", 10, PhysicalMaterial.RottenFlesh);
		Rewards(zombie, score: 10, xp: 60, gold: 5, PickupType.Health, PickupType.DoubleScore, PickupType.Experience, PickupType.Berserker, PickupType.Barrel);
		return EngineHost.MakePrefab(zombie.gameObject);
	}

	public static GameObject FatZombie()
	{
		var zombie = CharacterPrefab<ZombieScript>("FatZombie", 30, PhysicalMaterial.RottenFlesh);
		zombie.transform.localScale = new Vector3(1.4f, 1f, 1.4f);
		zombie.damage = 2;
		zombie.canRun = false;
		zombie.flinchChance = 10f;
		Rewards(zombie, score: 25, xp: 120, gold: 15, PickupType.SuperHealth, PickupType.Health, PickupType.Berserker);
		return EngineHost.MakePrefab(zombie.gameObject);
	}

	public static GameObject FlameZombie()
	{
		var zombie = CharacterPrefab<FlamingZombieScript>("FlameZombie", 10, PhysicalMaterial.Flesh);
		zombie.deathEffect = Particles("FireBurst", 0.5f, 0.5f);
		Rewards(zombie, score: 20, xp: 100, gold: 10, PickupType.Barrel, PickupType.DoubleScore);
		return EngineHost.MakePrefab(zombie.gameObject);
	}

	public static GameObject Skeleton()
	{
		var skeleton = CharacterPrefab<SkeletonScript>("Skeleton", 15, PhysicalMaterial.Concrete);
		skeleton.damage = 2;
		Rewards(skeleton, score: 15, xp: 80, gold: 10, PickupType.Health, PickupType.Experience, PickupType.Berserker);
		return EngineHost.MakePrefab(skeleton.gameObject);
	}

	/// <summary>A skeleton with a helmet, a chest plate, a shield and a sword that can be shot off.</summary>
	public static GameObject ArmoredSkeleton()
	{
		var skeleton = CharacterPrefab<SkeletonScript>("ArmoredSkeleton", 20, PhysicalMaterial.Concrete);
		skeleton.damage = 2;
		Rewards(skeleton, score: 30, xp: 150, gold: 20, PickupType.SuperHealth, PickupType.DoubleScore, PickupType.Experience);
		Armour(skeleton);
		skeleton.helmets = new List<EquipmentItem> { EquipmentPrefab("Helmet", new Vector3(0f, 0.05f, 0f), new Vector3(0.4f, 0.35f, 0.4f)) };
		skeleton.chestPieces = new List<EquipmentItem> { EquipmentPrefab("ChestPlate", Vector3.zero, new Vector3(0.65f, 0.55f, 0.7f)) };
		skeleton.weaponsLeft = new List<EquipmentItem> { EquipmentPrefab("Shield", new Vector3(0f, 0f, 0.2f), new Vector3(0.5f, 0.6f, 0.1f)) };
		skeleton.weaponsRight = new List<EquipmentItem> { EquipmentPrefab("Sword", new Vector3(0f, 0f, 0.4f), new Vector3(0.08f, 0.08f, 0.8f)) };
		return EngineHost.MakePrefab(skeleton.gameObject);
	}

	public static GameObject Survivor()
	{
		var survivor = CharacterPrefab<SurvivorScript>("Survivor", 10, PhysicalMaterial.Flesh);
		survivor.canJump = false;
		Rewards(survivor, score: -500, xp: 0, gold: 0);
		survivor.goldSpawnChance = 0f;
		survivor.pickupSpawnChance = 0f;
		return EngineHost.MakePrefab(survivor.gameObject);
	}

	/// <summary>The boss: throws a fireball from a hand at each attack clip's event.</summary>
	public static GameObject SkeletonLord()
	{
		var lord = CharacterPrefab<SkeletonLordScript>("SkeletonLord", 80, PhysicalMaterial.Concrete);
		lord.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		lord.damage = 4;
		lord.flinchChance = 10f;
		lord.canJump = false;
		lord.fireballPrefab = FireballPrefab();
		lord.fireballThrowInterval = 6f;
		lord.animationSpeed = 0.5f;
		lord.GetComponent<PathFollower>().movementSpeed = 0.4f;
		Rewards(lord, score: 500, xp: 1500, gold: 100, PickupType.SuperHealth, PickupType.Berserker);
		lord.goldSpawnChance = 100f;
		lord.pickupSpawnChance = 100f;
		Armour(lord);
		return EngineHost.MakePrefab(lord.gameObject);
	}

	static void Rewards(Character c, int score, int xp, int gold, params PickupType[] pickups)
	{
		c.scoreReward = score;
		c.xpReward = xp;
		c.goldReward = gold;
		c.pickupTypes = new List<PickupType>(pickups);
	}

	/// <summary>HumanoidStructure with its body points; useArmor (empty equipment lists unless set after).</summary>
	static void Armour(Humanoid humanoid)
	{
		var structure = humanoid.gameObject.AddComponent<HumanoidStructure>();
		var t = humanoid.transform;
		structure.head = t.Find("Head");
		structure.chest = Kit.Go("Chest", t, new Vector3(0f, 1.25f, 0f)).transform;
		structure.handLeft = Kit.Go("HandLeft", t, new Vector3(-0.35f, 1.05f, 0.1f)).transform;
		structure.handRight = Kit.Go("HandRight", t, new Vector3(0.35f, 1.05f, 0.1f)).transform;
		humanoid.useArmor = true;
		humanoid.weaponsLeft = new List<EquipmentItem>();
		humanoid.weaponsRight = new List<EquipmentItem>();
		humanoid.chestPieces = new List<EquipmentItem>();
		humanoid.helmets = new List<EquipmentItem>();
	}

	/// <summary>
	/// A character of script T (not yet a prefab): PathFollower, kinematic Rigidbody, body box
	/// (from a little below its feet up to the neck), "Head" (box, tag CharacterHead, ColliderCallback),
	/// Animation with every state's clip (the attack*event clips throw the fireball), AudioSource
	/// and sounds.
	/// </summary>
	static T CharacterPrefab<T>(string name, int health, PhysicalMaterial material) where T : Character
	{
		var go = new GameObject(name);
		var character = go.AddComponent<T>();
		character.health = health;
		character.material = material;
		go.AddComponent<PathFollower>();
		var body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		var box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 0.7f, 0f);
		box.size = new Vector3(0.6f, 1.5f, 0.6f);

		var head = Kit.Go("Head", go.transform, new Vector3(0f, 1.6f, 0f), typeof(BoxCollider));
		head.tag = "CharacterHead";
		head.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
		head.AddComponent<ColliderCallback>().parent = character;

		var animation = go.AddComponent<Animation>();
		foreach (var c in CharacterClips)
		{
			var clip = new AnimationClip { name = c.name, length = c.length, wrapMode = c.loop ? WrapMode.Loop : WrapMode.Once };
			if (c.name == "attack1event" || c.name == "attack2event")
				clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OnAttackAnimationEvent", intParameter = (int)(c.name == "attack1event" ? BodyParts.HandRight : BodyParts.HandLeft) });
			animation.AddClip(clip, c.name);
		}

		go.AddComponent<AudioSource>();
		character.attackSounds = new List<AudioClip> { Kit.Clip(name + "Attack1", 0.5f), Kit.Clip(name + "Attack2", 0.5f) };
		character.walkSounds = new List<AudioClip> { Kit.Clip(name + "Groan1", 1f), Kit.Clip(name + "Groan2", 1.5f) };
		return character;
	}
}
