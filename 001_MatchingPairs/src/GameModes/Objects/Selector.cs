/*
 * Draws a selector texture centred over a grid square's card and plays a short scaling pulse.
 * Update advances whichever animation flag is set, and moving takes precedence over selecting.
 * Draw stores the scale it is given and uses it both for the selector's size and for centring it.
 * Select restarts the shrink pulse from its first frame.
 */
using System.Collections.Generic;
using MetaEngine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Matching_Pairs.GameModes.Objects
{
    public class Selector
    {
        #region Fields

        /// <summary>
        /// Each frame lasts 50 ms, so the five-entry tables cover 0 to 249 ms, which matches the
        /// 250 ms cut-off in ApplyCurrentAnimationScaling.
        /// </summary>
        private const float FRAME_LENGTH_MILLISECONDS = 50;

        private static readonly List<float> MOVE_SCALE_FRAMES = new List<float>
            {
                1f,
                1.1f,
                1.2f,
                1.1f,
                1f
            };

        private static readonly List<float> SELECT_SCALE_FRAMES = new List<float>
            {
                1f,
                0.9f,
                0.8f,
                0.9f,
                1f
            };

        private readonly Texture2D texture;

        private float currentAnimationScale = 1;
        private bool isMoving;
        private bool isSelecting;
        private Vector2 position;
        private float textureScale;
        private float totalMillisecondsElapsed;
        #endregion

        #region Constructors

        public Selector(Texture2D texture)
        {
            this.texture = texture;
        }

        #endregion

        #region Methods

        public void Update(GameTime gameTime)
        {
            if (isMoving)
            {
                ApplyCurrentAnimationScaling(MOVE_SCALE_FRAMES, gameTime);
                return;
            }

            if (isSelecting)
                ApplyCurrentAnimationScaling(SELECT_SCALE_FRAMES, gameTime);
        }

        private void ApplyCurrentAnimationScaling(List<float> frames, GameTime gameTime)
        {
            totalMillisecondsElapsed += gameTime.ElapsedGameTime.Milliseconds;

            // Example: at 120 ms the frame index is 120 / 50 = 2, giving 1.2 when moving or 0.8
            // when selecting. From 250 ms on, both flags clear and the scale returns to 1.
            if (totalMillisecondsElapsed < 250)
            {
                currentAnimationScale = frames[GetCurrentFrameIndex()];
            }
            else
            {
                isMoving = isSelecting = false;
                ResetAnimationCounters();
            }
        }

        private int GetCurrentFrameIndex()
        {
            return (int)(totalMillisecondsElapsed / FRAME_LENGTH_MILLISECONDS);
        }

        public void Draw(CustomSpriteBatch spriteBatch, GridSquare gridSquare, float scale)
        {
            textureScale = scale;
            // The scale must be stored before the position is worked out, because GetWidth and
            // GetHeight read textureScale.
            position = GetPositionForGridSquareOverlay(gridSquare);
            // The top-left stays at the centred point while width and height are multiplied by the
            // animation scale, so the pulse grows or shrinks toward the lower right.
            spriteBatch.Draw(texture, new Rectangle((int)(position.X), (int)(position.Y), (int)(GetWidth() * currentAnimationScale), (int)(GetHeight() * currentAnimationScale)), Color.White);
        }

        private void ResetAnimationCounters()
        {
            totalMillisecondsElapsed = 0;
            currentAnimationScale = 1;
        }

        public void Select()
        {
            isSelecting = true;
            isMoving = false;
            ResetAnimationCounters();
        }

        private int GetHeight()
        {
            return (int)(texture.Height * textureScale);
        }

        private int GetWidth()
        {
            return (int)(texture.Width * textureScale);
        }

        private Vector2 GetPositionForGridSquareOverlay(GridSquare gridSquare)
        {

            // The card centre is its position plus half its texture size times the scale, and
            // subtracting half the selector's scaled size centres the selector. Example: a card at
            // X 100 with a 200-wide texture, scale 0.5 and a 240-wide selector gives 100 + 50 - 60
            // = 90.
            return new Vector2(
            gridSquare.Card.Position.X + ((gridSquare.Card.Texture.Width / 2) * textureScale) - (GetWidth() / 2),
            gridSquare.Card.Position.Y + ((gridSquare.Card.Texture.Height / 2) * textureScale) - (GetHeight() / 2));
        }

        #endregion
    }
}
