/*
 * Spawns two enemies from templates chosen by index, then waits until no enemy from a snapshot of
 * Enemy-tagged objects is above y = 0. It then destroys its own GameObject. The EnemiesCaster
 * found on MasterCube is cached in a static field shared by every instance of this class.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameSequence0 : MonoBehaviour
{
	public int[] itsEnemiesIndex;
	public static EnemiesCaster itsEnemiesCaster;
	private GameObject[] itsEnemies;
	private GameObject[] itsGameEnemies;
	public GameSequence0 ()
	{
		itsEnemiesIndex = new int[8];
	}

	public virtual IEnumerator Start()
	{
		int i = default(int);
		if (!GameSequence0.itsEnemiesCaster)
		{
			GameSequence0.itsEnemiesCaster = (EnemiesCaster)GameObject.Find("MasterCube").GetComponent(typeof(EnemiesCaster));
		}
		itsEnemies = new GameObject[itsEnemiesIndex.Length];
		i = 0;
		while (i < itsEnemiesIndex.Length)
		{
			itsEnemies[i] = GameSequence0.itsEnemiesCaster.GetEnemy(itsEnemiesIndex[i]);
			i = i + 1;
		}
		UnityEngine.Object.Instantiate(itsEnemies[0], new UnityEngine.Vector3(7.5f, -0.65f, 10), UnityEngine.Quaternion.identity);
		yield return new WaitForSeconds(1);
		UnityEngine.Object.Instantiate(itsEnemies[1], new UnityEngine.Vector3(5, -0.65f, 10), UnityEngine.Quaternion.identity);
		yield return new WaitForSeconds(5);
		// The snapshot is taken once, after the 5 s wait, so enemies created later are never
		// counted.
		itsGameEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		while (0 < CountEnemies())
		{
			yield return new WaitForSeconds(0.1f);
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	private int CountEnemies()
	{
		int count = default(int);
		count = 0;
		if (itsGameEnemies != null)
		{
			foreach (GameObject enemy in itsGameEnemies)
			{
				// Only enemies above y = 0 count, so one still at its -0.65 spawn height does not.
				if (0 < enemy.transform.position.y)
				{
					count = count + 1;
				}
			}
		}
		return count;
	}

	public virtual void Main()
	{
	}
}
