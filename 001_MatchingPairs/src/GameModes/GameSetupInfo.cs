/*
 * Holds the values used to set up a game as plain settable properties with no logic: several
 * textures, the screen size, the Game, a card count and a locked-cards start index.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Matching_Pairs.GameModes
{
  public class GameSetupInfo
  {
    public Texture2D BackTexture { get; set; }

    public Vector2 ScreenSize { get; set; }

    public Game Game { get; set; }

    public int CardCount { get; set; }

    public int LockedCardsStartIndex { get; set; }

    public Texture2D CardTexture { get; set; }

    public Texture2D SelectorTexture { get; set; }

    public Texture2D CursorTexture { get; set; }

    public Texture2D PauseTexture { get; set; }

    public Texture2D AButtonTexture { get; set; }
  }
}
