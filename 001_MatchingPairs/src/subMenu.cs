/*
 * Game-mode selection menu with four entries. Up and down move a wrapping selection, and A or
 * Start sets the chosen entry's game mode and switches to the playing state. B or Back returns to
 * the main menu. Each entry has two sprites: the selected entry gets the selected tint and
 * flickers between its two sprites on a short timer, while the others show their second sprite.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MetaEngine;
using MetaEngine.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Matching_Pairs
{
    public class SubMenu : StateManager
    {
        #region variables

        private Texture2D[] menuTextures;
        int selectedItem;

        Sprite[] firstMenuSprites;
        Sprite[] SecondMenuSprites;

        Color nonSelectedTint;
        int noOfItems;

        Color SelColor;
        string ContentFolder;

        public static SpriteFont largeFont;

        /// <summary>
        /// Seconds since the last flicker cycle began; it starts at 0.2, so the first frame already
        /// shows the selected entry's first sprite.
        /// </summary>
        double cycleTimer = 0.2f;
        float timerMax = 0.4f;

        Vector2 movement = new Vector2(1.0f, 0.0f);
        Vector2 speed = new Vector2(1.0f, 0.0f);

        Sprite background;
        #endregion
        public static bool setUp = true;
        /// <summary>
        /// Exactly four items are expected: indices 0 to 3 are filled by hand, so fewer items
        /// overflow the arrays, and more leave null sprites for the loop to hit.
        /// </summary>
        public SubMenu(Vector2 startingPos, int spacing, int numberOfItems, Vector2 scale, Color normalColor, Color selColor, string contentFolder, Game game)
            : base(game)
        {
            #region blablabla
            menuTextures = new Texture2D[numberOfItems];
            firstMenuSprites = new Sprite[numberOfItems];
            SecondMenuSprites = new Sprite[numberOfItems];
            background = ContentLoader.menuBackground;

          
            
            noOfItems = numberOfItems;
            ContentFolder = contentFolder;
            nonSelectedTint = normalColor;
            SelColor = selColor;


            firstMenuSprites[0] = new Sprite(game.Content.Load<Texture2D>("Menu//GameModeMenu//sp1"), Vector2.Zero, new Rectangle(0, 0, 300, 100), scale, nonSelectedTint, Vector2.Zero);
            firstMenuSprites[1] = new Sprite(game.Content.Load<Texture2D>("Menu//GameModeMenu//sps1"), Vector2.Zero, new Rectangle(0, 0, 300, 100), scale, nonSelectedTint, Vector2.Zero);
            firstMenuSprites[2] = new Sprite(game.Content.Load<Texture2D>("Menu//GameModeMenu//mp1"), Vector2.Zero, new Rectangle(0, 0, 300, 100), scale, nonSelectedTint, Vector2.Zero);
            firstMenuSprites[3] = new Sprite(game.Content.Load<Texture2D>("Menu//GameModeMenu//mps1"), Vector2.Zero, new Rectangle(0, 0, 300, 100), scale, nonSelectedTint, Vector2.Zero);

            SecondMenuSprites[0] = new Sprite(game.Content.Load<Texture2D>("Menu//GameModeMenu//sp2"), Vector2.Zero, new Rectangle(0, 0, 300, 100), scale, nonSelectedTint, Vector2.Zero);
            SecondMenuSprites[1] = new Sprite(game.Content.Load<Texture2D>("Menu//GameModeMenu//sps2"), Vector2.Zero, new Rectangle(0, 0, 300, 100), scale, nonSelectedTint, Vector2.Zero);
            SecondMenuSprites[2] = new Sprite(game.Content.Load<Texture2D>("Menu//GameModeMenu//mp2"), Vector2.Zero, new Rectangle(0, 0, 300, 100), scale, nonSelectedTint, Vector2.Zero);
            SecondMenuSprites[3] = new Sprite(game.Content.Load<Texture2D>("Menu//GameModeMenu//mps2"), Vector2.Zero, new Rectangle(0, 0, 300, 100), scale, nonSelectedTint, Vector2.Zero);

            // Entry i sits i * (spacing + Height) below startingPos. With Y 100, spacing 10 and
            // Height 100, entries 1 and 2 land at 210 and 320. Entry 3 subtracts 13 inside the
            // product, giving 100 + 3 * 97 = 391 instead of 430.
            for (int i = 0; i < numberOfItems; i++)
            {
                if (i != 3)
                {
                    firstMenuSprites[i].SetPosition = new Vector2(startingPos.X, startingPos.Y + (i * (spacing + firstMenuSprites[i].Height)));
                    SecondMenuSprites[i].SetPosition = new Vector2(startingPos.X, startingPos.Y + (i * (spacing + firstMenuSprites[i].Height)));
                }
                else
                {
                    firstMenuSprites[i].SetPosition = new Vector2(startingPos.X, startingPos.Y + (i * (spacing + firstMenuSprites[i].Height - 13)));
                    SecondMenuSprites[i].SetPosition = new Vector2(startingPos.X, startingPos.Y + (i * (spacing + firstMenuSprites[i].Height - 13)));
                }
            }
            #endregion
        }

        public void Update(GameTime gameTime)
        {
            // The count wraps to zero once it reaches timerMax (0.4 s), then grows by the frame
            // time.
            if (cycleTimer >= timerMax)
            {
                cycleTimer = 0.0f;
            }
            cycleTimer += gameTime.ElapsedGameTime.TotalSeconds;

            #region seltui
            for (int i = 0; i < noOfItems; i++)
            {
                // Both sprites of an entry get the same tint, so whichever one Draw picks shows
                // the selection.
                if (i == selectedItem)
                {
                    firstMenuSprites[i].Tint = SelColor;
                    SecondMenuSprites[i].Tint = SelColor;
                }
                else
                {
                    firstMenuSprites[i].Tint = nonSelectedTint;
                    SecondMenuSprites[i].Tint = nonSelectedTint;
                }

            }

            // Either gamepad or a keyboard edge works; the keyboard edge is detected by comparing
            // the current key state with the previous frame's.
            if (ControllerManager.upJustPressed1 || ControllerManager.upJustPressed2 || (ControllerManager.keyState.IsKeyDown(Keys.Up) && ControllerManager.keyStateOld.IsKeyUp(Keys.Up)))
            {
                selectedItem--;
            }
            if (ControllerManager.downJustPressed1 || ControllerManager.downJustPressed2 || (ControllerManager.keyState.IsKeyDown(Keys.Down) && ControllerManager.keyStateOld.IsKeyUp(Keys.Down)))
            {
                selectedItem++;
            }
            // Wraps the selection, so moving up from the first entry selects the last and moving
            // down from the last selects the first.
            if (selectedItem > noOfItems - 1)
            {
                selectedItem = 0;
            }
            else if (selectedItem < 0)
            {
                selectedItem = noOfItems - 1;
            }
            // Navigation is applied before this test, so if a move and a confirm land in the same
            // frame, the newly selected entry is started.
            if (selectedItem == 0 && (ControllerManager.aJustPressedAny || ControllerManager.startJustPressedAny))
            {
                // Start the match up game!!
                StateManager.ChangeMode(GameMode.SinglePlayer);
                StateManager.ChangeState(GameState.PlayingState);
            }
            else
                if (selectedItem == 1 && (ControllerManager.aJustPressedAny || ControllerManager.startJustPressedAny))
                {
                    // Start the speed match game!!
                    StateManager.ChangeMode(GameMode.SinglePlayerSpeed);
                    StateManager.ChangeState(GameState.PlayingState);
                }
                else
                    if (selectedItem == 2 && (ControllerManager.aJustPressedAny || ControllerManager.startJustPressedAny))
                    {
                        // Start the memory game!!
                        StateManager.ChangeMode(GameMode.MultiPlayer);
                        StateManager.ChangeState(GameState.PlayingState);
                    }
                    else
                        if (selectedItem == 3 && (ControllerManager.aJustPressedAny || ControllerManager.startJustPressedAny))
                        {
                            // Start the speedy memory game!!
                            StateManager.ChangeMode(GameMode.MultiplayerSpeed);
                            StateManager.ChangeState(GameState.PlayingState);
                        }

            #endregion
            // This check runs after the confirm checks, in the same frame.
            if (ControllerManager.bJustPressedAny || ControllerManager.backJustPressedAny)
            {
                StateManager.ChangeState(GameState.MainMenu);
            }
        }

        public void Draw(CustomSpriteBatch spriteBatch, GameTime gameTime)
        {
            ContentLoader.gameModeBackground.Draw(spriteBatch);
            
            for (int i = 0; i < noOfItems; i++)
            {
                // The selected entry shows its first sprite while the cycle count is between 0.2
                // and 0.4 s and its second sprite otherwise, so it alternates about every 0.2
                // seconds. Unselected entries always show the second sprite.
                if (cycleTimer >= 0.2f && i == selectedItem)
                {
                    firstMenuSprites[i].Draw(spriteBatch);
                }
                else
                {
                    SecondMenuSprites[i].Draw(spriteBatch);
                }

            }

        }
    }
}
