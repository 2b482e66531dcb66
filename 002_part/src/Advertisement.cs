/*
 * Picks one of two ad sets at random and downloads one image from it into a GUITexture. It then
 * slides the ad in or out when other code calls EnableAd or DisableAd. Start does the setup, and
 * Update reads taps and drives the slides. A tap on the ad or its buy icon either opens an
 * external link or forwards a purchase request to the store manager, depending on the set. HideAd
 * destroys the whole GameObject once the ad has moved off screen.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Advertisement : MonoBehaviour
{
		private Rect adHotSpot;
		private Rect adButton;
		private string adSet;
		private bool readInput = false;
		private bool enableAd;
		private bool disableAd;
		public GameObject adGameObject;
		public GameObject buyIconGameObject;
		private GameObject gameController;
		private GUITexture adGUITexture;
		private GUITexture buyIconGUITexture;
		private GUIText adGUIText;
		public GUIText buyIconGUIText;
		public Transform adTransform;

		public virtual IEnumerator Start()
		{
				// This object is found by name, so the store manager instance must already exist
				// before this Start runs, because the SendMessage at the end depends on it.
				gameController = GameObject.Find("StoreManager(Clone)");

				adGUITexture = adGameObject.guiTexture;
				adTransform = adGameObject.transform;
				buyIconGUITexture = buyIconGameObject.guiTexture;
				adGUIText = adGameObject.guiText;

				int numberOfImages;
				string url = null;

				buyIconGameObject.SetActiveRecursively(false);

				// Alternate between two ad sets.
				if (Mathf.Round(UnityEngine.Random.value*2) == 0) {

						// Round(value*2) is 0 only for values up to about 0.25, so this set comes
						// up roughly one time in four and the other set the rest of the time.
						url = "http://www.game-ads.example/storage/images/ads/bbneg1/bbneg1_buy_";
						numberOfImages = 4;
						adSet = "bbneg1";
						buyIconGUIText.text = "BUY NOW!";

				} else {
		
						url = "http://www.game-ads.example/storage/images/ads/bb1/bb1_upgrade_";
						numberOfImages = 5;
						adSet = "bb1upgrade";
						buyIconGUIText.text = "UPGRADE!";

				}

				// choose a random ad from the selected set.
				int adID = System.Convert.ToInt32(Mathf.Round(UnityEngine.Random.value*(numberOfImages-1))+1);
				// adID is 1 to numberOfImages, the file suffix of one of the set's images.
				url = url + adID + ".jpg";

				// For adID, with four images and value 0.5, Round(1.5) gives 2, so adID is 3; the
				// end suffixes get half the weight of the middle ones. If the download fails, the
				// ad keeps the texture it already had.
				WWW www = new WWW(url);
				yield return www;
				if (www.error == null)
						adGUITexture.texture = www.texture;

				// GUITexture insets and touches both count y from the bottom.
				adHotSpot = adGUITexture.pixelInset;
				adButton = buyIconGUITexture.pixelInset;

				gameController.SendMessage("SetStatusText");
		}

		public virtual void Update()
		{
				foreach (Touch touch in Input.touches) {
						// Any ended touch clears readInput below, whether it hit or missed, so
						// each EnableAd allows exactly one tap.
						if (touch.phase == TouchPhase.Ended && readInput) {
								if (adHotSpot.Contains(touch.position) || adButton.Contains(touch.position)) {
										if (adSet == "bbneg1") {
												Application.OpenURL("http://click.linksynergy.com/fs-bin/stat?id=YOUR_AFFILIATE_ID&offerid=146261&type=3&subid=0&tmpid=1826&RD_PARM1=http%253A%252F%252Fitunes.apple.com%252Fus%252Fapp%252Fyour-app%252FidYOUR_APP_ID%253Fmt%253D8%2526uo%253D4%2526partnerId%253D30");
										} else if (adSet == "bb1upgrade") {
												gameController.SendMessage("OnGUIButtonClicked");
												adGUIText.text = "Connecting to\nApp Store...";
										}

								}
								readInput = false;
						}
				}
				// enableAd is checked first and DisableAd does not clear it, so a hide requested
				// during the slide-in waits until the ad reaches x = 0.
				if (enableAd) {
						ShowAd();
				} else if (disableAd) {
						HideAd();
				}
		}

		public virtual void EnableAd()
		{
				readInput = true;
				enableAd = true;
		}

		public virtual void DisableAd()
		{
				readInput = false;
				disableAd = true;
				buyIconGameObject.SetActiveRecursively(false);
		}

		public virtual void ShowAd()
		{
				// The ad moves two world units left per second, and the buy icon appears only once
				// the ad is pinned at x = 0.
				adTransform.Translate(Vector3.left * Time.deltaTime * 2);
				if (adTransform.position.x <= 0) {
						Vector3 position = adTransform.position;
						position.x = 0;
						adTransform.position = position;
						enableAd = false;
						buyIconGameObject.SetActiveRecursively(true);
				}
		}

		public virtual void HideAd()
		{
				adTransform.Translate(Vector3.left * Time.deltaTime * 2);
				if (adTransform.position.x <= -1) {
						Destroy(this.gameObject);
				}
		}
		public virtual void Main(){}
}
