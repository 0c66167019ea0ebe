/*
 * Runs the game loop. It builds a camera-projected sprite batch and every screen object, then each
 * frame polls controllers, keeps music and master volume in step, and passes Update and Draw to
 * the object for the current StateManager state. The playing-mode manager is built only once the
 * main menu clears its setUp flag and player one has a controller. Prompts asking for controllers
 * to be assigned are drawn over the current screen. MusicManager, also here, plays the menu music
 * outside the title and playing states.
 */
#region Using Statements

using MetaEngine;
using System;
using System.Linq;
using Matching_Pairs.GameModes;
using Matching_Pairs.GameModes.Objects;
using MetaEngine.Graphics;
using MetaEngine.Maths;
using Matching_Pairs.GameModes.Persistence;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace Matching_Pairs
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class MatchingPairs : Game
    {
        #region Fields

        /// <summary>
        /// This is the logical resolution. It is passed to the camera as the projection's source
        /// size in Initialize and to the game mode manager.
        /// </summary>
        public static readonly Vector2 ScreenSize = new Vector2(1280, 720);

        GraphicsDeviceManager graphics;

        private CustomSpriteBatch spriteBatch;

        public bool aPressed = false;
        public bool bPressed = false;
        public bool leftPressed = false;
        public bool rightPressed = false;
        public bool upPressed = false;
        public bool downPressed = false;

        SpriteFont fontLarge;

        /// <summary>
        /// Set from StateManager.currentState in Update and read by Draw, so Draw renders the state
        /// seen at the start of the latest Update.
        /// </summary>
        GameState gameState;

        public GamePadState oldGamePadState;

        private Camera2D camera;

        MainMenu mainMenu;
        SubMenu subMenu;

        StateManager SM;

        bool playerOneAvailable = false;

        IntroVideoManager introVidManager;

        PressStartScreen pressStartScreen;

        PurchaseScreenManager purchaseScreenManager;

        HighScoreManager highScoreManager;

        private MatchingPairsSaveGame mpSaveGame;

        #endregion

        #region Steam Section
        /// <summary>
        /// Refreshed each Update with the number of unlocked cards in the save game.
        /// </summary>
        public int PresenceValue
        {
            get;
            set;
        }

        private GameModeManager gameModeManager;

        /// <summary>
        /// Copy of PressStartScreen.pressStartDone, refreshed at the start of each Update.
        /// </summary>
        private bool pressStartDone = false;

        #endregion

        #region Volume Section

        /// <summary>
        /// Copy of MainMenu.setUp; false means the game mode manager must be rebuilt.
        /// </summary>
        bool musicSetUp = true;

        #endregion

        #region Constructor

        public MatchingPairs()
        {
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            camera = new Camera2D();

            // The back buffer asks for 1920x1080 while ScreenSize stays 1280x720, and the camera
            // projection set in Initialize relates the two.
            graphics.PreferredBackBufferWidth = 1920;
            graphics.PreferredBackBufferHeight = 1080;
        }
        #endregion
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The viewport size is read from GraphicsDevice, which the framework has created by
            // the time Initialize runs.
            camera.SetProjection(ScreenSize, new Vector2(this.GraphicsDevice.Viewport.Width, this.GraphicsDevice.Viewport.Height), 0.9f);

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            
            ContentLoader.LoadTextures(Content, this);
            spriteBatch = new CustomSpriteBatch(GraphicsDevice, camera);
            fontLarge = Content.Load<SpriteFont>("FontLarge");
            // Audio must be loaded before IntroVideoManager is built, because its constructor
            // creates an instance from ContentLoader.introMusic.
            ContentLoader.LoadAudio(Content);

           introVidManager = new IntroVideoManager(Content, "mp video", 0);

           MainMenu.largeFont = fontLarge;

           SM = new StateManager(this);

           mpSaveGame = new MatchingPairsSaveGame();
           highScoreManager = new HighScoreManager(Content, mpSaveGame, this);
           #region Tint

            // A black texture at half alpha, drawn under the player-one controller prompts to dim
            // the screen behind them.
            tintLayer = new Sprite(Content.Load<Texture2D>("BlackScreen"), new Vector2(-100,-100));
           tintLayer.Tint = ColorHelper.HalfAlpha;

           smallFont = Content.Load<SpriteFont>("GameMode");

           #endregion

           pressStartScreen = new PressStartScreen(Content, "Menu//MainMenu//MatchingPairMenu");

           mainMenu = new MainMenu(
           new Vector2(0, 292), 6, 4, Vector2.One,
           Color.White, ColorHelper.Empty, "Menu\\MainMenu\\", this);

           subMenu = new SubMenu(new Vector2(100, 100), 0, 4, new Vector2(1.2f, 1.2f),
               Color.White, Color.Red, "Menu\\GameModeMenu\\", this);

           purchaseScreenManager = new PurchaseScreenManager(this, "Menu//PurchaseScreen",this.Content);

           Gallery.Load(Content, this, "Sprites//GalleryImages//");
           GameOver.Load();
        }

        #region Tint Layer
        SpriteFont smallFont;

        Sprite tintLayer;
        #endregion

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Music and volume update every frame, whatever the state or window focus.
            MusicManager.Update(gameTime);

            #region Controller Setup2
            // A disconnected first pad clears player one's assignment, which brings back the
            // prompt and the controller setup further down.
            if (ControllerManager.pad1State.IsConnected == false)
            {
                ControllerManager.playerOneAvailable = false;
            }
            #endregion

            #region Music Setup
            musicSetUp = MainMenu.setUp;
            pressStartDone = PressStartScreen.pressStartDone;
            #endregion

            MasterVolumeControl.Update(gameTime);

            // When the main menu has flagged that setup is needed and player one has a controller,
            // a fresh GameModeManager is built. The flag is then written back as true, so this
            // happens once per request.
            if (musicSetUp == false && ControllerManager.playerOneAvailable == true)
            {
                SetupGameModeManager();
                musicSetUp = true;
                MainMenu.setUp = musicSetUp;
            }

            PresenceValue = MatchingPairsSaveGame.Instance.UnlockedCards.Count;

            #region SteamPresence
            // Every signed-in profile gets the same presence value, the unlocked card count.
            foreach (SignedInGamer playerProfile in Gamer.SignedInGamers)
            {
                playerProfile.Presence.PresenceValue = (Enumerable.Count(MatchingPairsSaveGame.Instance.UnlockedCards));
                playerProfile.Presence.PresenceMode = GamerPresenceMode.Multiplayer;
            }
            #endregion

            // Player-one controller assignment starts only after the press-start screen has
            // finished.
            if (pressStartDone == true)
            {
                UpdateControllerNotConnectedOne(gameTime);
            }

            // The state is sampled before the screens update. A change made by a screen during
            // this frame is therefore drawn only after the next Update samples it again.
            gameState = StateManager.currentState;

            // Runs before the screen updates, which read its just-pressed flags.
            ControllerManager.Update(gameTime);

            // Each case updates one screen. Apart from the title video, each case skips its update
            // while the window is inactive.
            switch (gameState)
            {
                case GameState.TitleScreen:
                    introVidManager.Update(gameTime);
                    break;

                case GameState.PressStartScreen:
                    if (this.IsActive)
                    {
                        pressStartScreen.Update(gameTime);
                    }
                    break;

                case GameState.InstructionScreen:
                    if (this.IsActive)
                    {
                        Instructions.Update(gameTime);
                    }
                    break;

                case GameState.Gallery:
                    if (this.IsActive)
                    {
                        Gallery.Update(gameTime);
                    }
                    break;

                case GameState.PickGameMode:
                    if (this.IsActive)
                    {
                        subMenu.Update(gameTime);
                    }
                    break;

                case GameState.MainMenu:
                    if (this.IsActive)
                    {
                        mainMenu.Update(gameTime);
                    }
                    break;

                case GameState.PlayingState:
                    // Player-two controller setup runs even while the window is inactive.
                    UpdateControllerNotConnectedTwo(gameTime);
                    if (this.IsActive)
                    {
                        // gameModeManager exists only after SetupGameModeManager has run, so the
                        // playing state depends on that call.
                        gameModeManager.Update(gameTime);
                    }
                    break;

                case GameState.GameOver:
                    if (this.IsActive)
                    {
                        GameOver.Update(gameTime);
                    }
                    break;

                case GameState.HighScores:
                    if (this.IsActive)
                    {
                        highScoreManager.update(gameTime);
                    }
                    break;

                case GameState.PurchaseScreen:
                    if (this.IsActive)
                    {
                        purchaseScreenManager.Update(gameTime);
                    }
                    break;
                case GameState.Credits:
                    if (this.IsActive)
                    {
                        Credits.Update(gameTime);
                    }
                    break;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            switch (gameState)
            {
                case GameState.TitleScreen:
                    introVidManager.Draw(gameTime, spriteBatch);
                    break;

                case GameState.PressStartScreen:
                    pressStartScreen.Draw(spriteBatch, gameTime);
                    break;

                case GameState.PickGameMode:
                    subMenu.Draw(spriteBatch, gameTime);
                    break;

                case GameState.MainMenu:
                    mainMenu.Draw(spriteBatch, gameTime);
                    break;

                case GameState.InstructionScreen:
                    Instructions.Draw(spriteBatch, gameTime);
                    break;

                case GameState.Gallery:
                    Gallery.Draw(spriteBatch, gameTime);
                    break;

                case GameState.PlayingState:
                    gameModeManager.Draw(spriteBatch);
                    break;

                case GameState.GameOver:
                    GameOver.Draw(spriteBatch, gameTime);
                    break;

                case GameState.HighScores:
                    highScoreManager.Draw(spriteBatch, gameTime);
                    break;

                case GameState.Credits:
                    Credits.Draw(spriteBatch, gameTime);
                    break;

                case GameState.PurchaseScreen:
                    purchaseScreenManager.Draw(spriteBatch, gameTime);
                    break;
                
            }
            #region Master Volume

            // The volume display and controller prompts are drawn after the screen, so they sit on
            // top of it.
            MasterVolumeControl.Draw(spriteBatch, gameTime);
            #endregion

            DrawControllerNotConnectedOne(gameTime);
            DrawControllerNotConnectedTwo(gameTime);

            spriteBatch.End();
            base.Draw(gameTime);
        }

        public void SetupGameModeManager()
        {
            // Each call replaces any previous manager with a new one built from these textures and
            // settings.
            gameModeManager = new GameModeManager(new GameSetupInfo
            {
                BackTexture = Content.Load<Texture2D>(@"Sprites\Cards\Card Back"),
                CardTexture = Content.Load<Texture2D>(@"Sprites\Cards\Blank Card"),
                SelectorTexture = Content.Load<Texture2D>(@"Sprites\Cards\Selector"),
                CursorTexture = Content.Load<Texture2D>(@"Sprites\Cards\cursor"),
                AButtonTexture = Content.Load<Texture2D>(@"Sprites\ControllerImages\A"),
                CardCount = 45,
                LockedCardsStartIndex = 9,
                Game = this,
                ScreenSize = ScreenSize,
                PauseTexture = Content.Load<Texture2D>("BlackScreen")
            });

            // Marks setup done locally; Update also writes the flag back to MainMenu.setUp.
            musicSetUp = true;
        }

        /// <summary>
        /// Marks player one available whenever its pad is connected. Outside the title and
        /// press-start states, an unassigned player one runs
        /// ControllerManager.ControllerSetupPlayerOne every frame.
        /// </summary>
        private void UpdateControllerNotConnectedOne(GameTime gameTime)
        {

            // Controller Disconnect Logic -----------------------------------------------------

            if (ControllerManager.pad1State.IsConnected == true)
            {
                ControllerManager.playerOneAvailable = true;
            }

            // checks if that controller is true for playerone
            if (StateManager.currentState != GameState.TitleScreen && StateManager.currentState != GameState.PressStartScreen)
            {
                if (ControllerManager.playerOneAvailable == false)
                {
                    ControllerManager.ControllerSetupPlayerOne(gameTime);

                    if (pressStartDone == true)
                    {
                        playerOneAvailable = true;
                    }
                }
            }
            // ---------------------------------------------------------------------------------
        }

        /// <summary>
        /// Second-controller setup runs only during play in either multiplayer mode, and only while
        /// player two is unassigned.
        /// </summary>
        private void UpdateControllerNotConnectedTwo(GameTime gameTime)
        {
            //if controller two defaults to true, returns setting to false when no qualifying gamemode is loaded
            if (ControllerManager.playerTwoAvailable == false && StateManager.currentState == GameState.PlayingState)
            {
                if (StateManager.currentMode == GameMode.MultiPlayer || StateManager.currentMode == GameMode.MultiplayerSpeed)
                {
                    ControllerManager.ControllerSetupPlayerTwo(gameTime);
                }
            }
            //------------------------------------------------------------------------------------------------------------
        }

        /// <summary>
        /// When player one is unassigned outside the title and press-start states, the screen is
        /// dimmed and one of two prompts is drawn. If the pad at ControllerManager.playerOne is
        /// disconnected, any controller may claim the role; if it is connected, the prompt names
        /// that controller.
        /// </summary>
        private void DrawControllerNotConnectedOne(GameTime gameTime)
        {
            GamePadState gpState;
            //--------------------------------Controller check for drawing logic
            if (StateManager.currentState != GameState.TitleScreen && StateManager.currentState != GameState.PressStartScreen)
            {
                if (ControllerManager.playerOneAvailable == false)
                {
                    gpState = GamePad.GetState(ControllerManager.playerOne);
                    if (gpState.IsConnected == false)
                    {
                        tintLayer.Draw(spriteBatch);
                        spriteBatch.DrawString(ContentLoader.largeFont, "Press start on any controller \n to make it Player One", new Vector2(200, 100), Color.White);
                        return;
                    }
                }
            }

            if (StateManager.currentState != GameState.TitleScreen && StateManager.currentState != GameState.PressStartScreen)
            {
                if (ControllerManager.playerOneAvailable == false)
                {
                    if (GamePad.GetState(ControllerManager.playerOne).IsConnected == true)
                    {
                        tintLayer.Draw(spriteBatch);
                        spriteBatch.DrawString(ContentLoader.largeFont, "Press start on Controller " + ControllerManager.playerOne, new Vector2(200, 480), Color.White);
                    }
                }
            }
            //-------------------------------------------------------------------------

        }

        /// <summary>
        /// Both prompts appear only while playing a multiplayer mode. When both players share one
        /// controller, the shared-controller notice and the request for another pad are drawn
        /// together; when player two is merely unassigned, only the request is drawn.
        /// </summary>
        private void DrawControllerNotConnectedTwo(GameTime gameTime)
        {

            //--------------------------------Controller check for drawing logic
            if (StateManager.currentState == GameState.PlayingState)
            {
                if (StateManager.currentMode == GameMode.MultiPlayer || StateManager.currentMode == GameMode.MultiplayerSpeed)
                {
                    if (ControllerManager.playerOne == ControllerManager.playerTwo)
                    {
                        spriteBatch.DrawString(smallFont, "Both Players are using Controller" + ControllerManager.playerOne, new Vector2(250, 640), Color.White);
                    }

                }

            }

            if (ControllerManager.playerTwoAvailable == false || (ControllerManager.playerOne == ControllerManager.playerTwo))
            {
                if (StateManager.currentState == GameState.PlayingState)
                {
                    if (StateManager.currentMode == GameMode.MultiPlayer || StateManager.currentMode == GameMode.MultiplayerSpeed)
                    {
                        spriteBatch.DrawString(smallFont, "Press start on another controller to make it Player Two", new Vector2(250, 670), Color.White);
                    }
                }
            }

        }

        /// <summary>
        /// Draws the two controller assignments at the top of the screen.
        /// </summary>
        public void debugPlayers(CustomSpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(ContentLoader.largeFont, ControllerManager.playerOne.ToString(), Vector2.Zero, Color.White);
            spriteBatch.DrawString(ContentLoader.largeFont, ControllerManager.playerTwo.ToString(), new Vector2(500, 0), Color.White);
        }
    }

    #region Music Update
    /// <summary>
    /// Creates the menu music instance on its first Update and keeps its volume and the MediaPlayer
    /// volume at the master volume. Each frame it stops the instance in the title and playing
    /// states and otherwise makes sure it is playing.
    /// </summary>
    public class MusicManager
    {
        static GameState gameState;
        static double timer = 0;
        static bool startTimer = false;
        
        public static bool musicPlaying = false;

        public static SoundEffectInstance menuInst;

        static bool instanceMade = false;
        public static void Update(GameTime gameTime)
        {
            if (instanceMade == false)
            {
                menuInst = ContentLoader.menuMusic.CreateInstance();
                instanceMade = true;
            }

            menuInst.Volume = Matching_Pairs.GameModes.SoundControl.MasterVolume;
            MediaPlayer.Volume = SoundControl.MasterVolume;

            if (gameState != StateManager.currentState)
            {
                startTimer = true;
            }

            if (startTimer == true && timer < 1.5f)
            {
                timer += gameTime.ElapsedGameTime.TotalSeconds;
            }

            if (timer >= 1.5f)
            {
                startTimer = false;
            }


            gameState = StateManager.currentState;

            if (StateManager.currentState == GameState.TitleScreen || StateManager.currentState == GameState.PlayingState)
            {
                menuInst.Stop();
            }
            else
            {
                // Checking the state avoids restarting a sound that is still playing; once it has
                // ended or been stopped, the next frame plays it again.
                if(menuInst.State != SoundState.Playing)
                {
                    menuInst.Play();
                }
            }
        }
    }
    #endregion
}
