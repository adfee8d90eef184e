/*
 * Turns each shadow Projector on only while a global flag is set and its object is near the main
 * camera and in its view. The flag is static and set through SetShadowEnable, so one call switches
 * every instance. The camera is cached statically by the first Start. Projector.enabled is written
 * only when the wanted state differs from the current one.
 */
using UnityEngine;

[System.Serializable]
public class ShadowProjectorController : MonoBehaviour
{
    public float itsViewRange;
    private static Camera itsCamera;
    private static bool isShadowEnable;
    private Transform itsTransform;
    private Transform itsCameraTransform;
    private Projector itsProjector;
    private Bounds itsViewBounds;
    public virtual void Start()
    {
        if (!itsCamera)
            itsCamera = Camera.main;
        itsTransform = transform;
        itsCameraTransform = itsCamera.transform;
        itsProjector = (Projector)GetComponent(typeof(Projector));
        itsProjector.enabled = false;
        // These bounds are in viewport space: x from -0.05 to 1.05, y from -1.1 to 1.1, and depth
        // from 0 to itsViewRange, a small margin past the screen edges.
        itsViewBounds = new Bounds(new Vector3(0.5f, 0, itsViewRange * 0.5f), new Vector3(1.1f, 2.2f, itsViewRange));
    }
    public virtual void LateUpdate()
    {
        var position = new Vector3();
        var distance = 0.0f;
        var isVisible = default(bool);
        if (isShadowEnable)
        {
            position = itsTransform.position;
            distance = Vector3.Distance(itsCameraTransform.position, position);
            // The tests run in order: below ground is hidden, within 2 units is always shown even
            // off-screen, beyond itsViewRange is hidden, and anything else is shown if its
            // viewport point falls inside itsViewBounds.
            if (!(position.y >= 0))
                isVisible = false;
            else  if (!(distance >= 2))
                isVisible = true;
            else  if (!(itsViewRange >= distance))
                isVisible = false;
            else
                isVisible = itsViewBounds.Contains(itsCamera.WorldToViewportPoint(position));
        }
        else
            isVisible = false;
        if (isVisible)
        {
            if (!itsProjector.enabled)
                itsProjector.enabled = true;
        }
        else  if (itsProjector.enabled)
            itsProjector.enabled = false;
    }
    public static void SetShadowEnable(bool theValue)
    {
        isShadowEnable = theValue;
    }
}
