/*
 * Queues animated sprites and later draws each visible one through a shared batch, then empties
 * the queue, so sprites must be queued again before every Render.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MetaEngine.Graphics
{
    public class SpriteHelper
    {
        private CustomSpriteBatch SpriteBatch;
        private List<AnimatedSprite> Sprites; //List of sprites to draw.

        public SpriteHelper(CustomSpriteBatch spriteBatch)
        {
            Sprites = new List<AnimatedSprite>();
            SpriteBatch = spriteBatch;
        }

        public void DrawSprite(AnimatedSprite sprite)
        {
            Sprites.Add(sprite);
        }

        public void DrawSprites(params AnimatedSprite[] sprites)
        {
            foreach(AnimatedSprite iSprite in sprites)
            {
                DrawSprite(iSprite);
            }
        }

        /// <summary>
        /// Begin and End let the caller draw inside a batch it has already opened or will close
        /// itself. Each sprite is drawn with its Source, or the whole texture when Source is null,
        /// and a zero origin rather than its own Origin or current frame.
        /// </summary>
        public void Render(bool Begin, bool End)
        {
            if (Begin)
            {
                SpriteBatch.Begin();
            }

            foreach (AnimatedSprite iSprite in Sprites)
            {
                if(iSprite.Visible)
                {
                    SpriteBatch.Draw(iSprite.Texture2,iSprite.SetPosition,iSprite.Source,iSprite.Tint,iSprite.RotationRadians,
                        Vector2.Zero,iSprite.Scale,iSprite.SpriteEffects,iSprite.Layer);
                }

            }
            if (End)
            {
                SpriteBatch.End();
            }
            Sprites.Clear();
        }

        public void Render()
        {
            Render(true,true);
        }
    }
}
