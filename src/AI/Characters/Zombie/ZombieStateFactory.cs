/*
 * State factory for zombies that registers no states of its own.
 */
using ZombieShooterXXL.AI.Characters.GenericCharacter;

namespace ZombieShooterXXL.AI.Characters.Zombie
{
	public class ZombieStateFactory : StateFactory
	{
    public ZombieStateFactory()
    {
    }
	}
}
