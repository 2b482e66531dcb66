/*
 * Each frame, routes the first touch to every slider in sliderArray. A touch that begins inside a
 * slider's active rect starts a change, and one that ends there finishes it. A moving touch shows
 * the slider image and updates any slider already in progress, even outside its rect.
 */
using System;
using UnityEngine;

[System.Serializable] public class SliderProcessor : MonoBehaviour
{
	public bool inputOK = true;
	public Slider[] sliderArray = new Slider[1];
	public virtual void Update ()
	{
		Touch touch;
		
		// The else binds to the inner if, so with inputOK false nothing runs, and sliders in
		// progress are not finished.
		if (inputOK) if (Input.touchCount > 0)
		{
			touch = Input.GetTouch(0);
			foreach (Slider item in sliderArray)
			{
				if (item.activeAreaRect.Contains(touch.position))
				{
					if (touch.phase == TouchPhase.Began)
					{
						item.StartChange(touch.position);
					}
					else if (touch.phase == TouchPhase.Ended)
					{
						item.StartCoroutine(item.Done());
					}
					else
					{
						if (!item.img.gameObject.active)
						{
							item.img.gameObject.active = true;
						}
						if (item.inProgress)
						{
							item.Change(touch.position);
						}
					}
				}
				else if (item.inProgress)
				{
					item.Change(touch.position);
				}
			}
		}
		else
		{
			// With no touch at all, every slider still in progress is finished.
			foreach (Slider item in sliderArray)
			{
				if (item.inProgress) item.StartCoroutine(item.Done());
			}
		}
	}
}
