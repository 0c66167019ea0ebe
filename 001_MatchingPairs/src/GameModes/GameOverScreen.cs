using MetaEngine;
using MetaEngine.Graphics;
using Matching_Pairs.GameModes.Objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Matching_Pairs.GameModes {
    public class GameOverScreen {
        private string gameOverMessage;

        public void Update(GameTime gameTime) {
            const Keys key = Keys.Enter;

            // Only the Enter key is read here, not a gamepad.
            if(Keyboard.GetState().IsKeyDown(key))
                StateManager.ChangeState(GameState.MainMenu);
        }

        public SpriteFont Font { get; set; }

        public void SetGameOverMessage(Score score) {
            // The message is stored here, while Draw prints a fixed text.
            gameOverMessage = string.Format("Well done you took {0} guesses to complete all {1} matches!", score.Guesses, score.Matches);
        }

        public void Draw(CustomSpriteBatch spriteBatch) {
            spriteBatch.DrawString(Font, "Well Done! You have completed all levels!", new Vector2(200, 200), Color.AliceBlue);
        }
    }
}
