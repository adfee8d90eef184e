/*
 * Keeps an object flying forward at itsMaxSpeed around the player. Once it drifts 10% past
 * itsTurnDistance, it turns at full rate toward the player until it is back inside
 * itsTurnDistance. Each time it gets back inside, it alternates between turning away at full rate
 * and a random gentle turn.
 */
using System;
using UnityEngine;

[Serializable]
public class ChimeraMotor : MonoBehaviour
{
    public float itsMaxSpeed;
    public float itsMaxRotation;
    public float itsTurnDistance;
    private Transform itsTransform;
    private Transform itsTargetTransform;
    private float itsSpeedF;
    private float itsSpeedV;
    private float itsSpeedR;
    private bool isTurning;
    private bool itsAwayMode;

    public ChimeraMotor()
    {
    }

    public virtual void Awake()
    {
        this.itsTransform = base.transform;
        // Forward speed is fixed from the inspector value at Awake.
        this.itsSpeedF = this.itsMaxSpeed;
        this.itsSpeedV = 0f;
        this.itsSpeedR = 0f;
        this.isTurning = false;
        this.itsAwayMode = true;
    }

    public virtual void Start()
    {
        this.itsTargetTransform = GameObject.FindWithTag("Player").transform;
    }

    public virtual void Update()
    {
        Vector3 localPosition;
        float distance;
        localPosition = this.itsTransform.InverseTransformPoint(this.itsTargetTransform.position);
        distance = localPosition.magnitude;
        if (this.isTurning)
        {
            if (distance < this.itsTurnDistance)
            {
                this.isTurning = false;
                this.itsAwayMode = !this.itsAwayMode;
                // At this point itsSpeedR still holds the homing rate, so negating it turns away
                // at full rate. The other case picks a random rate in [-0.5, 0.5] *
                // itsMaxRotation.
                this.itsSpeedR = ((!this.itsAwayMode) ? (this.itsMaxRotation * (UnityEngine.Random.value - 0.5f)) : (-this.itsSpeedR));
            }
        }
        else if ((this.itsTurnDistance * 1.1f) < distance)
        {
            this.isTurning = true;
        }
        if (this.isTurning)
        {
            // The sign of local x turns the object toward the player's side.
            this.itsSpeedR = Mathf.Sign(localPosition.x) * this.itsMaxRotation;
        }
        this.itsTransform.Rotate((Vector3.up * this.itsSpeedR) * Time.deltaTime);
        this.itsTransform.Translate(new Vector3(0f, this.itsSpeedV, this.itsSpeedF) * Time.deltaTime);
    }

    public virtual void Main()
    {
    }
}
