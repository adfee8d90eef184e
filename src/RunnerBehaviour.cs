/*
 * Runs a runner character's scripted chase as one coroutine and draws its on-screen messages.
 * Start waits until the player's height is 0.5 or lower, then shows the challenge message and
 * starts RunnerMotor. Once the runner is within 30 degrees of where the player is facing, it
 * switches the motor to escape mode and runs a timer of itsOutLimit seconds. When the timer ends
 * it commands the motor out. OnGUI picks a message block from isStartMessage and the runner's
 * height.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RunnerBehaviour : MonoBehaviour
{
    public float itsOutLimit;
    public GameObject itsRunnerEffect;
    public GUIStyle itsMessageStyle;
    /// <summary>
    /// Static, so it is shared by every runner; only a Start that finds it null looks up the
    /// Player-tagged object.
    /// </summary>
    public static GameObject itsPlayer;
    private RunnerMotor itsRunnerMotor;
    private float itsOutTime;
    private bool isStartMessage;
    private Matrix4x4 itsGuiMatrix;
    public virtual IEnumerator Start()
    {
        if (!itsPlayer)
            itsPlayer = GameObject.FindWithTag("Player");
        itsRunnerMotor = (RunnerMotor)GetComponent(typeof(RunnerMotor));
        itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
        isStartMessage = false;
        while (0.5f < itsPlayer.transform.position.y)
            yield return new WaitForSeconds(0.1f);
        isStartMessage = true;
        itsRunnerMotor.CommandStart();
        // InverseTransformPoint gives the runner's position in the player's local space, so its
        // angle from Vector3.forward is how far the runner is off the player's facing direction.
        while (30 < Vector3.Angle(Vector3.forward, itsPlayer.transform.InverseTransformPoint(transform.position)))
            yield return new WaitForSeconds(0.1f);
        itsOutTime = Time.time + itsOutLimit;
        itsRunnerMotor.CommandEscape();
        yield return new WaitForSeconds(0.1f);
        isStartMessage = false;
        while (Time.time < itsOutTime)
        {
            // The check runs only once per 3 seconds, so at most one effect spawns per 3 s while
            // the runner is within 45 degrees of the player's view; the last wait can run up to 3
            // s past itsOutTime.
            yield return new WaitForSeconds(3);
            if (Vector3.Angle(Vector3.forward, itsPlayer.transform.InverseTransformPoint(transform.position)) < 45)
                Instantiate(itsRunnerEffect, transform.position + Vector3.up * 0.5f, transform.rotation);
        }
        itsRunnerMotor.CommandOut();
    }
    public virtual void OnGUI()
    {
        GUI.matrix = itsGuiMatrix;
        // A height above 2.5 happens after RunnerMotor rises in out mode; it selects the timeout
        // message and takes priority over the start message.
        if (!(2.5f >= transform.position.y))
        {
            GUI.BeginGroup(new Rect(10, 350, 780, 240));
            GUI.Label(new Rect(0, 0, 780, 40), "残念でした。時間切れだよ。", itsMessageStyle);
            GUI.Label(new Rect(0, 50, 780, 40), string.Empty, itsMessageStyle);
            GUI.Label(new Rect(0, 100, 780, 40), string.Empty, itsMessageStyle);
            GUI.Label(new Rect(0, 150, 780, 40), string.Empty, itsMessageStyle);
            GUI.Label(new Rect(0, 200, 780, 40), string.Empty, itsMessageStyle);
            GUI.EndGroup();
        }
        else if (isStartMessage)
        {
            GUI.BeginGroup(new Rect(10, 350, 780, 240));
            GUI.Label(new Rect(0, 0, 780, 40), "おや、僕と遊びたいのかい。", itsMessageStyle);
            GUI.Label(new Rect(0, 50, 780, 40), "それなら捕まえてごらん。", itsMessageStyle);
            GUI.Label(new Rect(0, 100, 780, 40), "制限時間は３分だよ。", itsMessageStyle);
            GUI.Label(new Rect(0, 150, 780, 40), string.Empty, itsMessageStyle);
            GUI.Label(new Rect(0, 200, 780, 40), string.Empty, itsMessageStyle);
            GUI.EndGroup();
        }
    }
    public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        itsGuiMatrix = theGuiMatrix;
    }
}
