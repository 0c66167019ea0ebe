/*
 * Defines a timer that counts up or down in milliseconds. It can be started, stopped, reset
 * (optionally to a given time), updated each frame and drawn at a set position.
 */
using Microsoft.Xna.Framework;
using MetaEngine.Graphics;

namespace Matching_Pairs.GameModes.Objects
{
    public enum TimerMode
    {
        Up,
        Down
    }

    public interface ITimer
    {
        Vector2 Position { set; }
        int TotalMilliseconds { get; set; }
        TimerMode Mode { get; set; }
        void Update(GameTime gameTime);
        void Stop();
        void Start();
        void Reset();
        void Reset(float milliseconds);
        void Draw(CustomSpriteBatch spriteBatch);
    }
}
