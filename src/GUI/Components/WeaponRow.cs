/*
 * Shows one weapon in the shop with its sprite, label, ammo count, stat bars and prices, and
 * handles purchases made from that row. SetWeapon copies the weapon's state into the child widgets
 * and decides whether the unlock panel and the ammo button are visible. The click handlers check
 * the weapon's state and the player's gold, change the weapon, deduct gold through PlayerProfile
 * and refresh the affected widgets. Every purchase calls HasEnoughGold before DeductGold, and
 * DeductGold saves the profile each time.
 */
namespace ZombieShooterXXL.GUI.Components
{
    using UnityEngine;
    using ZombieShooterXXL.GUI.Menus.CashShop;
    using ZombieShooterXXL.Management;
    using ZombieShooterXXL.Management.Audio;
    using ZombieShooterXXL.Management.Statistics;
    using ZombieShooterXXL.Props.Weapons;
    using ZombieShooterXXL.Tools;

    [ExecuteInEditMode]
    public class WeaponRow : GuiComponent
    {
        public GameObject unlockRoot;
        
        public Button buttonUnlock;
        public Button buttonAmmo;
        public Button buttonStatPower;
        public Button buttonStatAmmo;
        public Button buttonStatReload;
        
        public SpriteRenderer spriteWeapon;
        public SpriteRenderer spriteWeaponLabel;
        public SegmentedBar statBarAmmo;
        public SegmentedBar statBarPower;
        public SegmentedBar statBarReload;
        public SpriteText textAmmo;
        public SpriteText textUnlockLevel;
        public SpriteText textAmmoPrice;

        /// <summary>
        /// Every handler and update method dereferences this, so a weapon must be set through
        /// WeaponPrefab or SetWeapon before any button is clicked.
        /// </summary>
        private Weapon weaponPrefab;

        public Weapon WeaponPrefab { get { return this.weaponPrefab; } set { this.SetWeapon(value); } }
        
        protected override void Initialize()
        {
            // The handlers are subscribed once and read whichever weapon is current, so a row can
            // be given another weapon without resubscribing.
            this.buttonStatPower.OnClicked += this.OnStatPowerClicked;
            this.buttonStatAmmo.OnClicked += this.OnStatAmmoClicked;
            this.buttonStatReload.OnClicked += this.OnStatReloadClicked;
            this.buttonAmmo.OnClicked += this.OnBuyAmmoClicked;
            this.buttonUnlock.OnClicked += this.OnUnlockClicked;
        }

        public void UpdateLevels()
        {
            // Writing through Segments rebuilds each bar at once, so a level of 3 draws three
            // segments.
            this.statBarAmmo.Segments = this.weaponPrefab.AmmoLevel;
            this.statBarPower.Segments = this.weaponPrefab.PowerLevel;
            this.statBarReload.Segments = this.weaponPrefab.ReloadLevel;
        }

        public void UpdateAmmo()
        {
            // A weapon with unlimited ammo shows the '&' character, drawn with whatever sprite the
            // font maps it to, instead of a count.
            if (this.weaponPrefab.unlimitedAmmo)
                this.textAmmo.Text = "&";
            else
                this.textAmmo.Text = this.weaponPrefab.Ammo.ToString();
        }

        public void SetWeapon(Weapon weaponPrefab)
        {
            this.weaponPrefab = weaponPrefab;
            this.UpdateLevels();
            this.UpdateAmmo();

            this.textUnlockLevel.Text = weaponPrefab.unlockLevel.ToString();
            // For example, a clipPrice of 100 shows as "$100".
            this.textAmmoPrice.Text = "$" + weaponPrefab.clipPrice;

            // Both elements are shown or hidden for this weapon, so a reused row shows what it needs.
            this.unlockRoot.SetActive(!this.weaponPrefab.Unlocked);
            // Ammo can be bought only for an unlocked weapon that is not full. An unlocked weapon
            // with 40 of 120 rounds shows the button, while one with 120 of 120 hides it.
            this.buttonAmmo.gameObject.SetActive(this.weaponPrefab.Ammo != this.weaponPrefab.maxAmmo && this.weaponPrefab.Unlocked);

            this.spriteWeapon.sprite = weaponPrefab.sprite;
            this.spriteWeaponLabel.sprite = weaponPrefab.label;

            // This check comes after the rule above and overrides it, so a weapon with unlimited
            // ammo never offers ammo.
            if (this.weaponPrefab.unlimitedAmmo)
                this.buttonAmmo.gameObject.SetActive(false);
        }

        private void ShowMessageInsufficientGold()
        {
            Debug.Log("Insufficient gold");
        }

        private void OnBuyAmmoClicked(GuiComponent sender)
        {
            // Repeats the visibility rule, so a locked or full weapon is never charged.
            if (!this.weaponPrefab.Unlocked || this.weaponPrefab.Ammo == this.weaponPrefab.maxAmmo)
                return;

            // One clipPrice buys magazineSize × clipsPerPurchase rounds. For example, 30 × 2 = 60
            // rounds.
            var goldToDeduct = this.weaponPrefab.clipPrice;
            var hasEnoughGold = this.HasEnoughGold(goldToDeduct);

            if (hasEnoughGold)
            {
                this.DeductGold(goldToDeduct);
                // One purchase adds a whole bundle; the Ammo setter caps it at maxAmmo, and the
                // check below then hides the button.
                this.weaponPrefab.Ammo += (this.weaponPrefab.magazineSize * this.weaponPrefab.clipsPerPurchase);
                // The weapon is saved on its own. DeductGold has already saved the profile.
                this.weaponPrefab.Save();

                this.UpdateAmmo();

                var audioManager = Singleton<AudioManager>.Instance;
                audioManager.Play(audioManager.soundBuyAmmo);
            }
            else
            {
                this.ShowMessageInsufficientGold();
            }

            if (this.weaponPrefab.Ammo == this.weaponPrefab.maxAmmo)
                this.buttonAmmo.gameObject.SetActive(false);
        }

        private void OnUnlockClicked(GuiComponent sender)
        {
            var playerProfile = PlayerProfile.Instance;

            if (this.weaponPrefab.Unlocked)
                return;

            // A player below the unlock level is sent to the CashShop menu instead. Nothing is
            // unlocked or charged in that case.
            if (playerProfile.Level < this.weaponPrefab.unlockLevel)
            {
                Singleton<MenuManager>.Instance.ActivateMenu<CashShop>();
                return;
            }

            this.weaponPrefab.Unlock();

            // Refreshing the row hides the unlock panel and shows the ammo button hidden while locked.
            this.SetWeapon(this.weaponPrefab);
        }

        private void OnStatPowerClicked(GuiComponent sender)
        {
            // Each stat stops at level 5, and every upgrade costs a flat 250 gold. Raising a stat
            // from 2 to 5 therefore costs 750 gold.
            if (this.weaponPrefab.PowerLevel == 5 || !this.weaponPrefab.Unlocked)
                return;

            var hasEnoughGold = this.HasEnoughGold(250);
            if (hasEnoughGold)
            {
                this.weaponPrefab.PowerLevel++;
                this.UpdateLevels();
                this.DeductGold(250);

                var audioManager = Singleton<AudioManager>.Instance;
                audioManager.Play(audioManager.soundUpgradeWeapon);
            }
            else
            {
                this.ShowMessageInsufficientGold();
            }
        }

        private void OnStatAmmoClicked(GuiComponent sender)
        {
            // Follows the same rule as power: the level is capped at 5, each upgrade costs 250
            // gold, and locked weapons ignore the click.
            if (this.weaponPrefab.AmmoLevel == 5 || !this.weaponPrefab.Unlocked)
                return;

            var hasEnoughGold = this.HasEnoughGold(250);
            if (hasEnoughGold)
            {
                this.weaponPrefab.AmmoLevel++;
                this.UpdateLevels();
                this.DeductGold(250);

                var audioManager = Singleton<AudioManager>.Instance;
                audioManager.Play(audioManager.soundUpgradeWeapon);
            }
            else
            {
                this.ShowMessageInsufficientGold();
            }
        }

        private void OnStatReloadClicked(GuiComponent sender)
        {
            // Follows the same rule as the other stats: the level is capped at 5, each upgrade
            // costs 250 gold, and locked weapons ignore the click.
            if (this.weaponPrefab.ReloadLevel == 5 || !this.weaponPrefab.Unlocked)
                return;

            var hasEnoughGold = this.HasEnoughGold(250);
            if (hasEnoughGold)
            {
                this.weaponPrefab.ReloadLevel++;
                this.UpdateLevels();
                this.DeductGold(250);

                var audioManager = Singleton<AudioManager>.Instance;
                audioManager.Play(audioManager.soundUpgradeWeapon);
            }
            else
            {
                this.ShowMessageInsufficientGold();
            }
        }

        private bool HasEnoughGold(int reqGold)
        {
            // Reads the profile's gold at the moment of the click. With 249 gold a 250 upgrade
            // fails, while exactly 250 passes.
            var playerProfile = PlayerProfile.Instance;
            var currentGold = playerProfile.Gold;
            return currentGold >= reqGold;
        }

        private void DeductGold(int gold)
        {
            var playerProfile = PlayerProfile.Instance;
            // Nothing here stops gold from going below zero, so callers check HasEnoughGold first.
            // Each deduction is saved immediately.
            playerProfile.Gold -= gold;
            playerProfile.Save();
        }
    }
}
