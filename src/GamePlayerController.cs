/*
 * Moves the player's CharacterController in one of three modes, chosen each frame: an auto-drive
 * that parks the player near the world origin facing it, a knocked-down sink into the ground, or
 * keyboard control with jumping, gravity and a floating rise. Three speeds, forward, vertical and
 * turning in degrees per second, are applied through Rotate and Move. GameStart and GameEnd toggle
 * the busy state that lets HeadSensorHit use up protector levels or knock the player down until
 * StandUp. OnGUI shows a welcome message, an auto-drive notice or in-game status.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GamePlayerController : MonoBehaviour
{
    public GameObject itsStarsEffect1;
    public GameObject itsStarsEffect2;
    public float itsMaxSpeed;
    public float itsMaxJump;
    public float itsMaxRotation;
    public GUIStyle itsMessageStyle;
    public GUIStyle itsInfoStyle;
    public GUIStyle itsDownStyle;
    private Transform itsTransform;
    private CharacterController itsCharacterController;
    private PlayersEquipments itsPlayersEquipments;
    private GameObject itsStarsInstance;
    /// <summary>
    /// Child named "Kicker"; its local x shifts sideways during high jumps.
    /// </summary>
    private GameObject itsKicker;
    private float itsSpeedF;
    private float itsSpeedV;
    private float itsSpeedR;
    private bool isGameBusy;
    /// <summary>
    /// Number of hits the player can absorb; set from PlayersEquipments in GameStart.
    /// </summary>
    private int itsProtectorLevel;
    private bool isKnockDown;
    private bool isAutoDrive;
    private bool isStartMessage;
    private Matrix4x4 itsGuiMatrix;

    public virtual void Awake()
    {
        itsTransform = transform;
        itsCharacterController = (CharacterController)GetComponent(typeof(CharacterController));
        itsPlayersEquipments = (PlayersEquipments)GetComponent(typeof(PlayersEquipments));
        itsSpeedF = 0;
        itsSpeedV = 0;
        itsSpeedR = 0;
        isGameBusy = false;
        isKnockDown = false;
        isAutoDrive = false;
        isStartMessage = false;
    }

    public virtual IEnumerator Start()
    {
        itsKicker = itsTransform.Find("Kicker").gameObject;
        itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
        // The welcome message appears 0.2 seconds after start.
        yield return new WaitForSeconds(0.2f);
        isStartMessage = true;
    }

    public virtual void Update()
    {
        Vector3 localCenter = new Vector3();
        Vector2 flatCenter = new Vector2();
        float distance = 0;
        float angle = 0;
        if (isAutoDrive)
        {
            // The world origin in the player's local space: x is to the side and z is ahead, so
            // angle is the heading error towards the origin.
            localCenter = itsTransform.InverseTransformPoint(Vector3.zero);
            flatCenter = new Vector2(localCenter.x, localCenter.z);
            distance = flatCenter.magnitude;
            angle = Vector2.Angle(flatCenter, Vector2.up);
            // When the heading is off by more than 10 degrees, the player turns in place at 90
            // degrees per second towards the origin's side; otherwise it steers in proportion to
            // the sideways offset.
            if (!(10 >= angle) && !(0.01f >= distance))
            {
                itsSpeedR = 90 * Mathf.Sign(flatCenter.x);
                itsSpeedF = 0;
            }
            else
            {
                itsSpeedR = 260 * flatCenter.normalized.x;
                // Parks 2.4 to 2.6 units from the origin: farther away it drives forward at 5,
                // closer it backs off at 1, e.g. at distance 3.0 it moves forward.
                if (!(2.6f >= distance))
                    itsSpeedF = 5;
                else if (!(distance >= 2.4f))
                    itsSpeedF = -1;
                else
                {
                    itsSpeedF = 0;
                    // It finishes only when aimed within 0.2 degrees and settled at height 0.51 or
                    // less. The Asin, turned into degrees, snaps off the last of the heading error.
                    if (!(angle >= 0.2f))
                        if (!(itsTransform.position.y >= 0.51f))
                        {
                            itsTransform.Rotate(Vector3.up * Mathf.Asin(flatCenter.normalized.x) * Mathf.Rad2Deg);
                            itsSpeedR = 0;
                            StartCoroutine(StopAutoDrive());
                        }
                }
            }
            // Pulls the height towards 0.5: fast from above 0.51 (at y 1.5 the speed is -5), and
            // from below at only 2% of the gap.
            itsSpeedV = (0.5f - itsTransform.position.y) * (0.51f >= itsTransform.position.y ? 0.02f : 5);
            itsTransform.Rotate(Vector3.up * itsSpeedR * Time.deltaTime);
            itsCharacterController.Move((itsTransform.TransformDirection(Vector3.forward) * itsSpeedF + Vector3.up * itsSpeedV) * Time.deltaTime);
        }
        else if (isKnockDown)
        {
            // Sinks at 4 units per second while above 0, then snaps to -0.15; the band from -0.151
            // to -0.149 counts as arrived, so it stays there.
            if (-0.149f < itsTransform.position.y || !(itsTransform.position.y >= -0.151f))
                if (!(0 >= itsTransform.position.y))
                    itsTransform.Translate(Vector3.up * -4 * Time.deltaTime);
                else
                {
                    Vector3 position = itsTransform.position;
                    position.y = -0.15f;
                    itsTransform.position = position;
                }
        }
        else
        {
            // On the ground, input sets all three speeds, and holding Void keeps the player still.
            if (itsCharacterController.isGrounded)
                if (Input.GetButton("Void"))
                {
                    itsSpeedF = 0;
                    // A landing faster than half of itsMaxJump bounces back at a tenth of that
                    // speed, and softer landings stop; e.g. with itsMaxJump 10, falling at -12
                    // gives 1.2 upward and -4 gives 0.
                    itsSpeedV = itsSpeedV >= itsMaxJump * -0.5f ? 0 : itsSpeedV * -0.1f;
                    itsSpeedR = 0;
                }
                else
                {
                    // Backward moves at half speed; jumping while moving forward multiplies the
                    // forward speed by 1.5.
                    if (Input.GetAxis("GoForward") == 0)
                        itsSpeedF = 0;
                    else if (!(0 >= Input.GetAxis("GoForward")))
                        itsSpeedF = itsMaxSpeed;
                    else
                        itsSpeedF = -itsMaxSpeed * 0.5f;
                    if (Input.GetButton("Jump"))
                    {
                        if (!(0 >= itsSpeedF))
                            itsSpeedF *= 1.5f;
                        itsSpeedV = itsMaxJump;
                    }
                    else
                    {
                        itsSpeedV = itsSpeedV >= itsMaxJump * -0.5f ? 0 : itsSpeedV * -0.1f;
                    }
                    // Only the sign of the turn axis matters, and the turn rate halves while
                    // moving forward or back.
                    if (Input.GetAxis("TurnRight") == 0)
                        itsSpeedR = 0;
                    else
                        itsSpeedR = Mathf.Sign(Input.GetAxis("TurnRight")) * itsMaxRotation;
                    if (itsSpeedF != 0)
                        itsSpeedR *= 0.5f;
                }
            // Gravity acts above 0.44, and below it too while falling above y 0, so that walking
            // off the field's edge falls; otherwise a player below 0.44 floats back up.
            else if (!(0.44f >= itsTransform.position.y) || (0 > itsSpeedV && !(0 > itsTransform.position.y)))
            {
                itsSpeedV -= 10 * Time.deltaTime;
                if (Input.GetButton("Void"))
                {
                    Vector3 kickerPosition = itsKicker.transform.localPosition;
                    kickerPosition.x = 0;
                    itsKicker.transform.localPosition = kickerPosition;
                }
                else
                {
                    // Above height 1, the kicker shifts sideways with the turn axis by up to 0.35;
                    // lower down, or with Void held, it stays centered.
                    float kickerOffset = 1 >= itsTransform.position.y ? 0 : Input.GetAxis("TurnRight") * 0.35f;
                    Vector3 kickerPosition = itsKicker.transform.localPosition;
                    kickerPosition.x = kickerOffset;
                    itsKicker.transform.localPosition = kickerPosition;
                }
            }
            else if (!(itsSpeedV >= 2.1f))
                itsSpeedV += 5 * Time.deltaTime;
            itsTransform.Rotate(Vector3.up * itsSpeedR * Time.deltaTime);
            itsCharacterController.Move((itsTransform.TransformDirection(Vector3.forward) * itsSpeedF + Vector3.up * itsSpeedV) * Time.deltaTime);
        }
    }

    public virtual void OnGUI()
    {
        GUI.matrix = itsGuiMatrix;
        // The welcome message stays until the player turns, moves or rises; a falling speed does
        // not dismiss it.
        if (isStartMessage)
            if (itsSpeedF != 0 || itsSpeedR != 0 || !(0 >= itsSpeedV))
                isStartMessage = false;
            else
            {
                GUI.BeginGroup(new Rect(10, 350, 780, 240));
                GUI.Label(new Rect(0, 0, 780, 40), "ようこそ「小鬼踏み」へ。", itsMessageStyle);
                GUI.Label(new Rect(0, 50, 780, 40), "キーボードの矢印キーで移動します。", itsMessageStyle);
                GUI.Label(new Rect(0, 100, 780, 40), "キーボードのスペースキーでジャンプします。", itsMessageStyle);
                GUI.Label(new Rect(0, 150, 780, 40), "取りあえず前進して天使さんに会ってください。", itsMessageStyle);
                GUI.Label(new Rect(0, 200, 780, 40), "メニューはマウスで操作します。", itsMessageStyle);
                GUI.EndGroup();
            }
        else if (isAutoDrive)
        {
            GUI.BeginGroup(new Rect(10, 350, 780, 240));
            GUI.Label(new Rect(0, 0, 780, 40), "自動運転中です。", itsMessageStyle);
            GUI.Label(new Rect(0, 50, 780, 40), "フィールド中央に戻ります。", itsMessageStyle);
            GUI.Label(new Rect(0, 100, 780, 40), string.Empty, itsMessageStyle);
            GUI.Label(new Rect(0, 150, 780, 40), string.Empty, itsMessageStyle);
            GUI.Label(new Rect(0, 200, 780, 40), string.Empty, itsMessageStyle);
            GUI.EndGroup();
        }
        else if (isGameBusy)
        {
            // Shows the remaining protector count, and shows the knockdown label once the sink has
            // passed -0.14.
            if (0 < itsProtectorLevel)
                GUI.Label(new Rect(40, 94, 190, 30), "防具+" + itsProtectorLevel, itsInfoStyle);
            if (!(itsTransform.position.y >= -0.14f))
                GUI.Label(new Rect(0, 400, 800, 200), "やられた！", itsDownStyle);
        }
    }

    /// <summary>
    /// Acts only while a game runs and the player is standing. Each hit attaches a star effect 0.25
    /// above and 0.3 ahead of the player and starts the main camera's Knock coroutine. A protector
    /// level absorbs the hit; otherwise the player is knocked down. E.g. at level 2, the third hit
    /// knocks the player down.
    /// </summary>
    public virtual void HeadSensorHit()
    {
        GameObject stars = null;
        if (isGameBusy && !isKnockDown)
        {
            stars = (GameObject)UnityEngine.Object.Instantiate(itsStarsEffect1, itsTransform.position, itsTransform.rotation);
            stars.transform.parent = itsTransform;
            stars.transform.localPosition = new Vector3(0, 0.25f, 0.3f);
            ((CameraKnocker)Camera.main.GetComponent(typeof(CameraKnocker))).StartCoroutine(((CameraKnocker)Camera.main.GetComponent(typeof(CameraKnocker))).Knock());
            if (0 < itsProtectorLevel)
                itsProtectorLevel = itsProtectorLevel - 1;
            else
            {
                isKnockDown = true;
                itsSpeedF = 0;
                itsSpeedV = 0;
                itsSpeedR = 0;
                // Kept so that StandUp can destroy it.
                itsStarsInstance = (GameObject)UnityEngine.Object.Instantiate(itsStarsEffect2);
            }
        }
    }

    /// <summary>
    /// Sends "GameStarted" to this object's components, then reads the protector level and returns
    /// it.
    /// </summary>
    public virtual int GameStart()
    {
        isGameBusy = true;
        SendMessage("GameStarted");
        itsProtectorLevel = itsPlayersEquipments.GetProtectorLevel();
        return itsProtectorLevel;
    }

    /// <summary>
    /// Returns the protector levels left at the end of the game.
    /// </summary>
    public virtual int GameEnd()
    {
        isGameBusy = false;
        SendMessage("GameEnded");
        return itsProtectorLevel;
    }

    public virtual void StandUp()
    {
        if (isKnockDown)
        {
            isKnockDown = false;
            UnityEngine.Object.Destroy(itsStarsInstance);
        }
    }

    /// <summary>
    /// Clearing the axes keeps keys already held from carrying over; until StopAutoDrive, Update
    /// ignores input.
    /// </summary>
    public virtual void StartAutoDrive()
    {
        isAutoDrive = true;
        itsSpeedF = 0;
        itsSpeedV = 0;
        itsSpeedR = 0;
        Input.ResetInputAxes();
    }

    /// <summary>
    /// Started once the player is parked; keeps auto-drive on for 0.2 more seconds, then returns
    /// control with cleared axes.
    /// </summary>
    private IEnumerator StopAutoDrive()
    {
        yield return new WaitForSeconds(0.2f);
        isAutoDrive = false;
        Input.ResetInputAxes();
    }

    public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        itsGuiMatrix = theGuiMatrix;
    }
}
