/*
 * Runs the top-level game loop. Start repeatedly runs MainMenu until the spawned menu object is
 * gone, then uses the index set through ActionCommand: 0 to 6 runs a numbered level, a negative
 * value runs the runner game, and 9 or more leaves the loop and quits. The phases share
 * itsControllInstance, itsEndStatus and the request flags. Update and GameBreak only raise flags,
 * which the coroutines poll every 0.1 seconds. OnGUI draws the version label, a score-reset
 * confirmation in maintenance mode, and a victory label while itsEndStatus is 1.
 */
using UnityEngine;
using System.Collections;

public class GameWorldController : MonoBehaviour
{
	public GameObject itsMenuController;
	/// <summary>
	/// Indexed directly by itsActionIndex, so LevelGames can only use indices 0 to 6; Start sends
	/// every other value elsewhere.
	/// </summary>
	public GameObject[] itsGameSequence = new GameObject[7];
	public GameObject itsGameSequenceR;
	public GameObject itsGameTimer;
	public TextAsset itsVersionText;
	public GUIStyle itsVersionStyle;
	public GUIStyle itsEndStyle;
	public GUIStyle itsMenuStyle;

	private int itsActionIndex = 0;
	private GameObject itsControllInstance;
	private GameObject itsTimerInstance;
	private Transform itsGamePlayerTransform;
	private GamePlayerController itsGamePlayerController;
	/// <summary>
	/// Holds -1 while a game runs, 1 after a clear, 2 after a fall or break, and 0 otherwise; OnGUI
	/// and the exit paths branch on it.
	/// </summary>
	private int itsEndStatus = 0;
	
	private bool itsBreakRequest = false;
	private bool itsHomeRequest = false;
	private bool itsMntRequest = false;
	private bool isMntMode = false;
	private Matrix4x4 itsGuiMatrix;

	//### Start
	IEnumerator Start()
	{
		Shader.WarmupAllShaders();

		// Clear Check
		if (!PlayerPrefs.HasKey("ClearLevel"))
		{
			PlayerPrefs.SetInt("ClearLevel", 0);
			PlayerPrefs.Save();
		}
		itsGamePlayerTransform = GameObject.FindWithTag("Player").transform;
		itsGamePlayerController = (GamePlayerController)itsGamePlayerTransform.GetComponent(typeof(GamePlayerController));
		itsActionIndex = 0;
		itsEndStatus = 0;
		isMntMode = false;
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		yield return new WaitForSeconds(0.1f);
		
		// Indices 7 and 8 match neither branch below and return to the menu; 9 or above ends the
		// loop and quits.
		while (itsActionIndex < 9)
		{
			yield return StartCoroutine(MainMenu());							//←MainMenu Locks Until ...
			yield return new WaitForSeconds(0.2f);
			
			if (itsActionIndex < 7)
			{
				if (0 <= itsActionIndex)
				{
					yield return StartCoroutine(LevelGames());
				}
				else
				{
					// A negative index selects the runner game.
					yield return StartCoroutine(RunnerGame());
				}
			}
		}
		
		yield return new WaitForSeconds (0.3f);
		Application.Quit();
	}

	//### Update
	public void Update()
	{
		// Keys are recorded only while a menu or game object exists; MainMenu clears any stale
		// flags when it begins and consumes them while it runs.
		if(itsControllInstance)
		{
			if (Input.GetKeyDown("home")) itsHomeRequest = true;
			if (Input.GetKeyDown("escape")) itsMntRequest = true;
		}
	}	

	//### GUI Process
	public void OnGUI()
	{
		// Every rectangle below assumes an 800 by 600 layout, which this matrix scales to the
		// screen.
		GUI.matrix = itsGuiMatrix;
		GUI.Label(new Rect(10, 5, 200, 20), itsVersionText.text, itsVersionStyle);
		
		if (isMntMode)
		{
			Rect labelRect = new Rect(10, 350, 800 - 20, 240);

			GUI.BeginGroup(labelRect);
			GUI.Label(new Rect(0, 0, 800 - 20, 40), "成績をクリアしますか？", itsMenuStyle);

			if (GUI.Button(new Rect(0, 50, 800 - 20, 40), "◆ はい。", itsMenuStyle))
			{
				// Resets both the unlocked level and the stored scores, then leaves maintenance
				// mode.
				PlayerPrefs.SetInt("ClearLevel", 0);
				((GameScoreManager)GetComponent(typeof(GameScoreManager))).ResetScores();
				isMntMode = false;
			}
			if (GUI.Button(new Rect(0, 100, 800 - 20, 40), "◆ いいえ。", itsMenuStyle)) isMntMode = false;
			GUI.Label(new Rect(0, 150, 800 - 20, 40), string.Empty, itsMenuStyle);
			GUI.Label(new Rect(0, 200, 800 - 20, 40), string.Empty, itsMenuStyle);
			GUI.EndGroup();
		}
		else if (itsEndStatus == 1)
		{
			GUI.Label(new Rect(0, 0, 800, 600), "勝利！", itsEndStyle);
		}
	}

	//### Called From Menu Management
	public void ActionCommand(int theValue)
	{
		itsActionIndex = theValue;
	}

	//### Called From Game
	public void GameBreak()
	{
		itsBreakRequest = true;
	}

	//### Main Menu
	IEnumerator MainMenu()
	{
		// The loop below waits until the player's distance from the origin is within 0.35 of 2.5,
		// that is between 2.15 and 2.85.
		float thePlayerDistance = 0;

		// Wait Until Player Has Stopped
		while (0.35f < Mathf.Abs(itsGamePlayerTransform.position.magnitude - 2.5f))
		{
			yield return new WaitForSeconds(0.1f);
		}

		// Discards flags raised during the previous game so they cannot act on the new menu.
		itsHomeRequest = false;
		itsMntRequest = false;
		itsActionIndex = 0;
		// Destroying this menu object is what ends the coroutine and hands control back to Start.
		itsControllInstance = (GameObject)GameObject.Instantiate(itsMenuController, Vector3.up * 2.5f, Quaternion.identity);
		
		while (itsControllInstance)
		{
			thePlayerDistance = itsGamePlayerTransform.position.magnitude;
			
			if (itsHomeRequest)
			{
				// Home starts auto-drive only outside maintenance mode and only when the player is
				// more than 3 units from the origin.
				if(!isMntMode && (!(3 >= thePlayerDistance)))
				{
					itsGamePlayerController.StartAutoDrive();
				}
				itsHomeRequest = false;
			}
			if (itsMntRequest)
			{
				// Maintenance mode opens only if this object's renderer is visible and its depth
				// in front of the main camera is under 10.
				if (renderer.isVisible && (!(Camera.main.WorldToViewportPoint(transform.position).z >= 10))) isMntMode = true;
				itsMntRequest = false;
			}
			// Maintenance mode is cancelled whenever the player is closer than 25 units to the
			// origin, so it stays open only while the player is 25 or more away.
			if (!(thePlayerDistance >= 25))
			{
				isMntMode = false;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	//### Level Games Class
	IEnumerator LevelGames()
	{
		int thePenaltyLevel = 0;
		GameObject[] theCleanObjects;
		GameObject theCleanObject;

		//Set
		thePenaltyLevel = itsGamePlayerController.GameStart();
		Screen.showCursor = false;
		itsEndStatus = -1;
		itsBreakRequest = false;
		itsControllInstance = (GameObject)GameObject.Instantiate(itsGameSequence[itsActionIndex]);
		itsTimerInstance = (GameObject)GameObject.Instantiate(itsGameTimer);
		((GameTimerAction)itsTimerInstance.GetComponent(typeof(GameTimerAction))).SetGameLevel(itsActionIndex, thePenaltyLevel);
	
		//WATCH
		while (itsControllInstance)
		{
			yield return new WaitForSeconds(0.1f);
			// If the player drops below a height of 0, the game ends as a failure.
			if (itsGamePlayerTransform.position.y < 0)
			{
				GameObject.Destroy(itsControllInstance);
				itsEndStatus = 2;
			}
			if (itsBreakRequest)
			{
				GameObject.Destroy(itsControllInstance);
				itsEndStatus = 2;
			}
		}
		
		//GAME CLEAR
		if (itsEndStatus < 0)
		{
			// A status still at -1 means the sequence object removed itself rather than being
			// destroyed by a fall or break, so the game counts as a clear.
			itsEndStatus = 1;
			((GameTimerAction)itsTimerInstance.GetComponent(typeof(GameTimerAction))).GameClear();
			// The delay is given in samples: 8820 samples is 0.2 seconds at 44.1 kHz.
			audio.Play(8820);
		}
		yield return new WaitForSeconds(0.5f);
		
		//CLEAR TIMER
		GameObject.Destroy(itsTimerInstance);
		yield return new WaitForSeconds(0.5f);


		//ClearLevel
		if ((PlayerPrefs.GetInt("ClearLevel") < itsActionIndex) && ((1 == itsEndStatus)||(UnityEngine.Random.value < BountyRate())))
		{
			// Raises the unlock only to a higher index, either on a clear or, after a failure,
			// when a random draw falls under BountyRate.
			PlayerPrefs.SetInt("ClearLevel", itsActionIndex);
			PlayerPrefs.Save();
		}
		yield return new WaitForSeconds(4);



		//SETTLE SCREEN
		Screen.showCursor = true;
		theCleanObjects = GameObject.FindGameObjectsWithTag("Enemy");
		if (theCleanObjects != null)
		{
			foreach (GameObject theEnemyObject in theCleanObjects)
			{
				if (theEnemyObject) GameObject.Destroy(theEnemyObject);
			}
		}
		yield return new WaitForSeconds(0.1f);

		while (true)
		{
			theCleanObject = GameObject.Find("KnockDown");
			if (theCleanObject)
			{
				// Destroy takes effect only at the end of the frame, so the rename keeps Find from
				// returning the same object again and looping forever.
				theCleanObject.name = "KnockDownDestroyed";
				GameObject.Destroy(theCleanObject);
			}
			else
			{
				break;
			}
		}

		//PLAYER EXIT
		if (1 < itsEndStatus)
		{
			// A status of 2 (fall or break) adds a stand-up step and a longer pause before
			// auto-drive.
			itsEndStatus = 0;
			itsGamePlayerController.StandUp();
			yield return new WaitForSeconds(0.1f);
			itsGamePlayerController.GameEnd();
			yield return new WaitForSeconds(0.77f);
			itsGamePlayerController.StartAutoDrive();
		}
		else
		{
			itsEndStatus = 0;
			itsGamePlayerController.GameEnd();
			yield return new WaitForSeconds(0.2f);
			itsGamePlayerController.StartAutoDrive();
		}
	}
	
	/// <summary>
	/// Turns the stored fail count for levels 1 to 6 into a chance. With 30 or fewer fails it gives
	/// 0 or less, so the unlock never happens; 165 fails gives 0.5, and 300 gives 1, so it always
	/// happens. Any other index gives -30/270, a negative value.
	/// </summary>
	private float BountyRate()
	{
		int theFailTrial = 0;
		switch (itsActionIndex)
		{
		case 1: theFailTrial = PlayerPrefs.GetInt("FailedGameL1", 0); break;
		case 2: theFailTrial = PlayerPrefs.GetInt("FailedGameL2", 0); break;
		case 3: theFailTrial = PlayerPrefs.GetInt("FailedGameL3", 0); break;
		case 4: theFailTrial = PlayerPrefs.GetInt("FailedGameL4", 0); break;
		case 5: theFailTrial = PlayerPrefs.GetInt("FailedGameL5", 0); break;
		case 6: theFailTrial = PlayerPrefs.GetInt("FailedGameL6", 0); break;
		default: theFailTrial = 0; break;
		}

		return((float)(theFailTrial - 30) / 270);
	}

	//### ゲームランナー
	IEnumerator RunnerGame()
	{
		//SET
		itsGamePlayerController.GameStart();
		Screen.showCursor = false;
		itsEndStatus = -1;
		itsBreakRequest = false;
		// Unlike LevelGames, the runner has no fall check, passes a penalty level of 0, and never
		// updates the unlock.
		itsControllInstance = (GameObject)GameObject.Instantiate(itsGameSequenceR);
		itsTimerInstance = (GameObject)GameObject.Instantiate(itsGameTimer);
		((GameTimerAction)itsTimerInstance.GetComponent(typeof(GameTimerAction))).SetGameLevel(itsActionIndex, 0);
	
		//WATCH
		while (itsControllInstance)
		{
			yield return new WaitForSeconds(0.1f);
			if (itsBreakRequest)
			{
				GameObject.Destroy(itsControllInstance);
				itsEndStatus = 2;
			}
		}
		
		//GAME CLEAR
		if (itsEndStatus < 0)
		{
			((GameTimerAction)itsTimerInstance.GetComponent(typeof(GameTimerAction))).GameClear();
			itsEndStatus = 1;
			audio.Play(8820);
		}
		yield return new WaitForSeconds(0.5f);
		
		//CLEAR TIMER
		GameObject.Destroy(itsTimerInstance);
		// After a clear, the victory label stays on screen for 4.5 seconds before the exit.
		if (itsEndStatus == 1)
		{
			yield return new WaitForSeconds(4.5f);
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}

		//EXIT
		Screen.showCursor = true;
		itsEndStatus = 0;
		itsGamePlayerController.GameEnd();
		yield return new WaitForSeconds(0.2f);
		itsGamePlayerController.StartAutoDrive();

	}

	//### ChangeGui
	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		// OnGUI applies this matrix on its next call.
		itsGuiMatrix = theGuiMatrix;
	}
}
