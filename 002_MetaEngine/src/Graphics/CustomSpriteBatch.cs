using MetaEngine.Maths;
using Microsoft.Xna.Framework.Graphics;

namespace MetaEngine.Graphics
{
    /// <summary>
    /// A SpriteBatch whose every batch is drawn through the camera's transform, so callers draw in
    /// design coordinates. SpriteBlendMode.AlphaBlend is XNA 3.1's non-premultiplied blending.
    /// </summary>
    public class CustomSpriteBatch : SpriteBatch
    {
        private readonly Camera2D camera;

        public CustomSpriteBatch(GraphicsDevice graphicsDevice, Camera2D camera) : base(graphicsDevice)
        {
            this.camera = camera;
        }

        public void Begin()
        {
            Begin(SpriteBlendMode.AlphaBlend);
        }

        public void Begin(SpriteBlendMode blendMode)
        {
            Begin(blendMode, SpriteSortMode.Deferred, SaveStateMode.SaveState);
        }

        /// <summary>
        /// MonoGame restores no device state between batches, so saveStateMode needs no work.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode saveStateMode)
        {
            Begin(sortMode, BlendState.NonPremultiplied, null, null, null, null, camera.Transform);
        }
    }
}
