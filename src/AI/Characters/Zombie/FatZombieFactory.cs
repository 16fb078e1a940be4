/*
 * Character factory for this zombie type whose setup hook leaves each character unchanged,
 * whatever the wave number.
 */
using ZombieShooterXXL.AI.Characters.GenericCharacter;

namespace ZombieShooterXXL.AI.Characters.Zombie
{
	public class FatZombieFactory : CharacterFactory
	{
    public FatZombieFactory()
    {
    }
    
    #region Methods
    public override void SetupCharacter(Character character, int wave)
		{
		}
		#endregion
	}
}
