using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.AI.States;

namespace ZombieShooterXXL.AI.Characters.Zombie
{
	public class ZombieFactory : CharacterFactory
	{
    public ZombieFactory()
    {
    }
    
    #region Methods
    public override void SetupCharacter(Character character, int wave)
		{
		}
		#endregion
	}
}
