using UnityEngine;

namespace ZombieShooterXXL.Tools.StateMachine {
	/// <summary>
	/// A message from one object to another's state machine.
	/// </summary>
	public class Message {
		public GameObject sender;
		public GameObject receiver;
		public MessageType messageType;

		public Message( GameObject sender, GameObject receiver, MessageType messageType ) {
			this.sender = sender;
			this.receiver = receiver;
			this.messageType = messageType;
		}
	}
}
