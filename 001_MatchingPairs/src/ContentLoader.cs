/*
 * Loads the game's shared textures, sprites, fonts and sounds into static fields, and runs the
 * main menu that draws with them. ContentLoader.LoadTextures must run before a MainMenu is built,
 * because the constructor reads menuBackground and moves MenuOutline. The press-start screen's
 * card sprites must also exist, since the menu shares that array and scrolls those same cards.
 * Each frame MainMenu.Update grants the starter cards once, handles player-two setup, moves the
 * highlight with wrap-around and switches game state on a confirm press. Draw then layers
 * background, cards, outline, light, menu items and overlay.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MetaEngine;
using MetaEngine.Graphics;
using Matching_Pairs.GameModes;
using Matching_Pairs.GameModes.Persistence;
using Audio = Microsoft.Xna.Framework.Media.MediaPlayer;



namespace Matching_Pairs
{
    public class ContentLoader
    {
        #region VARIABLES

        /// <summary>
        /// Counts that size the asset arrays and build numbered asset names: each loop loads names
        /// 0 to count minus one, so a count of 50 expects assets named 0 through 49 in that folder.
        /// </summary>
        public static int noOfGalleryItems = 50, noOfCards = 50, noOfBackgrounds = 5, noOfHowTo = 4;

        /// <summary>
        /// These arrays stay null until LoadTextures creates and fills them.
        /// </summary>
        public static Texture2D[] cardTextures, galleryItemTextures, backgroundTextures;
        public static Sprite creditsSprite;

        public static Sprite[] backgroundSprites;

        public static SpriteFont medFont, largeFont;

        public static Sprite aButton, bButton, xButton, yButton, backButton, startButton, MenuOutline;
        public static Texture2D bButtonTexture;

        public static Texture2D cardBack;
        public static Sprite largeCardBack;

        public static Sprite menuBackground, gameModeBackground, gameOverSprite, boo;
        public static Sprite[] howToScreens;
        public static Sprite colorLayer;
        public static Texture2D[] subMenuFirst, subMenuSecond;

        public static SoundEffect introMusic, menuMusic;

        public static Sprite volumeGui;
        public static Sprite[] volumeCards;

        public static Sprite rightTrigger, leftTrigger;

        #endregion

        #region LOAD METHODS
        /// <summary>
        /// Creates every array before any loop fills it, then loads the fonts, the single sprites
        /// and the numbered sets. A missing asset makes ContentManager.Load throw, which leaves
        /// every field after it unset. The game parameter is not read here.
        /// </summary>
        public static void LoadTextures(ContentManager Content, Game game)
        {
            galleryItemTextures = new Texture2D[noOfGalleryItems];
            cardTextures = new Texture2D[noOfCards];
            backgroundTextures = new Texture2D[noOfBackgrounds];
            backgroundSprites = new Sprite[noOfBackgrounds];
            howToScreens = new Sprite[noOfHowTo];
            medFont = Content.Load<SpriteFont>("FontMedium");
            largeFont = Content.Load<SpriteFont>("FontLarge");
            MenuOutline = new Sprite(Content.Load<Texture2D>("Menu//menuOutline"), Vector2.Zero);
            cardBack = Content.Load<Texture2D>("Sprites//Cards//Card Back");
            largeCardBack = new Sprite(Content.Load<Texture2D>("Sprites//GalleryImages//CardBack"), Vector2.Zero);
            // The -200,-200 offset and 1.5 scale start the image off-screen at the top left and
            // enlarge it to cover the view.
            menuBackground = new Sprite(Content.Load<Texture2D>("Sprites//Backgrounds//menuBackground"), new Vector2(-200, -200));
            menuBackground.Scale = new Vector2(1.5f, 1.5f);
            gameModeBackground = new Sprite(Content.Load<Texture2D>("Sprites//Backgrounds//Matching Pair Menu Art"), Vector2.Zero);
            gameOverSprite = new Sprite(Content.Load<Texture2D>("Menu//GameOverLogo"), Vector2.Zero);
            boo = new Sprite(Content.Load<Texture2D>("Sprites//Cards//boo"), Vector2.Zero);
            // Uses the same -200,-200 offset and 1.5 scale as menuBackground, so the two layers
            // line up.
            colorLayer = new Sprite(Content.Load<Texture2D>("How to screens//MatchingPairMenuColorLayer"), new Vector2(-200, -200), null, new Vector2(1.5f, 1.5f), Vector2.Zero);

            volumeCards = new Sprite[10];
            rightTrigger = new Sprite(Content.Load<Texture2D>("Sprites//ControllerImages//LeftTrigger"), Vector2.Zero);
            leftTrigger = new Sprite(Content.Load<Texture2D>("Sprites//ControllerImages//RightTrigger"), Vector2.Zero);

            aButton = new Sprite(Content.Load<Texture2D>("Sprites//ControllerImages//A"), Vector2.Zero);
            bButton = new Sprite(Content.Load<Texture2D>("Sprites//ControllerImages//B"), Vector2.Zero);
            xButton = new Sprite(Content.Load<Texture2D>("Sprites//ControllerImages//X"), Vector2.Zero);
            yButton = new Sprite(Content.Load<Texture2D>("Sprites//ControllerImages//Y"), Vector2.Zero);
            backButton = new Sprite(Content.Load<Texture2D>("Sprites//ControllerImages//Back"), Vector2.Zero);
            startButton = new Sprite(Content.Load<Texture2D>("Sprites//ControllerImages//Start"), Vector2.Zero);
            bButtonTexture = Content.Load<Texture2D>("Sprites/ControllerImages/B");
            volumeGui = new Sprite(Content.Load<Texture2D>("Sprites//VolumeGui"), Vector2.Zero);

            for (int x = 0; x < noOfCards; x++)
            {
                cardTextures[x] = Content.Load<Texture2D>("Sprites//Cards//" + x.ToString());
            }

            for (int x = 0; x < noOfGalleryItems; x++)
            {
                galleryItemTextures[x] = Content.Load<Texture2D>("Sprites//GalleryImages//" + x.ToString());
            }

            for (int x = 0; x < noOfBackgrounds; x++)
            {
                backgroundTextures[x] = Content.Load<Texture2D>("Sprites//Backgrounds//" + x.ToString());
                // Background sprites share the loaded textures and sit at -100,-100, partly off
                // the top left.
                backgroundSprites[x] = new Sprite(backgroundTextures[x], new Vector2(-100, -100));
            }

            for (int x = 0; x < noOfHowTo; x++)
            {
                howToScreens[x] = new Sprite(Content.Load<Texture2D>("How to screens//" + x.ToString()), Vector2.Zero);
            }

            for(int x = 0;x<10;x++)
            {
                // All ten sprites load the same asset name, so they show one image and differ only
                // in how callers later place them.
                volumeCards[x] = new Sprite(Content.Load<Texture2D>("Sprites//VolumeCard"), Vector2.Zero);
            }

            creditsSprite = new Sprite(Content.Load<Texture2D>("Credits"), new Vector2(-100, -100));
        }

        /// <summary>
        /// Independent of LoadTextures, so the two calls can run in either order.
        /// </summary>
        public static void LoadAudio(ContentManager content)
        {
            introMusic = content.Load<SoundEffect>("Waves//MPMetaIntro");
            menuMusic = content.Load<SoundEffect>("Waves//MPmenu");
        }
        #endregion
    }

    #region MAIN MENU

    /// <summary>
    /// Vertical menu of image items, moved with up and down and confirmed with A or Start. Item 0
    /// opens game-mode selection, 1 the gallery, 2 the instructions and 3 exits. It also scrolls
    /// the press-start cards behind the menu.
    /// </summary>
    public class MainMenu : StateManager
    {
        #region VARIABLES

        /// <summary>
        /// Starts true and is cleared only when item 0 is confirmed, so other screens can tell the
        /// menu has been left for mode selection.
        /// </summary>
        public static bool setUp = true;

        Texture2D[] menuTextures;
        int selectedItem;
        Sprite[] menuSprites;
        Color nonSelectedTint;
        int noOfItems;
        Game mPGame;
        Color SelColor;
        string ContentFolder;
        public static SpriteFont largeFont;

        Sprite background;
        Random rand;
        int backgroundNumber = 0;
        Sprite[,] cardSprites;
        Sprite OverlaySprite;
        /// <summary>
        /// Seconds left before items 0, 2 and 3 accept a confirm press; set to 1.5 after a
        /// player-two setup so the same Start press does not also select an item.
        /// </summary>
        double timer;

        #endregion
        #region Card Movement Variables

        /// <summary>
        /// Added to every card each frame; only X is changed, between 1 and -1, so cards move one
        /// pixel per frame regardless of frame time.
        /// </summary>
        Vector2 movement = new Vector2(1, 0);
        Vector2 testPosition;
        Vector2 speed = new Vector2(1, 0);
        bool movingRight = true;

        #endregion
        #region MAIN METHODS

        /// <summary>
        /// Loads one texture per item from contentFolder plus the index, stacks the items downward
        /// from startingPos, and takes the shared background and card sprites.
        /// </summary>
        public MainMenu(Vector2 startingPos, int spacing, int numberOfItems, Vector2 scale, Color normalColor, Color selColor, string contentFolder, Game game) : base(game)
        {
            menuTextures = new Texture2D[numberOfItems];
            menuSprites = new Sprite[numberOfItems];
            background = ContentLoader.menuBackground;
            // The same array object PressStartScreen holds, so moving these cards also moves that
            // screen's sprites.
            cardSprites = PressStartScreen.psCardSprites;
            noOfItems = numberOfItems;
            ContentFolder = contentFolder;
            nonSelectedTint = normalColor;
            SelColor = selColor;

            for (int x = 0; x < numberOfItems; x++)
            {
                string filepath = ContentFolder + x;
                menuTextures[x] = game.Content.Load<Texture2D>(filepath);
                // Each item sits below startingPos by index times spacing plus its own texture
                // height. For example, with Y 200, spacing 10 and 100-pixel textures, item 2 lands
                // at 200 + 2 × 110 = 420. Every item draws the source rectangle 300 by 100 from
                // its texture.
                menuSprites[x] = new Sprite(menuTextures[x],
                    new Vector2(startingPos.X, startingPos.Y + x * (spacing + menuTextures[x].Height)),
                    new Rectangle(0, 0, 300, 100), scale, nonSelectedTint, Vector2.Zero);
            }
            mPGame = game;
            rand = new Random((int)DateTime.Now.Ticks);
            backgroundNumber = rand.Next(0, 5);

            OverlaySprite = new Sprite(game.Content.Load<Texture2D>("Menu//MainMenu//MatchingPairMenu"), new Vector2(0, 0));

            // MenuOutline is a shared static sprite, so this position also applies wherever else
            // it is drawn.
            ContentLoader.MenuOutline.SetPosition = new Vector2(-100, -50);
        }

        public void Update(GameTime gameTime)
        {
            // Reset every frame while the menu is active, so the purchase screen's timer starts
            // from zero whenever it is opened from here.
            PurchaseScreenManager.startTimer = 0;

            // Card 0 being absent marks a save that has not had the starter set yet, so the ten
            // cards are added once; after that Contains(0) is true and the block is skipped.
            if (MatchingPairsSaveGame.IsStorageDeviceSetup && !MatchingPairsSaveGame.Instance.UnlockedCards.Contains(0))
            {
                MatchingPairsSaveGame.Instance.UnlockedCards.Add(0);
                MatchingPairsSaveGame.Instance.UnlockedCards.Add(7);
                MatchingPairsSaveGame.Instance.UnlockedCards.Add(12);
                MatchingPairsSaveGame.Instance.UnlockedCards.Add(16);
                MatchingPairsSaveGame.Instance.UnlockedCards.Add(20);
                MatchingPairsSaveGame.Instance.UnlockedCards.Add(28);
                MatchingPairsSaveGame.Instance.UnlockedCards.Add(30);
                MatchingPairsSaveGame.Instance.UnlockedCards.Add(38);
                MatchingPairsSaveGame.Instance.UnlockedCards.Add(41);
                MatchingPairsSaveGame.Instance.UnlockedCards.Add(46);
                // In trial mode the starter cards are added in memory but not written to storage.
                if (!Guide.IsTrialMode)
                {
                    MatchingPairsSaveGame.Instance.Save();
                }
            }

            #region MENU SCROLLING CODE

            // Only when player two is not yet set up and player one's Start was not just pressed
            // does a Start press on any pad register a second player.
            if (!ControllerManager.startJustPressed1 && !ControllerManager.playerTwoAvailable)
            {
                if (GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed ||
                    GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed ||
                    GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed ||
                    GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed)
                {
                    ControllerManager.ControllerSetupPlayerTwo(gameTime);
                    timer = 1.5;
                }
            }

            // Clears the grid flag whenever the menu runs, so the next game rebuilds its grid.
            if (MatchingPairGame.gridSet)
            {
                MatchingPairGame.gridSet = false;
            }

            if (timer > 0)
            {
                timer -= gameTime.ElapsedGameTime.TotalSeconds;
            }

            //updates tint of all menu items
            for (int x = 0; x < noOfItems; x++)
            {
                // Tints use the selection from before this frame's up or down press, so the
                // highlight trails a new selection by one frame.
                if (x == selectedItem)
                {
                    menuSprites[x].Tint = SelColor;
                }
                else
                {
                    menuSprites[x].Tint = nonSelectedTint;
                }
            }

            //sets the currently selected menu item
            if (ControllerManager.upJustPressedAny)
            { selectedItem--; }
            if (ControllerManager.downJustPressedAny)
            { selectedItem++; }
            #endregion
            #region ERROR CHECKING
            // Wraps around: with four items, moving down from 3 gives 4, which becomes 0, and
            // moving up from 0 gives -1, which becomes 3.
            if (selectedItem > noOfItems - 1) //checks to see if you have scrolled past the lists boundaries
            {
                selectedItem = 0;
            }
            else if (selectedItem < 0)
            {
                selectedItem = noOfItems - 1;
            }

            #endregion

            // Only player one's and player two's A or Start confirm here, and only after the setup
            // delay has run out.
            if (selectedItem == 0 && timer <= 0)
            {
                if (ControllerManager.aJustPressed1 || ControllerManager.startJustPressed1 || ControllerManager.aJustPressed2 || ControllerManager.startJustPressed2)//starts game mode selection screen
                {
                    setUp = false;
                    ChangeState(GameState.PickGameMode);
                }
            }
            // The Gallery entry skips the timer check, so it can open on the same press that set
            // up player two.
            if (selectedItem == 1)
            {
                if (ControllerManager.aJustPressed1 || ControllerManager.startJustPressed1 || ControllerManager.aJustPressed2 || ControllerManager.startJustPressed2) //opens the gallery
                {
                    Gallery.Reset();
                    ChangeState(GameState.Gallery);
                }
            }

            if (selectedItem == 2 && timer <= 0)
            {
                // Unlike items 0 and 1, this item and the exit item accept A or Start from any
                // controller.
                if (ControllerManager.aJustPressedAny || ControllerManager.startJustPressedAny || ControllerManager.aJustPressed2 || ControllerManager.startJustPressed2) //starts How to play Screen.
                {
                    ChangeState(GameState.InstructionScreen);
                }
            }
            if (selectedItem == 3 && timer <= 0)
            {
                if (ControllerManager.aJustPressedAny || ControllerManager.startJustPressedAny || ControllerManager.aJustPressed2 || ControllerManager.startJustPressed2) //exits game.
                {
                    mPGame.Exit();
                }
            }

            // In trial mode, Y on any of the four pads or the Enter key opens the purchase screen,
            // whatever item is selected.
            if (Guide.IsTrialMode)
            {
                if (GamePad.GetState(PlayerIndex.One).Buttons.Y == ButtonState.Pressed ||
                    GamePad.GetState(PlayerIndex.Two).Buttons.Y == ButtonState.Pressed ||
                    GamePad.GetState(PlayerIndex.Three).Buttons.Y == ButtonState.Pressed ||
                    GamePad.GetState(PlayerIndex.Four).Buttons.Y == ButtonState.Pressed ||
                    ControllerManager.keyState.IsKeyDown(Keys.Enter))
                {
                    ChangeState(GameState.PurchaseScreen);
                    PurchaseScreenManager.startTimer = 0;
                }
            }

            // The top-left card alone decides direction; every card gets the same step, so the
            // layout keeps its shape.
            testPosition = cardSprites[0, 0].SetPosition;

            if (movingRight)
            {
                if (testPosition.X < 200)
                {
                    movement.X = 1;
                }
                else
                {
                    // Flipping direction leaves movement unchanged this frame, so cards take one
                    // more step the old way. At X 200 they still move to 201, and they turn back
                    // on the next frame.
                    movingRight = false;
                }
            }
            else
            {
                if (testPosition.X > -100)
                {
                    movement.X = -1;
                }
                else
                {
                    movingRight = true;
                }
            }

            // Moves every card by the same step after the direction check.
            foreach (Sprite card in cardSprites)
            {
                card.SetPosition += movement;
            }
        }

        /// <summary>
        /// Draws the background in every state, but nothing else during mode selection. The cards,
        /// outline, light, menu items, overlay and trial hint follow in that order.
        /// </summary>
        public void Draw(CustomSpriteBatch spriteBatch, GameTime gameTime)
        {
            background.Draw(spriteBatch);
            if (currentState == GameState.PickGameMode)
            {
                return;
            }
            else
            {
                foreach (Sprite card in cardSprites)
                {
                    if (currentState == GameState.PickGameMode)
                    {
                        break;
                    }
                    card.Draw(spriteBatch);
                }
                ContentLoader.MenuOutline.Draw(spriteBatch);


                PressStartScreen.mpLight.Draw(spriteBatch);

                for (int x = 0; x < noOfItems; x++)
                {
                    menuSprites[x].Draw(spriteBatch);
                    // Once the state has left the main menu, only the first item is drawn before
                    // the loop stops.
                    if (currentState != GameState.MainMenu)
                        break;
                }

                OverlaySprite.Draw(spriteBatch);


                // The purchase hint appears only in trial mode and only while the main menu is the
                // current state.
                if (Guide.IsTrialMode && currentState == GameState.MainMenu)
                {
                    spriteBatch.DrawString(ContentLoader.largeFont, "Press Y For Purchase Screen",
                        new Vector2(350, 600), Color.DarkGoldenrod);
                }
                 
            }
        }

        #endregion
        #region LOAD METHODS



        #endregion
    }
    #endregion
}
