/*
 * Makes this object's GUIText follow the target texture by moving it each frame relative to that
 * texture's inset.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
	public class AmmoOnCrosshairUpdate : MonoBehaviour{
    public GUITexture target;
    public Vector2 offset;

	public virtual void Awake () {
    	// This is read once, before Update overwrites pixelOffset, so the offset set in the editor
    	// keeps adding each frame.
    	offset = this.guiText.pixelOffset;
   	}

	public virtual void Update () {
    	Vector2 pixelOffset = this.guiText.pixelOffset;
    	pixelOffset.x = target.pixelInset.x + 64 + offset.x;
    	pixelOffset.y = target.pixelInset.y + 64 + offset.y;
    	this.guiText.pixelOffset = pixelOffset;
   	}
  	public virtual void Main () {}
  	
  	}
