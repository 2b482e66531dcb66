/*
 * Rescales the pixel insets of every GUITexture on this object and its children from a 480 by 320
 * layout to the current screen.
 */
using UnityEngine;

[System.Serializable]
public class MenuFix : MonoBehaviour
{
		public GUITexture[] Texture = new GUITexture[1];

		public virtual void Awake()
		{
				Component[] texArray = gameObject.GetComponentsInChildren(typeof(GUITexture));
				Texture = new GUITexture[texArray.Length];

				for (int i = 0; i < texArray.Length; i++) {
						Texture[i] = (GUITexture)texArray[i];
				}
				Initialize();
		}
	
		public virtual void Initialize()
		{

				// On a 960 by 640 screen both ratios are 2, so an inset of (10, 20, 50, 30)
				// becomes (20, 40, 100, 60); each call scales again.
				float sWidthRatio = Screen.width / 480f;
				float sheightRatio = Screen.height / 320f;

		    	foreach (GUITexture t in Texture) {
						Rect rect = t.pixelInset;
						if (t)
								t.pixelInset = new Rect(rect.x*sWidthRatio,rect.y*sheightRatio,rect.width*sWidthRatio,rect.height*sheightRatio);
				}
		}

		public virtual void Update(){}
		public virtual void Main(){}
}
