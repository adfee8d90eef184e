/*
 * Each test starts a fresh game with Play.New. It then either calls game scripts directly or
 * spawns enemies and moves the player, lets the game run through Driver.Frame, Driver.Wait or
 * Play.Until, and checks saved PlayerPrefs, scene roots or shown text. Every test after the first
 * also requires Driver.Exceptions to stay 0.
 */
using UnityEngine;
using Xunit;

/// <summary>Scores, knock-down markers, the timer, stomping and the menu click, through the scripts.</summary>
public class EngineTests
{
	[Fact]
	public void ScoreManagerKeepsTheBetterTimeAndCountsFailures()
	{
		Play.New();
		Driver.Frame();
		var scores = Play.Master<GameScoreManager>();
		// The slower clear at 60 must not replace the best of 50, and one failure makes the
		// level-1 count 1.
		scores.GameCleard(50, 1);
		scores.GameCleard(60, 1);
		scores.GameFailed(1);
		Assert.Equal(50, PlayerPrefs.GetFloat("HighScoreL1"));
		Assert.Equal(1, PlayerPrefs.GetInt("FailedGameL1"));
	}

	[Fact]
	public void KnockedDownEnemiesLayStackedMarkers()
	{
		Play.New();
		var caster = Play.Master<EnemiesCaster>();
		var first = (GameObject)Object.Instantiate(caster.GetEnemy(0), new Vector3(20, -0.65f, 20), Quaternion.identity);
		Play.Until(() => first.GetComponent<EnemyMotor>().IsActive() && first.GetComponent<CharacterController>().isGrounded, 3, "the enemy to stand");
		first.SendMessage("HeadSensorHit");
		Play.Until(() => first.GetComponent<EnemyMotor>().IsKnockDown() == 2, 2, "the knock-down");
		GameObject marker = Assert.Single(Driver.Roots, g => g.name == "KnockDown");
		Assert.Equal(0.001f, marker.transform.position.y, 5);

		// The second enemy stands on the first one's x and z, so its marker stacks on the first:
		// the higher marker sits at 0.002, 0.001 above the first one.
		var second = (GameObject)Object.Instantiate(caster.GetEnemy(0), new Vector3(first.transform.position.x, -0.65f, first.transform.position.z), Quaternion.identity);
		Play.Until(() => second.GetComponent<EnemyMotor>().IsActive() && second.GetComponent<CharacterController>().isGrounded, 3, "the second enemy to stand");
		second.SendMessage("HeadSensorHit");
		Play.Until(() => second.GetComponent<EnemyMotor>().IsKnockDown() == 2, 2, "the second knock-down");
		GameObject[] markers = System.Array.FindAll(Driver.Roots, g => g.name == "KnockDown");
		Assert.Equal(2, markers.Length);
		Assert.Equal(0.002f, Mathf.Max(markers[0].transform.position.y, markers[1].transform.position.y), 5);
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void TimerReportsItsTimeWithPenaltyOrAFailure()
	{
		Play.New();
		Driver.Frame();
		var world = Play.Master<GameWorldController>();
		var cleared = (GameObject)Object.Instantiate(world.itsGameTimer);
		// The expected best of 1002.9 to 1003.1 is the wait of 3 plus 1000 of penalty; the level-3
		// timer below is destroyed without GameClear and must count one failure.
		cleared.GetComponent<GameTimerAction>().SetGameLevel(2, 1);
		Driver.Wait(3);
		cleared.GetComponent<GameTimerAction>().GameClear();
		Object.Destroy(cleared);
		var failed = (GameObject)Object.Instantiate(world.itsGameTimer);
		failed.GetComponent<GameTimerAction>().SetGameLevel(3, 0);
		Driver.Frame();
		Object.Destroy(failed);
		Driver.Frame();
		Assert.InRange(PlayerPrefs.GetFloat("HighScoreL2"), 1002.9f, 1003.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("FailedGameL3"));
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void KickerFallingOnAHeadKnocksTheEnemyDown()
	{
		Play.New();
		var enemy = (GameObject)Object.Instantiate(Play.Master<EnemiesCaster>().GetEnemy(0), new Vector3(0, -0.65f, 6), Quaternion.identity);
		Play.Until(() => enemy.GetComponent<EnemyMotor>().IsActive(), 3, "the enemy to rise");
		// The player is put 1.2 above the enemy so that it falls onto the head.
		Play.Player.position = enemy.transform.position + Vector3.up * 1.2f;
		Play.Until(() => enemy.GetComponent<EnemyMotor>().IsKnockDown() != 0, 2, "the stomp");
		Assert.Equal(0, Driver.Exceptions);
	}

	[Fact]
	public void ClickOnYesOpensTheLevelPage()
	{
		Play.New();
		Driver.Wait(2);
		Assert.True(Play.Shows("Ver. 1.0"));
		Assert.True(Play.Shows("ようこそ"));
		Driver.Hold(0.4f, "up");
		Driver.Wait(1);
		Assert.True(Play.Shows("ちょっと遊んで行くかい？"));
		// Screen point (400, 420) must hit the yes item: the level-choice text then shows and the
		// welcome text is gone.
		Driver.Click(400, 420);
		Driver.Wait(0.5f);
		Assert.True(Play.Shows("レベルを選んでね。"));
		Assert.False(Play.Shows("ようこそ"));
		Assert.Equal(0, Driver.Exceptions);
	}
}
