/*
 * Game-over screen. Load fills a 65x23 grid of scaled-down card sprites with random textures,
 * leaving one random cell for the boo sprite. Draw paints the grid, boo, a count of unlocked cards
 * and the game-over overlay. Update clears the music flag every frame and returns to the main menu
 * on A, Start, Back or B. Load must run before Draw, because Draw reads goCardSprites.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MetaEngine;
using MetaEngine.Graphics;
using Matching_Pairs.GameModes;
using Matching_Pairs.GameModes.Persistence;

namespace Matching_Pairs
{
    public class GameOver
    {
        #region Fields

        static Random rand;

        /// <summary>
        /// Grid cell, not pixel, where boo sits.
        /// </summary>
        static int boox;
        static int booy;

        /// <summary>
        /// Pixel spacing between cells: cell (x, y) is drawn at (x*20, y*28), so the last cell (64,
        /// 22) is at (1280, 616).
        /// </summary>
        static public int xScale = 20;
        static public int yScale = 28;
        static public int noWide = 65;
        static public int noHigh = 23;

        static Vector2 cardScale = new Vector2(.3f, .3f);

        public static Sprite[,] goCardSprites;

        static private Sprite boo;

        static private Vector2 booPos;

        static private Vector2 cardPos;

        private SinglePlayerGame singlePlayerGame;
        #endregion

        #region Methods

        public static void Load()
        {
            goCardSprites = new Sprite[noWide, noHigh];
            rand = new Random((int)DateTime.UtcNow.Ticks);

            boo = ContentLoader.boo;
            // Next excludes its upper bound, so boox runs from 0 to 64 and booy from 0 to 22,
            // always inside the grid.
            boox = rand.Next(0, noWide);
            booy = rand.Next(0, noHigh);
            boo.SetPosition = new Vector2(boox * xScale, booy * yScale);
            boo.Scale = cardScale;
            booPos = new Vector2(boox, booy);

            for (int x = 0; x < noWide; x++)
            {
                for (int y = 0; y < noHigh; y++)
                {
                    cardPos = new Vector2(x, y);
                    // The boo cell is left null in the array. Draw skips the same cell, so no null
                    // sprite is drawn.
                    if (cardPos != booPos)
                    {
                        // Each other cell gets a texture index from 0 to 48, chosen at random.
                        goCardSprites[x, y] = new Sprite(ContentLoader.cardTextures[rand.Next(0, 49)], new Vector2(x * xScale, y * yScale));
                        goCardSprites[x, y].Scale = cardScale;
                    }
                }
            }
        }


        public static void Update(GameTime gameTime)
        {
            MusicManager.musicPlaying = false;

            if (ControllerManager.backJustPressedAny ||
                ControllerManager.aJustPressedAny ||
                ControllerManager.startJustPressedAny ||
                ControllerManager.bJustPressedAny)
            {
                StateManager.ChangeState(GameState.MainMenu);
            }
        }

        public static void Draw(CustomSpriteBatch spriteBatch, Microsoft.Xna.Framework.GameTime gameTime)
        {
            for (int x = 0; x < noWide; x++)
            {
                for (int y = 0; y < noHigh; y++)
                {
                    cardPos = new Vector2(x, y);
                    if (cardPos != booPos)
                    {
                        goCardSprites[x, y].Draw(spriteBatch);
                    }
                }
            }
            boo.Draw(spriteBatch);
            // The count comes from the save-game singleton at draw time, so it reflects any
            // unlocks made since Load.
            spriteBatch.DrawString(ContentLoader.largeFont, String.Format("PROGRESS: {0} OF 50 CARDS UNLOCKED", MatchingPairsSaveGame.Instance.UnlockedCards.Count.ToString()), new Vector2(200, 630), Color.White);
            ContentLoader.gameOverSprite.Draw(spriteBatch);
        }
        #endregion
    }
}
