/*
 * Collecting it asks the pickup manager to start berserker mode before the pickup dies.
 */
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Props.Pickups {
	public class BerserkerPickup : Pickup {
		protected override void Activate() {
			PickupManager pickupManager = Singleton<PickupManager>.Instance;
			pickupManager.ActivateBerserkerMode();
		}
	}
}
