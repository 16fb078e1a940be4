/*
 * Plays one-shot sound effects through the required AudioSource and keeps a sound on/off choice in
 * PlayerPrefs under SoundEnabled, where a missing key counts as on. Muting sets the global
 * AudioListener volume to 0, so it silences every source, not just this one.
 */
using UnityEngine;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management.Audio {
    [RequireComponent(typeof(AudioSource))]
    public class AudioManager : Singleton<AudioManager> {

        public AudioSource AudioSource { get; private set; }

        public AudioClip soundButton;
        public AudioClip soundBuyAmmo;
        public AudioClip soundUpgradeWeapon;

        public AudioClip musicVictory;
        public AudioClip musicDefeat;

        public bool SoundEnabled {
            get { return PlayerPrefs.GetInt("SoundEnabled", 1) == 1; }
            set { SetSoundEnabled(value); }
        }

        public float Volume {
            get { return AudioListener.volume; }
            set { AudioListener.volume = Mathf.Clamp(value, 0, 1); }
        }

        protected override void Awake() {
            base.Awake();
            // Re-applies the saved choice on each load, since the listener volume itself is not
            // saved by this class.
            Volume = SoundEnabled ? 1 : 0;
        }
        
        public override void InitializeSingleton() {
            AudioSource = GetComponent<AudioSource>();
        }

        public void Play(AudioClip clip) {
            AudioSource.PlayOneShot(clip);
        }

        public void SetSoundEnabled(bool enabled) {
            PlayerPrefs.SetInt("SoundEnabled", enabled ? 1 : 0);
            Volume = enabled ? 1 : 0;
        }
    }
}
