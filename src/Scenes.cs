/// <summary>
/// Scenes the navigator can exit to, including a separate start scene used after the game is
/// finished.
/// </summary>
public enum Scenes
{
    SceneStart,
    SceneArchipelago,
    SceneGame,
    SceneBuilder,
    SceneBoat,
    SceneStartAfterGameFinished
}
