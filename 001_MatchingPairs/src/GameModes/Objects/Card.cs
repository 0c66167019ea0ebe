/*
 * A single grid card with face, back and background textures. Draw shows the face over the
 * background while IsSelected, and the back otherwise. Setting IsMatched to true starts a timer
 * and makes the card drift and spin on each Update. Update stops drawing it after 500 ms, or
 * sooner on any A press. Setting IsMatched to false puts the position and rotation back, stops the
 * timer and makes the card drawable again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MetaEngine;
using MetaEngine.Graphics;

namespace Matching_Pairs.GameModes.Objects
{
    public class Card : IIndexed
    {
        /// <summary>
        /// Measured in milliseconds against timer.TotalMilliseconds.
        /// </summary>
        private const float DISPLAY_MATCHED_TIME = 500f;
        /// <summary>
        /// Added to rotation once per Update call, not scaled by elapsed time. It is passed to
        /// spriteBatch.Draw as the rotation angle.
        /// </summary>
        private const float rotationVelocity = 60;
        /// <summary>
        /// Per-Update pixel offsets while the card moves: up and to the left, for example (-240,
        /// -180) after three updates.
        /// </summary>
        private const int velocityX = -80;
        private const int velocityY = -60;
        private readonly Texture2D backTexture;
        private readonly Texture2D cardTexture;
        private readonly string name;
        private readonly Texture2D texture;
        private readonly Timer timer = new Timer();
        private bool isMatched;
        private bool isMoving;
        private float offSetX;
        private float offSetY;
        private float rotation;
        private bool shouldDraw = true;

        public Card(Texture2D texture, Texture2D backTexture, Texture2D cardTexture, string name)
        {
            this.texture = texture;
            this.backTexture = backTexture;
            this.cardTexture = cardTexture;
            this.name = name;
        }

        public bool IsSelected { get; set; }

        public bool IsLocked { get; set; }

        public bool IsMatched
        {
            get { return isMatched; }
            set
            {
                // Any change to IsMatched puts the offsets and rotation back to zero before the
                // new value takes effect.
                offSetX = offSetY = rotation = 0;
                isMoving = isMatched = value;
                if (isMatched)
                {
                    timer.Start();
                    return;
                }
                shouldDraw = true;
                timer.Stop();
                timer.Reset();
            }
        }

        public string CardName { get { return name; } }

        public Vector2 Position { get; set; }

        public Texture2D BackTexture
        {
            get { return backTexture; }
        }

        public Texture2D CardTexture
        {
            get { return cardTexture; }
        }

        public Texture2D Texture
        {
            get { return texture; }
        }

        public bool ShouldDraw()
        {
            return shouldDraw;
        }

        /// <summary>
        /// The clone shares the textures and name but starts with fresh state: not selected, locked
        /// or matched, with the default Position and Index 0.
        /// </summary>
        public Card CreateClone()
        {
            return new Card(texture, BackTexture, cardTexture, name);
        }

        public void Draw(CustomSpriteBatch spriteBatch, float scale)
        {
            if (IsSelected)
            {
                DrawFrontOfCard(spriteBatch, scale);
                return;
            }
            DrawCardBack(spriteBatch, scale);
        }

        private void DrawFrontOfCard(CustomSpriteBatch spriteBatch, float scale)
        {
            DrawCardBackground(spriteBatch, scale);
            DrawCardFace(spriteBatch, scale);
        }

        private void DrawCardBack(CustomSpriteBatch spriteBatch, float scale)
        {
            DrawSprite(spriteBatch, Position, backTexture, scale);
        }

        private void DrawCardFace(CustomSpriteBatch spriteBatch, float scale)
        {
            DrawSprite(spriteBatch, Position, texture, scale);
        }

        private void DrawSprite(CustomSpriteBatch spriteBatch, Vector2 position, Texture2D texture, float scale)
        {
            // The drawn size is the texture size times scale; for example, a 200x300 texture at
            // 0.5 gives a 100x150 rectangle. The offsets are truncated to int, and the zero origin
            // makes the rotation pivot on the top-left corner.
            spriteBatch.Draw(texture, new Rectangle((int)(position.X + offSetX), (int)(position.Y + offSetY), (int)(texture.Width * scale), (int)(texture.Height * scale)), null, Color.White, rotation, Vector2.Zero, SpriteEffects.None, 1);
        }

        private void DrawCardBackground(CustomSpriteBatch spriteBatch, float scale)
        {
            DrawSprite(spriteBatch, Position, cardTexture, scale);
        }

        public void Update(GameTime gameTime)
        {

            // Movement continues on every Update while the card stays matched, even after it stops
            // being drawn.
            if (isMoving)
            {
                offSetX += velocityX;
                offSetY += velocityY;
                rotation += rotationVelocity;
            }

            timer.Update(gameTime);
            if (!timer.IsRunning) return;

            // Any A press hides a matched card at once, without waiting the 500 ms.
            if (timer.TotalMilliseconds >= DISPLAY_MATCHED_TIME || ControllerManager.aJustPressedAny)
            {
                timer.Stop();
                timer.Reset();
                shouldDraw = false;
            }
        }

        public int Index { get; set; }
    }
}
