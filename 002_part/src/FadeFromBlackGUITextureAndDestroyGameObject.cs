/*
 * Fades a GUITexture filled with fadeColor, and an optional GUIText, from startOpacity to
 * waitOpacity, holds it, then fades to endOpacity. Afterwards it removes either this component or
 * its whole GameObject. Start computes the per-second rates and enters phase 1. Update then
 * advances one phase at a time and writes the alpha every frame.
 */
using UnityEngine;

[System.Serializable] 
public class FadeFromBlackGUITextureAndDestroyGameObject : MonoBehaviour {

	public Texture2D mytexture;
	public Color fadeColor = new Color(0,0,0,1.0f);
    public GUIText gText;
    public string textString = "Loading...";

	public float startOpacity;
	public float waitOpacity = 1.0f;
	public float endOpacity = 1.0f;

	public float lengthInSec = 1.0f;

	public float lengthWait;
	public float lengthOutSec;

	public float fade;
	public float waiting;
	public float timePassed;

	private int xsize = 500;
	private int ysize = 40;

	private float fadeInRate;
	private float waitingRate;
	private float fadeOutRate;

	public float currentOpacity;

	private int phase = 0;

	private Color[] cols;
	
	public bool destroyGameObject = false;

	public virtual void Start () {

		// Each rate is 1 over its length, so fade reaches 1 after that many seconds; a length of 0
		// makes the rate infinite, so that phase ends on its first frame.
		fadeInRate = 1/lengthInSec;
		waitingRate = 1/lengthWait;
		fadeOutRate = 1/lengthOutSec;

		currentOpacity = startOpacity;

        if (gText) {
            Color textColor = gText.material.color;
            textColor.a = 0;
            gText.material.color = textColor;
            gText.text = textString;
        }

		InitializeTexture();

		phase = 1;

	}

	public virtual void InitializeTexture() {
		
		// Without an assigned texture, a 1x1 texture filled with fadeColor is made.
		if(!mytexture) {
			mytexture = new Texture2D(1,1);
			cols = mytexture.GetPixels();
			for(int i=0; i<cols.Length; i++)
	 			cols[i] = fadeColor;
			mytexture.SetPixels(cols);
			mytexture.Apply();
		}
		
		Color texColor = guiTexture.color;
		// The alpha written is half the opacity, here and in Update.
		texColor.a = startOpacity*0.5f;
		guiTexture.color = texColor;
		guiTexture.texture = mytexture;
	}


	public virtual void Update () {
	
	
	  switch(phase) {
	  	
	  	case 1: // fade in
	  	
	  	  // With lengthInSec 1 at 60 fps, fade gains about 0.017 a frame, so opacity reaches
	  	  // waitOpacity in just over a second.
	  	  fade += Time.deltaTime*fadeInRate;
	  		currentOpacity = Mathf.Lerp(startOpacity, waitOpacity, fade);
   		
   			if(fade > 1.0){
   				phase+=1;
   				fade = 0;
   			}

	  	
	  		break;
	  	
	  	case 2: // wait
	  	
	  	  fade += Time.deltaTime*waitingRate;	
	  	  currentOpacity = waitOpacity;	
   		
   			if(fade > 1.0){
   				phase+=1;
   				fade = 0;
   			}


	  		break;
	  		
	  	case 3: // fade out
	  	
	  		fade += Time.deltaTime*fadeOutRate;
	  		currentOpacity = Mathf.Lerp(waitOpacity, endOpacity, fade);
	  		
	  		if(fade > 1.0){
				// Only the whole object is destroyed when destroyGameObject is set; otherwise just
				// this component goes, leaving the overlay at its last alpha.
				if (destroyGameObject) Destroy(gameObject);
				else Destroy(this);
			}

	  		break;
	  
	  }
	  

		Color texColor = guiTexture.color;
		texColor.a = currentOpacity*0.5f;
		guiTexture.color = texColor;

		if (gText) {
		    Color textColor = gText.material.color;
		    textColor.a = currentOpacity*0.5f;
		    gText.material.color = textColor;
        }
		
	}

    /// <summary>
    /// After a scene load this reapplies the texture and start alpha and re-enables the component;
    /// phase and fade keep their values.
    /// </summary>
    public virtual void OnLevelWasLoaded () {
      
		
		InitializeTexture();
		enabled = true;
		
	}

}
