/*
 * Collecting it asks the pickup manager to start double score before the pickup dies.
 */
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Props.Pickups {
	public class DoubleScorePickup : Pickup {
		protected override void Activate() {
			PickupManager pickupManager = Singleton<PickupManager>.Instance;
			pickupManager.ActivateDoubleScore();
		}
	}
}
