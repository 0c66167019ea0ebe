/*
 * Holds a textured 2D sprite's drawing state (texture, optional source rectangle, origin, scale,
 * tint, rotation and layer) together with a simple movement model. Update adds Speed to Velocity
 * and then Velocity to the position once per call. Draw passes the stored fields to the batch in
 * one call. Width, Height and CenterOrigin measure the Source rectangle when it is set and the
 * whole texture otherwise; they are virtual so a subclass can measure something else.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MetaEngine.Graphics
{
    public class Sprite
    {
        #region Fields

        public SpriteEffects SpriteEffects;
        public Texture2D Texture2;
        /// <summary>
        /// Region of the texture to draw; null means the whole texture.
        /// </summary>
        public Rectangle? Source;

        /// <summary>
        /// Starts at the top-left corner; CenterOrigin moves it to the middle.
        /// </summary>
        public Vector2 Origin = Vector2.Zero;
        public Vector2 Scale;
        public Color Tint;

        public float RotationRadians;
        /// <summary>
        /// Degree view of RotationRadians; only the radians are stored.
        /// </summary>
        public float RotationDegrees
        {
            get { return MathHelper.ToDegrees(RotationRadians); }
            set { RotationRadians = MathHelper.ToRadians(value); }
        }

        /// <summary>
        /// Screen position that Update moves and Draw uses.
        /// </summary>
        public Vector2 SetPosition;
        public Vector2 Velocity;

        public bool Visible;

        public float Layer;

        public virtual float Width
        {
            get
            {
                if (Source.HasValue)
                    return Source.Value.Width * Scale.X;
                // With no Source the texture must be set, since its size is read here.
                return Texture2.Width * Scale.X;
            }
        }

        public virtual float Height
        {
            get
            {
                if (Source.HasValue)
                {
                    return Source.Value.Height * Scale.Y;
                }
                return Texture2.Height * Scale.Y;
            }
        }

        public Vector2 CollisionOffset;

        public Vector2 Speed; //Controls the acceleration of the velocity.

        private Sprite DebugRectBoundingRect;

        /// <summary>
        /// Every other overload ends here; the shortest one gives no source, scale one, white tint,
        /// no rotation, zero velocity, visible, layer 0 and a zero collision offset.
        /// </summary>
        public Sprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Color tint, float rotationRadians, Vector2 velocity, bool visible, float layer, Vector2 collisionOffset)
        {
            Texture2 = texture;
            Source = source;
            Scale = scale;
            Tint = tint;
            RotationRadians = rotationRadians;
            SetPosition = position;
            Velocity = velocity;
            Visible = visible;
            Layer = layer;
            CollisionOffset = collisionOffset;
        }

        public Sprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Color tint, float rotationRadians, bool visible, Vector2 collisionOffset) :
            this(texture, position, source, scale, tint, rotationRadians, Vector2.Zero, visible, 0f, collisionOffset)
        {
        }
        
        public Sprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Color tint, float rotationRadians, Vector2 collisionOffset) :
            this(texture, position, source, scale, tint, rotationRadians, true, collisionOffset)
        {
        }
        
        public Sprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Color tint, Vector2 collisionOffset) :
            this(texture, position, source, scale, tint, 0f, collisionOffset)
        {
        }

        public Sprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 scale, Vector2 collisionOffset)
            : this(texture, position, source, scale, Color.White, collisionOffset)
        {
        }

        public Sprite(Texture2D texture, Vector2 position, Rectangle? source, Vector2 collisionOffset) : this(texture, position, source, Vector2.One, collisionOffset)
        {
        }

        public Sprite(Texture2D texture, Vector2 position, Vector2 collisionOffset) : this(texture, position, null, collisionOffset)
        {
        }

        public Sprite(Texture2D texture, Vector2 position) : this(texture,position,Vector2.Zero)
        {
        }

        #endregion

        #region Methods

        public virtual void Update(GameTime gameTime, Rectangle clientBounds)
        {
            // Speed is added to Velocity first and the new Velocity then moves the position, per
            // call rather than per second: with Speed (0,1) from rest the position moves 1, then
            // 2, then 3.
            SetPosition += Velocity += Speed;
        }

        public virtual void CenterOrigin()
        {
            if (!Source.HasValue)
            {
                // Integer division, so a 33-pixel texture gets an origin of 16.
                Origin = new Vector2(Texture2.Width / 2, Texture2.Height / 2);
            }
            else
            {
                Origin = new Vector2(Source.Value.Width / 2, Source.Value.Height / 2);
            }
        }

        public virtual void Draw(CustomSpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture2, SetPosition, Source, Tint, RotationRadians,
                             Origin, Scale, SpriteEffects, Layer);
        }
        #endregion
    }
}
