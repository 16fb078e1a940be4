/*
 * Counts kills that follow each other within maxKillInterval seconds and totals their XP and score
 * rewards. Every kill restarts the timer. When the timer runs out, a streak of at least
 * minimumKills calls the subclass's OnActivated, then plays the sound and shows the sprite after
 * messageDelay. The counters are zeroed either way.
 */
using System.Collections;
using UnityEngine;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.GUI.Components.MessageDisplay;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management.Killing {

    public abstract class KillHandler : MonoBehaviour {

        public AudioClip audioClip;
        public Sprite sprite;

        public float maxKillInterval = 2.0f;
        public int minimumKills = 3;

        protected int currentKills;
        protected int combinedXp;
        protected int combinedScore;
        public float messageDelay;
        float currentTime;

        public void Awake() {
            if (audioClip) {
                // The clip is set once here through the legacy audio shortcut and is replayed by
                // ShowMessage.
                audio.clip = audioClip;
            }
            Reset();
        }

        public void Update() {
            if (currentKills == 0) {
                currentTime = 0;
                return;
            }

            currentTime += Time.deltaTime;
            // With the defaults of 2.0 and 3, kills at 0s, 1.5s and 3.0s form one streak of three
            // that activates at 5.0s. Two kills followed by a two-second gap reset without
            // activating.
            if (currentTime >= maxKillInterval) {
                if (currentKills >= minimumKills) {
                    Activate();
                }
                Reset();
            }
        }

        void Activate() {
            OnActivated();
            // OnActivated reads the counters before Update resets them right after this returns;
            // the coroutine reads none of them.
            StartCoroutine(ShowMessage());
        }

        protected virtual void OnActivated() {
        }

        protected virtual IEnumerator ShowMessage() {
            var wait = new WaitForSeconds(messageDelay);
            yield return wait;

            if (audio.enabled) { audio.Play(); }

            if (sprite) {
                Hud hud = Hud.Instance;
                MessageDisplay display = hud.messageDisplay;
                display.ShowSprite(sprite);
            }
        }

        public void OnKill(Character character) {
            currentKills++;
            currentTime = 0;
            combinedXp += character.xpReward;
            combinedScore += character.scoreReward;
            UpdateHud();
        }

        void Reset() {
            currentKills = 0;
            currentTime = 0;
            combinedXp = 0;
            combinedScore = 0;
            UpdateHud();
        }

        protected virtual void UpdateHud() {
        }
    }
}
