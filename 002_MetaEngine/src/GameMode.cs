/*
 * Four game modes as int values, numbered 0 to 3 in order.
 */
namespace MetaEngine
{
    public enum GameMode : int
    {
        SinglePlayer,
        SinglePlayerSpeed,
        MultiPlayer,
        MultiplayerSpeed,
    }
}
