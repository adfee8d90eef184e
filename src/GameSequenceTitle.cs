/*
 * Draws a title label in a fixed rectangle on each GUI pass, using a GUI matrix that starts from
 * ScreenManager and can be replaced through ChangeGuiMatrix.
 */
using UnityEngine;

[System.Serializable]
public class GameSequenceTitle : MonoBehaviour
{
	public string	itsTitleText;
	public GUIStyle	itsTitleStyle;
	
	private Matrix4x4	itsGuiMatrix;

	public void	Start()									{ itsGuiMatrix = ScreenManager.GetGuiMatrix( Vector2.zero, 1, 0 );	}
	public void	OnGUI()
	{
		GUI.matrix = itsGuiMatrix;
		
		GUI.Label( new Rect(40, 35, 190, 30), itsTitleText, itsTitleStyle );
	}
	
	public void	ChangeGuiMatrix( Matrix4x4 theGuiMatrix )	{ itsGuiMatrix = theGuiMatrix; }
}
