// Each name is the name of its scene
public enum SceneType
{
    FirstLoad,
    Title,
    Lobby,
    Game
}
