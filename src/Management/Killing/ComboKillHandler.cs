/*
 * A kill handler that writes the running kill count to the HUD combo text on every kill and reset.
 * When a streak qualifies, it records the count with its summed XP and score in the session.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management.Killing {

    public class ComboKillHandler : KillHandler {

        protected override void UpdateHud() {
            TextMesh textCombo = Hud.Instance.textCombo;
            textCombo.text = currentKills.ToString();
        }

        protected override void OnActivated() {
            Session session = Session.Instance;
            session.AddComboKill(currentKills, combinedXp, combinedScore);
        }

        public int GetCombo() {
            return currentKills;
        }
    }
}
