/*
 * Spawns a fixed, scripted run of enemies around the origin as a coroutine, then waits for them to
 * be cleared and removes itself. Start resolves enemy prefabs through a shared EnemiesCaster. It
 * then instantiates eight groups of four, one enemy per frame, with a short pause after each
 * group. After a final 60 second wait it snapshots every object tagged "Enemy" and polls
 * CountEnemies until none remain above y = 0. Then it destroys its own GameObject.
 */
using System;
using System.Collections;

[Serializable]
public class GameSequence3 : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Each entry is passed to EnemiesCaster.GetEnemy; entry 0 supplies the first spawned type and
	/// entry 1 the second. The constructor's two-slot default is replaced by any serialized values.
	/// </summary>
	public int[] itsEnemiesIndex;

	public GameSequence3()
	{
		itsEnemiesIndex = new int[2];
	}

	public virtual IEnumerator Start()
	{
		// The cached component is static, so every GameSequence3 shares it. Unity's bool test on
		// it is false when it is null or destroyed, so the "MasterCube" lookup reruns only in
		// those cases.
		if (!itsEnemiesCaster)
		{
			itsEnemiesCaster = (EnemiesCaster)UnityEngine.GameObject.Find("MasterCube").GetComponent(typeof(EnemiesCaster));
		}
		// Prefabs are resolved once before spawning. The steps below read itsEnemies[0] and [1],
		// so the index array needs at least two entries.
		itsEnemies = new UnityEngine.GameObject[itsEnemiesIndex.Length];
		for (int i = 0; i < itsEnemiesIndex.Length; i++)
		{
			itsEnemies[i] = itsEnemiesCaster.GetEnemy(itsEnemiesIndex[i]);
		}

		// Each group of four appears over four consecutive frames because yield return null waits
		// one frame. The group closes with a scaled-time pause. Every spawn uses height -0.65.
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(7f, -0.65f, 7f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(7f, -0.65f, -7f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(-7f, -0.65f, -7f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(-7f, -0.65f, 7f), UnityEngine.Quaternion.identity);
		yield return new UnityEngine.WaitForSeconds(0.1f);

		Instantiate(itsEnemies[1], new UnityEngine.Vector3(0f, -0.65f, 10f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(10f, -0.65f, 0f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(0f, -0.65f, -10f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(-10f, -0.65f, 0f), UnityEngine.Quaternion.identity);
		yield return new UnityEngine.WaitForSeconds(0.5f);

		Instantiate(itsEnemies[0], new UnityEngine.Vector3(-5f, -0.65f, 20f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(5f, -0.65f, 20f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(-5f, -0.65f, -20f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(5f, -0.65f, -20f), UnityEngine.Quaternion.identity);
		yield return new UnityEngine.WaitForSeconds(0.1f);

		Instantiate(itsEnemies[1], new UnityEngine.Vector3(-25f, -0.65f, 15f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(25f, -0.65f, 15f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(-25f, -0.65f, -15f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(25f, -0.65f, -15f), UnityEngine.Quaternion.identity);
		yield return new UnityEngine.WaitForSeconds(0.5f);

		// From here the groups sit on an outer ring near the corners, at x and z of magnitude 30
		// to 35.
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(35f, -0.65f, 35f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(35f, -0.65f, -35f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(-35f, -0.65f, -35f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(-35f, -0.65f, 35f), UnityEngine.Quaternion.identity);
		yield return new UnityEngine.WaitForSeconds(0.1f);

		Instantiate(itsEnemies[1], new UnityEngine.Vector3(30f, -0.65f, 35f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(30f, -0.65f, -35f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(-30f, -0.65f, -35f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(-30f, -0.65f, 35f), UnityEngine.Quaternion.identity);
		yield return new UnityEngine.WaitForSeconds(0.1f);

		Instantiate(itsEnemies[0], new UnityEngine.Vector3(30f, -0.65f, 30f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(30f, -0.65f, -30f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(-30f, -0.65f, -30f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[0], new UnityEngine.Vector3(-30f, -0.65f, 30f), UnityEngine.Quaternion.identity);
		yield return new UnityEngine.WaitForSeconds(0.1f);

		Instantiate(itsEnemies[1], new UnityEngine.Vector3(35f, -0.65f, 30f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(35f, -0.65f, -30f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(-35f, -0.65f, -30f), UnityEngine.Quaternion.identity);
		yield return null;
		Instantiate(itsEnemies[1], new UnityEngine.Vector3(-35f, -0.65f, 30f), UnityEngine.Quaternion.identity);
		// This long pause gives the spawned enemies time to act before any clear check is made.
		yield return new UnityEngine.WaitForSeconds(60f);

		// The tag search runs once. Enemies created after this moment are not tracked, and the
		// loop below only re-reads this array.
		itsGameEnemies = UnityEngine.GameObject.FindGameObjectsWithTag("Enemy");
		// Polling every 0.1 s keeps the check cheap while still ending soon after the last enemy
		// drops.
		while (0 < CountEnemies())
		{
			yield return new UnityEngine.WaitForSeconds(0.1f);
		}

		// Destroying its own GameObject also stops this coroutine.
		Destroy(gameObject);
	}

	/// <summary>
	/// Counts the snapshot entries whose y is strictly above 0. An enemy still at spawn height
	/// -0.65, or at exactly 0, is not counted. For example, heights 1.2, -0.65 and 0 give 1. If the
	/// snapshot is null, the result is 0.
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

	/// <summary>
	/// Prefabs resolved from itsEnemiesIndex, in the same order.
	/// </summary>
	private UnityEngine.GameObject[] itsEnemies;

	/// <summary>
	/// Snapshot of tagged enemies that CountEnemies reads.
	/// </summary>
	private UnityEngine.GameObject[] itsGameEnemies;

	public virtual void Main()
	{
	}
}
