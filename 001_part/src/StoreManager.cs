/*
 * Keeps one reachable instance that asks the store for product data and polls once a second until
 * a non-empty answer replaces the placeholder text. attemptPurchase succeeds only once that answer
 * starts with the product-list marker, and buys the identifier after the first '#'.
 */
using System.Collections;
using UnityEngine;

public class StoreManager : MonoBehaviour
{
	private string productInfo = "getting product data...";
	private string transactionError = string.Empty;
	
	//singleton pattern
	private static StoreManager instance;
	public static StoreManager Instance {
		get {
			return instance;	
		}
	}
	
	public static void reset(){
		PlayerPrefs.DeleteKey("transactionError");
	}

	private void Awake()
	{
		instance = this;
		reset();
		// Product data is requested only while no downloaded-campaign key is stored.
		if(!PlayerPrefs.HasKey("downloadedCampaigns")){
			StartCoroutine (getProductInfo ());
		} else {
			StopAllCoroutines();
		}
	}

	private IEnumerator getProductInfo ()
	{
		StoreInterface.initializeStoreInterface ();
		StoreInterface.requestProductData ();

		yield return StartCoroutine (checkProductInfoResult ());
	}
	
	public void OnStopUpgradeCheck(){
		StopAllCoroutines();
	}

	private IEnumerator checkProductInfoResult ()
	{
		while (true) {
			string result = StoreInterface.checkForProductDataResponse ();
			if (result != string.Empty) {
				productInfo = result;
				break;
			}
			yield return new WaitForSeconds (1f);
		}
	}

	public bool attemptPurchase ()
	{
		if (productInfo.StartsWith ("PRODUCT LIST:")) {
			// Example: "PRODUCT LIST: x#abc #y" splits into "PRODUCT LIST: x", "abc " and "y";
			// element 1 trimmed gives "abc".
			string[] splitArray = productInfo.Split (new char[] {'#'});
			Debug.Log ("trying to buy: " + splitArray [1].Trim ());
			StoreInterface.makeUpgradePurchase( splitArray [1].Trim ());
			return true;
		}
		return false;
	}
}
