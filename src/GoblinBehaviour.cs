/*
 * Drives a basic enemy through its EnemyMotor. Once the motor reports active, Start stores the
 * home position and starts the motor. Update then chases the target the TargetViewer sees, jumps
 * at it, and briefly retreats when too close. A pending retreat blocks all other behaviour until
 * its time passes, and losing sight sends the enemy back home.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GoblinBehaviour : MonoBehaviour {
	
	public float itsJumpDistance;
	public float itsJumpAngle;

	private Transform itsTransform;
	private EnemyMotor itsEnemyMotor;
	private TargetViewer itsTargetViewer;
	
	private Vector3 itsHomePosition;
	
	private bool isCharacterActive;
	private bool isTargetInSight;
	/// <summary>
	/// Absolute Time.time when the retreat ends, -1 when none is pending.
	/// </summary>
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
				// The retreat timer takes priority over chasing and is cleared once Time.time
				// passes it.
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
						// Closer than 1.2 units, the goblin retreats for three seconds instead of
						// attacking.
						if(aTargetDist < 1.2f){
							GoAway(3);
						}else if(itsTransform.position.y < 0.5f &&
						   	Vector2.Angle(aTargetDir, Vector2.up)  < itsJumpAngle &&
						   	aTargetPos.y < 0.5f &&
						   	aTargetDist < itsJumpDistance) {
								itsEnemyMotor.CommandJump();
				   		}
				}else{
					// Home is retargeted only on the frame sight is lost, not on every frame.
					if(isTargetInSight){
						isTargetInSight = false;
						itsEnemyMotor.SetMoveTarget(itsHomePosition);
					}
				}
			}else{
				// With the motor inactive, the flags are reset and isCharacterActive is cleared;
				// nothing here sets it again, so Update stops acting.
				itsEnemyMotor.CommandStop();
				itsEnemyMotor.SetMoveTarget(itsHomePosition);
				itsEnemyMotor.CommandAway(false);
				isCharacterActive = false;
				isTargetInSight = false;
				itsGoawayTime = -1f;
			}
		}
	}
	
	void  GoAway ( float theTime ){
		itsGoawayTime = Time.time + theTime;
		itsEnemyMotor.CommandAway(true);
	}
}
