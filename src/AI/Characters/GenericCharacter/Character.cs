using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Props.Pickups;
using ZombieShooterXXL.Tools.StateMachine;

namespace ZombieShooterXXL.AI.Characters.GenericCharacter {
	/// <summary>
	/// An entity that walks a path with a PathFollower and acts through a state machine whose
	/// states come from its StateFactory.
	/// </summary>
	public class Character : Entity {
		public delegate void VisibilityChangedHandler( bool isVisible );

		public VisibilityChangedHandler OnVisibilityChanged;

		public bool canRun = true;
		public bool canJump = true;
		/// <summary>
		/// Percent chance of a jump at each jump check.
		/// </summary>
		public float jumpChance = 25f;
		/// <summary>
		/// Damage dealt to the player by each attack.
		/// </summary>
		public int damage = 1;
		public List<AudioClip> attackSounds = new List<AudioClip>();
		public List<AudioClip> walkSounds = new List<AudioClip>();
		public int flinchCount;
		/// <summary>
		/// Percent chance that a hit makes the character flinch.
		/// </summary>
		public float flinchChance = 25f;
		public int scoreReward = 10;
		public int xpReward = 10;
		public int goldReward = 10;
		/// <summary>
		/// Percent chances of a gold and of a pickup drop on death.
		/// </summary>
		public float goldSpawnChance = 25f;
		public float pickupSpawnChance = 10f;
		public List<PickupType> pickupTypes = new List<PickupType>();

		private bool isVisible = true;

		public Character() {
			// The Dying state despawns the character once its fall has played.
			despawnOnDeath = false;
		}

		public PathFollower PathFollower { get; protected set; }
		public StateMachine StateMachine { get; protected set; }
		public StateFactory StateFactory { get; protected set; }

		public float MovementSpeed {
			get { return PathFollower.movementSpeed; }
			set { PathFollower.movementSpeed = value; }
		}

		/// <summary>
		/// True until the engine reports the character invisible.
		/// </summary>
		public bool IsVisible {
			get { return isVisible; }
		}

		public override void Awake() {
			base.Awake();

			PathFollower = GetComponent<PathFollower>();
			InitializeStateFactory();
			StateMachine = new StateMachine(this);
		}

		public virtual void Update() {
			StateMachine.Update();
		}

		/// <summary>
		/// Subclasses set their own factory here.
		/// </summary>
		protected virtual void InitializeStateFactory() {
			StateFactory = new StateFactory();
		}

		public State GetState( CharacterStates stateType ) {
			return StateFactory.GetState(stateType);
		}

		public void ChangeState( CharacterStates stateType ) {
			StateMachine.ChangeState(GetState(stateType));
		}

		public void SetPath( Path path ) {
			SetPath(path, false);
		}

		/// <summary>
		/// Hands the path to the follower; placeAtStart puts the character on the path's first
		/// node. A path that requires unburrowing starts the Unburrowing state.
		/// </summary>
		public void SetPath( Path path, bool placeAtStart ) {
			PathFollower.SetPath(path);

			if( path == null ) {
				return;
			}

			if( placeAtStart && path.Nodes.Count > 0 ) {
				transform.position = path.Nodes[0].position;
			}

			State unburrowing = GetState(CharacterStates.Unburrowing);
			if( path.requiresUnburrow && StateMachine.CurrentState != unburrowing ) {
				StateMachine.ChangeState(unburrowing);
			}
		}

		/// <summary>
		/// True once the whole path is walked and the seek target reached: the follower neither
		/// follows nor seeks.
		/// </summary>
		public bool IsPlayerReached() {
			return !PathFollower.IsFollowing && !PathFollower.IsSeeking;
		}

		/// <summary>
		/// A roll on flinchChance: with 25 the range is 0 to 4 and values up to 1 pass.
		/// </summary>
		public bool ShouldFlinch() {
			return Random.Range(0f, 100f / flinchChance) <= 1f;
		}

		public virtual void Flinch() {
			flinchCount++;
			ChangeState(CharacterStates.Flinching);
		}

		/// <summary>
		/// A hit that leaves the character alive is sent to its state machine.
		/// </summary>
		public override void Hit( int damage ) {
			base.Hit(damage);

			if( !IsDead() ) {
				StateMachine.HandleMessage(new Message(gameObject, gameObject, MessageType.CharacterHit));
			}
		}

		/// <summary>
		/// After the death listeners, the state machine is told; where no state takes the message
		/// the character goes to Dying itself.
		/// </summary>
		public override void Die( int inflictedDamage ) {
			base.Die(inflictedDamage);

			var message = new Message(gameObject, gameObject, MessageType.CharacterDie);
			if( !StateMachine.HandleMessage(message) ) {
				ChangeState(CharacterStates.Dying);
			}
		}

		private void OnBecameVisible() {
			SetVisible(true);
		}

		private void OnBecameInvisible() {
			SetVisible(false);
		}

		private void SetVisible( bool newIsVisible ) {
			if( isVisible == newIsVisible ) {
				return;
			}

			isVisible = newIsVisible;
			if( OnVisibilityChanged != null ) {
				OnVisibilityChanged(isVisible);
			}
		}
	}
}
