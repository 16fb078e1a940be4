/*
 * Collecting it adds goldAmount, 50 unless set otherwise, to the current session's gold.
 */
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Props.Pickups {
	public class GoldPickup : Pickup {
		public int goldAmount = 50;

		protected override void Activate() {
			var session = Singleton<Session>.Instance;
			session.Gold += goldAmount;
		}
	}
}
