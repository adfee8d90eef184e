/*
 * Keeps the player's protector level, shows it as a small on-screen icon, and lets the player
 * lower it with a slider. The highest allowed level comes from the saved ClearLevel, which is
 * checked in Start and again in GameEnded. The chosen level is read from and saved to PlayerPrefs,
 * and Start clamps it to the allowed level. Other code reads the result through GetProtectorLevel.
 */
using UnityEngine;

[System.Serializable]
public class PlayersEquipments : MonoBehaviour {
	/// <summary>
	/// Indexed by itsActualProtectorLevel, which holds 0, 1 or 3, so four entries are needed.
	/// </summary>
	public Texture[] itsProtectorLevelPicture = new Texture[4];
	public GUIStyle itsBackStyle;
	public GUIStyle itsVrSliderBaseStyle;
	public GUIStyle itsVrSliderThumbStyle;
	
	/// <summary>
	/// Holds 0, 1 or 3 and is only ever raised.
	/// </summary>
	private int itsBaseProtectorLevel;
	private int itsActualProtectorLevel;
	private bool isGameBusy;
	private float itsToolDelay;

	private Matrix4x4 itsGuiMatrix;

	public virtual void  Awake () {
		itsBaseProtectorLevel = 0;
		itsActualProtectorLevel = 0;
		isGameBusy = false;
		itsToolDelay = 0f;
	}
	
	public virtual void  Start () {
		CheckClearLevel();
		itsActualProtectorLevel = PlayerPrefs.GetInt("ProtectorLevel", 0);
		// Clamps a saved level that is above what has been unlocked.
		if(itsBaseProtectorLevel < itsActualProtectorLevel) itsActualProtectorLevel = itsBaseProtectorLevel;

		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}
	
	public virtual void  OnGUI (){
		int aMaxLevel;
		int aTmpLevel;
		int aWork;
		// Nothing is drawn until a level has been unlocked.
		if(itsBaseProtectorLevel > 0){
			GUI.matrix = itsGuiMatrix;
			GUI.BeginGroup (new Rect (753, 48, 48, 24));
			// When collapsed, only an invisible hover area over the icon is drawn; hovering sets
			// the tooltip, which keeps the slider panel open until 0.5 s after the pointer leaves.
			if(Time.time >= itsToolDelay){
			    GUI.Label (new Rect (24, 0, 24, 24), new GUIContent("", "ProtectorArea"));
			}else{
			    GUI.Label (new Rect (0, 0, 48, 24), new GUIContent("", "ProtectorArea"), itsBackStyle);
			    // The slider has two stops when only level 1 is unlocked and three when level 3
			    // is, with level 3 shown as stop 2; e.g. base 3 and actual 3 give aTmpLevel 2, and
			    // dragging to 1 saves level 1.
			    if(1 < itsBaseProtectorLevel){
				   aMaxLevel = 2;
			    }else{
				   aMaxLevel = 1;
			    }
			    if(1 < itsActualProtectorLevel){
				   aTmpLevel = 2;
			    }else{
				   aTmpLevel = itsActualProtectorLevel;
			    }
			    // The top value is aMaxLevel and the bottom is 0; the float result is truncated to
			    // int and saved only when it changes.
			    aWork = (int) GUI.VerticalSlider (new Rect (7, 6, 12, 12), aTmpLevel, aMaxLevel, 0, itsVrSliderBaseStyle, itsVrSliderThumbStyle);
			    if(aWork != aTmpLevel) {
				   if(1 < aWork){
				 	   // Stop 2 maps back to level 3.
				 	   itsActualProtectorLevel = 3;
				   }else{
				 	   itsActualProtectorLevel = aWork;
				   }
				   PlayerPrefs.SetInt("ProtectorLevel", itsActualProtectorLevel);
				   PlayerPrefs.Save();
			    }
			}
			if(GUI.tooltip == "ProtectorArea" && Screen.showCursor) itsToolDelay = Time.time + 0.5f;
			GUI.DrawTexture (new Rect (27, 4, 16, 16), itsProtectorLevelPicture[itsActualProtectorLevel]);
			GUI.EndGroup ();
		}
	}
	
	public virtual void  GameStarted (){
		isGameBusy = true;
	}
	
	public virtual void  GameEnded (){
		isGameBusy = false;
		CheckClearLevel();
	}
	
	public virtual int GetProtectorLevel (){
		return itsActualProtectorLevel;
	}
	
	void  CheckClearLevel (){
		int aClearLevel;
		aClearLevel = PlayerPrefs.GetInt("ClearLevel", 0);
		// A ClearLevel above 1 unlocks level 3 and exactly 1 unlocks level 1; a lower value never
		// reduces an earlier unlock.
		if(1 < aClearLevel){
			if(itsBaseProtectorLevel < 3) itsBaseProtectorLevel = 3;
		}else{
			if(0 < aClearLevel && itsBaseProtectorLevel < 1) itsBaseProtectorLevel = 1;
		}
	}

	public virtual void ChangeGuiMatrix (Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
