/*
 * Detects a hit on this object's head. A trigger entered by a collider tagged Kicker that is
 * outside this object's own hierarchy, while this object is above y 0, plays a sound and sends
 * HeadSensorHit to the components on this GameObject. The sensor is off for the first 0.1 s after
 * Start and for 0.1 s after each hit, so hits closer together are ignored.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HeadSensor : MonoBehaviour {
	
	public AudioClip itsHitSoundClip;
	public float itsHitSoundVolume;
	
	private Transform itsTransform;
	private bool isSensorActive;
	
	public virtual void  Awake (){
		itsTransform = transform;
		isSensorActive = false;
	}
	
	public virtual IEnumerator Start (){
		yield return new WaitForSeconds (0.1f);
		isSensorActive = true;
	}
	
	public virtual void  OnTriggerEnter ( Collider theOther  ){
		if(isSensorActive &&
		   theOther.tag == "Kicker" &&
		   itsTransform.position.y > 0.0f){
			// Excludes a Kicker collider that belongs to this same character.
			if(!theOther.transform.IsChildOf(itsTransform)){
				// Cleared before the message is sent, and re-armed by RecoverSensor after 0.1 s.
				isSensorActive = false;
				
				AudioSource.PlayClipAtPoint(itsHitSoundClip, itsTransform.position, itsHitSoundVolume);
				SendMessage("HeadSensorHit");
				
				StartCoroutine(RecoverSensor());
			}
		}
	}
	
	IEnumerator RecoverSensor (){
		yield return new WaitForSeconds (0.1f);
		isSensorActive = true;
	}
}
