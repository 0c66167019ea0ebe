using Microsoft.Xna.Framework;

namespace MetaEngine.Maths
{
    /// <summary>
    /// Maps the game's design coordinates onto the viewport: a 1280x720 design on a 1920x1080 back
    /// buffer is scaled by 1.5.
    /// </summary>
    public class Camera2D
    {
        public Matrix Transform { get; private set; } = Matrix.Identity;

        /// <summary>
        /// depth is the camera's layer; a flat 2D view draws every layer at the same scale.
        /// </summary>
        public void SetProjection(Vector2 designSize, Vector2 viewportSize, float depth)
        {
            Transform = Matrix.CreateScale(viewportSize.X / designSize.X, viewportSize.Y / designSize.Y, 1f);
        }
    }
}
