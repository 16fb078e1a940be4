/*
 * Shows the assigned ad on request, or on Start when flagged, unless the cash shop reports ads
 * removed.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Menus.CashShop;

public class AdManager : MonoBehaviour {
	public SfAd _ad;
    public bool _showOnStart = false;

	void Start() {
        if(_showOnStart)
            ShowAd();
	}

	public void ShowAd() {
        //disable ads if bought
        if (_ad != null && !CashShop.AdsRemoved())
        {
			_ad.ShowAd ();
		}
	}
}
