using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using System.Linq;
using MetaEngine.Graphics;
using Matching_Pairs;
using Matching_Pairs.GameModes;

namespace MetaEngine
{
    #region Header
     /// <summary>
    /// An IntroVideoManager manages the loading, playing, updating and destruction of an Xna MediaPlayer and Xna Video.
    /// </summary>
    #endregion
    public class IntroVideoManager
    {
        /// <summary>
        /// the video that the manager will manage
        /// </summary>
        Video introVideo;

        /// <summary>
        /// the player that will manage the video
        /// </summary>
        VideoPlayer videoPlayer;

        /// <summary>
        /// the timer for the video manager
        /// </summary>
        double introTimer;
        double logoTimer;
        /// <summary>
        /// Seconds the logo stays up after the video's full duration before the state moves on.
        /// </summary>
        double logoTimerLength = 7;

        /// <summary>
        /// the amount you want the sub-video to be cropped down by from the end of the video
        /// </summary>
        double Crop;

        /// <summary>
        /// the logo at the end of the intro video that promotes the metagine
        /// </summary>
        Sprite poweredBy;

        Sprite elraRen;

        bool showVideo = true;

        bool showGothicLogo = false;

        Sprite norvefen;

        public IntroVideoManager(ContentManager content, string videoLocation, double crop)
        {
            introVideo = content.Load<Video>(videoLocation);
            #region Metagine Logo

            poweredBy = new Sprite(content.Load<Texture2D>("PoweredByTheMetaEngine"), new Vector2(800, 530));
            elraRen = new Sprite(content.Load<Texture2D>("Menu//ElraRenLogo"), new Vector2(200,250));

            norvefen = new Sprite(content.Load<Texture2D>("Sprites//Sid"), new Vector2(800, 0));
            norvefen.Scale = new Vector2(0.8f,0.8f);
            #endregion

            videoPlayer = new VideoPlayer();

            poweredBy.Scale = new Vector2(0.5f,0.5f);
            poweredBy.Tint = Color.Goldenrod;

            Crop = crop;

            #region Intro Audio
            introMusic = content.Load<SoundEffect>("Waves//MPMetaIntro");
            // Plays the clip from ContentLoader.introMusic, not the introMusic field loaded just
            // above.
            introInst = ContentLoader.introMusic.CreateInstance(); 
            #endregion
        }

        /// <summary>
        /// Updates the various aspects of the IntroVideoManager, such as logoTimers and introTimers and the various scene changes that occur in changing sceneState
        /// </summary>
        /// <param name="gameTime"> point of access to the games elapsed timers of various kinds </param>
        
        #region  Music
        bool musicStarted = false;
        SoundEffect introMusic;
        SoundEffectInstance introInst;
        #endregion
        public void Update(GameTime gameTime)
        {
            introTimer += gameTime.ElapsedGameTime.TotalSeconds;

            logoTimer += gameTime.ElapsedGameTime.TotalSeconds;
            

            // Restarts playback whenever it has stopped while the video should show, so the video
            // loops until showVideo turns false.
            if (videoPlayer.State != MediaState.Playing && showVideo)
            {
                videoPlayer.Play(introVideo);
            }

            #region Intro Audio Update

            // Intro audio is restarted whenever it stops, so it loops until the instance is
            // disposed.
            if (introInst.State != SoundState.Playing)
            {
                introInst.Play();
                musicStarted = true;
            }

            introInst.Volume = Matching_Pairs.GameModes.SoundControl.MasterVolume;
            #endregion

            if (StateManager.currentState == GameState.TitleScreen)
            {
                // Both timers start together, so the logo phase begins Crop seconds before the
                // video ends.
                if (introTimer > introVideo.Duration.TotalSeconds - Crop)
                {
                    showVideo = false;
                    showGothicLogo = true;
                }
                if (logoTimer > introVideo.Duration.TotalSeconds + logoTimerLength)
                {
                    // Everything is disposed before NextState, so Update must not run again
                    // afterwards; Play on the disposed player would fail.
                    videoPlayer.Dispose();
                    introInst.Stop();
                    introInst.Dispose();
                    StateManager.NextState();
                }
            }
        }

        #region method Draw
        /// <summary>
        /// <para>Draws the various tetures</para>
        /// <para> which include:</para>
        /// <para> - the video </para>
        /// <para> - the Metagine Logo </para>
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>

        #endregion
        public void Draw(GameTime gameTime, CustomSpriteBatch spriteBatch) 
        {
            if (showVideo == true)
            {
                // Drawn at the 1280x720 design size so the camera scales it like everything else.
                spriteBatch.Draw(videoPlayer.GetTexture(), new Rectangle(0, 0, 1280, 720), Color.White);
                poweredBy.Draw(spriteBatch);
            }

            if (showGothicLogo == true)
            {
                elraRen.Draw(spriteBatch);
                norvefen.Draw(spriteBatch);
            }
        }
    }
}
