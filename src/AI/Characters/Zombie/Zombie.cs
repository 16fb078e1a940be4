/*
 * Drives a zombie that walks toward the player. On start it points its path follower's seek target
 * at the player's transform. Each frame it checks whether the player has died, and if so it
 * switches the zombie into a dance and stops its movement for good.
 */
using UnityEngine;
using ZombieShooterXXL.AI.Characters.Humanoid;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.AI.Characters.Zombie
{
	public class Zombie : Humanoid.Humanoid
	{
    private bool danceStarted = false;
    
    public Zombie()
    {
    }
    
    #region Methods
    public override void Start()
		{
      // set player as target
      PathFollower.seek = true;
      // seek is turned on even when no player exists; seekTarget then keeps whatever value it
      // already had.
      Player player = Singleton<GameManager>.Instance.Player;
      if (player)
      {
        PathFollower.seekTarget = player.transform;
      }
      base.Start();
		}
		
    public override void Update()
    {
      // test if player is dead
      Player player = Singleton<GameManager>.Instance.Player;
      // danceStarted makes this branch run once; from then on base.Update is never called again,
      // so the zombie stays in the dance.
      if (player && player.isDead && !danceStarted)
      {
        animation.Play("danceThriller");
        danceStarted              = true;
        PathFollower.enabled      = false; // disable pathfollwer so the zombie stops
      }

      // Update if not dancing
      if (!danceStarted)
      {
        base.Update();
      }
    }
    #endregion
		protected override void InitializeStateFactory ()
		{
      // Zombies get a state factory whose constructor registers no states.
      this.StateFactory = new ZombieStateFactory();
		}
	}
}
