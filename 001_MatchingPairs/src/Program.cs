/*
 * Starts the game and holds the master volume control. Main creates the game, runs its loop and
 * disposes it when the loop ends. MasterVolumeControl is driven from the game's Update and Draw.
 * The bumpers change a static volume, which is snapped to tenths, copied to
 * SoundControl.MasterVolume and shown as a row of volume cards for five seconds after each change.
 */
using Matching_Pairs.GameModes;
using MetaEngine;
using MetaEngine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Matching_Pairs
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (MatchingPairs game = new MatchingPairs())
            {
                game.Run();
            }
        }
    }

    public class MasterVolumeControl
    {
        static bool showDisplay;
        static int showVolume;
        static double timer = 0;
        /// <summary>
        /// Starts at 0.5, which the first Update turns into five cards.
        /// </summary>
        static float masterVolume = 0.5f;
        static int noOfVolCards = 0;
        static bool setUp = false;

        public static void Update(GameTime gameTime)
        {
            if (showDisplay)
            {
                timer -= gameTime.ElapsedGameTime.TotalSeconds;
                if (timer <= 0)
                {
                    showDisplay = false;
                }
            }

            // Copied out before this frame's bumper changes, so SoundControl sees a new level one
            // frame later.
            SoundControl.MasterVolume = masterVolume;

            if (ControllerManager.leftBumperJustPressedAny && masterVolume >= 0.1f)
            {
                masterVolume -= 0.09f;
                showDisplay = true;
                timer = 5;
            }

            if (ControllerManager.rightBumperJustPressedAny && masterVolume < 1f)
            {
                masterVolume += 0.1f;
                showDisplay = true;
                timer = 5;
            }

            // Each band snaps the volume to its lower tenth and sets the card count. Example: from
            // 0.5 the left bumper gives 0.41, which lands in the 0.4 band and becomes 0.4 with
            // four cards. From 0.1 it gives 0.01, which the below-0.1 case turns into 0.
            if (masterVolume >= 0.1 && masterVolume < 0.2f)
            {
                masterVolume = 0.1f;
                noOfVolCards = 1;
            }
            if (masterVolume >= 0.2 && masterVolume < 0.3f)
            {
                masterVolume = 0.2f;
                noOfVolCards = 2;
            }
            if (masterVolume >= 0.3 && masterVolume < 0.4f)
            {
                masterVolume = 0.3f;
                noOfVolCards = 3;
            }
            if (masterVolume >= 0.4f && masterVolume < 0.5f)
            {
                masterVolume = 0.4f;
                noOfVolCards = 4;
            }
            if (masterVolume >= 0.5f && masterVolume < 0.6f)
            {
                masterVolume = 0.5f;
                noOfVolCards = 5;
            }
            if (masterVolume >= 0.6f && masterVolume < 0.7f)
            {
                masterVolume = 0.6f;
                noOfVolCards = 6;
            }
            if (masterVolume >= 0.7f && masterVolume < 0.8f)
            {
                masterVolume = 0.7f;
                noOfVolCards = 7;
            }
            if (masterVolume >= 0.8f && masterVolume < 0.9f)
            {
                masterVolume = 0.8f;
                noOfVolCards = 8;
            }
            if (masterVolume >= 0.9f && masterVolume < 1f)
            {
                masterVolume = 0.9f;
                noOfVolCards = 9;
            }
            // Anything below 0.1 becomes silence with no cards, and anything above 0.9 becomes
            // full volume with ten cards.
            if (masterVolume < 0.1f)
            {
                noOfVolCards = 0;
                masterVolume = 0f;
            }
            if (masterVolume > 0.9f)
            {
                noOfVolCards = 10;
                masterVolume = 1f;
            }

            // Card positions are set once, 20 pixels apart starting at x 1000, so volumeCards must
            // hold at least ten entries.
            if (!setUp)
            {
                for (int i = 0; i < 10; i++)
                {
                    ContentLoader.volumeCards[i].SetPosition = new Vector2(1000 + i * 20, 30);
                }
                setUp = true;
            }

            ContentLoader.volumeGui.SetPosition = new Vector2(950, 0);
            showVolume = noOfVolCards;
        }

        public static void Draw(CustomSpriteBatch spriteBatch, GameTime gameTime)
        {
            // Draws only while the five-second timer is above zero; the timer counts down only
            // while showDisplay is set.
            if (timer > 0)
            {
                ContentLoader.volumeGui.Draw(spriteBatch);
                for (int i = 0; i < noOfVolCards; i++)
                {
                    ContentLoader.volumeCards[i].Draw(spriteBatch);
                    spriteBatch.DrawString(ContentLoader.medFont, showVolume.ToString(), new Vector2(1080, 30), Color.White);
                }
            }
        }
    }
}
