// Stand-in for the Sparrow store/ads SDK: one instance with a virtual currency kept in
// PlayerPrefs, a store that always answers unpaid, and quitting.
using System.Collections.Generic;
using UnityEngine;

public class Sparrow
{
	public enum AndroidStore { GooglePlay, Amazon, NokiaStore }

	public delegate void VCChangeHandler(int oldAmount, int newAmount);
	public delegate void PurchaseHandler(string purchaseID);

	const string BalanceKey = "Sparrow.VirtualCurrency";

	static Sparrow s_Instance;
	static readonly Dictionary<string, string> s_Prices = new Dictionary<string, string>();

	/// <summary>Raised on every change of the balance.</summary>
	public event VCChangeHandler OnChangeVC;
	public event PurchaseHandler onPurchaseComplete;
	public event PurchaseHandler onPurchaseCancelled;
	public event PurchaseHandler onPurchaseFailed;

	Sparrow() { }

	public static Sparrow GetInstance()
	{
		if( s_Instance == null ) s_Instance = new Sparrow();
		return s_Instance;
	}

	// Virtual currency

	public int VcGetAmount()
	{
		return PlayerPrefs.GetInt(BalanceKey, 0);
	}

	public void VcAddAmount(int amount)
	{
		SetBalance(VcGetAmount() + amount);
	}

	/// <summary>False, and nothing spent, when amount is more than the balance.</summary>
	public bool VcSpendAmount(int amount)
	{
		int balance = VcGetAmount();
		if( amount > balance ) return false;
		SetBalance(balance - amount);
		return true;
	}

	void SetBalance(int newAmount)
	{
		int oldAmount = VcGetAmount();
		PlayerPrefs.SetInt(BalanceKey, newAmount);
		if( OnChangeVC != null ) OnChangeVC(oldAmount, newAmount);
	}

	// Store

	/// <summary>Price text from the host's catalogue; empty for an unknown product.</summary>
	public string GetPurchasePrice(string purchaseID)
	{
		string price;
		return s_Prices.TryGetValue(purchaseID, out price) ? price : "";
	}

	/// <summary>No payment can be made here: every purchase fails.</summary>
	public void InitiatePurchase(string purchaseID, bool consumable)
	{
		if( onPurchaseFailed != null ) onPurchaseFailed(purchaseID);
	}

	public void Quit(bool force)
	{
		Application.Quit();
	}

	// Host and test calls

	public static void SetPurchasePrice(string purchaseID, string price)
	{
		s_Prices[purchaseID] = price;
	}

	/// <summary>For tests only: answers a purchase as paid.</summary>
	public void CompletePurchaseForTest(string purchaseID)
	{
		if( onPurchaseComplete != null ) onPurchaseComplete(purchaseID);
	}

	/// <summary>Drops the instance (and its listeners) and the price catalogue.</summary>
	public static void ResetForHost()
	{
		s_Instance = null;
		s_Prices.Clear();
	}
}
