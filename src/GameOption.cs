using UnityEngine;

public class GameOption
{
    // The pack ids that the editor's pack buttons choose
    public static string[] packName = { "Basic", "Advanced", "Expert" };

    public static Color[] defaultColorSet =
    {
        new Color(0.91f, 0.30f, 0.24f),
        new Color(0.18f, 0.80f, 0.44f),
        new Color(0.20f, 0.60f, 0.86f),
        new Color(0.95f, 0.77f, 0.06f),
        new Color(0.61f, 0.35f, 0.71f)
    };
}
