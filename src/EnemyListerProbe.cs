/*
 * Registers one enemy with the shared EnemyLister found on the MasterCube object. It then polls
 * every 0.1 seconds, reporting the face picture the first time the enemy comes into view and
 * reporting each time its height crosses zero. It unregisters the enemy when destroyed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyListerProbe : MonoBehaviour {
	
	public Texture itsFacePicture;

	
	public static EnemyLister itsHost;
	
	private int    itsIndex;
	
	private bool    isEncounterd;
	private bool    isDown;
	
	public void Awake () {
		isEncounterd = false;
		// Starts true, so the first poll that sees y above zero reports a change.
		isDown       =  true;
	}
	
	public IEnumerator Start () {
		if (!itsHost)    itsHost = GameObject.Find("MasterCube").GetComponent(typeof(EnemyLister)) as EnemyLister;
		
		yield return new WaitForSeconds(0.1f);
		
		itsIndex = itsHost.EnemyArrive();
		
		if (0 <= itsIndex) {
			yield return new WaitForSeconds(0.4f);

			while (true) {
				// The viewport bounds span x and y from 0 to 1 and depth from 0 to 20, so this
				// passes only when on screen and within 20 units in front of the main camera.
				if (!isEncounterd)    if (new Bounds(new Vector3(0.5f, 0.5f, 10), new Vector3(1, 1, 20)).Contains(Camera.main.WorldToViewportPoint(transform.position))) {
					isEncounterd = true;
					itsHost.EnemyFace(itsIndex, itsFacePicture);
				}
				if (isDown) {                                            if (0 < transform.position.y) {
					isDown = !isDown;
					itsHost.EnemyDown(itsIndex, isDown);
				}
				}
				else {                                                   if (transform.position.y < 0) {
					isDown = !isDown;
					itsHost.EnemyDown(itsIndex, isDown);
				}
				}
				
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	public void OnDestroy () {
		itsHost.EnemyGone(itsIndex);
	}
}
