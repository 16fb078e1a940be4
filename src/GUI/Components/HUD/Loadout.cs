/*
 * Builds the weapon loadout bar from the turret's weapons. Reconstruct clears old slots and both
 * maps, then creates one slot prefab instance per unlocked weapon with a sprite, in
 * WeaponManager's weaponOrder. It records which weapon id each slot button selects and which text
 * shows each weapon's ammo. UpdateAmmoIndicator uses the ammo map to rewrite a slot's count.
 * OnSlotClicked uses the button map to switch the turret's weapon, except while berserker is
 * active.
 */
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.GUI.Components;

namespace ZombieShooterXXL.GUI.Components.HUD
{
    [ExecuteInEditMode]
    public class Loadout : GuiComponent
    {
        public GameObject slotPrefab;

        public Dictionary<Weapon, SpriteText> ammoIndicators = new Dictionary<Weapon, SpriteText>();
        public Dictionary<Button, WeaponID> buttonLinks = new Dictionary<Button, WeaponID>();

        [ContextMenu("Refresh")]
        public override void Refresh()
        {
            base.Refresh();
        }

        [ContextMenu("Reconstruct")]
        public void Reconstruct()
        {
            DestroyChildren();
            ammoIndicators.Clear();
            buttonLinks.Clear();


            var turret = GameManager.Instance.Turret;
            var weaponDict = turret.weapons;

            if (weaponDict == null || weaponDict.Count == 0)
                return;

            var weaponManager = WeaponManager.Instance;
            var weaponOrder = weaponManager.weaponOrder;

            for (int i = 0; i < weaponOrder.Count; i++)
            {
                var weaponID = weaponOrder[i];
                // Throws KeyNotFoundException if weaponOrder holds an id missing from the turret's
                // weapons.
                var weapon = turret.weapons[weaponID];
                var sprite = weapon.sprite;

                if (sprite == null) continue;

                if (!weapon.Unlocked)
                    continue;

                var slotObject = (GameObject)Instantiate(slotPrefab, transform.position, transform.rotation);
                slotObject.transform.parent = transform;
                slotObject.transform.localScale = Vector3.one;
                // Named by order index, not by slots created, so skipped weapons leave gaps such
                // as "0", "2".
                slotObject.name = i.ToString();

                var slot = slotObject.GetComponent<LoadoutSlot>();
                slot.weapon = weapon;

                var buttonComponent = slotObject.GetComponent<Button>();
                buttonComponent.OnClicked += OnSlotClicked;
                buttonComponent.Refresh();

                buttonLinks[buttonComponent] = weapon.id;

                var weaponSprite = slotObject.transform.FindChild("Sprite").GetComponent<SpriteRenderer>();
                weaponSprite.sprite = weapon.sprite;

                var labelSprite = slotObject.transform.FindChild("Label").GetComponent<SpriteRenderer>();
                labelSprite.sprite = weapon.label;

                var ammoText = slotObject.transform.FindChild("Ammo").GetComponent<SpriteText>();
                ammoIndicators[weapon] = ammoText;
                // Called after the map entry is stored, since UpdateAmmoIndicator ignores weapons
                // not in the map.
                UpdateAmmoIndicator(weapon);
            }

            // Runs after all slots exist so alignment and bounds include every slot.
            base.Refresh();
        }

        public void UpdateAmmoIndicator(Weapon weapon)
        {
            // Weapons without a slot (locked or without a sprite) are ignored.
            if (!ammoIndicators.ContainsKey(weapon))
                return;

            var spriteText = ammoIndicators[weapon];

            if (weapon.unlimitedAmmo)
                spriteText.Text = "&";
            else spriteText.Text = weapon.Ammo.ToString();
        }

        private void OnSlotClicked(GuiComponent sender)
        {
            PickupManager pickupManager = PickupManager.Instance;

            if (pickupManager.IsBerserkerActive())
                return;

            // sender is always a Button registered in Reconstruct, so the cast and lookup match an
            // entry.
            WeaponID weaponID = buttonLinks[(Button)sender];

            Turret turret = GameObject.FindGameObjectWithTag("Turret").GetComponent<Turret>();
            turret.SwitchToWeapon(weaponID);
        }

    }
}
