using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.AI.States;

namespace ZombieShooterXXL.AI.Characters.Zombie
{
	/// <summary>
	/// Registers no states of its own.
	/// </summary>
	public class ZombieStateFactory : StateFactory
	{
    public ZombieStateFactory()
    {
    }
	}
}
