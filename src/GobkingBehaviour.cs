/*
 * Drives a boss enemy through an EnemyMotor: it chases the target a TargetViewer reports and, when
 * not attacking, revives nearby knocked-down minions. Start waits for the motor to become active
 * and records the home position. Five seconds later it collects the minions. Update then runs a
 * per-frame state machine over shared flags. A timed retreat from GoAway takes priority over
 * everything else. Otherwise the boss chases and jumps while the target is seen, or heads home,
 * and the attack ends within 2.5 units of home.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GobkingBehaviour : MonoBehaviour {
	
	public float itsJumpDistance;
	public float itsJumpAngle;
	public float itsEncourageDistance;
	public float itsEncourageAngle;
	public float itsEncourageInterval;
	public GameObject itsEncourageEffect;

	private Transform itsTransform;
	private EnemyMotor itsEnemyMotor;
	private TargetViewer itsTargetViewer;
	/// <summary>
	/// Null until FindMinions finds at least one object tagged Enemy that has a GobzombiBehaviour;
	/// Update skips encouragement while it is null.
	/// </summary>
	private GameObject[] itsMinions;
	
	private Vector3 itsHomePosition;
	
	private bool isCharacterActive;
	private bool isTargetInSight;
	private bool isAttacking;
	/// <summary>
	/// Absolute Time.time when the current retreat ends; -1 marks no retreat, which is why Update
	/// tests it with &gt; 0.
	/// </summary>
	private float itsGoawayTime;
	/// <summary>
	/// Earliest Time.time for the next revival; 0 lets the first one happen at once.
	/// </summary>
	private float itsEncourageWait;
	
	public virtual void  Awake (){
		itsTransform = transform;
		itsEnemyMotor = (EnemyMotor) GetComponent(typeof(EnemyMotor));
		itsTargetViewer = (TargetViewer) GetComponent(typeof(TargetViewer));
		
		isCharacterActive = false;
		isTargetInSight = false;
		isAttacking = false;
		itsGoawayTime = -1f;
		itsEncourageWait = 0f;
	}
	
	public virtual IEnumerator Start (){
		// Polls every 0.1 s, so the home position is read only once the motor reports active.
		while(!itsEnemyMotor.IsActive())
		    yield return new WaitForSeconds (0.1f);
		itsHomePosition = itsTransform.position;
		itsEnemyMotor.SetMoveTarget(itsHomePosition);
		isCharacterActive = true;
		// Minions are searched for five seconds after activation; until then itsMinions stays
		// null.
		yield return new WaitForSeconds (5);
		FindMinions();
	}
	
	public virtual void  Update (){
		Vector3 aTargetPos = Vector3.zero;
		var aTargetDir = Vector2.zero;
		var aTargetDist = 0f;
		
		if(isCharacterActive){
			if(itsEnemyMotor.IsActive()){
				// While a retreat is pending, chasing, jumping and encouragement are all skipped;
				// e.g. GoAway(1.5f) at Time.time 10 holds until just after 11.5, when
				// CommandAway(false) restores normal behaviour.
				if(itsGoawayTime > 0){
					if(itsGoawayTime < Time.time){
						itsEnemyMotor.CommandAway(false);
						itsGoawayTime = -1f;
					}
				}else{
					if(itsTargetViewer.IsTargetInSight()){
						if(!isTargetInSight) isTargetInSight = true;
						aTargetPos = itsTargetViewer.GetTargetPosition();
						itsEnemyMotor.SetMoveTarget(aTargetPos);
						aTargetDir = itsTargetViewer.GetTargetDirection();
						aTargetDist = aTargetDir.magnitude;
						// The first frame with the target in sight only switches into attack mode;
						// distance and jump checks start on the next frame.
						if(isAttacking){
							if(aTargetDist < 1.2f){
								GoAway(1.5f);
							}else if(itsTransform.position.y < 0.5f && Vector2.Angle(aTargetDir, Vector2.up)  < itsJumpAngle) {
								// A target at y 0.75 or higher is out of reach, so the boss backs
								// off for one second instead of jumping.
								if(aTargetPos.y < 0.75f){
									if(aTargetDist < itsJumpDistance)
										itsEnemyMotor.CommandJump();
								}else{
									GoAway(1);
								}
			 				}
						}else{
							isAttacking = true;
							itsEnemyMotor.CommandStart();
						}
					}else{
						if(isTargetInSight){
							isTargetInSight = false;
							itsEnemyMotor.SetMoveTarget(itsHomePosition);
						}
						if(isAttacking){
			 				// Attack mode ends only after sight is lost and the boss is back
			 				// within 2.5 units of home.
			 				if((itsHomePosition - itsTransform.position).magnitude < 2.5f){
								isAttacking = false;
								itsEnemyMotor.CommandStop();
							}
						}
					}
					if(!isAttacking && itsMinions != null)
						EncourageMinions();
				}
			}else{
				// When the motor goes inactive, every flag is reset and isCharacterActive is
				// cleared; nothing in this class sets it true again, so Update stops acting.
				itsEnemyMotor.CommandStop();
				itsEnemyMotor.SetMoveTarget(itsHomePosition);
				itsEnemyMotor.CommandAway(false);
				isCharacterActive = false;
				isTargetInSight = false;
				isAttacking = false;
				itsGoawayTime = -1f;
			}
		}
	}
	
	void  GoAway ( float theTime ){
		itsGoawayTime = Time.time + theTime;
		itsEnemyMotor.CommandAway(true);
	}
	
	void  FindMinions (){
		// Two passes: the first marks and counts matches so the array can be sized exactly, the
		// second fills it from the end, leaving minions in reverse search order. With no matches
		// itsMinions stays null.
		var aWork = GameObject.FindGameObjectsWithTag("Enemy");
		var aFlag = new bool[aWork.Length];
		int aCount;
		aCount = 0;
		for(var aLoop = 0; aLoop < aWork.Length; aLoop++){
			if(aWork[aLoop].GetComponent(typeof(GobzombiBehaviour))){
				aFlag[aLoop] = true;
				aCount++;
			}else{
				aFlag[aLoop] = false;
			}
		}
		if(aCount > 0){
			itsMinions = new GameObject[aCount];
			for(var aLoop = 0; aLoop < aWork.Length; aLoop++){
				if(aFlag[aLoop]){
					aCount--;
					itsMinions[aCount] = aWork[aLoop];
				}
			}
		}
	}
	
	void  EncourageMinions (){
		// At most one minion is revived per itsEncourageInterval: the first one that qualifies
		// sets the next wait time and the loop breaks.
		if(itsEncourageWait < Time.time){
			foreach(GameObject aMinion in itsMinions){
				// Only minions whose motor reports IsKnockDown() equal to 2 are candidates.
				if(((EnemyMotor) aMinion.GetComponent(typeof(EnemyMotor))).IsKnockDown() == 2){
					// The minion's position is converted into this enemy's local space and
					// flattened to x,z, so Vector2.up means local forward; e.g. local (3, 0, 4)
					// gives distance 5 and an angle of about 36.9 degrees.
					var aTmp = itsTransform.InverseTransformPoint(aMinion.transform.position);
					var aPos = new Vector2(aTmp.x, aTmp.z);
					if(aPos.magnitude < itsEncourageDistance &&
					   Vector2.Angle(aPos, Vector2.up) < itsEncourageAngle){
						// The effect spawns one unit above the boss, not at the minion.
						Instantiate(itsEncourageEffect, itsTransform.position + Vector3.up, Quaternion.identity);
						((GobzombiBehaviour) aMinion.GetComponent(typeof(GobzombiBehaviour))).StandUp();
						itsEncourageWait = Time.time + itsEncourageInterval;
						break;
					}
				}
			}
		}
	}
}
