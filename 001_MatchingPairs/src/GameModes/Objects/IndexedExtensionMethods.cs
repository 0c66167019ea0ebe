using System;
using System.Collections.Generic;
using System.Linq;

namespace Matching_Pairs.GameModes.Objects
{
    public static class IndexedExtensionMethods
    {
        /// <summary>
        /// A single shared generator, so repeated shuffles in the same moment do not repeat the
        /// same order.
        /// </summary>
        static readonly Random random = new Random(DateTime.UtcNow.TimeOfDay.Milliseconds);

        /// <summary>
        /// Shuffles a list of cards by setting the index numbers to a random int
        /// and then re-sorting by that number.
        /// </summary>
        /// <param name="cards">List of cards to shuffle</param>
        public static void Shuffle(this List<Card> cards)
        {
            // Keys range from 0 to 999 and can repeat. Selection is cleared, so shuffled cards
            // start unselected.
            cards.ForEach(idx => { idx.Index = random.Next(0, 1000); idx.IsSelected = false; });
            cards.Sort((a, b) => a.Index.CompareTo(b.Index));
        }

        /// <summary>
        /// Shuffles a list of grid squares by setting the index numbers to a random int
        /// and then re-sorting by that number.
        /// </summary>
        /// <param name="gridSquares">List of grid squares to shuffle</param>
        public static void Shuffle(this List<GridSquare> gridSquares)
        {
            // Same method as the card shuffle, but IsSelected does not exist here and is left
            // alone.
            gridSquares.ForEach(idx => idx.Index = random.Next(0, 1000));
            gridSquares.Sort((a, b) => a.Index.CompareTo(b.Index));
        }

    }
}
