/*
 * Stages an enemy encounter triggered by the player's position. Eight enemies of two types are
 * placed on the outer corners in a single frame. The coroutine then polls once per second until
 * the player is at least 25 units from the origin. It then spawns one enemy at the centre,
 * followed by a ring of four and a ring of three. After 30 seconds it waits until no snapshot
 * enemy remains above y = 0, then destroys its GameObject.
 */
using System;
using System.Collections;

[Serializable]
public class GameSequence5 : UnityEngine.MonoBehaviour
{
	public int[] itsEnemiesIndex;

	public GameSequence5()
	{

		// Four slots, matching the reads of itsEnemies[0] through [3].
		itsEnemiesIndex = new int[4];
	}

	static GameSequence5()
	{
	}

	public virtual IEnumerator Start()
	{
		if (!itsEnemiesCaster)
		{
			itsEnemiesCaster = (EnemiesCaster)UnityEngine.GameObject.Find("MasterCube").GetComponent(typeof(EnemiesCaster));
		}
		itsEnemies = new UnityEngine.GameObject[itsEnemiesIndex.Length];
		for (int i = 0; i < itsEnemiesIndex.Length; i++)
		{
			itsEnemies[i] = itsEnemiesCaster.GetEnemy(itsEnemiesIndex[i]);
		}

		// The static player reference is shared by all instances and is looked up only when it is
		// null or destroyed. The distance loop below needs it to be present.
		if (!itsPlayer)
		{
			itsPlayer = UnityEngine.GameObject.FindWithTag("Player");
		}

		// These eight spawns contain no yield, so all of them appear in the same frame.
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(30f, -0.65f, 30f), UnityEngine.Quaternion.identity);
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(30f, -0.65f, -30f), UnityEngine.Quaternion.identity);
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(-30f, -0.65f, -30f), UnityEngine.Quaternion.identity);
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(-30f, -0.65f, 30f), UnityEngine.Quaternion.identity);
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(35f, -0.65f, 35f), UnityEngine.Quaternion.identity);
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(35f, -0.65f, -35f), UnityEngine.Quaternion.identity);
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(-35f, -0.65f, -35f), UnityEngine.Quaternion.identity);
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(-35f, -0.65f, 35f), UnityEngine.Quaternion.identity);

		// Magnitude is the full 3D distance from the world origin, y included. For example, a
		// player at (20, 0, 15) has magnitude 25, which ends the loop. The check runs once per
		// second.
		while (itsPlayer.transform.position.magnitude < 25)
		{
			yield return new UnityEngine.WaitForSeconds(1f);
		}

		Instantiate(itsEnemies[2], new UnityEngine.Vector3(0f, -0.65f, 0f), UnityEngine.Quaternion.identity);
		yield return new UnityEngine.WaitForSeconds(1f);

		Instantiate(itsEnemies[3], new UnityEngine.Vector3(0f, -0.65f, 5f), UnityEngine.Quaternion.identity);
		Instantiate(itsEnemies[3], new UnityEngine.Vector3(5f, -0.65f, 0f), UnityEngine.Quaternion.identity);
		Instantiate(itsEnemies[3], new UnityEngine.Vector3(0f, -0.65f, -5f), UnityEngine.Quaternion.identity);
		Instantiate(itsEnemies[3], new UnityEngine.Vector3(-5f, -0.65f, 0f), UnityEngine.Quaternion.identity);
		yield return new UnityEngine.WaitForSeconds(1f);

		// The second ring has three enemies, at (0, 7.1) and (±6.15, -2.5).
		Instantiate(itsEnemies[3], new UnityEngine.Vector3(0f, -0.65f, 7.1f), UnityEngine.Quaternion.identity);
		Instantiate(itsEnemies[3], new UnityEngine.Vector3(6.15f, -0.65f, -2.5f), UnityEngine.Quaternion.identity);
		Instantiate(itsEnemies[3], new UnityEngine.Vector3(-6.15f, -0.65f, -2.5f), UnityEngine.Quaternion.identity);
		yield return new UnityEngine.WaitForSeconds(30f);

		// The tag search runs once, so only enemies present now are tracked.
		itsGameEnemies = UnityEngine.GameObject.FindGameObjectsWithTag("Enemy");
		while (0 < CountEnemies())
		{
			yield return new UnityEngine.WaitForSeconds(0.1f);
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Counts the snapshot entries with y strictly above 0. Enemies at spawn height -0.65 are
	/// excluded until they rise. A null snapshot gives 0.
	/// </summary>
	private int CountEnemies()
	{
		int result;
		result = 0;
		if (itsGameEnemies != null)
		{
			foreach (UnityEngine.GameObject enemy in itsGameEnemies)
			{
				if (!(0 >= enemy.transform.position.y))
					result = result + 1;
			}
		}
		return result;
	}

	public static EnemiesCaster itsEnemiesCaster;

	public static UnityEngine.GameObject itsPlayer;

	private UnityEngine.GameObject[] itsEnemies;

	private UnityEngine.GameObject[] itsGameEnemies;

	public virtual void Main()
	{
	}
}
