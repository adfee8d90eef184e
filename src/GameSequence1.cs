/*
 * Spawns four enemies one frame apart at the corners (±15, ±15). It alternates the two templates,
 * so diagonally opposite corners get the same one. After 10 s it snapshots the Enemy-tagged
 * objects and checks every 0.1 s until none is above y = 0. Then it destroys its own GameObject.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameSequence1 : MonoBehaviour
{
	public int[] itsEnemiesIndex;
	public static EnemiesCaster itsEnemiesCaster;
	private GameObject[] itsEnemies;
	private GameObject[] itsGameEnemies;
	public GameSequence1 ()
	{
		itsEnemiesIndex = new int[2];
	}

	public virtual IEnumerator Start()
	{
		int i = default(int);
		// The lookup lives in a static field, so only the first Start to run with it unset calls
		// Find.
		if (!GameSequence1.itsEnemiesCaster)
		{
			GameSequence1.itsEnemiesCaster = (EnemiesCaster)GameObject.Find("MasterCube").GetComponent(typeof(EnemiesCaster));
		}
		itsEnemies = new GameObject[itsEnemiesIndex.Length];
		i = 0;
		while (i < itsEnemiesIndex.Length)
		{
			itsEnemies[i] = GameSequence1.itsEnemiesCaster.GetEnemy(itsEnemiesIndex[i]);
			i = i + 1;
		}
		UnityEngine.Object.Instantiate(itsEnemies[0], new UnityEngine.Vector3(15, -0.65f, 15), UnityEngine.Quaternion.identity);
		yield return null;
		UnityEngine.Object.Instantiate(itsEnemies[1], new UnityEngine.Vector3(-15, -0.65f, 15), UnityEngine.Quaternion.identity);
		yield return null;
		UnityEngine.Object.Instantiate(itsEnemies[0], new UnityEngine.Vector3(-15, -0.65f, -15), UnityEngine.Quaternion.identity);
		yield return null;
		UnityEngine.Object.Instantiate(itsEnemies[1], new UnityEngine.Vector3(15, -0.65f, -15), UnityEngine.Quaternion.identity);
		yield return new WaitForSeconds(10);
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
				// Only enemies above y = 0 count. A null snapshot gives 0, which ends the wait.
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
