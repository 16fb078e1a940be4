/*
 * One purchasable shop item: inspector fields hold its price, gold, levels, ad removal and store
 * purchase id. Its buy button raises OnRowClicked with the row itself, and Refresh sets the price
 * label from Sparrow.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Components;

namespace ZombieShooterXXL.GUI.Menus.CashShop.Components {

    [ExecuteInEditMode]
    public class CashRow : GuiComponent
    {
        public delegate void RowClickedHandler(CashRow cashRow);
        public event RowClickedHandler OnRowClicked;

        public float price;
        public int dollars;
        public int levels;
        public bool removeAds;
        public TextMesh textPrice;
        public Button buttonBuy;
        public SpriteRenderer removeAdsSprite;
        public string purchaseID;

        protected override void Initialize()
        {
            buttonBuy.OnClicked += OnBuyClicked;
        }

        private void OnBuyClicked(GuiComponent sender)
        {
            // For example 5 levels at 1.99 without ad removal logs "Buy 5 levels for 1.99 EUR .".
            Debug.Log("Buy" + (dollars != 0 ? " " + dollars + " dollars" : string.Empty) +
                (levels != 0 ? " " + levels + " levels" : string.Empty) + " for " + price + " EUR " + (removeAds ? "+ remove ads." : "."));

            if (OnRowClicked != null)
                OnRowClicked(this);

        }

        [ContextMenu("Refresh")]
        public override void Refresh()
        {
            base.Refresh();
            this.textPrice.text = Sparrow.GetInstance().GetPurchasePrice(purchaseID);
        }
    }
}
