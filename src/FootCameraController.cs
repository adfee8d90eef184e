/*
 * Shows an optional second camera with a drawn frame, toggled by the FootCamera button and
 * remembered in PlayerPrefs, and hides it whenever the object sinks below a ground height. Update
 * flips the saved setting, LateUpdate switches the camera on and off from that setting and the
 * height, and OnGUI draws the frame only while the camera is on.
 */
using UnityEngine;

[System.Serializable]
public class FootCameraController : MonoBehaviour {
	public float itsGloundHeight;

	
	public Texture itsFramePicture;
	
	private Transform itsTransform;
	private Camera    itsCamera;
	private AudioSource itsAudioSource;
	
	
	private bool isCameraEnable;
	private bool isCameraActive;
	
	private Matrix4x4 itsGuiMatrix;
	

	public void Awake () {
		itsTransform = transform;
		itsCamera    = camera;
	}
	
	public void Start () {
		Transform aFlyingSound = null;
		aFlyingSound = itsTransform.Find("FlyingAudioSource");
		itsAudioSource = aFlyingSound.audio;
		// Places the flying sound where this camera's view center appears in the main camera, one
		// unit deep.
		aFlyingSound.position = Camera.main.ScreenToWorldPoint(camera.ViewportToScreenPoint(new Vector3(0.5f, 0.5f, 1)));
		
		if (!PlayerPrefs.HasKey("FootCameraEnable")) PlayerPrefs.SetInt("FootCameraEnable", 0);
		                                             isCameraEnable = 0 < PlayerPrefs.GetInt("FootCameraEnable");
		
		isCameraActive = isCameraEnable;
		itsCamera.enabled = isCameraActive;
		
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}
	
	public void Update () {
		if (Input.GetButtonDown("FootCamera") && !Input.GetButtonDown("Void")) {
			itsAudioSource.Play();
			
			isCameraEnable = !isCameraEnable;
			PlayerPrefs.SetInt("FootCameraEnable", !isCameraEnable? 0: 1);
		}
	}
		
	public void LateUpdate () {
		// The 0.01 gap stops flicker: with a ground height of 1, the camera turns off below 1 and
		// comes back on only above 1.01.
		if (isCameraEnable) {                             if (isCameraActive) {    if (itsTransform.position.y < itsGloundHeight) {
				isCameraActive = false;
				itsCamera.enabled = false;
			}
			}	else        {    if (itsGloundHeight + 0.01f < itsTransform.position.y) {                                                      
				isCameraActive = true;
				itsCamera.enabled = true;
			}
			}
			}	else {                                       if (isCameraActive) {    isCameraActive = false;
		                                                                              itsCamera.enabled = false;
			}
			}
	}
	
	public void OnGUI () {
		if (isCameraActive) {
			GUI.matrix = itsGuiMatrix;
			// Coordinates are in the space set by the GUI matrix, which ChangeGuiMatrix can
			// replace.
			GUI.DrawTexture(new Rect(599, 449, 162, 122), itsFramePicture);
		}
	}

	public void ChangeGuiMatrix (Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
