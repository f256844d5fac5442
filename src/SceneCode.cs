/// <summary>
/// Scenes by build index.
/// </summary>
public enum SceneCode
{
    InitializationScene = 0,
    GameScene = 1
}
