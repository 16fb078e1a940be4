/*
 * Factory for plain zombies; SetupCharacter ignores both the character and the wave and changes
 * nothing.
 */
using ZombieShooterXXL.AI.Characters.GenericCharacter;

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
