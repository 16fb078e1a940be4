/*
 * Shows the wave number by pulsating all faders in this object and its children. Initialize finds
 * the optional WaveNumber text, collects the faders and hides them with alpha 0. ShowWave sets the
 * text and pulsates every fader for the given duration or pulsateDuration.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Effects;

namespace ZombieShooterXXL.GUI.Components.HUD
{
    public class WaveIndicator : GuiComponent
    {
        private SpriteText textWaveNumber;
        private Fader[] faders;

        public float pulsateDuration = 4f;
        public float pulsateSpeed = 1f;

        protected override void Initialize()
        {
            var number = transform.FindChild("WaveNumber");
            if (number)
                textWaveNumber = number.GetComponent<SpriteText>();

            faders = GetComponentsInChildren<Fader>();

            foreach (Fader fader in faders)
            {
                fader.Alpha = 0f;
            }
        }

        public void ShowWave(int wave)
        {
            ShowWave(wave, pulsateDuration);
        }

        public void ShowWave(int wave, float duration)
        {
            // WaveNumber is optional; without it only the faders pulse.
            if (textWaveNumber)
                textWaveNumber.Text = wave.ToString();

            // faders is null only before Initialize has run.
            if (faders == null) return;

            foreach (var fader in faders)
            {
                fader.Pulsate(duration, pulsateSpeed, false, false);
            }
        }

        [ContextMenu("Test demo")]
        private void TestDemo()
        {
            ShowWave(2);
        }
    }
}
