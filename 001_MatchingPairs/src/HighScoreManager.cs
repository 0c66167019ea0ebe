/*
 * High-score screen. update returns to the main menu on A, Start, Back or B, and Draw writes each
 * single-player score's ToString text down the left edge. Draw reads the scores from
 * MatchingPairsSaveGame.Instance; the constructor only keeps the save object it is given.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using MetaEngine;
using Matching_Pairs.GameModes.Persistence;
using MetaEngine.Graphics;

namespace Matching_Pairs
{
    class HighScoreManager
    {
        private MatchingPairsSaveGame MPSave;

        public HighScoreManager(ContentManager content, MatchingPairsSaveGame mPSave, Game game)
        {
            MPSave = mPSave;
        }

        public void update(GameTime gameTime)
        {
            if (ControllerManager.aJustPressedAny ||
                ControllerManager.startJustPressedAny ||
                ControllerManager.backJustPressedAny ||
                ControllerManager.bJustPressedAny)
            {
                StateManager.ChangeState(GameState.MainMenu);
            }
        }

        public void Draw(CustomSpriteBatch spriteBatch, Microsoft.Xna.Framework.GameTime gameTime)
        {
            for (var i = 0; i < MatchingPairsSaveGame.Instance.SinglePlayerScores.Count; i++)
            {
                // Rows are 50 pixels apart starting at y 0; for example, the fourth score (i = 3)
                // is drawn at y 150.
                spriteBatch.DrawString(ContentLoader.largeFont, MatchingPairsSaveGame.Instance.SinglePlayerScores[i].ToString(), new Vector2(20, i * 50), Color.White);
            }
        }
    }
}
