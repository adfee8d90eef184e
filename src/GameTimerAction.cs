/*
 * Shows the elapsed play time and reports the result to the shared GameScoreManager when this
 * object is destroyed. Start notifies the manager and records the start time; Update adds the
 * penalty to the running time until GameClear freezes it; OnDestroy reports either a clear with
 * the frozen time or a failure.
 */
using UnityEngine;

[System.Serializable]
public class GameTimerAction : MonoBehaviour
{
	public GUIStyle		itsTitleStyle;
	public GUIStyle		itsTimerStyle;
	
	public static GameScoreManager		itsScoreManager;
	
	private int		itsGameLevel;
	private int		itsGamePenalty;
	private float	itsStartTime;
	private float	itsPastTime;
	private bool	isGameClear;
	
	private Matrix4x4	itsGuiMatrix;
	
	public void	Start()
	{
		if ( !itsScoreManager ) itsScoreManager = GameObject.Find("MasterCube").GetComponent<GameScoreManager>();
		
		itsScoreManager.GameStarted();
		
		itsStartTime = Time.time;
		itsPastTime  = 0;
		isGameClear = false;
		
		itsGuiMatrix = ScreenManager.GetGuiMatrix( Vector2.zero, 1, 0 );
	}
	public void	Update()
	{
		// The penalty is added again on every frame, so a SetGameLevel call shows up in the time
		// at once; after GameClear the last value stays.
		if ( !isGameClear ) itsPastTime = Time.time - itsStartTime + itsGamePenalty;
	}
	
	public void	OnDestroy()
	{
		// The report chosen depends only on whether GameClear ran before destruction.
		if ( isGameClear ) itsScoreManager.GameCleard( itsPastTime, itsGameLevel );
		else			itsScoreManager.GameFailed( itsGameLevel );
	}
	public void	OnGUI()
	{
		GUI.matrix = itsGuiMatrix;
		GUI.Label( new Rect(40, 65, 190, 30), "経過時間：", itsTitleStyle );
		GUI.Label( new Rect(40, 64, 190, 30), itsPastTime.ToString("F1"), itsTimerStyle );
	}
	
	/// <summary>
	/// Each penalty unit adds 1000 to the elapsed time; for example, a penalty of 2 adds 2000.
	/// </summary>
	public void	SetGameLevel( int theLevel, int thePenalty ){ itsGameLevel = theLevel; itsGamePenalty = thePenalty*1000; }
	public void	GameClear()									{ isGameClear = true; }

	public void	ChangeGuiMatrix( Matrix4x4 theGuiMatrix )	{ itsGuiMatrix = theGuiMatrix; }
}
