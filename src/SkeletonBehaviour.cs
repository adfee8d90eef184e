/*
 * Controls an enemy through EnemyMotor, using TargetViewer's sight data. Start waits until the
 * motor reports active, records the home position and starts the motor. Each Update while active
 * chases a seen target and jumps at it when angle, distance and height allow. It backs off for 5 s
 * when closer than 1.2, and stops where it is when the target is lost. If the motor goes inactive,
 * it sets home as the move target, clears its state and stops tracking for good, because Start
 * does not run again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SkeletonBehaviour : MonoBehaviour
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
    public virtual void Awake()
    {
        itsTransform = transform;
        itsEnemyMotor = (EnemyMotor)GetComponent(typeof(EnemyMotor));
        itsTargetViewer = (TargetViewer)GetComponent(typeof(TargetViewer));
        isCharacterActive = false;
        isTargetInSight = false;
        // -1 means no retreat is running; a positive value is the time the retreat ends.
        itsGoawayTime = -1;
    }
    public virtual IEnumerator Start()
    {
        while (!itsEnemyMotor.IsActive())
            yield return new WaitForSeconds(0.1f);
        itsHomePosition = itsTransform.position;
        itsEnemyMotor.SetMoveTarget(itsHomePosition);
        itsEnemyMotor.CommandStart();
        isCharacterActive = true;
    }
    public virtual void Update()
    {
        var targetPosition = new Vector3();
        var targetDirection = new Vector2();
        var targetDistance = 0.0f;
        if (isCharacterActive)
            if (!itsEnemyMotor.IsActive())
            {
                itsEnemyMotor.CommandStop();
                itsEnemyMotor.SetMoveTarget(itsHomePosition);
                itsEnemyMotor.CommandAway(false);
                isCharacterActive = false;
                isTargetInSight = false;
                itsGoawayTime = -1;
            }
            else  if (!(0 >= itsGoawayTime))
            {
                // While a retreat runs, sight checks are skipped; once Time.time passes
                // itsGoawayTime, away mode is switched off.
                if (!(itsGoawayTime >= Time.time))
                {
                    itsEnemyMotor.CommandAway(false);
                    itsGoawayTime = -1;
                }
            }
            else  if (itsTargetViewer.IsTargetInSight())
            {
                if (!isTargetInSight)
                    isTargetInSight = true;
                targetPosition = itsTargetViewer.GetTargetPosition();
                itsEnemyMotor.SetMoveTarget(targetPosition);
                targetDirection = itsTargetViewer.GetTargetDirection();
                // targetDirection is the target's local x/z offset, so this is the ground-plane
                // distance.
                targetDistance = targetDirection.magnitude;
                if (!(targetDistance >= 1.2f))
                    GoAway(5);
                else  if (!(itsTransform.position.y >= 0.5f))
                {
                    // A jump needs all of these: the skeleton is grounded (y < 0.5), the target is
                    // within itsJumpAngle of straight ahead and also low, and it is nearer than
                    // itsJumpDistance. For example, with itsJumpAngle 20 and itsJumpDistance 4, a
                    // target at 10 degrees and 3 units triggers CommandJump.
                    if (!(Vector2.Angle(targetDirection, Vector2.up) >= itsJumpAngle))
                    {
                        if (!(targetPosition.y >= 0.5f))
                        {
                            if (!(targetDistance >= itsJumpDistance))
                                itsEnemyMotor.CommandJump();
                        }
                    }
                }
            }
            else  if (isTargetInSight)
            {
                // Runs once when sight is lost: the move target becomes the current position, so
                // the enemy halts instead of following the zeroed position TargetViewer now
                // reports.
                isTargetInSight = false;
                itsEnemyMotor.SetMoveTarget(itsTransform.position);
            }
    }
    private void GoAway(float theTime)
    {
        itsGoawayTime = Time.time + theTime;
        itsEnemyMotor.CommandAway(true);
    }
}
