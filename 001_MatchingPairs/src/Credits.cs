/*
 * Runs the credits screen. Update counts down thirty seconds and calls StateManager.NextState when
 * the time runs out, or earlier on any Start, A, Back or B press. Draw paints a chosen background,
 * the credits sprite and a B-button sprite. All state is static, so it carries over between
 * visits. Update must run before the first Draw, because Update creates the button sprite that
 * Draw uses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MetaEngine;
using MetaEngine.Graphics;
using Matching_Pairs.GameModes;
using Matching_Pairs.GameModes.Persistence;
using System;

namespace Matching_Pairs
{
    public class Credits
    {


        /// <summary>
        /// Seconds left before the screen advances on its own. Both exit paths set it back to 30,
        /// so the next visit starts with the full time.
        /// </summary>
        static double timer = 30;

        static int backgroundNo;

        static Random rand;
        static Sprite bButton;

        public static void Update(GameTime gameTime)
        {
            // The button sprite is created lazily on the first Update, because it needs
            // ContentLoader.bButtonTexture to be loaded by then.
            if (bButton == null)
                bButton = new Sprite(ContentLoader.bButtonTexture, new Vector2(50, 650));

            timer -= gameTime.ElapsedGameTime.TotalSeconds;

            if (timer < 0)
            {
                timer = 30;
                StateManager.NextState();
            }
            else if (ControllerManager.startJustPressedAny ||
                ControllerManager.aJustPressedAny ||
                ControllerManager.backJustPressedAny ||
                ControllerManager.bJustPressedAny)
            {
                timer = 30;
                StateManager.NextState();
            }

            // The generator is reseeded every frame from the current wall-clock second. Every
            // frame within the same second therefore gets the same backgroundNo, and the
            // background can only change when the second ticks over.
            rand = new Random(DateTime.Now.Second);
            backgroundNo = rand.Next(0, ContentLoader.noOfBackgrounds);
        }

        public static void Draw(CustomSpriteBatch spriteBatch, Microsoft.Xna.Framework.GameTime gameTime)
        {


            // backgroundNo comes from Next(0, noOfBackgrounds), whose upper bound is exclusive, so
            // it always stays within that count.
            ContentLoader.backgroundSprites[backgroundNo].Draw(spriteBatch);
            ContentLoader.creditsSprite.Draw(spriteBatch);
            bButton.Draw(spriteBatch);

        }
    }
}
