/*
 * Drives a minion enemy that chases like GoblinBehaviour, but adds random jumps that depend on the
 * position of a shared king object, and can be revived. The first instance to start looks up the
 * king by name and caches it in static fields shared by all instances. When its motor goes
 * inactive, the minion stops acting until StandUp is called, as GobkingBehaviour does for
 * knocked-down minions. StandUp restarts the motor and reactivates the minion.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GobzombiBehaviour : MonoBehaviour {
	
	public float itsJumpDistance;
	public float itsJumpAngle;
	/// <summary>
	/// Shared by every instance and set once by whichever instance starts first.
	/// </summary>
	public static GameObject itsKing;
	public static Transform itsKingTransform;
	
	private Transform itsTransform;
	private EnemyMotor itsEnemyMotor;
	private TargetViewer itsTargetViewer;
	
	private Vector3 itsHomePosition;
	
	private bool isCharacterActive;
	private bool isTargetInSight;
	private float itsGoawayTime;

	public virtual void  Awake (){
		itsTransform = transform;
		itsEnemyMotor = (EnemyMotor) GetComponent(typeof(EnemyMotor));
		itsTargetViewer = (TargetViewer) GetComponent(typeof(TargetViewer));
		
		isCharacterActive = false;
		isTargetInSight = false;
		itsGoawayTime = -1f;
	}
	
	public virtual IEnumerator Start (){
		// Skips the lookup when an earlier instance has already cached the king.
		if(!itsKing){
			itsKing = GameObject.Find("GobkingPrefab(Clone)");
			itsKingTransform = itsKing.transform;
		}
		while(!itsEnemyMotor.IsActive())
		    yield return new WaitForSeconds (0.1f);
		itsHomePosition = itsTransform.position;
		itsEnemyMotor.SetMoveTarget(itsHomePosition);
		itsEnemyMotor.CommandStart();
		isCharacterActive = true;
	}
	
	public virtual void  Update (){
		Vector3 aTargetPos = Vector3.zero;
		var aTargetDir = Vector2.zero;
		var aTargetDist = 0f;
		
		if(isCharacterActive){
			if(itsEnemyMotor.IsActive()){
				if(itsGoawayTime > 0){
					if(itsGoawayTime < Time.time){
						itsEnemyMotor.CommandAway(false);
						itsGoawayTime = -1f;
					}
				}else if(itsTargetViewer.IsTargetInSight()){
						if(!isTargetInSight) isTargetInSight = true;
						aTargetPos = itsTargetViewer.GetTargetPosition();
						itsEnemyMotor.SetMoveTarget(aTargetPos);
						aTargetDir = itsTargetViewer.GetTargetDirection();
						aTargetDist = aTargetDir.magnitude;
						// Within 1.2 units, the minion retreats for three seconds.
						if(aTargetDist < 1.2f){
							GoAway(3);
						}else if(itsTransform.position.y < 0.5f){
							// Outside the jump cone, random jumps are tried each frame while
							// grounded: about 0.7% per frame when the king is above y=0 and behind
							// this minion, none when he is up in front of it, 2.7% while he is down.
							if(Vector2.Angle(aTargetDir, Vector2.up)  < itsJumpAngle){
								// Inside the jump cone, it jumps only at a target below y 0.7 and
								// within itsJumpDistance.
								if(aTargetPos.y < 0.7f &&
								   aTargetDist < itsJumpDistance){
									itsEnemyMotor.CommandJump();
								}
							}else if(itsKing){
								if(itsKingTransform.position.y > 0){
									// InverseTransformPoint gives the king's position in this
									// minion's local space, so a negative z means he is behind it.
									if(itsTransform.InverseTransformPoint(itsKingTransform.position).z < 0 &&
										Random.value < 0.007f){
										itsEnemyMotor.CommandJump();
									}
								}else{
									if(Random.value < 0.027f)
										itsEnemyMotor.CommandJump();
								}
							}
			 			}
					}else{
						if(isTargetInSight){
							isTargetInSight = false;
							itsEnemyMotor.SetMoveTarget(itsHomePosition);
						}
					}
			}else{
				// On deactivation the flags are reset; only StandUp brings this minion back.
				itsEnemyMotor.CommandStop();
				itsEnemyMotor.SetMoveTarget(itsHomePosition);
				itsEnemyMotor.CommandAway(false);
				isCharacterActive = false;
				isTargetInSight = false;
				itsGoawayTime = -1f;
			}
		}
	}

	public virtual void StandUp (){
		// Has no effect while the minion is active; the flag is set only at the end of the
		// sequence.
		if(!isCharacterActive)
			StartCoroutine(StandUpSequence());
	}
	
	IEnumerator StandUpSequence (){
		// Asks the motor to stand up, then polls every 0.1 s until it reports active before
		// restarting it; the home position from Start is kept.
		itsEnemyMotor.StandUp();
		while(!itsEnemyMotor.IsActive())
		    yield return new WaitForSeconds (0.1f);
		itsEnemyMotor.CommandStart();
		isCharacterActive = true;
	}
	
	void  GoAway ( float theTime ){
		itsGoawayTime = Time.time + theTime;
		itsEnemyMotor.CommandAway(true);
	}
}
