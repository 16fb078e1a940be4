/*
 * Spawns gold and item pickups where registered characters die and runs the timed pickup effects.
 * Item prefabs are looked up by type, one per type, and gold prefabs are sorted by amount so the
 * largest coin that fits is always last. Each effect starts a named coroutine whose handle doubles
 * as the active flag. Activating again stops the running coroutine and restarts the full duration.
 * Berserker also switches the player's turret to the minigun and switches back to the remembered
 * weapon when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.GUI.Components.MessageDisplay;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Props.Pickups;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;
using Random = UnityEngine.Random;

namespace ZombieShooterXXL.Management {

    public class PickupManager : Singleton<PickupManager> {

        public List<Pickup> pickupPrefabs;
        public float experienceBoostDuration = 5.0f;
        public float doubleScoreDuration = 5.0f;
        public float berserkerDuration = 10.0f;

        private Dictionary<PickupType, Pickup> pickups;
        public List<GoldPickup> goldPickupPrefabs;
        private List<GoldPickup> goldPickups;

        Coroutine experienceBoostCoroutine;
        Coroutine doubleScoreCoroutine;
        Coroutine berserkerCoroutine;

        public Sprite berserkerSprite;
        public Sprite doubleScoreSprite;
        public Sprite doubleXpSprite;

        /// <summary>
        /// This is set only when berserker switches away from a weapon other than the minigun, so
        /// restarting during berserker keeps the weapon from before it.
        /// </summary>
        WeaponID previousWeaponId;

        protected override void Awake() {
            base.Awake();

            pickups = new Dictionary<PickupType, Pickup>();
            for (int i = 0; i < pickupPrefabs.Count; i++) {
                PickupType type = pickupPrefabs[i].type;
                pickups[type] = pickupPrefabs[i];
            }

            // Sorting by ascending amount makes the last entry of GetPossibleGoldPickups the
            // biggest coin that fits.
            goldPickupPrefabs.Sort((GoldPickup p1, GoldPickup p2) => { return p1.goldAmount.CompareTo(p2.goldAmount); });
        }

        void Update() {
        }

        public void RegisterCharacter(Character character) {
            character.OnDeath += OnCharacterDeath;
        }

        void OnCharacterDeath(Entity entity) {
            Character character = (Character)entity;

            // Gold spawn
            int goldAmount = character.goldReward;
            // A draw from 0 to 100/chance is at most 1 with probability chance/100. For example, a
            // goldSpawnChance of 25 draws from 0 to 4, and values up to 1 cover a quarter of that
            // range.
            float goldChance = Random.Range(0, 100.0f / character.goldSpawnChance);
            if (goldChance <= 1) {
                List<GoldPickup> goldPickups = GetGoldPickups(goldAmount);
                foreach (GoldPickup goldPickup in goldPickups) {
                    Instantiate(goldPickup, character.transform.position, Quaternion.identity);
                }
            }

            // Pickup spawn
            float spawnChance = Random.Range(0, 100.0f / character.pickupSpawnChance);
            if (spawnChance <= 1.0f && character.pickupTypes.Count > 0) {
                // The integer Range excludes its maximum, so every listed type has equal odds.
                PickupType type = character.pickupTypes[Random.Range(0, character.pickupTypes.Count)];
                // A type with no prefab in pickupPrefabs makes this lookup throw.
                Pickup prefab = GetPickup(type);
                Instantiate(prefab.gameObject, character.transform.position, Quaternion.identity);
            }
        }

        List<GoldPickup> GetGoldPickups(int gold) {
            List<GoldPickup> pickups = new List<GoldPickup>();
            while (true) {
                List<GoldPickup> possibleGoldPickups = GetPossibleGoldPickups(gold);
                if (possibleGoldPickups.Count == 0) {
                    // Gold left over that is smaller than the smallest coin is dropped with a
                    // warning; reaching exactly zero ends the loop silently.
                    if (gold != 0) {
                        Debug.LogWarning("Skipping " + gold + " gold because no small enough gold pickup could be found");
                    }
                    break;
                }

                GoldPickup goldPickup = null;
                GoldPickup biggestGold = possibleGoldPickups[possibleGoldPickups.Count - 1];
                // While more than three of the biggest fitting coins remain, the biggest is taken;
                // below that, any fitting coin is picked at random. With coins of 1, 5 and 10, 47
                // gold takes a 10 twice, because 47 and 37 both exceed 30, then spends the
                // remaining 27 randomly among fitting coins.
                if (gold > biggestGold.goldAmount * 3) {
                    goldPickup = biggestGold;
                } else {
                    int rand = Random.Range(0, possibleGoldPickups.Count);
                    goldPickup = possibleGoldPickups[rand];
                }

                pickups.Add(goldPickup);
                gold -= goldPickup.goldAmount;
            }

            return pickups;
        }

        List<GoldPickup> GetPossibleGoldPickups(int gold) {
            List<GoldPickup> pickups = new List<GoldPickup>();
            foreach (GoldPickup pickup in goldPickupPrefabs) {
                if (pickup.goldAmount <= gold) {
                    pickups.Add(pickup);
                }
            }
            return pickups;
        }

        public Pickup GetPickup(PickupType pickupType) {
            return pickups[pickupType];
        }

        public void ActivateExperienceBoost() {
            Hud hud = Hud.Instance;
            MessageDisplay messageDisplay = hud.messageDisplay;
            messageDisplay.ShowSprite(doubleXpSprite);

            // Starting and stopping by name go together, because stopping by name finds only
            // coroutines that were started with that string.
            if (experienceBoostCoroutine != null) { StopCoroutine("DisableExperienceBoost"); }
            experienceBoostCoroutine = StartCoroutine("DisableExperienceBoost");
            hud.pickupEffectBar.ActivateEffect(PickupType.Experience, experienceBoostDuration);
        }

        public void ActivateDoubleScore() {
            Hud hud = Hud.Instance;
            MessageDisplay messageDisplay = hud.messageDisplay;
            messageDisplay.ShowSprite(doubleScoreSprite);

            if (doubleScoreCoroutine != null) { StopCoroutine("DisableDoubleScore"); }
            doubleScoreCoroutine = StartCoroutine("DisableDoubleScore");
            hud.pickupEffectBar.ActivateEffect(PickupType.DoubleScore, doubleScoreDuration);
        }

        [ContextMenu("Activate berserker")]
        public void ActivateBerserkerMode() {
            Hud hud = Hud.Instance;
            BerserkerOverlay overlay = hud.berserkerOverlay;
            overlay.ActivateBerserker(berserkerDuration);

            MessageDisplay messageDisplay = hud.messageDisplay;
            Message message = new Message(berserkerSprite, 3.0f);
            message.scale = new Vector3(1.5f, 1.5f, 1.5f);
            messageDisplay.ShowMessage(message);

            GameManager gameManager = GameManager.Instance;
            Turret turret = gameManager.Player.Turret;
            Weapon weapon = turret.ActiveWeapon;
            if (weapon.id != WeaponID.Minigun) {
                previousWeaponId = turret.ActiveWeapon.id;
                turret.SwitchToWeapon(WeaponID.Minigun);
            }

            if (berserkerCoroutine != null) { StopCoroutine("DisableBerserker"); }
            berserkerCoroutine = StartCoroutine("DisableBerserker");
        }

        IEnumerator DisableExperienceBoost() {
            var wait = new WaitForSeconds(experienceBoostDuration);
            yield return wait;
            Debug.Log("Experience boost disabled");
            // Clearing the handle is what ends the effect for IsExperienceBoostActive; nothing
            // else is undone here.
            experienceBoostCoroutine = null;
        }

        IEnumerator DisableDoubleScore() {
            var wait = new WaitForSeconds(doubleScoreDuration);
            yield return wait;
            Debug.Log("Double score disabled");
            doubleScoreCoroutine = null;
        }

        IEnumerator DisableBerserker() {
            var wait = new WaitForSeconds(berserkerDuration);
            yield return wait;
            // The handle is cleared before switching back, so IsBerserkerActive is already false
            // when the turret changes weapon.
            berserkerCoroutine = null;

            GameManager gameManager = GameManager.Instance;
            Player player = gameManager.Player;
            Turret turret = player.Turret;
            turret.SwitchToWeapon(previousWeaponId);

            Debug.Log("Berserker disabled");
        }

        /// <summary>
        /// The boosts change nothing inside this class; these flags are the only way they are
        /// reported.
        /// </summary>
        public bool IsExperienceBoostActive() {
            return experienceBoostCoroutine != null;
        }

        public bool IsDoubleScoreActive() {
            return doubleScoreCoroutine != null;
        }

        public bool IsBerserkerActive() {
            return berserkerCoroutine != null;
        }
    }
}
