/*
 * Names the two players a game can have, One and Two.
 */
namespace Matching_Pairs.GameModes.Objects
{
    public enum Player
    {
        One, Two
    }
}
