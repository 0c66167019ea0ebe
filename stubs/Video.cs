// Stand-in for XNA's Video and VideoPlayer, which MonoGame's DesktopGL build does not implement.
// Video playback is a renderer and is not rebuilt: a Video is only a length, read from an .xnb
// that names VideoStandInReader, and the player shows a plain black frame while it plays.
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public class Video
    {
        public Video(TimeSpan duration, GraphicsDevice graphicsDevice)
        {
            Duration = duration;
            GraphicsDevice = graphicsDevice;
        }

        public TimeSpan Duration { get; }

        internal GraphicsDevice GraphicsDevice { get; }
    }

    public class VideoPlayer : IDisposable
    {
        private Texture2D frame;

        public MediaState State { get; private set; } = MediaState.Stopped;

        public void Play(Video video)
        {
            if (frame == null)
            {
                frame = new Texture2D(video.GraphicsDevice, 16, 9);
                frame.SetData(new Color[16 * 9]);
            }
            State = MediaState.Playing;
        }

        public Texture2D GetTexture()
        {
            return frame;
        }

        public void Dispose()
        {
            State = MediaState.Stopped;
        }
    }

    /// <summary>
    /// Reads a Video .xnb whose body is the length in milliseconds.
    /// </summary>
    public class VideoStandInReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            var graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            return new Video(TimeSpan.FromMilliseconds(input.ReadInt32()), graphics.GraphicsDevice);
        }
    }
}
