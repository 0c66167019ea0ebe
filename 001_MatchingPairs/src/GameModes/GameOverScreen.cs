/*
 * Shows the end-of-game message and returns to the main menu on input. SetGameOverMessage builds
 * the text from a Score, Draw renders it with Font at a fixed point, and Update polls the keyboard
 * and pads each frame.
 */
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

            // Enter, or a face or menu button on any pad, goes back to the main menu.
            if(Keyboard.GetState().IsKeyDown(key) || ControllerManager.aJustPressedAny || ControllerManager.bJustPressedAny ||
               ControllerManager.backJustPressedAny || ControllerManager.startJustPressedAny)
                StateManager.ChangeState(GameState.MainMenu);
        }

        public SpriteFont Font { get; set; }

        public void SetGameOverMessage(Score score) {
            // The text is kept until the next call, so Draw needs this called at least once first,
            // and Font must also be set.
            gameOverMessage = string.Format("Well done you took {0} guesses to complete all {1} matches!", score.Guesses, score.Matches);
        }

        public void Draw(CustomSpriteBatch spriteBatch) {
            spriteBatch.DrawString(Font, gameOverMessage, new Vector2(200, 200), Color.AliceBlue);
        }
    }
}
