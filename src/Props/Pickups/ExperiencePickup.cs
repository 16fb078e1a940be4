/*
 * Collecting it asks the pickup manager to start an experience boost before the pickup dies.
 */
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Props.Pickups {
	public class ExperiencePickup : Pickup {
		protected override void Activate() {
			PickupManager pickupManager = Singleton<PickupManager>.Instance;
			pickupManager.ActivateExperienceBoost();
		}
	}
}
