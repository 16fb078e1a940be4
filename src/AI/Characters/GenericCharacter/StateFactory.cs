using System.Collections.Generic;
using ZombieShooterXXL.AI.Characters.GenericCharacter.States;
using ZombieShooterXXL.AI.Characters.GenericCharacter.States.Movement;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.AI.Characters.GenericCharacter
{
	/// <summary>
	/// Maps character states to their instances. Each character makes its own factory, so a
	/// state's fields belong to one character.
	/// </summary>
	public class StateFactory
	{
		private Dictionary<CharacterStates, State> states = new Dictionary<CharacterStates, State>();

		public StateFactory()
		{
			// Generic states; subclasses replace some of them and keep the rest.
			RegisterState(CharacterStates.Walking, new Walking());
			RegisterState(CharacterStates.Running, new Running());
			RegisterState(CharacterStates.Crawling, new Crawling());
			RegisterState(CharacterStates.Idling, new Idling());
			RegisterState(CharacterStates.Flinching, new Flinching());
			RegisterState(CharacterStates.Attacking, new Attacking());
			RegisterState(CharacterStates.Dying, new Dying());
			RegisterState(CharacterStates.Unburrowing, new Unburrowing());
		}

		/// <summary>
		/// Replaces a state registered earlier under the same key.
		/// </summary>
		public void RegisterState(CharacterStates stateType, State state)
		{
			states[stateType] = state;
		}

		/// <summary>
		/// Null for a state that is not registered.
		/// </summary>
		public State GetState(CharacterStates stateType)
		{
			State state;
			states.TryGetValue(stateType, out state);
			return state;
		}
	}
}
