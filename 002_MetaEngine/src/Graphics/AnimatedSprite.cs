/*
 * Animates a sprite by stepping through equal-sized frames laid out in a grid on one texture.
 * Update adds elapsed milliseconds to a timer. Each time the timer passes MillisecondsPerFrame,
 * Update moves CurrentFrame one cell along the row and then down the rows, then hands off to the
 * base Update for movement. Draw turns CurrentFrame and FrameSize into a source rectangle on the
 * sheet. StartAnimation, StopAnimation and ResetAnimation set the IsStarted and IsAnimating flags
 * and the timer, but only IsAnimating decides whether Update advances frames.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MetaEngine.Graphics
{
    public class AnimatedSprite : Sprite
    {
        public bool IsStarted { get; protected set; }
        /// <summary>
        /// A frame advances once the gathered time is strictly greater than this, so 50 with 16 ms
        /// updates advances on the fourth update, at 64 ms.
        /// </summary>
        public int MillisecondsPerFrame;

        /// <summary>
        /// Reset to zero on each advance, so time beyond MillisecondsPerFrame is dropped rather
        /// than carried into the next frame.
        /// </summary>
        private int timeSinceLastFrame = 0;
        protected Vector2 speed;

        private int defaultMillisecondsPerFrame;

        /// <summary>
        /// Column X and row Y of the shown cell, counted in frames, not pixels.
        /// </summary>
        public Vector2 CurrentFrame;
        private int secondsSinceLastFrame = 0;
        /// <summary>
        /// Columns (X) and rows (Y) of frames on the sheet; the main constructor truncates both to
        /// whole numbers.
        /// </summary>
        public Vector2 SheetSize;
        public Vector2 FrameSize;
        private bool CanAnimate;
        public bool IsAnimating;
        /// <summary>
        /// True wraps from the last frame back to (0,0); false holds on the last frame.
        /// </summary>
        public bool Loop;

        #region Constructors

        /// <summary>
        /// Every other overload ends here; the base sets texture, placement and movement, and this
        /// one sets the animation state.
        /// </summary>
        public AnimatedSprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Color tint, float rotationRadians, Vector2 velocity, bool visible, float layer,
            int milliSecondsPerFrame, Vector2 collisionOffset, Vector2 currentFrame, Vector2 sheetSize, Vector2 frameSize, Vector2 speed, bool isAnimating, bool loop, bool isStarted) :
            base(texture, position, source, scale, tint, rotationRadians, velocity, visible, layer, collisionOffset)
        {
            MillisecondsPerFrame = milliSecondsPerFrame;
            CollisionOffset = collisionOffset;
            CurrentFrame = currentFrame;
            // Truncates, not rounds: 250 / 64 = 3.9 columns becomes 3.
            SheetSize = new Vector2((int)sheetSize.X,(int)sheetSize.Y);
            FrameSize = frameSize;
            Speed = speed;
            IsAnimating = isAnimating;
            Loop = loop;
            IsStarted = isStarted;
        }

        /// <summary>
        /// Looping and started by default.
        /// </summary>
        public AnimatedSprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Color tint, float rotationRadians, Vector2 velocity, bool visible, float layer,
                              int millisecondsPerFrame, Vector2 collisionOffset, Vector2 currentFrame, Vector2 sheetSize, Vector2 frameSize, Vector2 speed, bool isAnimating) : 
            this(texture, position, source, scale, tint, rotationRadians, velocity, visible, layer, millisecondsPerFrame, collisionOffset, currentFrame, sheetSize, frameSize, speed, isAnimating, true, true)
        {
        }

        public AnimatedSprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Color tint, float rotationRadians, Vector2 velocity, float layer, Vector2 collisionOffset,
                              Vector2 currentFrame, Vector2 sheetSize, Vector2 frameSize, Vector2 speed) : this(texture, position, source, scale, tint, rotationRadians, velocity, true, layer, 50, collisionOffset, currentFrame, sheetSize, frameSize, speed, true, true, true)
        {
        }

        /// <summary>
        /// Rounds texture size over frame size to the nearest whole number, e.g. 250 / 64 = 3.9,
        /// plus 0.5, cast to 4 columns; starts at frame (0,0) at 50 ms per frame with zero Speed,
        /// not animating, not looping and not started.
        /// </summary>
        public AnimatedSprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Color tint, float rotationRadians, Vector2 frameSize, Vector2 velocity, bool visible, float layer) :
            this(texture, position, source, scale, tint, rotationRadians, velocity, visible, layer, 50, Vector2.One, Vector2.Zero, new Vector2((int)(texture.Width/frameSize.X + 0.5f),(int)(texture.Height/frameSize.Y + 0.5f)), frameSize, Vector2.Zero, false, false, false)
        {
        }

        public AnimatedSprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Color tint, float rotationRadians, Vector2 velocity, Vector2 frameSize, float layer) :
            this(texture, position, source, scale, tint, rotationRadians, frameSize, velocity, true, layer)
        {
        }

        public AnimatedSprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Color tint,
                              float rotationRadians, Vector2 frameSize, float layer) : this(texture, position, source, scale, tint, rotationRadians, Vector2.Zero, frameSize, layer){}

        public AnimatedSprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Color tint,
                              Vector2 frameSize, float layer) :
                                  this(texture, position, source, scale, tint, 0f, frameSize, layer)
        {
        }

        public AnimatedSprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, 
                              Vector2 frameSize, float layer) : this(texture, position, source, scale, Color.White, 0f, Vector2.One,
                               frameSize, layer)
        {
        }

        /// <summary>
        /// No source rectangle, scale and velocity of Vector2.One, white tint, no rotation and
        /// visible.
        /// </summary>
        public AnimatedSprite(Texture2D texture, Vector2 position,
                              Vector2 frameSize, float layer) : this(texture, position, null, Vector2.One, Color.White,
                              0f, frameSize, Vector2.One, true, layer)
        {
        }
        
        /// <summary>
        /// Divides without rounding and leaves the truncation to the main constructor; layer 0.1,
        /// animating, looping and started.
        /// </summary>
        public AnimatedSprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Vector2 velocity, Vector2 FrameSize)
            : this(texture, position, source, scale, Color.White, 0f, velocity, true, .1f,
                   50, Vector2.One, Vector2.Zero, new Vector2(texture.Width / FrameSize.X,texture.Height / FrameSize.Y),FrameSize, Vector2.Zero, true, true, true)
        {
        }

        public AnimatedSprite(Texture2D texture, Vector2 position, Vector2 frameSize) : this(texture, position, frameSize, 1f){}

        public AnimatedSprite(Texture2D texture, Vector2 frameSize) : this(texture, Vector2.Zero, frameSize){}

        #endregion
        
        #region Properties

        #region Overridden Properties

        #region Width
        /// <summary>
        /// One frame, or Source when set, times the scale: a 64-pixel frame at scale 2 gives 128,
        /// where the base would measure the whole sheet.
        /// </summary>
        public override float Width
        {
            get
            {
                if (Source.HasValue)
                    return Source.Value.Width * Scale.X;
                return FrameSize.X * Scale.X;
            }
        }
        #endregion

        #region Height
        public override float Height
        {
            get
            {
                if (Source.HasValue)
                {
                    return Source.Value.Height * Scale.Y;
                }
                return FrameSize.Y * Scale.Y;
            }
        }
        #endregion

        #endregion

        #endregion

        #region Methods
       
        #region Center the sprite's Origin
        /// <summary>
        /// Centres on one frame; the float division keeps halves, so a 33-pixel frame gives 16.5
        /// where the base's integer division gives 16.
        /// </summary>
        public override void CenterOrigin()
        {
            if (!Source.HasValue)
            {
                Origin = FrameSize / 2;
            }
            else
            {
                Origin = new Vector2(Source.Value.Width, Source.Value.Height) / 2;
            }
        }
        #endregion

        #region Update

        public override void Update(GameTime gameTime, Rectangle clientBounds)
        {
            if (IsAnimating)
            {
                // TimeSpan.Milliseconds is only the millisecond component, 0 to 999, so a 1.2 s
                // step adds 200.
                timeSinceLastFrame += gameTime.ElapsedGameTime.Milliseconds;

                if (timeSinceLastFrame > MillisecondsPerFrame)
                {
                    timeSinceLastFrame = 0;
                    CurrentFrame.X++;

                    // Past the last column it moves to the next row. Past the last row it wraps
                    // back to (0,0) when it loops, and otherwise stops on the last frame.
                    if (CurrentFrame.X >= SheetSize.X)
                    {
                        CurrentFrame.X = 0;
                        CurrentFrame.Y++;

                        if (CurrentFrame.Y >= SheetSize.Y)
                        {
                            if (Loop)
                            {
                                CurrentFrame.Y = 0;
                            }
                            else
                            {
                                // Later advances push X past the last column again and land back
                                // here, so a non-looping 4x2 sheet stays on (3,1).
                                CurrentFrame = SheetSize - Vector2.One;
                            }
                        }
                    }
                }
            }
            // Movement runs on every update whether or not frames advance.
            base.Update(gameTime, clientBounds);
        }

        #endregion

        #region Draw

        /// <summary>
        /// Opens and closes its own batch around one draw, alpha blended and sorted front to back;
        /// the base Draw(spriteBatch) instead draws Source or the whole sheet.
        /// </summary>
        public virtual void Draw(GameTime gameTime,CustomSpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.SaveState);
            // Frame (2,1) with 64x32 frames gives x 128, y 32 and a size of 64x32.
            Rectangle rect = new Rectangle((int)(CurrentFrame.X * FrameSize.X), (int)(CurrentFrame.Y * FrameSize.Y), (int)FrameSize.X,
                                           (int)FrameSize.Y);
            if (!Source.HasValue)
            {
                spriteBatch.Draw(Texture2, SetPosition,
                                 rect, Tint, RotationRadians, 
                                     Origin, Scale, SpriteEffects.None, Layer);
            }
            else
            {
                // With Source set, that fixed region is drawn and CurrentFrame does not change the
                // image.
                spriteBatch.Draw(Texture2,SetPosition,Source,Tint,RotationRadians,Origin,Scale,SpriteEffects.None,Layer);
            }

            spriteBatch.End();
        }

        #endregion

        #region Animation

        /// <summary>
        /// Turns animation on, so the next Update starts stepping frames.
        /// </summary>
        public void Animate(int MillisecondsPerFrame, Vector2 CollisionOffset, Vector2 CurrentFrame, Vector2 SheetSize, Vector2 FrameSize, Vector2 Speed, bool loop)
        {
            IsAnimating = true;
            CanAnimate = true;
        }

        public void Animate(Vector2 frameSize)
        {
        }

        /// <summary>
        /// Only sets IsStarted and does not start frame stepping. Throws without a texture or when
        /// FrameSize is exactly (0,0); a size such as (0,32) passes. Does nothing once started.
        /// </summary>
        public void StartAnimation()
        {
            if (!IsStarted)
            {
                if (Texture2 == null)
                    throw new Exception("Cannot start an animation without texture data!");

                if (FrameSize == Vector2.Zero)
                    throw new Exception("Cannot start an animation with 0 frames!");

                IsStarted = true;
                secondsSinceLastFrame = 0;
            }
        }

        /// <summary>
        /// Frame and timer are kept, so turning IsAnimating back on resumes from the same frame.
        /// </summary>
        public void StopAnimation()
        {
            IsAnimating = false;
        }

        /// <summary>
        /// Leaves IsAnimating as it is, so an animating sprite restarts from the first frame at
        /// once.
        /// </summary>
        public void ResetAnimation()
        {
            CurrentFrame = Vector2.Zero;
            IsStarted = false;
            timeSinceLastFrame = 0;
        }
        #endregion

        #endregion
    }
}
