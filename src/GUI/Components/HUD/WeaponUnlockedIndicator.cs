/*
 * Shows unlocked weapons one at a time. ShowWeaponUnlocked only queues the weapon. In each
 * play-mode frame, UpdateComponent dequeues the next weapon only when no message coroutine is
 * running, sets the weapon and label sprites, and starts UpdateMessage. That coroutine fades all
 * faders in, waits, starts the fade-out and clears the handle, so the next queued weapon may begin
 * while the previous fade-out runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.GUI.Effects;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.GUI.Components.HUD
{
    public class WeaponUnlockedIndicator : GuiComponent
    {
        #region Variables

        public SpriteRenderer spriteRendererWeapon;
        public SpriteRenderer spriteRendererLabel;

        private Fader[] faders;
        private Coroutine coroutine;
        public float fadeTime = 0.5f;
        public float duration = 3f;
        private Queue<Weapon> unlockedWeaponsQueue = new Queue<Weapon>();

        public bool IsShowing
        {
            get { return coroutine != null; }
        }

        #endregion

        protected override void Initialize()
        {
            faders = GetComponentsInChildren<Fader>();

            foreach (Fader fader in faders)
            {
                fader.Alpha = 0f;
            }
        }

        public void ShowWeaponUnlocked(Weapon weapon)
        {
            unlockedWeaponsQueue.Enqueue(weapon);
        }

        protected override void UpdateComponent()
        {
            // The handle gates the queue: each weapon waits until the previous message has cleared
            // it.
            if(unlockedWeaponsQueue.Count > 0 && coroutine == null)
            {
                var weapon = unlockedWeaponsQueue.Dequeue();
                spriteRendererWeapon.sprite = weapon.sprite;
                spriteRendererLabel.sprite = weapon.label;

                coroutine = StartCoroutine(UpdateMessage());
            }
        }

        private void OnDisable()
        {
            coroutine = null;
        }

        private IEnumerator UpdateMessage()
        {
            foreach (Fader fader in faders)
            {
                fader.FadeIn(fadeTime);
            }

            // Fade-out begins duration seconds after the fade-in starts (3 s by default), not
            // after it ends.
            yield return new WaitForSeconds(duration);

            foreach (Fader fader in faders)
            {
                fader.FadeOut(fadeTime);
            }

            coroutine = null;
        }

        /// <summary>
        /// Reset component so it's able to show unlocked weapons again..Debug-purpose only
        /// </summary>
        public void Reset()
        {
            // Clearing the handle lets UpdateComponent start the next queued weapon on the
            // following frame.
            StopAllCoroutines();
            coroutine = null;
        }

        [ContextMenu("Test demo")]
        private void TestDemo()
        {
            var instance = GameManager.Instance;

            if (instance)
            {
                var turret = instance.Turret;

                var weapon = turret.ActiveWeapon;
                ShowWeaponUnlocked(weapon);
            }
        }
    }
}
