/// <summary>
/// The state of the match that outlives its scene.
/// </summary>
public static class GameStateManager
{
    /// <summary>
    /// The winning player's index.
    /// </summary>
    public static int Winner;
}
