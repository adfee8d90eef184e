/*
 * Runs the menu an angel character offers the player. Update opens it when the player stands close
 * in front of the angel and the "AngelLight" renderer is visible, and OnGUI draws the page
 * selected by itsMenuStatus. Mouse buttons and number keys change that status: values below 90 are
 * menu pages, and values of 90 or more are final choices. The Start coroutine polls the status
 * and, on a final choice, passes status minus 90 to the GameWorldController on "MasterCube" and
 * sends the angel away. StartRunning ends the menu early with status 101, which sends -1 instead
 * and destroys this object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameMenuController : MonoBehaviour
{
    public GameObject itsAngelEffect;
    public GUIStyle itsMenuStyle;
    public GUIStyle itsPaleStyle;
    public GUIStyle itsHelpStyle;
    public GUIStyle itsButtonStyle;
    public TextAsset[] itsHelpText;
    public AudioClip itsFwdSound;
    public AudioClip itsBwdSound;
    public float itsSoundVolume;
    /// <summary>
    /// These are static, so every instance shares the loaded help pages, the current page and the
    /// bound, and they persist after this object is destroyed.
    /// </summary>
    private static string[] itsHelpString;
    private static int itsHelpPage;
    /// <summary>
    /// -1 marks the help pages as not yet loaded; HelpSetup sets it to the index of the last page.
    /// </summary>
    private static int itsHelpBound = -1;
    private AudioSource itsAudio;
    private AngelMotor itsAngelMotor;
    private GameObject itsAngelLight;
    private bool isMenuAvail;
    /// <summary>
    /// -1 before the first approach, 0 main page, 10 level select, 20 rules, 30 help window, 40
    /// quit, 90 to 96 a chosen level, 99 quit confirmed, 101 ended by StartRunning.
    /// </summary>
    private int itsMenuStatus;
    /// <summary>
    /// Copy of the "ClearLevel" preference, reread each time the menu opens; it decides which
    /// levels can be chosen.
    /// </summary>
    private int itsClearLevel;
    private Matrix4x4 itsGuiMatrix;

    public virtual IEnumerator Start()
    {
        itsAudio = audio;
        itsAngelMotor = (AngelMotor)GetComponent(typeof(AngelMotor));
        itsAngelLight = GameObject.Find("AngelLight");
        itsClearLevel = 0;
        isMenuAvail = false;
        // Initial GUI matrix; ChangeGuiMatrix can replace it later.
        itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
        itsMenuStatus = -1;
        // Polls ten times a second until a final choice is made; only Update, OnGUI and
        // StartRunning set the status, and this loop only reads it.
        while (itsMenuStatus < 90)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // Status 101 comes only from StartRunning, so no level was chosen: the world receives -1
        // and the angel is removed without its departure effect.
        if (itsMenuStatus == 101)
        {
            ((GameWorldController)GameObject.Find("MasterCube").GetComponent(typeof(GameWorldController))).ActionCommand(-1);
            UnityEngine.Object.Destroy(gameObject);
        }
        else
        {
            ((GameWorldController)GameObject.Find("MasterCube").GetComponent(typeof(GameWorldController))).ActionCommand(itsMenuStatus - 90);
            // For example, key 3 sets status 93, so the world received 3 in the call above;
            // confirming quit sets 99, which sends 9.
            itsAngelMotor.GoAway();
            yield return new WaitForSeconds(0.05f);
            // The effect appears 0.2 units above this object, shortly after the angel starts
            // leaving.
            UnityEngine.Object.Instantiate(itsAngelEffect, transform.position + Vector3.up * 0.2f, transform.rotation);
        }
    }

    public virtual void Update()
    {
        // Its length is the player's distance and its angle from Vector2.up tells whether the
        // player stands in front of the angel.
        Vector2 playerDirection = itsAngelMotor.GetPlayerDirection();
        // Opening needs a distance below 2 and an angle below 30 degrees, but closing waits for a
        // distance over 2.1 or an angle over 31, so the menu does not flicker at the border.
        if (isMenuAvail)
        {
            if (!itsAngelLight.renderer.isVisible)
                isMenuAvail = false;
            if (!(2.1f >= playerDirection.magnitude))
                isMenuAvail = false;
            if (!(31 >= Vector2.Angle(playerDirection, Vector2.up)))
                isMenuAvail = false;
        }
        else if (itsAngelLight.renderer.isVisible && !(playerDirection.magnitude >= 2) && !(Vector2.Angle(playerDirection, Vector2.up) >= 30) && itsMenuStatus < 90)
        {
            // Each reopening goes back to the main page and rereads the clear level; the status
            // check keeps the menu from reopening once a final choice is made.
            isMenuAvail = true;
            itsMenuStatus = 0;
            itsClearLevel = PlayerPrefs.GetInt("ClearLevel", 0);
        }
        // Number keys skip the pages: key 0 chooses status 90 and key n chooses 90 + n, but keys 2
        // to 6 need a clear level of at least n - 1, e.g. key 4 works only when itsClearLevel is 3
        // or more. Every block rechecks isMenuAvail, so at most one key is taken per frame.
        if (isMenuAvail)
            if (Input.GetKeyDown("0") || Input.GetKeyDown("[0]"))
            {
                itsMenuStatus = 90;
                isMenuAvail = false;
                itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
            }
        if (isMenuAvail)
            if (Input.GetKeyDown("1") || Input.GetKeyDown("[1]"))
            {
                itsMenuStatus = 91;
                isMenuAvail = false;
                itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
            }
        if (isMenuAvail)
            if (Input.GetKeyDown("2") || Input.GetKeyDown("[2]"))
                if (1 <= itsClearLevel)
                {
                    itsMenuStatus = 92;
                    isMenuAvail = false;
                    itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                }
        if (isMenuAvail)
            if (Input.GetKeyDown("3") || Input.GetKeyDown("[3]"))
                if (2 <= itsClearLevel)
                {
                    itsMenuStatus = 93;
                    isMenuAvail = false;
                    itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                }
        if (isMenuAvail)
            if (Input.GetKeyDown("4") || Input.GetKeyDown("[4]"))
                if (3 <= itsClearLevel)
                {
                    itsMenuStatus = 94;
                    isMenuAvail = false;
                    itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                }
        if (isMenuAvail)
            if (Input.GetKeyDown("5") || Input.GetKeyDown("[5]"))
                if (4 <= itsClearLevel)
                {
                    itsMenuStatus = 95;
                    isMenuAvail = false;
                    itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                }
        if (isMenuAvail)
            if (Input.GetKeyDown("6") || Input.GetKeyDown("[6]"))
                if (5 <= itsClearLevel)
                {
                    itsMenuStatus = 96;
                    isMenuAvail = false;
                    itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                }
    }

    public virtual void OnGUI()
    {
        // Drawn only while the menu is open, with every rectangle transformed by itsGuiMatrix.
        if (isMenuAvail)
        {
            GUI.matrix = itsGuiMatrix;
            if (itsMenuStatus == 0)
            {
                // Each page is a 780-wide group at y 350 holding up to five rows, each 40 high and
                // spaced 50 apart.
                GUI.BeginGroup(new Rect(10, 350, 780, 240));
                GUI.Label(new Rect(0, 0, 780, 40), "ちょっと遊んで行くかい？", itsMenuStyle);
                if (GUI.Button(new Rect(0, 50, 780, 40), "◆ はい。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000（ゲーム開始）", itsMenuStyle))
                {
                    itsMenuStatus = 10;
                    itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                }
                if (GUI.Button(new Rect(0, 100, 780, 40), "◆ 何をするのですか。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000（ゲーム説明）", itsMenuStyle))
                {
                    itsMenuStatus = 20;
                    itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                }
                if (GUI.Button(new Rect(0, 150, 780, 40), "◆ 詳しい事を知りたいです。\u3000\u3000\u3000\u3000\u3000（ゲーム解説）", itsMenuStyle))
                {
                    // Help pages load on first use; with one page or none the bound stays 0, so
                    // they are loaded again on every visit.
                    if (itsHelpBound < 1)
                        HelpSetup();
                    itsMenuStatus = 30;
                    itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                }
                if (GUI.Button(new Rect(0, 200, 780, 40), "◆ 帰ります。\u3000\u3000\u3000\u3000\u3000\u3000\u3000（アプリケーション終了）", itsMenuStyle))
                {
                    itsMenuStatus = 40;
                    itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                }
                GUI.EndGroup();
            }
            else if (itsMenuStatus == 10)
            {
                GUI.BeginGroup(new Rect(10, 350, 780, 240));
                GUI.Label(new Rect(0, 0, 780, 40), "レベルを選んでね。", itsMenuStyle);
                if (GUI.Button(new Rect(0, 50, 780, 40), "◆ Level-1 練習", itsMenuStyle))
                {
                    itsMenuStatus = 91;
                    itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                }
                // Level 2 is a button only once at least one level is cleared, and level 3 only
                // once two are; otherwise the entry is an inactive label in itsPaleStyle. This
                // page offers levels 1 to 3 only, while the keys reach up to level 6.
                if (0 < itsClearLevel)
                {
                    if (GUI.Button(new Rect(0, 100, 780, 40), "◆ Level-2 簡単", itsMenuStyle))
                    {
                        itsMenuStatus = 92;
                        itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                    }
                }
                else
                    GUI.Label(new Rect(0, 100, 780, 40), "◆ Level-2 簡単", itsPaleStyle);
                if (1 < itsClearLevel)
                {
                    if (GUI.Button(new Rect(0, 150, 780, 40), "◆ Level-3 困難", itsMenuStyle))
                    {
                        itsMenuStatus = 93;
                        itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                    }
                }
                else
                    GUI.Label(new Rect(0, 150, 780, 40), "◆ Level-3 困難", itsPaleStyle);
                if (GUI.Button(new Rect(0, 200, 780, 40), "◆ 戻る", itsMenuStyle))
                {
                    itsMenuStatus = 0;
                    itsAudio.PlayOneShot(itsBwdSound, itsSoundVolume);
                }
                GUI.EndGroup();
            }
            else if (itsMenuStatus == 20)
            {
                GUI.BeginGroup(new Rect(10, 350, 780, 240));
                GUI.Label(new Rect(0, 0, 780, 40), "このフィールドに現れる小鬼たちを全て倒すんだ。", itsMenuStyle);
                GUI.Label(new Rect(0, 50, 780, 40), "小鬼はジャンプして頭を蹴れば倒せるから。", itsMenuStyle);
                GUI.Label(new Rect(0, 100, 780, 40), "逆に自分が頭を蹴られたら負けだからね。", itsMenuStyle);
                GUI.Label(new Rect(0, 150, 780, 40), "それだけの事だから簡単だと思うよ。", itsMenuStyle);
                if (GUI.Button(new Rect(0, 200, 780, 40), "◆ わかりました。", itsMenuStyle))
                {
                    itsMenuStatus = 0;
                    itsAudio.PlayOneShot(itsBwdSound, itsSoundVolume);
                }
                GUI.EndGroup();
            }
            else if (itsMenuStatus == 30)
                GUI.Window(0, new Rect(0, 0, 800, 600), windowId => HelpWindow(), itsHelpString[itsHelpPage], itsHelpStyle);
            else if (itsMenuStatus == 40)
            {
                // In the editor or the web player, the quit choice only shows a notice and returns
                // to the main page; elsewhere, confirming sets status 99.
                if (Application.isEditor || Application.isWebPlayer)
                {
                    GUI.BeginGroup(new Rect(10, 350, 780, 240));
                    GUI.Label(new Rect(0, 0, 780, 40), "これはWebPlayer版だよ。", itsMenuStyle);
                    GUI.Label(new Rect(0, 50, 780, 40), "終了する時は、ブラウザのページを閉じてね。", itsMenuStyle);
                    if (GUI.Button(new Rect(0, 100, 780, 40), "◆ わかりました。", itsMenuStyle))
                    {
                        itsMenuStatus = 0;
                        itsAudio.PlayOneShot(itsBwdSound, itsSoundVolume);
                    }
                    // The rows at 150 and 200 are drawn empty in the menu style, so the group
                    // keeps all five rows.
                    GUI.Label(new Rect(0, 150, 780, 40), string.Empty, itsMenuStyle);
                    GUI.Label(new Rect(0, 200, 780, 40), string.Empty, itsMenuStyle);
                    GUI.EndGroup();
                }
                else
                {
                    GUI.BeginGroup(new Rect(10, 350, 780, 240));
                    GUI.Label(new Rect(0, 0, 780, 40), "本当に帰るのかい？", itsMenuStyle);
                    if (GUI.Button(new Rect(0, 50, 780, 40), "◆ はい。", itsMenuStyle))
                    {
                        itsMenuStatus = 99;
                        itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
                    }
                    if (GUI.Button(new Rect(0, 100, 780, 40), "◆ いいえ。", itsMenuStyle))
                    {
                        itsMenuStatus = 0;
                        itsAudio.PlayOneShot(itsBwdSound, itsSoundVolume);
                    }
                    GUI.Label(new Rect(0, 150, 780, 40), string.Empty, itsMenuStyle);
                    GUI.Label(new Rect(0, 200, 780, 40), string.Empty, itsMenuStyle);
                    GUI.EndGroup();
                }
            }
        }
    }

    /// <summary>
    /// Copies each help TextAsset's text into the shared page array and starts at the first page.
    /// With 3 assets the bound is 2 and pages 0 to 2 exist; with none, a single placeholder page
    /// makes the bound 0.
    /// </summary>
    private void HelpSetup()
    {
        int i = 0;
        itsHelpBound = itsHelpText.Length - 1;
        if (itsHelpBound < 0)
        {
            itsHelpBound = 0;
            itsHelpString = new string[1];
            itsHelpString[0] = "Help text is not exist.";
        }
        else
        {
            itsHelpString = new string[itsHelpBound + 1];
            i = 0;
            for (; i <= itsHelpBound; i++)
                itsHelpString[i] = itsHelpText[i].text;
        }
        itsHelpPage = 0;
    }

    /// <summary>
    /// Drawn inside the help window, whose title is the current page's text. Next and Last appear
    /// only before the last page, and Previous and First only after the first, so the index stays
    /// between 0 and itsHelpBound; e.g. with bound 2 on page 1, all four buttons show. Back returns
    /// to the main page but keeps the page index for the next visit.
    /// </summary>
    private void HelpWindow()
    {
        if (itsHelpPage < itsHelpBound)
        {
            if (GUI.Button(new Rect(470, 550, 100, 40), "次へ", itsButtonStyle))
            {
                itsHelpPage = itsHelpPage + 1;
                itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
            }
            if (GUI.Button(new Rect(590, 550, 100, 40), "最後へ", itsButtonStyle))
            {
                itsHelpPage = itsHelpBound;
                itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
            }
        }
        if (0 < itsHelpPage)
        {
            if (GUI.Button(new Rect(230, 550, 100, 40), "前へ", itsButtonStyle))
            {
                itsHelpPage = itsHelpPage - 1;
                itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
            }
            if (GUI.Button(new Rect(110, 550, 100, 40), "最初へ", itsButtonStyle))
            {
                itsHelpPage = 0;
                itsAudio.PlayOneShot(itsFwdSound, itsSoundVolume);
            }
        }
        if (GUI.Button(new Rect(350, 550, 100, 40), "戻る", itsButtonStyle))
        {
            itsMenuStatus = 0;
            itsAudio.PlayOneShot(itsBwdSound, itsSoundVolume);
        }
    }

    /// <summary>
    /// Ends a menu that has no final choice yet; a status already at 90 or above is left for Start
    /// to act on.
    /// </summary>
    public virtual void StartRunning()
    {
        if (itsMenuStatus < 90)
        {
            itsMenuStatus = 101;
            isMenuAvail = false;
        }
    }

    /// <summary>
    /// The new matrix takes effect on the next OnGUI call.
    /// </summary>
    public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        itsGuiMatrix = theGuiMatrix;
    }
}
