/*
 * Drives an enemy through its EnemyMotor, using what its TargetViewer reports. Start waits until
 * the motor is active, records that spot as home and starts the motor. Update then keeps the move
 * target on a visible target and jumps at it when it is close and in the right direction. If the
 * target comes within 1.2 units, the enemy retreats for three seconds instead. Once the motor
 * becomes inactive, the behaviour stops acting.
 */
using UnityEngine;
using System.Collections;

public class GhostBehaviour : MonoBehaviour
{
	public float itsJumpDistance;
	public float itsJumpAngle;
	
	private Transform itsTransform;
	private EnemyMotor itsEnemyMotor;
	private TargetViewer itsTargetViewer;
	private Vector3 itsHomePosition;
	private bool isCharacterActive;
	private bool isTargetInSight;
	private float itsGoawayTime;
		

	//### Wake
	public void Awake()
	{
		//GET COMPONENTS
		itsTransform = transform;
		itsEnemyMotor = (EnemyMotor)GetComponent(typeof(EnemyMotor));
		itsTargetViewer = (TargetViewer)GetComponent(typeof(TargetViewer));
		
		//INIT
		isCharacterActive = false;
		isTargetInSight = false;
		// A value of 0 or less means no retreat is pending.
		itsGoawayTime = -1;
	}

	//### Start
	IEnumerator Start()
	{
		//WATCH FOR AI MOTOR TO BE ON CONTROL
		while(!itsEnemyMotor.IsActive())
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		//RECORD POSITION
		itsHomePosition = itsTransform.position;
		itsEnemyMotor.SetMoveTarget(itsHomePosition);
		itsEnemyMotor.CommandStart();
		isCharacterActive = true;
	}

	//### Update
	public void Update()
	{
		Vector3 theTargetPosition;
		Vector2 theTargetDirection;
		float theTargetDistance;

		if(isCharacterActive)
		{
			//CHECK ALIVE
			if(!itsEnemyMotor.IsActive())
			{
				itsEnemyMotor.CommandStop();
				itsEnemyMotor.SetMoveTarget(itsHomePosition);
				// Cancels any retreat and points the motor home; nothing here sets
				// isCharacterActive back to true, so the behaviour stays idle afterwards.
				itsEnemyMotor.CommandAway(false);
				isCharacterActive = false;
				isTargetInSight = false;
				itsGoawayTime = -1;
			}
			//GO AWAY
			else if(itsGoawayTime > 0)
			{
				// While a retreat is pending, target watching is suspended until its end time
				// passes.
				if(itsGoawayTime < Time.time)
				{
					itsEnemyMotor.CommandAway(false);
					itsGoawayTime = -1;
				}
			}
			//WATCH TARGET
			else
			{
				if(itsTargetViewer.IsTargetInSight())
				{
					if(!isTargetInSight)
					{
						isTargetInSight = true;
					}
					//FACE TO TARGET
					theTargetPosition = itsTargetViewer.GetTargetPosition();
					itsEnemyMotor.SetMoveTarget(theTargetPosition);
					//WATCH TARGET DISTANCE
					theTargetDirection = itsTargetViewer.GetTargetDirection();
					// A jump is considered only when the target direction lies within itsJumpAngle
					// degrees of Vector2.up and the target's height is below 1.
					if((Vector2.Angle(theTargetDirection, Vector2.up) < itsJumpAngle) && (theTargetPosition.y < 1))
					{
						theTargetDistance = theTargetDirection.magnitude;
						if(theTargetDistance < itsJumpDistance)
						{
							// Between 1.2 and itsJumpDistance the enemy jumps; at 1.2 or closer it
							// retreats for 3 seconds.
							if(theTargetDistance > 1.2f)
							{
								itsEnemyMotor.CommandJump();
							}
							else
							{
								GoAway(3);
							}
						}
					}
				}
				else
				{
					// isTargetInSight marks only the change of state, so the move target is reset
					// to the current position once when sight is lost, not every frame.
					if(isTargetInSight)
					{
						isTargetInSight = false;
						itsEnemyMotor.SetMoveTarget(itsTransform.position);
					}
				}
			}
		}
	}

	//### GoAway
	private void GoAway(float theTime)
	{
		// Update ends the retreat by comparing Time.time against this end time.
		itsGoawayTime = Time.time + theTime;
		itsEnemyMotor.CommandAway(true);
	}
}
