/*
 * Boss skeleton that seeks the player like Skeleton. It swaps in SkeletonLordStateFactory, so its
 * idle, walk and unburrow states take turns with RangedAttacking. It also holds the fields those
 * states read: the throw interval, the clip speed and whether to walk or stand.
 * OnAttackAnimationEvent spawns a fireball at a chosen body part. After the player dies, it
 * crossfades into a dance and stops its own update for good.
 */
using UnityEngine;
using ZombieShooterXXL.AI.Characters.Humanoid;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.AI.Characters.GenericCharacter.States.Movement;
using ZombieShooterXXL.AI.Characters.SkeletonLord.States;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.Model;
using Attacking = ZombieShooterXXL.AI.Characters.GenericCharacter.States.Attacking;

namespace ZombieShooterXXL.AI.Characters.SkeletonLord
{
  public class SkeletonLord : Humanoid.Humanoid
  {
    /// <summary>
    /// Instantiated at the body part passed to OnAttackAnimationEvent, with no rotation.
    /// </summary>
    public GameObject fireballPrefab;
    /// <summary>
    /// Seconds spent in the lord's idle or walk state before it switches to RangedAttacking.
    /// </summary>
    public float fireballThrowInterval = 6.0f;
    /// <summary>
    /// Playback speed for attack clips and for the movement clip queued after a throw; at 0.15, a 2
    /// second clip lasts about 13 seconds.
    /// </summary>
    public float animationSpeed = 0.15f;

    /// <summary>
    /// Picks Walking over Idling as the state entered after unburrowing and after each ranged
    /// attack.
    /// </summary>
    public bool walkTowardsPlayer = false;

    private bool danceStarted = false;
    public override void Start() {
      PathFollower.seek = true;

      OnDeath += Die;

      var player = Singleton<GameManager>.Instance.Player;
      if (player)
      {
        PathFollower.seekTarget = player.transform;
      }

      base.Start();

    }

    public override void Update()
    {
      var player = Singleton<GameManager>.Instance.Player;
      if (player && player.isDead && !danceStarted)
      {
        animation.CrossFade("danceThriller");
        danceStarted = true;
        PathFollower.enabled = false;
      }
      if (!danceStarted)
      {
        base.Update();
      }
    }

    protected override void InitializeStateFactory() {
      StateFactory = new SkeletonLordStateFactory();
    }

    private void SpawnFireball(GameObject fireballPrefab, Vector3 position) {
      Instantiate(fireballPrefab, position, Quaternion.identity);
    }

    public void OnAttackAnimationEvent(HumanoidStructure.BodyParts bodyPart) {
      var bodyPartPosition = HumanoidStructure.GetBodyPart(bodyPart);
      SpawnFireball(fireballPrefab, bodyPartPosition.position);
    }

    public CharacterStates GetMovementStateType() {
      if (walkTowardsPlayer) {
        return CharacterStates.Walking;
      }
      return CharacterStates.Idling;
    }

    public void Die(Entity entity) {
    }
  }
}
