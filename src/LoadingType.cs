/// <summary>
/// The kinds of scene-change cover; Dissolve is the only one.
/// </summary>
public enum LoadingType
{
    Dissolve
}
