/*
 * Shows the headshot sprite right away through the HUD message display, and plays the headshot
 * clip when this object has an enabled audio source.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Components.MessageDisplay;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management.Killing {
    public class SpecialKillHandler : Singleton<SpecialKillHandler> {

        public Sprite headshotSprite;
        public AudioClip headshotAudio;

        public void TriggerHeadshot() {
            Hud hud = Hud.Instance;
            MessageDisplay display = hud.messageDisplay;
            display.ShowSpriteImmediate(headshotSprite);
            if (audio != null && audio.enabled) {
                audio.PlayOneShot(headshotAudio);
            }
        }
    }
}
