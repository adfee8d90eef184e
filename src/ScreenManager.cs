/*
 * Keeps cameras and GUI at a fixed standard aspect ratio as the window size changes. Awake records
 * the standard size. Start then polls the screen every 0.1 seconds; on a change it recomputes the
 * scale and pushes it to every ScreenManagerCamera, and sends a fresh matrix to every
 * ScreenManagerGui. The results live in static fields, so GetAspectScale and GetGuiMatrix serve
 * any caller and reflect whichever instance ran SetupAspect last.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenManager : MonoBehaviour
{
	public int itsStandardWidth;
	public int itsStandardHeight;
	private static float itsAspectScale;
	private static float itsGuiScale;
	private static Vector2 itsGuiOffset;
	private static Vector2 itsGuiView;
	private static Vector2 itsStandardSize;
	private static Vector2 itsCurrentSize;
	private Camera itsCamera;
	private int itsCurrentWidth;
	private int itsCurrentHeight;
	private float itsCurrentAspect;
	private float itsStandardAspect;

	public ScreenManager ()
	{
	}

	static ScreenManager ()
	{
	}

	public virtual void Awake ()
	{
		itsCamera = camera;
		itsStandardSize = new Vector2(itsStandardWidth, itsStandardHeight);
		// The factor 90 is in both aspects and cancels in their ratio.
		itsStandardAspect = 90f * itsStandardWidth / itsStandardHeight;
		itsCurrentWidth = itsStandardWidth;
		itsCurrentHeight = itsStandardHeight;
		SetupAspect();
	}

	public virtual System.Collections.IEnumerator Start ()
	{
		ScreenManagerCamera[] theScreenManagerCameras = null;
		ScreenManagerGui[] theScreenManagerGuis = null;
		while (true) {
			if (itsCurrentWidth != Screen.width || itsCurrentHeight != Screen.height) {
				itsCurrentWidth = Screen.width;
				itsCurrentHeight = Screen.height;
				SetupAspect();
				theScreenManagerCameras = (ScreenManagerCamera[]) UnityEngine.Object.FindObjectsOfType(typeof(ScreenManagerCamera));
				if (theScreenManagerCameras != null) {
					foreach (ScreenManagerCamera theScreenManagerCamera in theScreenManagerCameras) {
						theScreenManagerCamera.ChangeAspect(itsAspectScale);
					}
				}
				theScreenManagerGuis = (ScreenManagerGui[]) UnityEngine.Object.FindObjectsOfType(typeof(ScreenManagerGui));
				if (theScreenManagerGuis != null) {
					foreach (ScreenManagerGui theScreenManagerGui in theScreenManagerGuis) {
						theScreenManagerGui.ChangeMatrix(GetGuiMatrix(Vector2.zero, 1f, 0f));
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	private void SetupAspect ()
	{
		Single viewRatio = 0;
		itsCurrentAspect = 90f * itsCurrentWidth / itsCurrentHeight;
		itsAspectScale = itsCurrentAspect / itsStandardAspect;
		itsCurrentSize = new Vector2(itsCurrentWidth, itsCurrentHeight);
		// This object's own camera is switched on only when the two aspects differ.
		if (itsAspectScale == 1) {
			if (itsCamera) itsCamera.enabled = false;
			itsGuiScale = 1f * itsCurrentWidth / itsStandardWidth;
			itsGuiOffset = Vector2.zero;
			itsGuiView = Vector2.one;
		} else {
			if (itsCamera) itsCamera.enabled = true;
			// A wider screen fits the height and centres horizontally. With standard 960 by 640 in
			// a 1280 by 720 window, the scale is about 1.185 and the GUI scale 1.125. The view is
			// 0.84375 of the width, with offset 0.078125.
			if (!(1 >= itsAspectScale)) {
				itsGuiScale = 1f * itsCurrentHeight / itsStandardHeight;
				viewRatio = itsStandardWidth * itsGuiScale / itsCurrentWidth;
				itsGuiOffset = new Vector2((1 - viewRatio) / 2, 0f);
				itsGuiView = new Vector2(viewRatio, 1f);
			} else {
				// A narrower screen fits the width and centres vertically.
				itsGuiScale = 1f * itsCurrentWidth / itsStandardWidth;
				viewRatio = itsStandardHeight * itsGuiScale / itsCurrentHeight;
				itsGuiOffset = new Vector2(0f, (1 - viewRatio) / 2);
				itsGuiView = new Vector2(1f, viewRatio);
			}
		}
	}

	public static float GetAspectScale ()
	{
		return itsAspectScale;
	}

	/// <summary>
	/// thePosition is in 0 to 1 units of the standard view and is mapped into the centred region in
	/// pixels; the matrix then rotates by theAngle degrees about z and scales by the GUI scale
	/// times theSize.
	/// </summary>
	public static Matrix4x4 GetGuiMatrix (Vector2 thePosition, float theSize, float theAngle)
	{
		Vector3 position = default(Vector3);
		Quaternion rotation = default(Quaternion);
		Vector3 scale = default(Vector3);
		if (!(0 >= itsGuiScale)) {
			position = Vector3.Scale(itsCurrentSize, itsGuiOffset + Vector2.Scale(thePosition, itsGuiView));
			rotation = Quaternion.Euler(0f, 0f, theAngle);
			scale = new Vector3(itsGuiScale, itsGuiScale, 1f) * theSize;
		} else {
			// itsGuiScale stays 0 until some ScreenManager has run SetupAspect; until then the
			// standard size is stretched to the screen on each axis separately.
			position = Vector3.zero;
			rotation = Quaternion.Euler(0f, 0f, theAngle);
			scale = new Vector3(1f * Screen.width / itsStandardSize.x, 1f * Screen.height / itsStandardSize.y, 1f) * theSize;
		}
		return Matrix4x4.TRS(position, rotation, scale);
	}
}
