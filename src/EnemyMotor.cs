/*
 * Drives an enemy's CharacterController through a per-frame state machine: rising from below to y
 * 0.5 at startup, walking and jumping on the ground, and a knockdown that ends frozen in standby
 * below the floor. Other code steers it through the Command methods and the move target, and reads
 * its state through IsActive and IsKnockDown. Each Update picks speeds for the current state, then
 * applies yaw and moves the controller once.
 */
using UnityEngine;

[System.Serializable]
public class EnemyMotor : MonoBehaviour {
	public GameObject itsDownEffect;


	public float itsMaxSpeed;
	public float itsMaxJump;
	public float itsMaxRotation;
	
	private Transform            itsTransform;
	private CharacterController  itsCharacterController;
	
	private BillboardCharacterHandler itsBillboard;
	
	private Vector3    itsMoveTarget;
	private float      itsDodgeLine;
	private bool       isTargetAway;
	
	private bool    isWalking;
	private bool    isInTheAir;
	private bool    isStartup;
	private bool    isKnockDown;
	private bool    isStandby;
	private bool    itsJumpRequest;
	
	private float    itsSpeedF;
	private float    itsSpeedV;
	private float    itsSpeedR;
	

	public void Awake () {
		itsTransform           = transform;
		itsCharacterController = GetComponent(typeof(CharacterController)) as CharacterController;
		
		itsBillboard = GetComponent(typeof(BillboardCharacterHandler)) as BillboardCharacterHandler;
		
		// A y of -1 marks no target; steering only follows targets with y above zero.
		itsMoveTarget = new Vector3(0, -1, 0);
		itsDodgeLine  = 1.1f;
		isTargetAway  = false;
		
		isWalking       = false;
		isInTheAir      = false;
		isStartup       =  true;
		isKnockDown     = false;
		isStandby       = false;
		itsJumpRequest  = false;
		
		itsSpeedF       = 0;
		itsSpeedV       = 0;
		// Idle spin starts at full rate in a random direction.
		itsSpeedR       = itsMaxRotation * (0.5f >= Random.value? -1: 1);
	}
	
	public void Start () {
		itsTransform.Rotate(Vector3.up * Random.Range(0, 360));
	}
	
	public void Update () {
		if (!isStandby) {
			if (isStartup) {                             if (0.5f > itsTransform.position.y) {
				itsSpeedV = 2;
			}                                            else {
				itsSpeedV  = 0;
				isStartup  = false;
			}
			}	else if (isKnockDown) {
				if (0.9f > itsTransform.position.y) {
					itsSpeedF = 0;
					itsSpeedV = 0;
					itsSpeedR = 0;
					itsBillboard.KnockDown(0);
					itsBillboard.CheckGround(0);
					Object.Instantiate(itsDownEffect, itsTransform.position, Quaternion.identity);
					// Moves the body down to y -0.65. Update then skips all motion until StandUp
					// clears standby.
					itsTransform.Translate(Vector3.up * (-0.65f - itsTransform.position.y));
					
					isStandby = true;
				}
				
				else if (!itsCharacterController.isGrounded) itsSpeedV -= 10 * Time.deltaTime;
			}

			else if (itsCharacterController.isGrounded) {
				if (isInTheAir) {
					isInTheAir = false;
					itsBillboard.SetAudioMute(false);
				}
				
				if (!isWalking) itsSpeedF  = 0;
				else            itsSpeedF  = itsMaxSpeed;
				
				// A jump carries half again the walking speed. The request is consumed here, on
				// the next grounded frame.
				if (itsJumpRequest) { itsSpeedF  *= 1.5f;
					itsJumpRequest =  false;
					itsSpeedV      =  itsMaxJump;
					isInTheAir     =  true;
					
					itsBillboard.SetAudioMute(true);
				} else itsSpeedV = 0;
				
				if (isWalking) {                              if (isInTheAir)         itsSpeedR = 0;
				else if (0 < itsMoveTarget.y) {               Vector3 aPointLocal = itsTransform.InverseTransformPoint(itsMoveTarget);
															  Vector2 aPosition   = new Vector2(aPointLocal.x, aPointLocal.z);
															  float   anAngle     = Vector2.Angle(aPosition, Vector2.up);
															  // Turns toward the side the target lies on; a local
															  // x of zero or less gives negative yaw.
															  itsSpeedR = 0 >= aPosition.x? -itsMaxRotation: itsMaxRotation;
															  
															  // Within the dodge line, a target ahead gives a
															  // straight path and one behind reverses the turn.
															  // Otherwise the turn rate scales with the angle:
															  // with a max of 180, a target 5 degrees off gives
															  // 90, while 10 degrees already clamps to 180.
															  if (aPosition.magnitude < itsDodgeLine) itsSpeedR = 90 <= anAngle? -itsSpeedR: 0;
															  else if (isTargetAway)                  itsSpeedR *= -1;
															  else                                    itsSpeedR = Mathf.Clamp(itsSpeedR * anAngle * 0.1f, -itsMaxRotation, itsMaxRotation);
				}
				}
			} else {                                            if (0.44f >= itsTransform.position.y) {
																if (-0.7f > itsTransform.position.y) {
					float aHeight  = -0.65f;
					Vector3 aPosition = itsTransform.position;
					aPosition.y  = aHeight;
					itsTransform.position = aPosition;
					itsSpeedV    = 0;
				}                                               else      itsSpeedV    = 2;
				}                                               else      itsSpeedV   -= 10 * Time.deltaTime;
			}
			
			itsTransform.Rotate(Vector3.up * itsSpeedR * Time.deltaTime);
			itsCharacterController.Move((itsTransform.forward * itsSpeedF + Vector3.up * itsSpeedV) * Time.deltaTime);
		}
	}
	
	public void CommandStart () {
		isWalking = true;
	}
	
	public void CommandStop () {
		isWalking = false;
		// Resumes idle spinning at full rate, keeping the current sign; zero turns negative.
		itsSpeedR = itsMaxRotation * (0 >= itsSpeedR? -1: 1);
	}
	
	public void CommandAway (bool theValue) {
		isTargetAway = theValue;
	}
	
	public void CommandJump () {
		if (itsCharacterController.isGrounded) itsJumpRequest = true;
	}
	
	public void SetMoveTarget (Vector3 theTarget) {
		itsMoveTarget = theTarget;
	}
	
	public void ClearMoveTarget () {
		itsMoveTarget = new Vector3(0, -1, 0);
	}
	
	public bool IsActive () {
		return !(isStartup || isKnockDown);
	}
	
	public int IsKnockDown () {
		// 0 means standing, 1 means knocked down but still falling, and 2 means settled in
		// standby.
		return !isKnockDown? 0: !isStandby? 1: 2;
	}
	
	public void StandUp () {
		if (isKnockDown) {
			isKnockDown = false;
			if (isStandby) {
				
				isStandby = false;
				isStartup =  true;
				itsBillboard.StandUp();
			}
		}
	}
	
	public void HeadSensorHit () {
		if (!isStartup) isKnockDown = true;
	}
}
