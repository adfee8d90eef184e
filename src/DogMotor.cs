/*
 * Runs an object around a square loop at itsRunningSpeed, turning left each time it passes 46.5
 * along its current heading. The headings go +z, then -x, then -z, then +x, and back to +z. Awake
 * builds the four world-space velocities and the matching rotations, both indexed by direction.
 * Update swaps both at each corner before moving. An object that starts beyond 46.5 on its heading
 * turns at once.
 */
using System;
using UnityEngine;

[Serializable]
public class DogMotor : MonoBehaviour
{
    public float itsRunningSpeed;
    private Transform itsTransform;
    private Vector3[] itsRunningVector;
    private Quaternion[] itsFaceRotation;
    private int itsRunningDirection;
    private Vector3 itsCurrentRunningVector;

    public DogMotor()
    {
    }

    public virtual void Awake()
    {
        this.itsTransform = base.transform;
        this.itsRunningVector = new Vector3[4];
        // Velocities are computed once here, so changing itsRunningSpeed later does not change
        // them.
        this.itsRunningVector[0] = Vector3.forward * this.itsRunningSpeed;
        this.itsRunningVector[1] = Vector3.right * this.itsRunningSpeed;
        this.itsRunningVector[2] = -Vector3.forward * this.itsRunningSpeed;
        this.itsRunningVector[3] = -Vector3.right * this.itsRunningSpeed;
        this.itsFaceRotation = new Quaternion[4];
        // Index i faces i * 90 degrees of yaw, which matches itsRunningVector[i]; 90 degrees turns
        // +z toward +x.
        this.itsFaceRotation[0].eulerAngles = Vector3.zero;
        this.itsFaceRotation[1].eulerAngles = Vector3.up * 90f;
        this.itsFaceRotation[2].eulerAngles = Vector3.up * 180f;
        this.itsFaceRotation[3].eulerAngles = Vector3.up * 270f;
        this.itsRunningDirection = 0;
        this.itsTransform.rotation = this.itsFaceRotation[this.itsRunningDirection];
        this.itsCurrentRunningVector = this.itsRunningVector[this.itsRunningDirection];
    }

    public virtual void Update()
    {
        // Each branch tests only the coordinate along the current heading. For example, heading +z
        // at z 46.6 switches to index 3, and the object moves along -x until x drops below -46.5.
        if (itsRunningDirection == 0)
        {
            if (itsTransform.position.z > 46.5f)
            {
                itsRunningDirection = 3;
                itsTransform.rotation = itsFaceRotation[itsRunningDirection];
                itsCurrentRunningVector = itsRunningVector[itsRunningDirection];
            }
        }
        else if (itsRunningDirection == 1)
        {
            if (itsTransform.position.x > 46.5f)
            {
                itsRunningDirection = 0;
                itsTransform.rotation = itsFaceRotation[itsRunningDirection];
                itsCurrentRunningVector = itsRunningVector[itsRunningDirection];
            }
        }
        else if (itsRunningDirection == 2)
        {
            if (itsTransform.position.z < -46.5f)
            {
                itsRunningDirection = 1;
                itsTransform.rotation = itsFaceRotation[itsRunningDirection];
                itsCurrentRunningVector = itsRunningVector[itsRunningDirection];
            }
        }
        else if (itsRunningDirection == 3)
        {
            if (itsTransform.position.x < -46.5f)
            {
                itsRunningDirection = 2;
                itsTransform.rotation = itsFaceRotation[itsRunningDirection];
                itsCurrentRunningVector = itsRunningVector[itsRunningDirection];
            }
        }
        else
        {
            // An out-of-range index falls back to heading +z, but the velocity and rotation stay
            // as they were for this frame.
            itsRunningDirection = 0;
        }
        // The running vectors are world directions, and the heading set with each one faces the
        // same way, so both must change together.
        itsTransform.Translate(itsCurrentRunningVector * Time.deltaTime, Space.World);
    }

    public virtual void Main()
    {
    }
}
