/// <summary>
/// Build index 1, the game.
/// </summary>
static class GameScene
{
    public static void Build()
    {
    }
}
