/*
 * Shows a small shadow on/off toggle in the GUI and stores the choice in PlayerPrefs key
 * "CharacterShadowEnable", which is set to 1 on the first run. The value goes to
 * ShadowProjectorController's static flag at Start and on every change. The toggle panel is drawn
 * only while itsToolDelay is still in the future. Hovering the icon area with the cursor visible
 * pushes that time 0.5 s ahead, so the panel opens on hover and closes half a second after the
 * cursor leaves.
 */
using UnityEngine;

[System.Serializable]
public class ShadowEnableManager : MonoBehaviour
{
    public Texture[] itsShadowEnablePicture;
    public GUIStyle itsBackStyle;
    public GUIStyle itsControlStyle;
    private bool itsShadowEnable;
    private float itsToolDelay;
    private Matrix4x4 itsGuiMatrix;
    public ShadowEnableManager()
    {
        itsShadowEnablePicture = new Texture[2];
    }
    public virtual void Start()
    {
        if (!PlayerPrefs.HasKey("CharacterShadowEnable"))
        {
            PlayerPrefs.SetInt("CharacterShadowEnable", 1);
            PlayerPrefs.Save();
        }
        itsShadowEnable = 0 < PlayerPrefs.GetInt("CharacterShadowEnable");
        ShadowProjectorController.SetShadowEnable(itsShadowEnable);
        itsToolDelay = 0;
        itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
    }
    public virtual void OnGUI()
    {
        var toggleValue = default(bool);
        var pictureIndex = default(int);
        GUI.matrix = itsGuiMatrix;
        GUI.BeginGroup(new Rect(753, 24, 48, 24), string.Empty);
        // While the panel is closed, an unstyled label over the icon carries the same "ShadowArea"
        // tooltip, so hovering there can reopen it.
        if (!(Time.time >= itsToolDelay))
        {
            GUI.Label(new Rect(0, 0, 48, 24), new GUIContent(string.Empty, "ShadowArea"), itsBackStyle);
            toggleValue = GUI.Toggle(new Rect(5, 5, 15, 14), itsShadowEnable, string.Empty, itsControlStyle);
            // Saves only when the toggle really changed, because OnGUI runs several times per
            // frame.
            if (toggleValue != itsShadowEnable)
            {
                itsShadowEnable = toggleValue;
                ShadowProjectorController.SetShadowEnable(itsShadowEnable);
                PlayerPrefs.SetInt("CharacterShadowEnable", !itsShadowEnable ? 0 : 1);
                PlayerPrefs.Save();
            }
        }
        else
            GUI.Label(new Rect(24, 0, 24, 24), new GUIContent(string.Empty, "ShadowArea"));
        // GUI.tooltip holds the tooltip of the control under the mouse, set by whichever label
        // above was drawn.
        if (GUI.tooltip == "ShadowArea" && Screen.showCursor)
            itsToolDelay = Time.time + 0.5f;
        // Index 0 is the off picture and 1 the on picture; the constructor sizes the array to two
        // entries.
        pictureIndex = !itsShadowEnable ? 0 : 1;
        GUI.DrawTexture(new Rect(27, 4, 16, 16), itsShadowEnablePicture[pictureIndex]);
        GUI.EndGroup();
    }
    public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        itsGuiMatrix = theGuiMatrix;
    }
}
