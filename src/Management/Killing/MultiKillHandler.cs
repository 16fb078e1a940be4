/*
 * A kill handler that, when a streak qualifies, records it in the session as a multi-kill with its
 * summed XP and score and logs the count.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Components.MessageDisplay;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management.Killing {
    public class MultiKillHandler : KillHandler {

        protected override void OnActivated() {
            Session session = Session.Instance;
            session.AddMultiKill(currentKills, combinedXp, combinedScore);
            Debug.Log("MultiKill: " + currentKills);
        }
    }
}
