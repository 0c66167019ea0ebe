/*
 * Keeps a millisecond count that moves up or down by each frame's elapsed time while running, and
 * draws it as minutes, seconds and hundredths. Start and Stop only gate Update. Reset sets the
 * count without touching the running state or Mode. Subclasses can change the counting step and
 * the reset behaviour through the virtual members.
 */
using System;
using Matching_Pairs.GameModes;
using MetaEngine.Graphics;
using MetaEngine.Maths;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Matching_Pairs.GameModes.Objects
{
    public class Timer : ITimer
    {        
        #region Fields

        private readonly SpriteFont font;

        private bool isRunning;
        private float totalMilliseconds;

        #endregion

        #region Properties

        public Timer()
        { }
        /// <summary>
        /// Draw uses this font, and the parameterless constructor leaves it unset.
        /// </summary>
        public Timer(SpriteFont font)
        {
            this.font = font;
        }


        public bool IsRunning
        {
            get { return isRunning; }
        }

        public TimerMode Mode
        {
            get;
            set;
        }

        public Vector2 Position
        {
            get;
            set;
        }

        public int TotalMilliseconds
        {
            // The float count is truncated when it is read as an int.
            get { return (int)totalMilliseconds; }
            set { totalMilliseconds = value; }
        }

        #endregion

        #region Methods

        public void Update(GameTime gameTime)
        {
            if (!isRunning)
                return;

            UpdateElapsedTime(gameTime);
        }

        public void Stop()
        {
            isRunning = false;
        }

        public void Start()
        {
            isRunning = true;
        }

        public virtual void Reset()
        {
            Reset(default(float));
        }

        public virtual void Reset(float totalMilliseconds)
        {
            this.totalMilliseconds = totalMilliseconds;
        }

        public void Draw(CustomSpriteBatch spriteBatch)
        {
            var elapsedTime = TimeSpan.FromMilliseconds(totalMilliseconds);

            spriteBatch.DrawString(font, FormatElapsedTime(elapsedTime), Position, Color.White);
        }

        protected virtual void UpdateElapsedTime(GameTime gameTime)
        {
            // Any Mode other than Up or Down leaves the count unchanged.
            switch (Mode)
            {
                case TimerMode.Up:
                    totalMilliseconds += gameTime.ElapsedGameTime.Milliseconds;
                    break;
                case TimerMode.Down:
                    totalMilliseconds -= gameTime.ElapsedGameTime.Milliseconds;
                    break;

            }
        }

        private string FormatElapsedTime(TimeSpan elapsedTime)
        {
            // Example: 83,456 ms formats as 01:23:45, with the last field being the milliseconds
            // floored to hundredths. Minutes wrap at 60 because TimeSpan.Minutes excludes hours.
            return string.Format("{0:00}:{1:00}:{2:00}", elapsedTime.Minutes, elapsedTime.Seconds, Math.Floor(elapsedTime.Milliseconds / 10d));
        }

        #endregion
    }
}
