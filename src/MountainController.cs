/*
 * Waits one hour after Start, or one minute on one fixed calendar day. It then stops this object's
 * MountainSmoke child emitter and, a second later, turns on the MountainEruption and MountainFire
 * emitters.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MountainController : MonoBehaviour {

	public virtual IEnumerator Start (){
		var theDate = System.DateTime.Now;
		float theWaitTime;
		if(theDate.Day == 1 && theDate.Month == 4){
			theWaitTime = 60f;
		}else{
			theWaitTime = 3600f;
		}
		yield return new WaitForSeconds (theWaitTime);
		transform.Find("MountainSmoke").particleEmitter.emit = false;
		yield return new WaitForSeconds (1f);
		transform.Find("MountainEruption").particleEmitter.emit = true;
		transform.Find("MountainFire").particleEmitter.emit = true;
	}
}
