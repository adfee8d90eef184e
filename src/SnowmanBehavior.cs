/*
 * A snowman that slowly turns toward the player and bursts into a snowflakes prefab when the
 * player comes close. FixedUpdate works out the player's halved ground distance and bearing.
 * Update uses them to start the destruct coroutine. isInDestructSequence stops the coroutine from
 * starting twice and makes the snowman rise during the 0.05 s before it is replaced by the
 * snowflakes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SnowmanBehavior : MonoBehaviour
{
    public GameObject itsSnowflakes;
    public static GameObject itsTarget;
    public static Transform itsTargetTransform;
    private Transform itsTransform;
    private Vector2 itsTargetDirection;
    private float itsTargetDistance;
    private float itsTargetAngle;
    private bool isInDestructSequence;
    public virtual void Awake()
    {
        itsTransform = transform;
        // These starting values place the target far behind, so Update does nothing before the
        // first FixedUpdate.
        itsTargetDirection = new Vector2(0, -100);
        itsTargetDistance = 100;
        itsTargetAngle = 180;
        isInDestructSequence = false;
    }
    public virtual void Start()
    {
        if (!itsTarget)
        {
            itsTarget = GameObject.FindWithTag("Player");
            itsTargetTransform = itsTarget.transform;
        }
    }
    public virtual void FixedUpdate()
    {
        var targetLocal = new Vector3();
        var rotationSpeed = 0.0f;
        targetLocal = itsTransform.InverseTransformPoint(itsTargetTransform.position);
        itsTargetDirection = new Vector2(targetLocal.x, targetLocal.z);
        // The distance is halved: a player 3 units away counts as 1.5.
        itsTargetDistance = itsTargetDirection.magnitude / 2;
        // Within 0.5 the bearing counts as straight ahead, so a very close player needs no
        // turning.
        itsTargetAngle = 0.5f >= itsTargetDistance ? 0 : Vector2.Angle(Vector2.up, itsTargetDirection);
        // Inside a 5-degree dead zone it does not turn; otherwise it turns at 6 degrees per second
        // toward the player's side.
        if (!(5 >= itsTargetAngle))
            rotationSpeed = 0 >= itsTargetDirection.x ? -6 : 6;
        else
            rotationSpeed = 0;
        itsTransform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime);
        if (isInDestructSequence)
            itsTransform.Translate(Vector3.up * Time.deltaTime);
    }
    public virtual void Update()
    {
        if (!isInDestructSequence)
        {
            // It bursts when closer than 0.85 from any direction, or closer than 2 when the player
            // is within 15 degrees ahead.
            if (itsTargetDistance < 0.85f)
                StartCoroutine_Auto(DestructSequence());
            else  if (!(itsTargetDistance >= 2))
            {
                if (!(itsTargetAngle >= 15))
                    StartCoroutine_Auto(DestructSequence());
            }
        }
    }
    private IEnumerator DestructSequence()
    {
        isInDestructSequence = true;
        yield return new WaitForSeconds(0.05f);
        Instantiate(itsSnowflakes, itsTransform.position, itsTransform.rotation);
        Destroy(gameObject);
    }
}
