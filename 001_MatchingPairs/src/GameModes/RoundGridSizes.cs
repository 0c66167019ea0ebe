/*
 * Maps a round number to grid columns (X) and rows (Y). The grid grows every three rounds, from
 * 2x3 up to 6x5 at round 18. Rounds not in the table, such as 19 and above or 0, get 8x5. In trial
 * mode rounds above 7 are treated as round 7.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Matching_Pairs.GameModes
{
  public class RoundGridSizes
  {
    private const int MAX_TRIAL_GRID_ROUND = 7;
    private static readonly Dictionary<int, Vector2> GRID_SIZES = new Dictionary<int, Vector2>
{
    {1, new Vector2(2, 3)},
    {2, new Vector2(2, 3)},
    {3, new Vector2(2, 3)},
    {4, new Vector2(4, 3)},
    {5, new Vector2(4, 3)},
    {6, new Vector2(4, 3)},
    {7, new Vector2(4, 4)},
    {8, new Vector2(4, 4)},
    {9, new Vector2(4, 4)},
    {10, new Vector2(5, 4)},
    {11, new Vector2(5, 4)},
    {12, new Vector2(5, 4)},
    {13, new Vector2(6, 4)},
    {14, new Vector2(6, 4)},
    {15, new Vector2(6, 4)},
    {16, new Vector2(6, 5)},
    {17, new Vector2(6, 5)},
    {18, new Vector2(6, 5)}
};

    private static readonly Vector2 MAX_GRID_SIZE = new Vector2(8, 5);
    /// <summary>
    /// Read once, when the type is first initialised.
    /// </summary>
    private static readonly bool isTrialMode = Guide.IsTrialMode;

    public static Vector2 GetGridSizeForRound(int round)
    {
      // For example, round 12 in trial mode becomes round 7 and gets 4x4, while round 19 outside
      // trial mode is missing from the table and gets 8x5.
      round = ClampToMaxSizeForTrialMode(round);
      var isMaxRound = !GRID_SIZES.ContainsKey(round);
      if (isMaxRound)
      {
        return MAX_GRID_SIZE;
      }
      return GRID_SIZES[round];
    }

    private static int ClampToMaxSizeForTrialMode(int round)
    {
      if (isTrialMode && round > MAX_TRIAL_GRID_ROUND)
      {
        return MAX_TRIAL_GRID_ROUND;
      }
      return round;
    }

  }
}
