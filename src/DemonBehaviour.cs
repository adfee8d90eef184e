/*
 * Drives one enemy from its EnemyMotor and TargetViewer components. Start waits until the motor is
 * active, saves the current position as home and starts the motor. Update then follows a sighted
 * target and jumps at it when it is ahead, low and within range. When the target is nearer than
 * 1.2 units, the enemy backs off for three seconds. When sight is lost, only the flag clears and
 * the last target position remains the destination. If the motor goes inactive, Update stops it,
 * aims it home and stays idle, because only Start sets the active flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DemonBehaviour : MonoBehaviour
{
    public float itsJumpDistance;
    public float itsJumpAngle;
    private Transform itsTransform;
    private EnemyMotor itsEnemyMotor;
    private TargetViewer itsTargetViewer;
    private Vector3 itsHomePosition;
    private bool isCharacterActive;
    private bool isTargetInSight;
    /// <summary>
    /// Time.time at which the current back-off ends. -1 means none, which keeps Update in the chase
    /// branch.
    /// </summary>
    private float itsGoawayTime;

    public DemonBehaviour()
    {
    }

    public virtual void Awake()
    {
        this.itsTransform = base.transform;
        this.itsEnemyMotor = (EnemyMotor) base.GetComponent(typeof(EnemyMotor));
        this.itsTargetViewer = (TargetViewer) base.GetComponent(typeof(TargetViewer));
        this.isCharacterActive = false;
        this.isTargetInSight = false;
        this.itsGoawayTime = -1f;
    }

    /// <summary>
    /// Waits in 0.1 s steps so that home is recorded only once the motor is active.
    /// </summary>
    public virtual IEnumerator Start()
    {
        while (!this.itsEnemyMotor.IsActive())
        {
            yield return new WaitForSeconds(0.1f);
        }
        this.itsHomePosition = this.itsTransform.position;
        this.itsEnemyMotor.SetMoveTarget(this.itsHomePosition);
        this.itsEnemyMotor.CommandStart();
        this.isCharacterActive = true;
        yield break;
    }

    public virtual void Update()
    {
        if (this.isCharacterActive)
        {
            // On deactivation, reset every flag and timer so nothing stale acts later.
            if (!this.itsEnemyMotor.IsActive())
            {
                this.itsEnemyMotor.CommandStop();
                this.itsEnemyMotor.SetMoveTarget(this.itsHomePosition);
                this.itsEnemyMotor.CommandAway(false);
                this.isCharacterActive = false;
                this.isTargetInSight = false;
                this.itsGoawayTime = -1f;
            }
            else if (0f >= this.itsGoawayTime)
            {
                if (this.itsTargetViewer.IsTargetInSight())
                {
                    Vector3 targetPosition;
                    Vector2 targetDirection;
                    float targetDistance;
                    if (!this.isTargetInSight)
                    {
                        this.isTargetInSight = true;
                    }
                    targetPosition = this.itsTargetViewer.GetTargetPosition();
                    // Refreshed every frame so the motor tracks the target while it is in sight.
                    this.itsEnemyMotor.SetMoveTarget(targetPosition);
                    targetDirection = this.itsTargetViewer.GetTargetDirection();
                    targetDistance = targetDirection.magnitude;
                    // Example: a magnitude of 1.5 keeps the chase going, while 1.0, for (0.6,
                    // 0.8), starts a back-off.
                    if (targetDistance >= 1.2f)
                    {
                        // Jumping needs own height under 0.5, the target within itsJumpAngle
                        // degrees of the direction's +y axis, target height under 1, and distance
                        // under itsJumpDistance.
                        if ((this.itsTransform.position.y < 0.5f) &&
                            (Vector2.Angle(targetDirection, Vector2.up) < this.itsJumpAngle) &&
                            (targetPosition.y < 1f) &&
                            (targetDistance < this.itsJumpDistance))
                        {
                            this.itsEnemyMotor.CommandJump();
                        }
                    }
                    else
                    {
                        this.GoAway(3f);
                    }
                }
                else if (this.isTargetInSight)
                {
                    this.isTargetInSight = false;
                }
            }
            else if (this.itsGoawayTime < Time.time)
            {
                this.itsEnemyMotor.CommandAway(false);
                this.itsGoawayTime = -1f;
            }
        }
    }

    private void GoAway(float theTime)
    {
        // Setting a positive end time is what blocks the chase branch until it expires.
        this.itsGoawayTime = Time.time + theTime;
        this.itsEnemyMotor.CommandAway(true);
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
