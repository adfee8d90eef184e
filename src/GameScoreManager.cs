/*
 * Keeps a best score for each of levels 0 to 6, both in PlayerPrefs and in itsScore, and draws
 * them beside the last game's result. Start loads or sets up the stored values and runs a one-time
 * reset of levels 4–6. The game then calls GameStarted, GameCleard or GameFailed, which update the
 * last result and the records. Each frame OnGUI reads ClearLevel to decide how many rows to draw.
 * Lower scores are better, and 10000 marks a level with no record.
 */
using System;

[System.Serializable]
public class GameScoreManager : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUIStyle itsHeaderStyle;
	public UnityEngine.GUIStyle itsTitleStyle;
	public UnityEngine.GUIStyle itsScoreStyle;
	public UnityEngine.GUIStyle itsHeaderStyle2;
	public UnityEngine.GUIStyle itsTitleStyle2;
	public UnityEngine.GUIStyle itsScoreStyle2;
	/// <summary>
	/// Holds the best score for each level, indexed 0–6. A value of 10000 or more means no record
	/// and is drawn as ---.
	/// </summary>
	private float[] itsScore;
	private float itsLastScore;
	/// <summary>
	/// A value of -1 hides the last-game panel in OnGUI. GameCleard and GameFailed set it to a
	/// level.
	/// </summary>
	private int itsLastLevel;
	private UnityEngine.Matrix4x4 itsGuiMatrix;
	public GameScoreManager ()
	{
		itsScore = new float[7];
	}

	public virtual void Awake ()
	{
		itsLastScore = 0;
		itsLastLevel = -1;
	}

	public virtual void Start ()
	{
		// If the level-0 key exists, all seven keys are read. Otherwise ResetScores writes 10000
		// and zero failure counts for every level.
		if (UnityEngine.PlayerPrefs.HasKey("HighScoreL0"))
		{
			itsScore[0] = UnityEngine.PlayerPrefs.GetFloat("HighScoreL0", 1);
			itsScore[1] = UnityEngine.PlayerPrefs.GetFloat("HighScoreL1", 1);
			itsScore[2] = UnityEngine.PlayerPrefs.GetFloat("HighScoreL2", 1);
			itsScore[3] = UnityEngine.PlayerPrefs.GetFloat("HighScoreL3", 1);
			itsScore[4] = UnityEngine.PlayerPrefs.GetFloat("HighScoreL4", 1);
			itsScore[5] = UnityEngine.PlayerPrefs.GetFloat("HighScoreL5", 1);
			itsScore[6] = UnityEngine.PlayerPrefs.GetFloat("HighScoreL6", 1);
		}
		else
		{
			ResetScores();
		}
		// A stored revision of 0 resets levels 4, 5 and 6 to 10000, and revision 1 resets only
		// levels 5 and 6. Both cases then store 2, so the reset never repeats.
		if (UnityEngine.PlayerPrefs.GetInt("BonusStageRevision", 0) < 2)
		{
			if (UnityEngine.PlayerPrefs.GetInt("BonusStageRevision", 0) < 1)
			{
				UnityEngine.PlayerPrefs.SetFloat("HighScoreL4", 10000);
				itsScore[4] = 10000;
			}
			UnityEngine.PlayerPrefs.SetFloat("HighScoreL5", 10000);
			UnityEngine.PlayerPrefs.SetFloat("HighScoreL6", 10000);
			itsScore[5] = 10000;
			itsScore[6] = 10000;
			UnityEngine.PlayerPrefs.SetInt("BonusStageRevision", 2);
			UnityEngine.PlayerPrefs.Save();
		}
		// ChangeGuiMatrix can replace this matrix later.
		itsGuiMatrix = ScreenManager.GetGuiMatrix(UnityEngine.Vector2.zero, 1, 0);
	}

	public virtual void OnGUI ()
	{
		int clearLevel = default(int);
		int i = default(int);
		clearLevel = UnityEngine.PlayerPrefs.GetInt("ClearLevel", 0);
		// Nothing is drawn until at least one level has been cleared. Rows start at 1, so level 0
		// is never listed.
		if (0 < clearLevel)
		{
			UnityEngine.GUI.matrix = itsGuiMatrix;
			UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(580, 35, 170, 210), string.Empty);
			UnityEngine.GUI.Label(new UnityEngine.Rect(0, 0, 170, 30), "成績記録", itsHeaderStyle);
			i = 1;
			// Row i sits at y = i*30 below the header. For example, ClearLevel 3 gives rows at 30,
			// 60 and 90. The title and the score share one rect and differ only by style.
			while (i <= clearLevel)
			{
				UnityEngine.GUI.Label(new UnityEngine.Rect(0, i * 30, 170, 30), "Level-" + i, itsTitleStyle);
				if (itsScore[i] < 10000)
				{
					UnityEngine.GUI.Label(new UnityEngine.Rect(0, i * 30, 170, 30), itsScore[i].ToString("F1"), itsScoreStyle);
				}
				else
				{
					UnityEngine.GUI.Label(new UnityEngine.Rect(0, i * 30, 170, 30), "---", itsScoreStyle);
				}
				i = i + 1;
			}
			UnityEngine.GUI.EndGroup();
			if (0 <= itsLastLevel)
			{
				UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(50, 35, 170, 60), string.Empty);
				UnityEngine.GUI.Label(new UnityEngine.Rect(0, 0, 170, 30), "直前のゲーム", itsHeaderStyle2);
				UnityEngine.GUI.Label(new UnityEngine.Rect(0, 30, 170, 30), "Level-" + itsLastLevel, itsTitleStyle2);
				// A last score of 0 or less, including the -1 set on failure, shows the failure
				// label instead of a number.
				if (0 < itsLastScore)
				{
					UnityEngine.GUI.Label(new UnityEngine.Rect(0, 30, 170, 30), itsLastScore.ToString("F1"), itsScoreStyle2);
				}
				else
				{
					UnityEngine.GUI.Label(new UnityEngine.Rect(0, 30, 170, 30), "失敗", itsScoreStyle2);
				}
				UnityEngine.GUI.EndGroup();
			}
		}
	}

	public virtual void GameStarted ()
	{
		// Both fields are set to -1 so the last-game panel stays hidden until this game ends.
		itsLastScore = -1;
		itsLastLevel = -1;
	}

	/// <summary>
	/// Negative levels are ignored. A new best is kept only when it is strictly lower than the
	/// stored one. It is then written to the matching key and saved.
	/// </summary>
	public virtual void GameCleard (float theScore, int theLevel)
	{
		if (0 <= theLevel)
		{
			itsLastScore = theScore;
			itsLastLevel = theLevel;
			if (theScore < itsScore[theLevel])
			{
				itsScore[theLevel] = theScore;
				switch (theLevel)
				{
					case 0:
						UnityEngine.PlayerPrefs.SetFloat("HighScoreL0", theScore);
						break;
					case 1:
						UnityEngine.PlayerPrefs.SetFloat("HighScoreL1", theScore);
						break;
					case 2:
						UnityEngine.PlayerPrefs.SetFloat("HighScoreL2", theScore);
						break;
					case 3:
						UnityEngine.PlayerPrefs.SetFloat("HighScoreL3", theScore);
						break;
					case 4:
						UnityEngine.PlayerPrefs.SetFloat("HighScoreL4", theScore);
						break;
					case 5:
						UnityEngine.PlayerPrefs.SetFloat("HighScoreL5", theScore);
						break;
					case 6:
						UnityEngine.PlayerPrefs.SetFloat("HighScoreL6", theScore);
						break;
				}
				UnityEngine.PlayerPrefs.Save();
			}
		}
	}

	public virtual void GameFailed (int theLevel)
	{
		// On failure the last score becomes -1, so OnGUI shows the failure label. The failure
		// counter changes only for levels 0–6, and a negative level also leaves the panel hidden.
		itsLastScore = -1;
		itsLastLevel = theLevel;
		switch (theLevel)
		{
			case 0:
				UnityEngine.PlayerPrefs.SetInt("FailedGameL0", UnityEngine.PlayerPrefs.GetInt("FailedGameL0", 0) + 1);
				break;
			case 1:
				UnityEngine.PlayerPrefs.SetInt("FailedGameL1", UnityEngine.PlayerPrefs.GetInt("FailedGameL1", 0) + 1);
				break;
			case 2:
				UnityEngine.PlayerPrefs.SetInt("FailedGameL2", UnityEngine.PlayerPrefs.GetInt("FailedGameL2", 0) + 1);
				break;
			case 3:
				UnityEngine.PlayerPrefs.SetInt("FailedGameL3", UnityEngine.PlayerPrefs.GetInt("FailedGameL3", 0) + 1);
				break;
			case 4:
				UnityEngine.PlayerPrefs.SetInt("FailedGameL4", UnityEngine.PlayerPrefs.GetInt("FailedGameL4", 0) + 1);
				break;
			case 5:
				UnityEngine.PlayerPrefs.SetInt("FailedGameL5", UnityEngine.PlayerPrefs.GetInt("FailedGameL5", 0) + 1);
				break;
			case 6:
				UnityEngine.PlayerPrefs.SetInt("FailedGameL6", UnityEngine.PlayerPrefs.GetInt("FailedGameL6", 0) + 1);
				break;
		}
	}

	/// <summary>
	/// Writes 10000 and a zero failure count for all seven levels and saves them, then copies the
	/// 10000s into itsScore.
	/// </summary>
	public virtual void ResetScores ()
	{
		UnityEngine.PlayerPrefs.SetFloat("HighScoreL0", 10000);
		UnityEngine.PlayerPrefs.SetFloat("HighScoreL1", 10000);
		UnityEngine.PlayerPrefs.SetFloat("HighScoreL2", 10000);
		UnityEngine.PlayerPrefs.SetFloat("HighScoreL3", 10000);
		UnityEngine.PlayerPrefs.SetFloat("HighScoreL4", 10000);
		UnityEngine.PlayerPrefs.SetFloat("HighScoreL5", 10000);
		UnityEngine.PlayerPrefs.SetFloat("HighScoreL6", 10000);
		UnityEngine.PlayerPrefs.SetInt("FailedGameL0", 0);
		UnityEngine.PlayerPrefs.SetInt("FailedGameL1", 0);
		UnityEngine.PlayerPrefs.SetInt("FailedGameL2", 0);
		UnityEngine.PlayerPrefs.SetInt("FailedGameL3", 0);
		UnityEngine.PlayerPrefs.SetInt("FailedGameL4", 0);
		UnityEngine.PlayerPrefs.SetInt("FailedGameL5", 0);
		UnityEngine.PlayerPrefs.SetInt("FailedGameL6", 0);
		UnityEngine.PlayerPrefs.Save();
		itsScore[0] = 10000;
		itsScore[1] = 10000;
		itsScore[2] = 10000;
		itsScore[3] = 10000;
		itsScore[4] = 10000;
		itsScore[5] = 10000;
		itsScore[6] = 10000;
	}

	/// <summary>
	/// Only stores the matrix, which takes effect at the next OnGUI.
	/// </summary>
	public virtual void ChangeGuiMatrix (UnityEngine.Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}

	public virtual void Main ()
	{
	}
}
