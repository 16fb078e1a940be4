using UnityEngine;

namespace ZombieShooterXXL.Tools.StateMachine {
	/// <summary>
	/// Runs one State at a time for its owner and passes messages to it.
	/// </summary>
	public class StateMachine {
		private MonoBehaviour owner;

		public State CurrentState { get; private set; }
		public State PrevState { get; private set; }

		public StateMachine( MonoBehaviour owner ) {
			this.owner = owner;
		}

		/// <summary>
		/// The current state becomes PrevState and exits, then the new one enters. The new state
		/// is current before its Enter runs, so Enter may change the state again.
		/// </summary>
		public void ChangeState( State newState ) {
			PrevState = CurrentState;
			if( PrevState != null ) {
				PrevState.Exit(owner);
			}

			CurrentState = newState;
			if( newState != null ) {
				newState.Enter(owner);
			}
		}

		public void Update() {
			if( CurrentState != null ) {
				CurrentState.Update(owner);
			}
		}

		/// <summary>
		/// True when the current state took the message.
		/// </summary>
		public bool HandleMessage( Message message ) {
			return CurrentState != null && CurrentState.OnMessage(message);
		}
	}
}
