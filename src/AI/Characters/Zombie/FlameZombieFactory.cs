/*
 * Character factory for this zombie type whose setup hook makes no changes to the character for
 * any wave.
 */
using ZombieShooterXXL.AI.Characters.GenericCharacter;

namespace ZombieShooterXXL.AI.Characters.Zombie
{
	public class FlameZombieFactory : CharacterFactory
	{
    public FlameZombieFactory()
    {
    }
    
    #region Methods
    public override void SetupCharacter(Character character, int wave)
		{
		}
		#endregion
	}
}
