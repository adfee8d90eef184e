/*
 * Drives one enemy through its EnemyMotor and TargetViewer components. Start waits until the motor
 * reports active, records the current position as home and starts the motor. From then on, Update
 * steers toward a visible target and jumps at it when it is ahead, low and in range. When the
 * target is closer than 1.2 units, Update makes the enemy back off for two seconds. Losing sight
 * starts a search timer, and when that timer runs out the enemy is sent home. If the motor turns
 * inactive, Update stops it and does nothing further, because only Start sets the active flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AlbilinBehaviour : MonoBehaviour
{
    public float itsJumpDistance;
    public float itsJumpAngle;
    /// <summary>
    /// Seconds to keep heading for the last seen target position before returning home.
    /// </summary>
    public float itsSearchLimit;
    private Transform itsTransform;
    private EnemyMotor itsEnemyMotor;
    private TargetViewer itsTargetViewer;
    private Vector3 itsHomePosition;
    private bool isCharacterActive;
    private bool isTargetInSight;
    /// <summary>
    /// Time.time at which the back-off ends. -1 means no back-off is running, and Update treats any
    /// value at or below zero as "chase or search".
    /// </summary>
    private float itsGoawayTime;
    /// <summary>
    /// Time.time at which the search for a lost target gives up, or -1 when no search is pending.
    /// </summary>
    private float itsSearchTime;

    public AlbilinBehaviour()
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
        this.itsSearchTime = -1f;
    }

    /// <summary>
    /// Polls every 0.1 s because the motor may not be active yet, so home is the position at
    /// activation.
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
            // Motor went inactive: stop it, aim it home and reset both timers so no stale value
            // fires later.
            if (!this.itsEnemyMotor.IsActive())
            {
                this.itsEnemyMotor.CommandStop();
                this.itsEnemyMotor.SetMoveTarget(this.itsHomePosition);
                this.itsEnemyMotor.CommandAway(false);
                this.isCharacterActive = false;
                this.isTargetInSight = false;
                this.itsGoawayTime = -1f;
                this.itsSearchTime = -1f;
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
                    // While the target is visible, the move target is refreshed every frame so the
                    // motor follows its latest position.
                    this.itsEnemyMotor.SetMoveTarget(targetPosition);
                    targetDirection = this.itsTargetViewer.GetTargetDirection();
                    targetDistance = targetDirection.magnitude;
                    // Example: a direction of (0.6, 0.8) has magnitude 1.0, below 1.2, so the
                    // enemy backs off instead of chasing.
                    if (targetDistance >= 1.2f)
                    {
                        // All four must hold: own height under 0.5, target within itsJumpAngle
                        // degrees of the direction's +y axis, target height under 0.6, and
                        // distance under itsJumpDistance.
                        if ((this.itsTransform.position.y < 0.5f) &&
                            (Vector2.Angle(targetDirection, Vector2.up) < this.itsJumpAngle) &&
                            (targetPosition.y < 0.6f) &&
                            (targetDistance < this.itsJumpDistance))
                        {
                            this.itsEnemyMotor.CommandJump();
                        }
                    }
                    else
                    {
                        this.GoAway(2f);
                    }
                }
                else
                {
                    if (this.isTargetInSight)
                    {
                        this.isTargetInSight = false;
                        // The search window starts on the frame sight is lost. For example, at
                        // Time.time 10 with itsSearchLimit 3, the enemy gives up at 13.
                        this.itsSearchTime = Time.time + this.itsSearchLimit;
                    }
                    // The 0 < test skips the -1 "no search" value, and resetting to -1 makes the
                    // return home fire once.
                    if ((0f < this.itsSearchTime) && (this.itsSearchTime < Time.time))
                    {
                        this.itsEnemyMotor.SetMoveTarget(this.itsHomePosition);
                        this.itsSearchTime = -1f;
                    }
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
        // A positive end time is what keeps Update out of the chase branch until it expires.
        this.itsGoawayTime = Time.time + theTime;
        this.itsEnemyMotor.CommandAway(true);
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
