/*
 * Shows the how-to pages held by ContentLoader. Right and left step through them, clamped at the
 * first and last page, and B, Back, A or Start moves the state manager on. The page index is
 * static, so it is kept between visits. The B-button sprite is fetched on the first Update, which
 * therefore has to run before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MetaEngine;
using MetaEngine.Graphics;

namespace Matching_Pairs
{
    class Instructions
    {
        #region variables
        static int currentScreen = 0;
        static Sprite bButton;
        #endregion
        public static void Update(GameTime gameTime)
        {
            if (bButton == null)
                bButton = ContentLoader.bButton;

            bButton.SetPosition = new Vector2( 50, 50);

            if(ControllerManager.rightJustPressedAny)
            {
                if (currentScreen < ContentLoader.noOfHowTo - 1)
                    currentScreen++;
            }
            if(ControllerManager.leftJustPressedAny)
            {
                if (currentScreen > 0)
                    currentScreen--;
            }
            if (ControllerManager.bJustPressedAny || ControllerManager.backJustPressedAny || ControllerManager.aJustPressedAny || ControllerManager.startJustPressedAny)
            {
                StateManager.NextState();
            }
        }

        public static void Draw(CustomSpriteBatch spriteBatch, GameTime gameTime)
        {
            // The page number shown is one-based, while the page total in the text is a fixed 4
            // rather than noOfHowTo.
            int temp = currentScreen + 1;
            ContentLoader.howToScreens[currentScreen].Draw(spriteBatch);
            bButton.Draw(spriteBatch);
            spriteBatch.DrawString(ContentLoader.largeFont, "EXIT", new Vector2(100, 150), Color.White);
            spriteBatch.DrawString(ContentLoader.largeFont, "Page " + temp + " of 4", new Vector2(20, 300), Color.White);
            spriteBatch.DrawString(ContentLoader.largeFont, "<- -> Change Page", new Vector2(20, 340), Color.White);
        }
    }
}
