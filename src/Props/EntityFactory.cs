/*
 * Declares an empty class whose constructor takes no parameters and does nothing.
 */
using UnityEngine;
using ZombieShooterXXL.Props;

namespace ZombieShooterXXL.Props {
	public class EntityFactory {
		public EntityFactory() {
		}
	}
}
