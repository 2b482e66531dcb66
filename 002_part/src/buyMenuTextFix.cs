/*
 * Rescales the pixel offsets of every GUIText on this object and its children from a 480 by 320
 * layout to the current screen.
 */
using UnityEngine;

[System.Serializable]
public class buyMenuTextFix : MonoBehaviour
{
		public GUIText[] Texture = new GUIText[1];

		public virtual void Awake()
		{
				Component[] texArray = gameObject.GetComponentsInChildren(typeof(GUIText));
				Texture = new GUIText[texArray.Length];

				for (int i = 0; i < texArray.Length; i++) {
						Texture[i] = (GUIText)texArray[i];
				}
				Initialize();
		}
	
		public virtual void Initialize()
		{

				// A 1024 by 768 screen gives ratios of about 2.13 and 2.4, so an offset of (10,
				// 10) becomes about (21.3, 24).
				float sWidthRatio = Screen.width / 480f;
				float sheightRatio = Screen.height / 320f;

		    	foreach (GUIText t in Texture) {
						Vector2 offsetVec = t.pixelOffset;
						if (t)
								t.pixelOffset = new Vector2(offsetVec.x*sWidthRatio,offsetVec.y*sheightRatio);
				}
		}

		public virtual void Update(){}
		public virtual void Main(){}
}
