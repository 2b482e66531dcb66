/*
 * Drives the status text of a purchase screen while StoreManager handles a purchase. On start it
 * shows a prompt, waits a second, then reports an unreachable network or missing purchase
 * permission. A click that StoreManager accepts starts three coroutines: an animated connecting
 * message, and two once-a-second PlayerPrefs polls, one for an error flag and one for a finished
 * unlock. Either poll stops the animation by name when it resolves. The object survives scene
 * loads, and the two Set methods rebind statusText to text in the new scene.
 */
using System.Collections;
using UnityEngine;

public class BuyMenuManager : MonoBehaviour
{
	public GUIText statusText;
	
    public BuyMenuManager ()
    {
    }

	private void Awake(){
		DontDestroyOnLoad(this);
	}
	
	private void Start ()
	{
		StartCoroutine (startInit ());
	}
	
	private IEnumerator startInit(){
		// The prompt needs the unlock flag to be absent and "Shop" to be nonzero; GetInt returns 0
		// for a missing key, so an unset "Shop" hides it.
		if(!PlayerPrefs.HasKey("BattleBearsZombies") && PlayerPrefs.GetInt("Shop") != 0)
			statusText.text = "Continue the Adventure!";
		yield return new WaitForSeconds(1);
		bool canMakePayments = StoreInterface.checkPaymentCapability();
		// In the editor neither message is written, so the existing text stays.
		if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable) {
			if (!Application.isEditor && statusText)
				statusText.text = "Can't connect\nto Apple Store...";
		} else if (!canMakePayments && !Application.isEditor && statusText) {
				statusText.text = "Need permissions\n to purchase.";
		}

	}

	/// <summary>
	/// Cycles four messages, 0.75 s apart, so one loop takes 3 s, until another coroutine stops it
	/// by name.
	/// </summary>
	private IEnumerator statusTextUpdater ()
	{
		while (true) {
			if (statusText)
				statusText.text = "Connecting to\nApple Store";
			yield return new WaitForSeconds (.75f);
			if (statusText)
				statusText.text = "Connecting to\nApple Store .";
			yield return new WaitForSeconds (.75f);
			if (statusText)
				statusText.text = "Connecting to\nApple Store . .";
			yield return new WaitForSeconds (.75f);
			if (statusText)
				statusText.text = "Connecting to\nApple Store . . .";
			yield return new WaitForSeconds (.75f);
		}
	}

	public void OnGUIButtonClicked ()
	{
		if (StoreManager.Instance.attemptPurchase ()) {
			// This one is started by name so that StopCoroutine("statusTextUpdater") in the
			// pollers can end it.
			StartCoroutine ("statusTextUpdater");
			StartCoroutine (checkTransactionError ());
			StartCoroutine (checkForUpgrade ());
		}
	}

	/// <summary>
	/// The flag is deleted as soon as it is seen so a later purchase starts clean; this poll leaves
	/// checkForUpgrade running.
	/// </summary>
	private IEnumerator checkTransactionError ()
	{
		while (true) {
			if (PlayerPrefs.HasKey ("transactionError")) {
				PlayerPrefs.DeleteKey ("transactionError");
				StopCoroutine ("statusTextUpdater");
				if (statusText)
					statusText.text = "Transaction Error";
				break;
			}
			yield return new WaitForSeconds (1);
		}
	}

	private IEnumerator checkForUpgrade ()
	{
		while (true) {
			if (PlayerPrefs.HasKey ("downloadedCampaigns")) {
				string version = PlayerPrefs.GetString ("downloadedCampaigns");
				// Only an exact match counts; any other stored value keeps the loop polling every
				// second.
				if(version == "net.obmelor.battlebears1free.upgrade"){
					if(statusText)
						statusText.text = "Success!";
					// Once this key exists, the prompt check in startInit no longer shows the
					// prompt.
					PlayerPrefs.SetInt("BattleBearsZombies", 1);
					StopCoroutine ("statusTextUpdater");
					if(PlayerPrefs.GetInt("Shop") != 0)
						Application.LoadLevel("MainMenu");
					// Destroying the object also ends its remaining coroutines.
					Destroy(gameObject);
					break;
				}
			}
			yield return new WaitForSeconds (1);
		}
	}
	
	public void SetStatusText(){
		// The result of Find is used directly, so the object must exist in the scene when this is
		// called.
		statusText = (GUIText)GameObject.Find("Advertisement(Clone)/Advertisement").GetComponent("GUIText");
	}
	
	public void SetStatusTextCredits(){
		statusText = (GUIText)GameObject.Find("StatusText").GetComponent("GUIText");
		if(statusText)
			statusText.text = "Continue the Adventure!";
	}
	
}
