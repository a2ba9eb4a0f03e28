using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Follows the screen orientation: the reference resolution's x and y are swapped in landscape.
/// </summary>
public class DynamicCanvasScaler : CanvasScaler
{
    private void Start()
    {
        MonoSingleton<UIManager>.Instance.eventOrientation += OnOrientation;
    }

    private void OnOrientation(ScreenOrientation orientation)
    {
        var resolution = MonoSingleton<UIManager>.Instance.referenceResolution;

        if (orientation == ScreenOrientation.LandscapeLeft)
            referenceResolution = new Vector2(resolution.y, resolution.x);
        else
            referenceResolution = resolution;
    }
}
