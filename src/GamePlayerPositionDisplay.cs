/// <summary>
/// Shows the object's distance from the world origin in the horizontal plane and its height, as one
/// label centred at the top of the screen.
/// </summary>
[System.Serializable]
public class GamePlayerPositionDisplay : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUIStyle itsDisplayStyle;
	private UnityEngine.Transform itsTransform;
	public GamePlayerPositionDisplay ()
	{
	}

	public virtual void Awake ()
	{
		itsTransform = transform;
	}

	public virtual void OnGUI ()
	{
		UnityEngine.Vector3 pos = default(UnityEngine.Vector3);
		pos = itsTransform.position;
		// The box starts at half the screen width minus 50, so it centres on 100 px. Distance uses
		// only x and z, so (3, 2, 4) shows "5.0 / 2.000".
		UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width * 0.5f - 50, 0f, 100f, 20f), new UnityEngine.Vector2(pos.x, pos.z).magnitude.ToString("F1") + " / " + pos.y.ToString("F3"), itsDisplayStyle);
	}

	public virtual void Main ()
	{
	}
}
