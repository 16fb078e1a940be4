/*
 * Melee skeleton that always seeks the player: Start points the path follower at the player before
 * the Humanoid start-up runs. Once the player is dead, it plays a dance clip, stops path following
 * and from then on skips the Character update, since danceStarted is never cleared.
 */
using UnityEngine;
using ZombieShooterXXL.AI.Characters.Humanoid;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.AI.Characters.Skeleton
{
  public class Skeleton : Humanoid.Humanoid
  {
    private bool danceStarted = false;

    private void OnSeekFinished(PathFollower pf, Transform target)
    {
      // It switches only when the player is actually in reach; a seek that ends anywhere else
      // leaves the state as it is.
      if (IsPlayerReached())
      {
        ChangeState(CharacterStates.Attacking);
      }
    }

    public override void Start()
    {
      PathFollower.seek = true;
      var player = Singleton<GameManager>.Instance.Player;
      // The bool conversion of a Unity object is false for a missing or destroyed player, which
      // leaves seekTarget unset.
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
        animation.Play("danceThriller");
        danceStarted = true;
        PathFollower.enabled = false;
      }
      if (!danceStarted)
      {
        base.Update();
      }
    }
  }
}
