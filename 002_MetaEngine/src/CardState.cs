/*
 * Three card states as int values; ShowingFront is 0, the default.
 */
namespace MetaEngine
{
    public enum CardState : int
        {
            ShowingFront,
            ShowingBack,
            Matched
        }
}
