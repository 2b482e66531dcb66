// Stand-in for the device store's billing plugin (StoreInterface); the real plugin is not part of this
// project and billing is not rebuilt. It answers as an unpaid store: the product data lists the upgrade,
// and a purchase ends, a moment later, in the store's error unless a test approved it first.
using System.Collections;
using UnityEngine;

public static class StoreInterface
{
	// Set by a test only: the next purchase succeeds (and the flag is used up).
	public static bool approveNextPurchase;
	// What checkPaymentCapability answers; a test may set it false.
	public static bool canMakePayments = true;

	public static void initializeStoreInterface()
	{
	}

	public static void requestProductData()
	{
	}

	public static string checkForProductDataResponse()
	{
		return "PRODUCT LIST:#net.obmelor.battlebears1free.upgrade#Upgrade";
	}

	public static bool checkPaymentCapability()
	{
		return canMakePayments;
	}

	public static void makeUpgradePurchase(string productId)
	{
		bool approved = approveNextPurchase;
		approveNextPurchase = false;
		StoreManager.Instance.StartCoroutine(answer(productId, approved));
	}

	// The store's answer comes back 2 s after the purchase starts, as the device's store answers later.
	private static IEnumerator answer(string productId, bool approved)
	{
		yield return new WaitForSeconds(2);
		if (approved)
			PlayerPrefs.SetString("downloadedCampaigns", productId);
		else
			PlayerPrefs.SetString("transactionError", "payment not approved");
	}
}
