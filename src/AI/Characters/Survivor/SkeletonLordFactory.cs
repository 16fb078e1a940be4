/*
 * Prepares each spawned SkeletonLord: it sets the lord's path from spawnPoint and makes it walk
 * toward the player only on wave 10. On any other wave the lord stands idle between throws.
 */
using UnityEngine;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Killing;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.Model;
using ZombieShooterXXL.Tools.StateMachine;
using Random = UnityEngine.Random;

namespace ZombieShooterXXL.AI.Characters.Survivor {
  public class SkeletonLordFactory : CharacterFactory {
    public Path spawnPoint;

    public override void SetupCharacter(Character character, int wave) {
      var skeletonLord = (AI.Characters.SkeletonLord.SkeletonLord) character;
      skeletonLord.SetPath(spawnPoint, true);
      skeletonLord.walkTowardsPlayer = (wave == 10);
    }
  }
}
