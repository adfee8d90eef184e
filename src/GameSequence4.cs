/*
 * Runs a scripted enemy wave as a coroutine, with five enemy types chosen by index through a
 * static EnemiesCaster. Two groups of four spawn close around the origin, one enemy per frame.
 * Four mid-range pairs and four far corners follow, separated by pauses of 0.1 to 2 seconds. After
 * 30 seconds it waits until no snapshot enemy stays above y = 0, then destroys itself.
 */
using System;
using System.Collections;

[Serializable]
public class GameSequence4 : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Five slots are needed, because the spawn steps read itsEnemies[0] through [4].
	/// </summary>
	public int[] itsEnemiesIndex;

	public GameSequence4()
	{
		itsEnemiesIndex = new int[5];
	}

	public virtual IEnumerator Start()
	{
		// The static cache is shared by all GameSequence4 instances and is refreshed only when it
		// is null or destroyed.
		if (!itsEnemiesCaster)
		{
			itsEnemiesCaster = (EnemiesCaster)UnityEngine.GameObject.Find("MasterCube").GetComponent(typeof(EnemiesCaster));
		}
		itsEnemies = new UnityEngine.GameObject[itsEnemiesIndex.Length];
		for (int i = 0; i < itsEnemiesIndex.Length; i++)
		{
			itsEnemies[i] = itsEnemiesCaster.GetEnemy(itsEnemiesIndex[i]);
		}

		// The innermost ring sits at radius 5 on the axes. The next group, at (±3.5, ±3.5),
		// follows after a single frame, with no timed pause.
		Instantiate(itsEnemies[4], new UnityEngine.Vector3(0f, -0.65f, 5f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[4], new UnityEngine.Vector3(5f, -0.65f, 0f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[4], new UnityEngine.Vector3(0f, -0.65f, -5f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[4], new UnityEngine.Vector3(-5f, -0.65f, 0f), UnityEngine.Quaternion.identity);
		yield return null;

		Instantiate(itsEnemies[2], new UnityEngine.Vector3(3.5f, -0.65f, 3.5f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[2], new UnityEngine.Vector3(3.5f, -0.65f, -3.5f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[2], new UnityEngine.Vector3(-3.5f, -0.65f, -3.5f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[2], new UnityEngine.Vector3(-3.5f, -0.65f, 3.5f), UnityEngine.Quaternion.identity);
		// A one second gap separates the close ring from the outer spawns.
		yield return new UnityEngine.WaitForSeconds(1f);

		Instantiate(itsEnemies[0], new UnityEngine.Vector3(-10f, -0.65f, 20f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(10f, -0.65f, 20f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(-10f, -0.65f, -20f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(10f, -0.65f, -20f), UnityEngine.Quaternion.identity);
		yield return new UnityEngine.WaitForSeconds(0.1f);

		Instantiate(itsEnemies[1], new UnityEngine.Vector3(-20f, -0.65f, 10f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(20f, -0.65f, 10f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(-20f, -0.65f, -10f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(20f, -0.65f, -10f), UnityEngine.Quaternion.identity);
		// A two second pause comes before the far corner group at ±40.
		yield return new UnityEngine.WaitForSeconds(2f);

		Instantiate(itsEnemies[3], new UnityEngine.Vector3(40f, -0.65f, 40f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[3], new UnityEngine.Vector3(40f, -0.65f, -40f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[3], new UnityEngine.Vector3(-40f, -0.65f, -40f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[3], new UnityEngine.Vector3(-40f, -0.65f, 40f), UnityEngine.Quaternion.identity);
		// Clear checking starts only after this wait.
		yield return new UnityEngine.WaitForSeconds(30f);

		// The list is taken once, so later spawns are not counted.
		itsGameEnemies = UnityEngine.GameObject.FindGameObjectsWithTag("Enemy");
		while (0 < CountEnemies())
		{
			yield return new UnityEngine.WaitForSeconds(0.1f);
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Counts the snapshot entries with y above 0. Spawns at -0.65 count only once they rise past
	/// zero. A null snapshot gives 0.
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

	private UnityEngine.GameObject[] itsEnemies;

	private UnityEngine.GameObject[] itsGameEnemies;

	public virtual void Main()
	{
	}
}
