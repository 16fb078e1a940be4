namespace ZombieShooterXXL.AI.Characters.Zombie
{
	/// <summary>
	/// Zombie that explodes on reaching the player.
	/// </summary>
	public class FlamingZombie : Zombie
	{
    public FlamingZombie()
    {
    }
    
    public override void Update()
    {
      base.Update();
      // explode if in end position and alive
      if (IsPlayerReached() && !IsDead())
      {
        Player player = Tools.Singleton<Management.GameManager>.Instance.Player;
        // Integer division: with healthPointsMax 16 this removes 4 per zombie.
        player.HealthPoints -= player.healthPointsMax / 4; // remove a quarter of the player's health
        // Die marks it dead, so the next Update fails the IsDead test and the damage is applied
        // only once.
        Die();
      }
    }
	}
}
