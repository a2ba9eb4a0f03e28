/// <summary>
/// Three lobby event kinds, named back, pack and stage.
/// </summary>
public enum EVENT_TYPE
{
    LOBBY_BACK,
    LOBBY_PACK,
    LOBBY_STAGE
}
