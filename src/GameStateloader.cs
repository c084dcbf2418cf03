/*
 * Declares two static game-state loading methods whose bodies are empty, so calls do nothing.
 */
using Velvomex.Utils;

public class GameStateloader
{
    public static void LoadDefaultGameState()
    {
    }

    public static void LoadInitialGameState(string[] elements)
    {
    }
}
