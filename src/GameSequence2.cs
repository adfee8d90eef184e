/*
 * Spawns twelve enemies in three rings, waits until they are gone, then destroys its own
 * GameObject. Template 0 fills a ring of four on the axes at distance 12 and another at 25, and
 * template 1 fills the corners (±30, ±30). Spawns within a ring are one frame apart and rings are
 * 0.5 s apart. After 40 s it snapshots all Enemy-tagged objects and checks every 0.1 s until none
 * is above y = 0.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameSequence2 : MonoBehaviour
{
	public int[] itsEnemiesIndex;
	public static EnemiesCaster itsEnemiesCaster;
	private GameObject[] itsEnemies;
	private GameObject[] itsGameEnemies;
	public GameSequence2 ()
	{
		// Entry 0 is the template for both axis rings and entry 1 for the corner ring.
		itsEnemiesIndex = new int[2];
	}

	public virtual IEnumerator Start()
	{
		int i = default(int);
		if (!GameSequence2.itsEnemiesCaster)
		{
			// The caster is cached in a static field for this class, so Find runs only while it is
			// unset.
			GameSequence2.itsEnemiesCaster = (EnemiesCaster)GameObject.Find("MasterCube").GetComponent(typeof(EnemiesCaster));
		}
		itsEnemies = new GameObject[itsEnemiesIndex.Length];
		i = 0;
		while (i < itsEnemiesIndex.Length)
		{
			itsEnemies[i] = GameSequence2.itsEnemiesCaster.GetEnemy(itsEnemiesIndex[i]);
			i = i + 1;
		}
		UnityEngine.Object.Instantiate(itsEnemies[0], new UnityEngine.Vector3(0, -0.65f, 12), UnityEngine.Quaternion.identity);
		yield return null;
		UnityEngine.Object.Instantiate(itsEnemies[0], new UnityEngine.Vector3(12, -0.65f, 0), UnityEngine.Quaternion.identity);
		yield return null;
		UnityEngine.Object.Instantiate(itsEnemies[0], new UnityEngine.Vector3(0, -0.65f, -12), UnityEngine.Quaternion.identity);
		yield return null;
		UnityEngine.Object.Instantiate(itsEnemies[0], new UnityEngine.Vector3(-12, -0.65f, 0), UnityEngine.Quaternion.identity);
		yield return new WaitForSeconds(0.5f);
		UnityEngine.Object.Instantiate(itsEnemies[0], new UnityEngine.Vector3(0, -0.65f, 25), UnityEngine.Quaternion.identity);
		yield return null;
		UnityEngine.Object.Instantiate(itsEnemies[0], new UnityEngine.Vector3(25, -0.65f, 0), UnityEngine.Quaternion.identity);
		yield return null;
		UnityEngine.Object.Instantiate(itsEnemies[0], new UnityEngine.Vector3(0, -0.65f, -25), UnityEngine.Quaternion.identity);
		yield return null;
		UnityEngine.Object.Instantiate(itsEnemies[0], new UnityEngine.Vector3(-25, -0.65f, 0), UnityEngine.Quaternion.identity);
		yield return new WaitForSeconds(0.5f);
		UnityEngine.Object.Instantiate(itsEnemies[1], new UnityEngine.Vector3(30, -0.65f, 30), UnityEngine.Quaternion.identity);
		yield return null;
		UnityEngine.Object.Instantiate(itsEnemies[1], new UnityEngine.Vector3(30, -0.65f, -30), UnityEngine.Quaternion.identity);
		yield return null;
		UnityEngine.Object.Instantiate(itsEnemies[1], new UnityEngine.Vector3(-30, -0.65f, -30), UnityEngine.Quaternion.identity);
		yield return null;
		UnityEngine.Object.Instantiate(itsEnemies[1], new UnityEngine.Vector3(-30, -0.65f, 30), UnityEngine.Quaternion.identity);
		// Enemies created after this 40 s wait are not in the snapshot and are never counted.
		yield return new WaitForSeconds(40);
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
				// A null snapshot gives 0.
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
