/*
 * Shop menu that lists real-money purchase rows and applies completed purchases to the player
 * profile. Awake wires the resume button and profile events, shows gold and level, and clones each
 * row prefab under the scroll view, indexing the clones by purchase id. Clicking a row sets the
 * static isPurchasing flag, which makes GuiManager skip input, and asks Sparrow to start the
 * purchase. Sparrow callbacks, subscribed only while the menu is enabled, clear the flag on
 * completion, cancellation or failure. Completion can record ad removal in PlayerPrefs, refreshes
 * row prices, and adds purchased levels before saving the profile.
 */
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.GUI.Menus.CashShop.Components;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.GUI.Menus.CashShop
{
    public class CashShop : Menu
    {
        /// <summary>
        /// Static so GuiManager can read it without a reference; it stays true until one of the
        /// Sparrow callbacks below runs.
        /// </summary>
        public static bool isPurchasing = false;

        private void Awake()
        {
            this.buttonResume.OnClicked += OnResumeClicked;
            
            PlayerProfile profile = PlayerProfile.Instance;
            
            profile.OnGoldChanged += this.UpdateGold;
            profile.OnLeveledUp += this.UpdateLevel;
            
            this.UpdateGold(profile.Gold);
            this.UpdateLevel(profile.Level);

            InitializeRows();
        }

        /// <summary>
        /// The dictionary is keyed by each clone's purchaseID, so two rows with the same id leave
        /// only the later one reachable for completion and refresh. Reset runs once, after every
        /// row is parented.
        /// </summary>
        private void InitializeRows()
        {
            foreach (CashRow prefabCashRow in this.cashRows)
            {
                CashRow cashRow = (CashRow)UnityEngine.Object.Instantiate(prefabCashRow);

                cashRow.transform.parent = this.scrollViewController.Content.transform;
                cashRow.transform.localPosition = Vector3.zero;

                cashRow.OnRowClicked += OnRowClicked;
                cashRowsById[cashRow.purchaseID] = cashRow;
            }

            this.scrollViewController.Reset();
        }

        private void OnPurchaseComplete(string purchaseID)
        {
            Debug.Log("Purchase complete. Purchase ID: " + purchaseID);
            // The id must belong to a row built in InitializeRows; otherwise the lookup throws and
            // nothing below runs.
            CashRow cashRow = this.cashRowsById[purchaseID];

            PlayerProfile profile = PlayerProfile.Instance;

            // These two checks only log a warning and do not stop the steps that follow.
            if (cashRow.levels > 0 && profile.Level == profile.MaxLevel)
            {
                Debug.LogWarning("Pointless level purchase");
            }

            if (cashRow.dollars > 0 && profile.Gold == profile.MaxGold)
            {
                Debug.LogWarning("Pointless gold purchase");
            }

            if (cashRow.removeAds)
            {
                // Stored as 1 because AdsRemoved treats only 1 as removed.
                PlayerPrefs.SetInt("TH_NO_ADS", 1);
            }

            RefreshRows();

            // Adds the row's levels to the current level, e.g. level 7 and a 3-level row assign
            // 10, then persists the profile.
            profile.Level += cashRow.levels;
            profile.Save();

            CashShop.isPurchasing = false;
        }

        private void RefreshRows() {
            foreach (KeyValuePair<string, CashRow> entry in cashRowsById)
            {
                entry.Value.Refresh();
            }
        }

        public static bool AdsRemoved()
        {
            // A missing key yields the default -1, so only an explicit 1 counts.
            return PlayerPrefs.GetInt("TH_NO_ADS", -1) == 1;
        }

        private void OnResumeClicked(GuiComponent sender)
        {
            Singleton<MenuManager>.Instance.DeactivateMenu();
        }

        private void UpdateGold(int newGold)
        {
            this.textMoney.Text = "$" + newGold;
        }

        private void UpdateLevel(int newLevel)
        {
            PlayerProfile profile = PlayerProfile.Instance;
            // Shown as level over maximum, e.g. "7/20".
            this.textLevel.Text = newLevel + "/" + profile.MaxLevel;
        }

        public ZombieShooterXXL.GUI.Components.Button buttonResume;
        public SpriteText textMoney;
        public SpriteText textLevel;
        public List<CashRow> cashRows;
        private Dictionary<string, CashRow> cashRowsById = new Dictionary<string, CashRow>();
        public ScrollViewController scrollViewController;

        public void OnRowClicked(CashRow cashRow)
        {
            // Set before InitiatePurchase so GuiManager stops processing input for the whole
            // purchase.
            isPurchasing = true;
            Sparrow sparrow = Sparrow.GetInstance();
            sparrow.InitiatePurchase(cashRow.purchaseID, false);
        }

        /// <summary>
        /// Also wired to failures in OnEnable; it only clears the flag and leaves rows and profile
        /// unchanged.
        /// </summary>
        void OnPurchaseCancelled(string purchaseID)
        {
            isPurchasing = false;
        }
        
        /// <summary>
        /// Subscribing here and removing in OnDisable means only an enabled shop receives store
        /// callbacks.
        /// </summary>
        void OnEnable() {
            Sparrow sparrow = Sparrow.GetInstance();
            sparrow.onPurchaseComplete += OnPurchaseComplete;
            sparrow.onPurchaseCancelled += OnPurchaseCancelled;
            sparrow.onPurchaseFailed += OnPurchaseCancelled;
        }
        
        void OnDisable() {
            Sparrow sparrow = Sparrow.GetInstance();
            sparrow.onPurchaseComplete -= OnPurchaseComplete;   
            sparrow.onPurchaseCancelled -= OnPurchaseCancelled;
            sparrow.onPurchaseFailed -= OnPurchaseCancelled;
        }
    }
}
