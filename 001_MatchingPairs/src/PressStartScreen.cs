using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using MetaEngine;
using MetaEngine.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Matching_Pairs.GameModes.Persistence;

namespace Matching_Pairs
{
    public class PressStartScreen
    {
        private Sprite overlaySprite;
        public static SpriteFont largeFont;

        public static int xScale = 70;
        public static int yScale = 90;
        public static int noWide = 17;
        public static int noHigh = 7;

        public static Sprite[,] psCardSprites;
        private Random rand;
        public static Sprite mpLight;
        private bool showlight = false;
 
        private double timer = 0;
        // Map the position that the Press Start Screen first appears.
        private Vector2 postition = new Vector2(-25000, -10000);
        /// <summary>
        /// This vector is used to hold the scale
        /// rate at wich the Press start screen will 
        /// be after it appears on the screen
        /// </summary>
        private Vector2 scale = new Vector2(100, 100);
        /// <summary>
        /// This vector is used to hold the scale rate
        /// at wich the Press start screen will be
        /// after it appears on the screen
        ///  
        /// </summary>
        private Vector2 scaleModifier = new Vector2(1,1);
        /// <summary>
        /// This vector is used to hold the 
        /// positional value for the Press Start Screen
        /// </summary>
        private Vector2 positionModifier = new Vector2(253, 101);

        public PressStartScreen(ContentManager Content, string fileLocation) {
            overlaySprite = new Sprite(Content.Load<Texture2D>(fileLocation), postition);


            mpLight = new Sprite(Content.Load<Texture2D>("Menu//MainMenu//MatchingPairLight"), Vector2.Zero);
            ContentLoader.MenuOutline.SetPosition = new Vector2(-100, -50);
            psCardSprites = new Sprite[noWide, noHigh];
            rand = new Random((int)DateTime.UtcNow.Ticks);
            //Setting up card alyout for main menu
            for (int i = 0; i < noWide; i++)
            {
                for (int j = 0; j < noHigh; j++)
                {
                    // Random.Next's upper bound is exclusive, so indices 0 to 48 are used;
                    // cardTextures must hold at least 49 entries.
                    psCardSprites[i, j] = new Sprite(ContentLoader.cardTextures[rand.Next(0, 49)], Vector2.Zero);
                    psCardSprites[i, j].Scale = new Vector2(1.2f, 1.2f);
                }
            }
        }
        /// <param name="gameTime">The time elapsed since update was last called</param>
        public void Update(GameTime gameTime) {
            // Updates timer by timeElapsed
            timer += gameTime.ElapsedGameTime.TotalSeconds;
            // Scalling of the Press start screen
            if (scale.X > scaleModifier.X&&postition.X!=0) {
                // 0.020 Seconds will have elapsed before changes are made to position and scale
                if ( timer >= 0.02f) {
                    
                    timer = 0;

                    scale -= scaleModifier;
                    postition += positionModifier;
                }
            }
            else {
                // Snaps to the final place and scale, so any leftover from the stepping is
                // discarded.
                postition = new Vector2(0, 0);
                scale = Vector2.One;
                showlight = true;
                //Once scaling and positional adjustments have been made
                // The system will check to see if 
                // player one has pressed start AND if the
                // save game state is setup. 
                if (ControllerManager.playerOneAvailable && MatchingPairsSaveGame.IsStorageDeviceSetup) {
                    // If the 2 conditions are met. change the state to main menu
                    StateManager.ChangeState(GameState.MainMenu);
                }

            }
            // Controller setup comes first; the storage selector is only opened once player one is
            // known, since it is shown for that player.
            if (!ControllerManager.playerOneAvailable) {
                // Checks which controller was pressed first and assigns it to
                // the playerOne and A values

                // Rescans for connecte controllers on return to the press start screen.
                ControllerManager.MainControllerSetup(gameTime);
                
            }
            else if (!MatchingPairsSaveGame.IsSelectStoreDevicePending && !MatchingPairsSaveGame.IsStorageDeviceSetup) {
                // If the storage device is not setup,
                // Setup the storage device
                pressStartDone = true;
                MatchingPairsSaveGame.ChooseStorageDevice();
                // Returning skips the sprite updates for this frame only.
                return;
            }
            overlaySprite.Scale = scale;
            overlaySprite.SetPosition = postition;

            for (int i = 0; i < noWide; i++) {
                for (int j = 0; j < noHigh; j++) {
                    // Lays the cards on a 17 by 7 grid, 70 px apart across and 90 px down.
                    psCardSprites[i, j].SetPosition = new Vector2( (i*xScale),j*yScale);
                }
            }
        }
        public static bool pressStartDone = false;

        public void Draw(CustomSpriteBatch spriteBatch, GameTime gameTime) {
            for (int i = 0; i < noWide; i++) {
                for (int j = 0; j < noHigh; j++) {
                    psCardSprites[i, j].Draw(spriteBatch);
                }
            }

            if (showlight)
                mpLight.Draw(spriteBatch);
            overlaySprite.Draw(spriteBatch);
            if (!ControllerManager.playerOneAvailable)
                spriteBatch.DrawString(ContentLoader.largeFont, "Player One Press Start", new Vector2(420, 600), Color.Red);
        }
    }

}
