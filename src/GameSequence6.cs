/*
 * Spawns a fixed formation of enemies from two prefabs chosen by index through the shared
 * EnemiesCaster, then waits for the formation to be cleared before removing its own object. Start
 * runs as a coroutine: it places 32 enemies, waits 60 seconds, takes a snapshot of every object
 * tagged Enemy, and polls CountEnemies every 0.1 seconds until none of them stands above y = 0.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameSequence6 : MonoBehaviour
{
	/// <summary>
	/// Two prefab indices; Start places entries 0 and 1 alternately, so the array needs at least
	/// two entries, and any entry after the second is looked up but never placed.
	/// </summary>
	public int[]	itsEnemiesIndex;
	
	/// <summary>
	/// Static, so every instance shares one EnemiesCaster, which is fetched from the MasterCube
	/// object only while the field is still empty.
	/// </summary>
	public static EnemiesCaster	itsEnemiesCaster;
	
	private GameObject[]	itsEnemies;
	private GameObject[]	itsGameEnemies;

	public		GameSequence6()							{ itsEnemiesIndex = new int[2]; }
	public IEnumerator	Start()
	{
		if ( !itsEnemiesCaster ) itsEnemiesCaster = GameObject.Find("MasterCube").GetComponent<EnemiesCaster>();
		
		itsEnemies = new GameObject[itsEnemiesIndex.Length];
		
		for (int i=0; i<itsEnemiesIndex.Length; i++)	itsEnemies[i] = itsEnemiesCaster.GetEnemy(itsEnemiesIndex[i]);
		
		// Six columns from x = -40 to 40 in steps of 16 across six rows of z; rows 8 and -8 leave
		// out x = -8 and 8, which gives 32 enemies, all at height -0.65.
		Instantiate(itsEnemies[0], new Vector3(-40, -0.65f,  40), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3(-24, -0.65f,  40), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3( -8, -0.65f,  40), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3(  8, -0.65f,  40), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3( 24, -0.65f,  40), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3( 40, -0.65f,  40), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3( 40, -0.65f,  28), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3( 24, -0.65f,  28), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3(  8, -0.65f,  28), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3( -8, -0.65f,  28), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3(-24, -0.65f,  28), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3(-40, -0.65f,  28), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3(-40, -0.65f,   8), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3(-24, -0.65f,   8), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3( 24, -0.65f,   8), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3( 40, -0.65f,   8), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3( 40, -0.65f,  -8), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3( 24, -0.65f,  -8), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3(-24, -0.65f,  -8), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3(-40, -0.65f,  -8), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3(-40, -0.65f, -28), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3(-24, -0.65f, -28), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3( -8, -0.65f, -28), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3(  8, -0.65f, -28), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3( 24, -0.65f, -28), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3( 40, -0.65f, -28), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3( 40, -0.65f, -40), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3( 24, -0.65f, -40), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3(  8, -0.65f, -40), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3( -8, -0.65f, -40), 	Quaternion.identity );
		Instantiate(itsEnemies[0], new Vector3(-24, -0.65f, -40), 	Quaternion.identity );
		Instantiate(itsEnemies[1], new Vector3(-40, -0.65f, -40), 	Quaternion.identity );
		
		yield return	new WaitForSeconds(60);
		
		// The snapshot is taken once, so enemies created after this point are never counted.
		itsGameEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		
		while(  0 < CountEnemies() )
		{
			yield return	new WaitForSeconds(0.1f);
		}
		
		Destroy(this.gameObject);
	}
	private int	CountEnemies()
	{
		int		aCnt;
		
		aCnt = 0;
		
		if ( itsGameEnemies != null )
		{
			foreach ( GameObject aEnemy in itsGameEnemies )
			{
				// An enemy counts only while above y = 0; one still at the spawn height of -0.65
				// does not.
				if ( 0 < aEnemy.transform.position.y ) aCnt++;
			}
		}
		return	aCnt;
	}
}
