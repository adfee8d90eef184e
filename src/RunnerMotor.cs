/*
 * Moves a runner by rotating and translating its transform directly in FixedUpdate, choosing
 * behaviour from three flags that RunnerBehaviour sets through CommandStart, CommandEscape and
 * CommandOut. Escape and Out are ignored until CommandStart has made it active. Steering reads the
 * player's position and the world origin in the runner's local space: inside a 40-unit radius it
 * reacts to the player, and outside that radius it heads back toward the origin. In out mode it
 * climbs until its height passes 100, then calls GameBreak on the GameWorldController on
 * "MasterCube" and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class RunnerMotor : MonoBehaviour
{
    public float itsMaxSpeed;
    public float itsMaxRotation;
    public static GameObject itsPlayer;
    public static Transform itsPlayerTransform;
    private Transform itsTransform;
    private float itsSpeedF;
    private float itsSpeedR;
    private float itsSpeedV;
    private bool isRunnerActive;
    private bool isRunnerEscape;
    private bool isRunnerOut;
    private float itsStartTime;
    public virtual void Awake()
    {
        itsTransform = transform;
        itsSpeedF = 0;
        itsSpeedV = 0;
        itsSpeedR = 0;
        isRunnerActive = false;
        isRunnerEscape = false;
        isRunnerOut = false;
    }
    public virtual void Start()
    {
        if (!itsPlayer)
        {
            itsPlayer = GameObject.FindWithTag("Player");
            itsPlayerTransform = itsPlayer.transform;
        }
    }
    public virtual void Update()
    {
        if (isRunnerOut)
            if (!(100 >= itsTransform.position.y))
            {
                ((GameWorldController)GameObject.Find("MasterCube").GetComponent(typeof(GameWorldController))).GameBreak();
                Destroy(gameObject);
            }
    }
    public virtual void FixedUpdate()
    {
        var playerLocal = new Vector3();
        var centerLocal = new Vector3();
        playerLocal = itsTransform.InverseTransformPoint(itsPlayerTransform.position);
        centerLocal = itsTransform.InverseTransformPoint(Vector3.zero);
        if (isRunnerActive)
            if (!(itsTransform.position.magnitude >= 40))
                if (isRunnerEscape)
                    if (!(0 >= playerLocal.z))
                    {
                        // The speed factor decays with time since CommandStart: it is 0.2+0.3 =
                        // 0.5 at 0 s and 0.2+0.15 = 0.35 at 90 s, and it tends toward 0.2. A
                        // positive playerLocal.z means the player is ahead.
                        itsSpeedF = itsMaxSpeed * (0.2f + 0.3f / (1 + (Time.time - itsStartTime) / 90));
                        // Positive rotation about up turns right, so a player on the left (x <= 0)
                        // makes the runner turn right, away from the player.
                        itsSpeedR = 0 >= playerLocal.x ? itsMaxRotation : -itsMaxRotation;
                    }
                    else
                    {
                        // With the player behind, it runs faster (factor 1.0 at start, 0.7 at 90
                        // s) with only 5% of the turn rate, so it mostly runs straight away.
                        itsSpeedF = itsMaxSpeed * (0.4f + 0.6f / (1 + (Time.time - itsStartTime) / 90));
                        itsSpeedR = (0 >= playerLocal.x ? itsMaxRotation : -itsMaxRotation) * 0.05f;
                    }
                else  if (!(0 >= playerLocal.z))
            {
                // Without escape mode, a player ahead makes it creep at 5% speed while turning
                // away at full rate.
                itsSpeedF = itsMaxSpeed * 0.05f;
                itsSpeedR = 0 >= playerLocal.x ? itsMaxRotation : -itsMaxRotation;
            }
            else
            {
                itsSpeedF = itsMaxSpeed * (0.4f + 0.6f / (1 + (Time.time - itsStartTime) / 90));
                // With the player behind, the angle is at least 90, so the multiplier (95 - angle)
                // * 0.1 runs from 0.5 at 90 degrees to -8.5 at 180. A negative multiplier flips
                // the turn toward the player's side, and it is strongest when the player is
                // directly behind.
                itsSpeedR = (0 >= playerLocal.x ? itsMaxRotation : -itsMaxRotation) * (95 - Vector3.Angle(Vector3.forward, playerLocal)) * 0.1f;
            }
            else
            {
                // If the origin is on the left (x <= 0) it turns left, toward the origin. It moves
                // fast only when the origin is within 45 degrees ahead (z > |x|); otherwise it
                // crawls at 0.1 while turning.
                itsSpeedR = 0 >= centerLocal.x ? -itsMaxRotation : itsMaxRotation;
                if (!(0 >= centerLocal.z - Mathf.Abs(centerLocal.x)))
                    itsSpeedF = itsMaxSpeed * (0.4f + 0.6f / (1 + (Time.time - itsStartTime) / 90));
                else
                    itsSpeedF = 0.1f;
            }
        else
        {
            // While inactive it stands still and turns toward the player, at a rate of 50 times
            // the player's sideways offset.
            itsSpeedF = 0;
            itsSpeedR = playerLocal.x * 50;
        }
        // In out mode the vertical speed equals the current height, so the climb speeds up as it
        // rises. Otherwise it bobs: a descent reverses below 0.68 and a climb reverses above 0.72.
        // At the initial speed of 0, only a height above 0.72 changes it.
        if (isRunnerOut)
            itsSpeedV = itsTransform.position.y;
        else  if (!(itsSpeedV >= 0))
        {
            if (!(itsTransform.position.y >= 0.68f))
                itsSpeedV = 0.05f;
        }
        else  if (!(0.72f >= itsTransform.position.y))
            itsSpeedV = -0.05f;
        itsTransform.Rotate(Vector3.up * itsSpeedR * Time.deltaTime);
        // Translate works in local space here, so itsSpeedF moves the runner along its own forward
        // axis.
        itsTransform.Translate(new Vector3(0, itsSpeedV, itsSpeedF) * Time.deltaTime);
    }
    public virtual void CommandStart()
    {
        isRunnerActive = true;
        itsStartTime = Time.time;
    }
    public virtual void CommandEscape()
    {
        if (isRunnerActive)
            isRunnerEscape = true;
    }
    public virtual void CommandOut()
    {
        if (isRunnerActive)
            isRunnerOut = true;
    }
    /// <summary>
    /// Destroys the runner only once it is active; before CommandStart a head hit is ignored.
    /// </summary>
    public virtual void HeadSensorHit()
    {
        if (isRunnerActive)
            Destroy(gameObject);
    }
}
