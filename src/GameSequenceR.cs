/*
 * Spawns a single enemy at the origin, waits one second, then polls every 0.1 seconds until no
 * Runner-tagged object is found, and then destroys its own object.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameSequenceR : MonoBehaviour
{
	// Variables
	public GameObject[]	itsEnemies;
	private GameObject	itsRunner;

	public 			GameSequenceR()					{	itsEnemies = new GameObject[1]; }
	public IEnumerator	Start()
	{
		Instantiate(itsEnemies[0], new Vector3(0, 0.75f, 0), Quaternion.identity );
		
		yield return	new WaitForSeconds(1);
		
		itsRunner = GameObject.FindWithTag("Runner");
		
		while( itsRunner )
		{
			yield return	new WaitForSeconds(0.1f);
		}
		
		Destroy(this.gameObject);
	}
}
