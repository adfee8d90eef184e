/*
 * Shows a hover-opened volume slider that sets AudioListener.volume and stores it in PlayerPrefs
 * key "SoundVolumeLevel", with 0.8 as the first-run default. The panel is drawn while itsToolDelay
 * is in the future, and hovering the "SoundArea" tooltip with the cursor visible keeps it open for
 * another 0.5 s. The icon always reflects the current level.
 */
using UnityEngine;

[System.Serializable]
public class SoundVolumeManager : MonoBehaviour
{
    public Texture[] itsSoundVolumePicture;
    public GUIStyle itsBackStyle;
    public GUIStyle itsHzSliderBaseStyle;
    public GUIStyle itsHzSliderThumbStyle;
    private float itsVoluneLevel;
    private float itsToolDelay;
    private Matrix4x4 itsGuiMatrix;
    public SoundVolumeManager()
    {
        itsSoundVolumePicture = new Texture[4];
    }
    public virtual void Start()
    {
        if (!PlayerPrefs.HasKey("SoundVolumeLevel"))
        {
            PlayerPrefs.SetFloat("SoundVolumeLevel", 0.8f);
            PlayerPrefs.Save();
        }
        itsVoluneLevel = PlayerPrefs.GetFloat("SoundVolumeLevel");
        AudioListener.volume = itsVoluneLevel;
        itsToolDelay = 0;
        itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
    }
    public virtual void OnGUI()
    {
        var sliderValue = default(float);
        var pictureIndex = default(int);
        GUI.matrix = itsGuiMatrix;
        GUI.BeginGroup(new Rect(701, 0, 100, 24), string.Empty);
        if (!(Time.time >= itsToolDelay))
        {
            GUI.Label(new Rect(0, 0, 100, 24), new GUIContent(string.Empty, "SoundArea"), itsBackStyle);
            sliderValue = GUI.HorizontalSlider(new Rect(5, 6, 70, 12), itsVoluneLevel, 0, 1, itsHzSliderBaseStyle, itsHzSliderThumbStyle);
            // Saves and applies only when the slider actually moved, because OnGUI runs several
            // times per frame.
            if (sliderValue != itsVoluneLevel)
            {
                itsVoluneLevel = sliderValue;
                AudioListener.volume = itsVoluneLevel;
                PlayerPrefs.SetFloat("SoundVolumeLevel", itsVoluneLevel);
                PlayerPrefs.Save();
            }
        }
        else
            GUI.Label(new Rect(76, 0, 24, 24), new GUIContent(string.Empty, "SoundArea"));
        if (GUI.tooltip == "SoundArea" && Screen.showCursor)
            itsToolDelay = Time.time + 0.5f;
        // Maps the level to one of four icons: up to 0.1 gives 0, up to 0.4 gives 1, up to 0.7
        // gives 2, and above that 3; the default 0.8 shows picture 3.
        pictureIndex = 0.4f >= itsVoluneLevel ? 0.1f >= itsVoluneLevel ? 0 : 1 : 0.7f >= itsVoluneLevel ? 2 : 3;
        GUI.DrawTexture(new Rect(80, 4, 16, 16), itsSoundVolumePicture[pictureIndex]);
        GUI.EndGroup();
    }
    public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        itsGuiMatrix = theGuiMatrix;
    }
}
