/// <summary>
/// The frame rate setting, a mutable static that starts at 60.
/// </summary>
public class GlobalSetting
{
    public static int FPS = 60;
}
