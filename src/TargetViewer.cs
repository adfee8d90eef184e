/*
 * Each LateUpdate decides whether the Player-tagged target is in sight and caches its world
 * position and its local x/z offset. Both are zeroed when the target is not seen.
 * SkeletonBehaviour reads these values through the getters. Because this runs in LateUpdate,
 * readers in Update see the previous frame's result.
 */
using UnityEngine;

[System.Serializable]
public class TargetViewer : MonoBehaviour
{
    public float itsViewAngle;
    public float itsViewLimit;
    public static GameObject itsTarget;
    private Transform itsTransform;
    private Transform itsTargetTransform;
    private Vector3 itsTargetPosition;
    private Vector2 itsTargetDirection;
    private bool isTargetInSight;
    public virtual void Start()
    {
        if (!itsTarget)
            itsTarget = GameObject.FindWithTag("Player");
        itsTransform = transform;
        itsTargetTransform = itsTarget.transform;
        itsTargetPosition = Vector3.zero;
        itsTargetDirection = Vector2.zero;
        isTargetInSight = false;
    }
    public virtual void LateUpdate()
    {
        var targetPosition = new Vector3();
        var targetLocal = new Vector3();
        var targetDirection = new Vector2();
        targetPosition = itsTargetTransform.position;
        targetLocal = itsTransform.InverseTransformPoint(targetPosition);
        // Local z maps to Vector2's y, so Vector2.up is the viewer's forward direction.
        targetDirection = new Vector2(targetLocal.x, targetLocal.z);
        // Inside the view cone the range grows with the vertical gap: with itsViewLimit 5 and the
        // target 1 unit above or below, the range is 5 * 1.7 = 8.5. Outside the cone the target is
        // seen only within 1.5.
        if (!(Vector2.Angle(targetDirection, Vector2.up) >= itsViewAngle))
            isTargetInSight = targetDirection.magnitude < itsViewLimit * (1 + Mathf.Abs(targetLocal.y) * 0.7f);
        else
            isTargetInSight = targetDirection.magnitude < 1.5f;
        if (isTargetInSight)
        {
            itsTargetPosition = targetPosition;
            itsTargetDirection = targetDirection;
        }
        else
        {
            itsTargetPosition = Vector3.zero;
            itsTargetDirection = Vector2.zero;
        }
    }
    public virtual bool IsTargetInSight()
    {
        return isTargetInSight;
    }
    public virtual Vector3 GetTargetPosition()
    {
        return itsTargetPosition;
    }
    public virtual Vector2 GetTargetDirection()
    {
        return itsTargetDirection;
    }
}
