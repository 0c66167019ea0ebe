using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using MetaEngine;
using Matching_Pairs.GameModes.Persistence;
using MetaEngine.Graphics;

namespace Matching_Pairs
{
    /// <summary>
    /// High score screen that returns to the main menu on any face or menu button.
    /// </summary>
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
            // The loop runs over the count of SinglePlayerScores but reads
            // SinglePlayerSpeedScores, so both lists must be at least as long as that count.
            for (var i = 0; i < MatchingPairsSaveGame.Instance.SinglePlayerScores.Count; i++)
            {
                spriteBatch.DrawString(ContentLoader.largeFont, MPSave.SinglePlayerSpeedScores[i].ToString(), new Vector2(20, i * 50), Color.White);
            }
        }
    }
}
