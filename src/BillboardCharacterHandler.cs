/*
 * Renders a character as a single textured quad that shows one of four facings and one of two step
 * frames from a sprite sheet, and can swap it for a flat marker on the ground. Awake builds the
 * quad and the eight UV sets. Start fills the camera constants shared by every instance and starts
 * the step coroutine, which flips itsPhase on a timer while Update reads it. Each frame Update
 * culls the character against a widened view wedge, picks the facing from where the camera stands,
 * and touches the transform and mesh only when facing or phase changed. KnockDown has to come
 * before CheckGround, which uses the marker it creates.
 */
using System;
using UnityEngine;

[Serializable]
public class BillboardCharacterHandler : MonoBehaviour
{
	public Material itsMaterial;
	public AudioClip[] itsStepSound;
	public float itsSoundVolume;
	public float itsPhaseInterval;
	public float itsPhaseSpread;
	public float itsBillboardSize;
	public float itsBillboardScale;
	public float itsOffsetY;
	public float itsFrontWeight;
	/// <summary>
	/// Static, so the first instance to reach Start sets the camera and the three view constants
	/// below for every other instance.
	/// </summary>
	private static Camera itsCamera;
	private static Transform itsCameraTransform;
	private static float itsViewTestAs;
	private static float itsViewTestBs;
	private static float itsViewTestCs;
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	private GameObject itsBillboard;
	private Transform itsBillboardTransform;
	private Renderer itsBillboardRenderer;
	private GameObject itsKnockDown;
	private Mesh itsSquareMesh;
	private int itsDirection;
	private int itsPhase;
	private float itsActualInterval;
	/// <summary>
	/// Facing and phase last written to the mesh; -1 means nothing is applied, so the next visible
	/// frame rewrites both rotation and UVs.
	/// </summary>
	private int itsUvIndexX;
	private int itsUvIndexY;
	private bool isHideOut;
	private bool isInSight;
	private bool isKnockDown;
	private bool isAudioMute;
	private bool isStepping;
	private float itsViewTestA;
	private float itsViewTestB;
	private float itsViewTestC;
	/// <summary>
	/// Eight UV sets indexed by phase * 4 + direction.
	/// </summary>
	private Vector2[][] itsUVsSet;

	public BillboardCharacterHandler ()
	{
		itsStepSound = new AudioClip[2];
		itsSoundVolume = 1f;
		itsPhaseInterval = 0.5f;
		itsBillboardSize = 1f;
		itsBillboardScale = 1f;
		itsFrontWeight = 0.5f;
		itsUVsSet = new Vector2[][]{new Vector2[]{Vector2.zero}, new Vector2[]{Vector2.zero}, new Vector2[]{Vector2.zero}, new Vector2[]{Vector2.zero}, new Vector2[]{Vector2.zero}, new Vector2[]{Vector2.zero}, new Vector2[]{Vector2.zero}, new Vector2[]{Vector2.zero}};
	}

	static BillboardCharacterHandler ()
	{
	}

	public virtual void Awake ()
	{
		Single half = 0;
		Single uMin = 0;
		Single vMin = 0;
		itsTransform = transform;
		itsAudioSource = audio;
		// The square is centred itsOffsetY above the character's origin and faces local +z.
		half = itsBillboardSize * itsBillboardScale / 2f;
		itsSquareMesh = new Mesh();
		itsSquareMesh.vertices = new Vector3[]{new Vector3(half, itsOffsetY - half, 0f), new Vector3(-half, itsOffsetY - half, 0f), new Vector3(half, itsOffsetY + half, 0f), new Vector3(-half, itsOffsetY + half, 0f)};
		itsSquareMesh.triangles = new int[]{0, 2, 1, 2, 3, 1};
		// The sprite sheet holds the four facings across and the two step phases down, phase 0 on
		// the upper row.
		for (int phase = 0; phase < 2; phase++) {
			for (int direction = 0; direction < 4; direction++) {
				uMin = direction * 0.25f;
				vMin = (1 - phase) * 0.5f;
				// For example phase 1, direction 2 is index 6, with u from 0.5 to 0.75 and v from
				// 0 to 0.5.
				itsUVsSet[phase * 4 + direction] = new Vector2[]{new Vector2(uMin, vMin), new Vector2(uMin + 0.25f, vMin), new Vector2(uMin, vMin + 0.5f), new Vector2(uMin + 0.25f, vMin + 0.5f)};
			}
		}
		itsSquareMesh.uv = itsUVsSet[0];
		itsSquareMesh.RecalculateBounds();
		itsSquareMesh.RecalculateNormals();
		itsBillboard = new GameObject("Billboard");
		itsBillboardTransform = itsBillboard.transform;
		itsBillboardTransform.parent = itsTransform;
		itsBillboardTransform.localPosition = Vector3.zero;
		itsBillboardTransform.localRotation = Quaternion.identity;
		((MeshFilter) itsBillboard.AddComponent(typeof(MeshFilter))).mesh = itsSquareMesh;
		itsBillboardRenderer = (Renderer) itsBillboard.AddComponent(typeof(MeshRenderer));
		itsBillboardRenderer.material = itsMaterial;
		// Hidden until Update finds the character in view; -1 forces the first facing and UV set.
		itsBillboardRenderer.enabled = false;
		isInSight = false;
		itsUvIndexX = -1;
		itsUvIndexY = -1;
		// Each instance gets its own step interval, so characters do not step in unison; interval
		// 0.5 with spread 0.1 gives a value from 0.4 to 0.6.
		itsActualInterval = itsPhaseInterval + UnityEngine.Random.Range(-itsPhaseSpread, itsPhaseSpread);
	}

	public virtual void Start ()
	{
		Single halfAngle = 0;
		if (!itsCamera) {
			itsCamera = Camera.main;
			itsCameraTransform = itsCamera.transform;
			// Converts the vertical field of view to the horizontal half-angle.
			halfAngle = Mathf.Atan(Mathf.Tan(itsCamera.fieldOfView * Mathf.Deg2Rad / 2f) * itsCamera.aspect);
			// A moves the wedge's side edges outward by a perpendicular distance of 0.5, which
			// along z is a shift of 0.5 / sin(halfAngle); Start scales it by the billboard size,
			// so a partly visible billboard still counts.
			itsViewTestAs = -0.5f / Mathf.Sin(halfAngle);
			// B is the cotangent of the half-angle, the slope z / |x| of the wedge's side edges.
			itsViewTestBs = Mathf.Tan(1.5707964f - halfAngle);
			// C is the distance at which one world unit spans one pixel of screen height; times
			// the billboard size it becomes the range where the billboard shrinks to about a
			// pixel.
			itsViewTestCs = Screen.height / 2 / Mathf.Tan(itsCamera.fieldOfView * Mathf.Deg2Rad / 2f);
		}
		itsViewTestA = itsViewTestAs * itsBillboardSize;
		itsViewTestB = itsViewTestBs;
		// Capped at the far clip plane, beyond which the quad would not be drawn anyway.
		itsViewTestC = Mathf.Min(itsViewTestCs * itsBillboardSize, itsCamera.farClipPlane);
		StartCoroutine(StepSequence());
	}

	private System.Collections.IEnumerator StepSequence ()
	{
		isStepping = true;
		// The first wait is 0.5 to 1.5 intervals, staggering the start further.
		yield return new WaitForSeconds(itsActualInterval * UnityEngine.Random.Range(0.5f, 1.5f));
		while (!isKnockDown) {
			// The first step therefore shows phase 1; Update applies it on its next visible frame.
			itsPhase = (itsPhase != 0) ? 0 : 1;
			if (!isAudioMute && itsStepSound[itsPhase]) {
				itsAudioSource.PlayOneShot(itsStepSound[itsPhase], itsSoundVolume);
			}
			yield return new WaitForSeconds(itsActualInterval);
		}
		isStepping = false;
	}

	public virtual void Update ()
	{
		Vector3 cameraLocal = default(Vector3);
		Vector3 viewerLocal = default(Vector3);
		Single angle = 0;
		Single threshold = 0;
		bool visible = default(bool);
		if (!isKnockDown) {
			visible = false;
			if (!isHideOut) {
				cameraLocal = itsCameraTransform.InverseTransformPoint(itsTransform.position);
				// Visible when A + |x| * B < z < C. With a 45 degree half-angle and size 1, A is
				// about -0.707 and B is 1, so a point at x 2, z 1.5 passes because 1.293 < 1.5.
				if (!(itsViewTestA + Mathf.Abs(cameraLocal.x) * itsViewTestB >= cameraLocal.z)) {
					visible = cameraLocal.z < itsViewTestC;
				}
			}
			if (visible) {
				viewerLocal = itsTransform.InverseTransformPoint(itsCameraTransform.position);
				// Angle in the horizontal plane from the character's forward to the camera, 0 to
				// 180 degrees; height is ignored.
				angle = Vector2.Angle(Vector2.up, new Vector2(viewerLocal.x, viewerLocal.z));
				// Hysteresis of plus or minus 2 degrees stops front and back from flickering at
				// the boundary. For example, with weight 0.5 the threshold is 47 while facing
				// front or back and 43 otherwise.
				threshold = 90f * itsFrontWeight + (itsDirection == 0 || itsDirection == 2 ? 2f : -2f);
				// Camera ahead gives facing 0 and behind gives 2; otherwise 1 when it is on the
				// local +x side and 3 on the -x side.
				if (!(angle >= threshold)) {
					itsDirection = 0;
				} else if (!(180f - threshold >= angle)) {
					itsDirection = 2;
				} else if (!(0f >= viewerLocal.x)) {
					itsDirection = 1;
				} else {
					itsDirection = 3;
				}
				if (!isInSight) {
					isInSight = true;
					itsBillboardRenderer.enabled = true;
				}
				if (itsUvIndexX != itsDirection) {
					// The quad turns in 90 degree steps relative to the character, not toward the
					// exact camera position.
					itsBillboardTransform.eulerAngles = itsTransform.eulerAngles + Vector3.up * 90f * itsDirection;
				}
				// Because leaving sight resets both indices to -1, this fires again on re-entry
				// even if facing and phase are unchanged.
				if (itsUvIndexX != itsDirection || itsUvIndexY != itsPhase) {
					itsSquareMesh.uv = itsUVsSet[itsPhase * 4 + itsDirection];
				}
				itsUvIndexX = itsDirection;
				itsUvIndexY = itsPhase;
			} else if (isInSight) {
				isInSight = false;
				itsBillboardRenderer.enabled = false;
				itsUvIndexX = -1;
				itsUvIndexY = -1;
			}
		}
	}

	public virtual void KnockDown (float theBaseHight)
	{
		Mesh flatMesh = null;
		Single half = 0;
		// Ends the step cycle and hides the standing billboard.
		isKnockDown = true;
		isInSight = false;
		itsBillboardRenderer.enabled = false;
		// The marker is a flat copy of the current frame laid on the ground, a root object named
		// "KnockDown" so that it can be found and swept up after the game.
		half = itsBillboardSize * itsBillboardScale / 2f;
		flatMesh = new Mesh();
		flatMesh.vertices = new Vector3[]{new Vector3(-half, 0f, -half), new Vector3(half, 0f, -half), new Vector3(-half, 0f, half), new Vector3(half, 0f, half)};
		flatMesh.triangles = new int[]{0, 2, 1, 2, 3, 1};
		// Copies the UVs of the frame shown at this moment, so the marker keeps the last facing
		// and step.
		flatMesh.uv = itsSquareMesh.uv;
		flatMesh.RecalculateBounds();
		flatMesh.RecalculateNormals();
		// The MeshCollider added below is what lets other characters' CheckGround overlap queries
		// find this marker.
		itsKnockDown = new GameObject("KnockDown");
		// Only yaw is kept so the marker lies flat.
		itsKnockDown.transform.position = new Vector3(itsTransform.position.x, theBaseHight, itsTransform.position.z);
		itsKnockDown.transform.eulerAngles = Vector3.up * itsTransform.eulerAngles.y;
		((MeshFilter) itsKnockDown.AddComponent(typeof(MeshFilter))).mesh = flatMesh;
		((Renderer) itsKnockDown.AddComponent(typeof(MeshRenderer))).material = itsMaterial;
		((MeshCollider) itsKnockDown.AddComponent(typeof(MeshCollider))).sharedMesh = flatMesh;
	}

	/// <summary>
	/// Lifts the marker just above the highest other marker within half a billboard of the
	/// character's x and z, so stacked markers do not share a depth.
	/// </summary>
	public virtual void CheckGround (float theBaseHight)
	{
		UnityEngine.Collider[] colliders = null;
		Single groundHeight = 0;
		groundHeight = theBaseHight;
		// The query sphere is centred at height 0 under the character.
		colliders = Physics.OverlapSphere(new Vector3(itsTransform.position.x, 0f, itsTransform.position.z), 0.5f * itsBillboardSize);
		if (colliders != null) {
			foreach (UnityEngine.Collider hit in colliders) {
				if (hit.gameObject != itsKnockDown && hit.gameObject.name == "KnockDown") {
					groundHeight = Mathf.Max(groundHeight, hit.transform.position.y);
				}
			}
		}
		UnityEngine.Vector3 position;
		position = itsKnockDown.transform.position;
		// Example: base 0 with one overlapping marker at 0.001 puts this one at 0.002.
		position.y = groundHeight + 0.001f;
		itsKnockDown.transform.position = position;
	}

	public virtual void StandUp ()
	{
		if (itsKnockDown) {
			UnityEngine.Object.Destroy(itsKnockDown);
		}
		isKnockDown = false;
		// Starts a fresh step coroutine once the old one has ended; one still waiting out its step
		// when a quick revival comes keeps running, so the steps do not double.
		if (!isStepping) StartCoroutine(StepSequence());
	}

	/// <summary>
	/// While true, Update treats the character as out of view and hides it on the next frame.
	/// </summary>
	public virtual void HideOut (bool theValue)
	{
		isHideOut = theValue;
	}

	/// <summary>
	/// Silences only the step sounds; the step cycle and frame flips go on.
	/// </summary>
	public virtual void SetAudioMute (bool theValue)
	{
		isAudioMute = theValue;
	}
}
