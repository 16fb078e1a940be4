/*
 * A super pickup fills health to the maximum; otherwise it adds one point, and the HealthPoints
 * setter clamps the result to the allowed range.
 */
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Props.Pickups {
	public class HealthPickup : Pickup {
		public bool super;

		protected override void Activate() {
			var player = Singleton<GameManager>.Instance.Player;
			if( super ) {
				player.HealthPoints = player.healthPointsMax;
			} else {
				//Heartbeat is one bar = 4 hp
				player.HealthPoints++;
			}
		}
	}
}
