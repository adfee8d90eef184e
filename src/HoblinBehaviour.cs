/*
 * Drives an enemy like GoblinBehaviour: it chases and jumps at the target its TargetViewer sees,
 * and retreats for two seconds when closer than 1.2 units. Unlike that class, it keeps searching
 * after losing sight. On the frame sight is lost, a deadline of itsSearchLimit seconds is set. The
 * move target stays at the last seen position until that deadline passes, then switches to home.
 * When the motor goes inactive, all timers are reset and the behaviour stops.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HoblinBehaviour : MonoBehaviour {
	
	public float itsJumpDistance;
	public float itsJumpAngle;
	public float itsSearchLimit;

	private Transform itsTransform;
	private EnemyMotor itsEnemyMotor;
	private TargetViewer itsTargetViewer;
	
	private Vector3 itsHomePosition;
	
	private bool isCharacterActive;
	private bool isTargetInSight;
	private float itsGoawayTime;
	/// <summary>
	/// Absolute Time.time when the search ends, -1 when no search is running.
	/// </summary>
	private float itsSearchTime;

	public virtual void  Awake (){
		itsTransform = transform;
		itsEnemyMotor = (EnemyMotor) GetComponent(typeof(EnemyMotor));
		itsTargetViewer = (TargetViewer) GetComponent(typeof(TargetViewer));
		
		isCharacterActive = false;
		isTargetInSight = false;
		itsGoawayTime = -1f;
		itsSearchTime = -1f;
	}
	
	public virtual IEnumerator Start (){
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
			 			if(aTargetDist < 1.2f){
							GoAway(2);
						}else if(itsTransform.position.y < 0.5f &&
						   	Vector2.Angle(aTargetDir, Vector2.up)  < itsJumpAngle &&
						   	aTargetPos.y < 0.6f &&
						    aTargetDist < itsJumpDistance) {
								itsEnemyMotor.CommandJump();
						}
					}else{
						if(isTargetInSight){
							isTargetInSight = false;
							// E.g. with itsSearchLimit 4 and sight lost at Time.time 20, the
							// hoblin keeps heading for the last seen target position and turns
							// home just after 24.
							itsSearchTime = Time.time + itsSearchLimit;
						}
						// The deadline is checked only while the target is out of sight; regaining
						// sight leaves the old value, which the next loss overwrites.
						if(itsSearchTime > 0) {
							if(itsSearchTime < Time.time){
								itsEnemyMotor.SetMoveTarget(itsHomePosition);
								itsSearchTime = -1f;
							}
						}
					}
			}else{
				// Besides the flags, the search deadline is cleared so a stale search cannot send
				// the hoblin home later.
				itsEnemyMotor.CommandStop();
				itsEnemyMotor.SetMoveTarget(itsHomePosition);
				itsEnemyMotor.CommandAway(false);
				isCharacterActive = false;
				isTargetInSight = false;
				itsGoawayTime = -1f;
				itsSearchTime = -1f;
			}
		}
	}
	
	void  GoAway ( float theTime ){
		itsGoawayTime = Time.time + theTime;
		itsEnemyMotor.CommandAway(true);
	}
}
