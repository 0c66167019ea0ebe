/*
 * Keeps a separate Timer for each of two players behind the single ITimer interface, so a
 * two-player mode can be driven like a one-player one. Settings such as mode, total time, start,
 * stop and reset go to both timers together, while Update advances only the timer of the player
 * whose turn it is. SwitchPlayer and ResetPlayer move the turn, which is the only state deciding
 * which clock runs, and Draw renders both timers every time.
 */
using MetaEngine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Matching_Pairs.GameModes.Objects
{
    public class TwoPlayerTimer : ITimer
    {
        private readonly Timer playerOneTimer;
        private readonly Timer playerTwoTimer;

        /// <summary>
        /// Selects which timer Update advances; only ResetPlayer and SwitchPlayer change it.
        /// </summary>
        private Player currentPlayer;

        public TwoPlayerTimer(SpriteFont spriteFont)
        {
            playerOneTimer = new Timer(spriteFont);
            playerTwoTimer = new Timer(spriteFont);
        }

        public int PlayerTwoTotalMilliseconds
        {
            get
            {
                return playerTwoTimer.TotalMilliseconds;
            }
        }

        #region ITimer Members

        public Vector2 Position
        {
            set
            {
                playerOneTimer.Position = value;
                // Player two's readout sits 160 pixels (40*4) below player one's, at the same X.
                playerTwoTimer.Position = new Vector2(value.X, value.Y + 40*4);
            }
        }

        public TimerMode Mode
        {
            get
            {
                return playerOneTimer.Mode;
            }
            set
            {
                playerOneTimer.Mode = value;
                playerTwoTimer.Mode = value;
            }
        }

        public int TotalMilliseconds
        {
            get
            {
                // Reports player one's time only; PlayerTwoTotalMilliseconds exposes the other
                // player's time.
                return playerOneTimer.TotalMilliseconds;
            }
            set
            {
                playerTwoTimer.TotalMilliseconds = value;
                playerOneTimer.TotalMilliseconds = value;
            }
        }

        public void Update(GameTime gameTime)
        {
            // Only the current player's timer receives the elapsed time, so the waiting player's
            // clock holds still until SwitchPlayer hands the turn back.
            if (currentPlayer == Player.One) {
                playerOneTimer.Update(gameTime);
            }
            else {
                playerTwoTimer.Update(gameTime);
            }
        }

        public void Stop()
        {
            playerOneTimer.Stop();
            playerTwoTimer.Stop();
        }

        public void Start()
        {
            playerOneTimer.Start();
            playerTwoTimer.Start();
        }

        public void Reset()
        {
            Reset(0);
        }

        public void Draw(CustomSpriteBatch spriteBatch)
        {
            playerOneTimer.Draw(spriteBatch);
            playerTwoTimer.Draw(spriteBatch);
        }

        #endregion

        public void Reset(float totalMilliseconds)
        {
            playerOneTimer.Reset(totalMilliseconds);
            playerTwoTimer.Reset(totalMilliseconds);
        }

        public void ResetPlayer()
        {
            currentPlayer = Player.One;
        }

        public void SwitchPlayer()
        {
            currentPlayer = currentPlayer == Player.One ? Player.Two : Player.One;
        }
    }
}
