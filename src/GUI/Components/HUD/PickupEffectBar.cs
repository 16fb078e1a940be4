/*
 * Shows an icon for each timed pickup effect and removes it when its time runs out. ActivateEffect
 * creates a child sprite and records it, with its remaining seconds, in two dictionaries keyed by
 * pickup type. UpdateComponent runs each play-mode frame: it counts the times down, destroys
 * expired icons and queues their keys, then drops those keys after the loop. Initialize creates
 * the collections, so it must run before ActivateEffect.
 */
using UnityEngine;
using System.Collections.Generic;
using ZombieShooterXXL.Props.Pickups;
using System.Linq;

namespace ZombieShooterXXL.GUI.Components.HUD
{
    public class PickupEffectBar : GuiComponent
    {
        private Dictionary<PickupType, SpriteRenderer> activePickups;
        private Dictionary<PickupType, float> timeouts;
        private List<PickupType> pendingRemoves;

        public Sprite spriteDoubleXp;
        public Sprite spriteDoubleScore;

        protected override void Initialize()
        {
            activePickups = new Dictionary<PickupType, SpriteRenderer>();
            timeouts = new Dictionary<PickupType, float>();
            pendingRemoves = new List<PickupType>();
        }

        public void ActivateEffect(PickupType pickupType, float duration)
        {
            // Already active effect: Update timeout only
            if (activePickups.ContainsKey(pickupType))
            {
                // The timer is replaced, not extended: 1 s left plus a new 4 s pickup leaves 4 s.
                timeouts[pickupType] = duration;
                return;
            }

            // Otherwise add new pickup to the bar
            var pickupHolder = new GameObject(pickupType.ToString());
            pickupHolder.transform.parent = transform;
            pickupHolder.transform.position = transform.position;
            pickupHolder.transform.rotation = transform.rotation;

            var sprite = pickupHolder.AddComponent<SpriteRenderer>();

            // Other pickup types get a renderer with no sprite.
            switch (pickupType)
            {
                case PickupType.DoubleScore:
                    sprite.sprite = spriteDoubleScore;
                    break;
                case PickupType.Experience:
                    sprite.sprite = spriteDoubleXp;
                    break;
            }

            // The new icon is already a child at the bar's position, so the Refresh inside
            // includes it even before the dictionaries list it.
            RealignPickups();
            activePickups.Add(pickupType, sprite);
            timeouts.Add(pickupType, duration);
        }

        protected override void UpdateComponent()
        {
            var pickups = activePickups.Keys;

            // Removal is deferred to pendingRemoves because removing from activePickups while
            // enumerating its keys would throw; writing timeouts is fine since it is a different
            // dictionary.
            foreach (var pickupType in pickups)
            {
                var timeout = timeouts[pickupType];
                timeout -= Time.deltaTime;

                if(timeout <=0)
                    DeletePickup(pickupType);
                else timeouts[pickupType] = timeout;
            }

            foreach (var pickupType in pendingRemoves)
            {
                activePickups.Remove(pickupType);
                timeouts.Remove(pickupType);
            }

            pendingRemoves.Clear();
            RealignPickups();
        }

        #region Methods

        private void DeletePickup(PickupType pickupType)
        {
            var sprite = activePickups[pickupType];
            // Destroyed at once so the icon is no longer a child when RealignPickups refreshes the
            // bounds later this frame.
            DestroyImmediate(sprite.gameObject);
            pendingRemoves.Add(pickupType);
        }

        private void RealignPickups()
        {
            var sprites = activePickups.Values.ToArray();

            foreach (var sprite in sprites)
            {
                // Every icon is reset to the bar's origin; spreading them out is left to base
                // Refresh's child alignment when alignChildren is on.
                sprite.transform.position = transform.position;
            }

            // UpdateComponent calls this each frame, so the bar refreshes every frame.
            Refresh();
        }

        #endregion

        [ContextMenu("Test")]
        private void Test()
        {
            int random = Random.Range(0,2);
            PickupType pickup = random == 0 ? PickupType.DoubleScore : PickupType.Experience;
            ActivateEffect(pickup, 4f);
        }
    }
}
