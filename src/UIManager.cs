/*
 * Polls the screen's aspect and raises an event when it changes between landscape and portrait. It
 * also holds a reference resolution and a check for one exact screen size.
 */
using UnityEngine;

public class UIManager : MonoSingleton<UIManager>
{
    #region PublicProperties
    [Header("Resolution")]
    public ScreenOrientation CurrentOrientationLandscapeOrPortrait;
    #endregion

    #region PublicFields
    /// <summary>
    /// The default is a 1080×1920 portrait reference.
    /// </summary>
    public Vector2 referenceResolution = new Vector2(1080f, 1920f);
    public event EventOrientation eventOrientation;
    #endregion

    #region PrivateFields
    #endregion

    #region PrivateProperties
    #endregion

    #region Unity LifeCycle
    /// <summary>
    /// Orientation is polled on each physics step rather than each rendered frame.
    /// </summary>
    public void FixedUpdate()
    {
        this.CheckOrientation();
    }
    #endregion

    #region PublicMethod
    #endregion

    #region PrivateMethod
    private void CheckOrientation()
    {
        // With no subscriber the check is skipped, so the stored orientation is not updated until
        // something subscribes.
        if (this.eventOrientation == null)
        {
            return;
        }

        // Only width greater than height counts as landscape, so a square screen reads as
        // portrait.
        ScreenOrientation orientation = Screen.width > Screen.height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;

        // The event fires only on a change; for example, rotating from 1080×1920 to 1920×1080
        // fires it once with LandscapeLeft.
        if (CurrentOrientationLandscapeOrPortrait != ScreenOrientation.LandscapeLeft && orientation == ScreenOrientation.LandscapeLeft)
        {
            this.CurrentOrientationLandscapeOrPortrait = ScreenOrientation.LandscapeLeft;
            this.eventOrientation(CurrentOrientationLandscapeOrPortrait);
            return;
        }

        if (CurrentOrientationLandscapeOrPortrait != ScreenOrientation.Portrait && orientation == ScreenOrientation.Portrait)
        {
            this.CurrentOrientationLandscapeOrPortrait = ScreenOrientation.Portrait;
            this.eventOrientation(CurrentOrientationLandscapeOrPortrait);
            return;
        }
    }
    #endregion

    #region UnityClass

    public delegate void EventOrientation(ScreenOrientation orientation);

    #endregion


    public bool IsNotchScreen()
    {
        // Only this exact pixel size counts; its rotated form, 2436×1125, does not.
        if (Screen.width == 1125 && Screen.height == 2436)
        {
            return true;
        }

        return false;
    }
}
