/*
 * Holds one grid cell's card, its index and its screen position.
 */
using Microsoft.Xna.Framework;

namespace Matching_Pairs.GameModes.Objects
{
    public class GridSquare : IIndexed
    {
        public Card Card { get; set; }
        public int Index { get; set; }
        public Vector2 Position { get; set; }
    }
}
