/*
 * Registers the three survivor states, Cheering, Running and Crawling, with the base state factory
 * under their CharacterStates keys on construction.
 */
using ZombieShooterXXL.AI.Characters.GenericCharacter;

namespace ZombieShooterXXL.AI.Characters.Survivor
{
	public class SurvivorStateFactory : StateFactory
	{
    public SurvivorStateFactory()
    {
      // Register survivor states
      this.RegisterState(CharacterStates.Cheering, new States.Cheering());
      this.RegisterState(CharacterStates.Running,  new States.Running());
      this.RegisterState(CharacterStates.Crawling, new States.Crawling());
    }
	}
}
