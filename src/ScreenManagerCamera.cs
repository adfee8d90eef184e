/*
 * Fits the camera's viewport into the centred standard-aspect region, nesting a base rect inside
 * it. The base is the viewport set in the inspector or one given to ChangeRect, and ScreenManager
 * calls ChangeAspect on every size change.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenManagerCamera : MonoBehaviour
{
	private Camera itsCamera;
	private Rect itsCameraRect;
	private Rect itsBaseRect;
	private float itsAspectScale;

	public ScreenManagerCamera ()
	{
	}

	public virtual void Awake ()
	{
		itsCamera = camera;
		itsCameraRect = itsCamera.rect;
		itsBaseRect = itsCameraRect;
	}

	public virtual void Start ()
	{
		itsAspectScale = ScreenManager.GetAspectScale();
		this.ChangeAspect(itsAspectScale);
	}

	public virtual void ChangeRect (Rect theValue)
	{
		itsBaseRect = theValue;
		this.ChangeAspect(itsAspectScale);
	}

	public virtual void ChangeAspect (float theScale)
	{
		itsAspectScale = theScale;
		if (itsAspectScale == 1.0f) {
			itsCameraRect = itsBaseRect;
		} else {
			// Example: scale 1.185 gives width 0.84375 at x 0.078; a base rect of x 0.5, width 0.5
			// then becomes x 0.5, width about 0.42.
			if (!(1 >= itsAspectScale)) {
				itsCameraRect.y = 0f;
				itsCameraRect.height = 1f;
				itsCameraRect.width = 1 / itsAspectScale;
				itsCameraRect.x = (1 - itsCameraRect.width) / 2;
			} else {
				itsCameraRect.x = 0f;
				itsCameraRect.width = 1f;
				itsCameraRect.height = itsAspectScale;
				itsCameraRect.y = (1 - itsCameraRect.height) / 2;
			}
			// A full-screen base would leave the fitted rect unchanged, so it is skipped.
			if (itsBaseRect != new Rect(0f, 0f, 1f, 1f)) {
				itsCameraRect.x = itsCameraRect.x + itsBaseRect.x * itsCameraRect.width;
				itsCameraRect.y = itsCameraRect.y + itsBaseRect.y * itsCameraRect.height;
				itsCameraRect.width = itsCameraRect.width * itsBaseRect.width;
				itsCameraRect.height = itsCameraRect.height * itsBaseRect.height;
			}
		}
		itsCamera.rect = itsCameraRect;
	}
}
