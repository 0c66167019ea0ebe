/*
 * Runs one player's matching-pairs session as an abstract game mode. Each frame, Update passes
 * through a fixed chain of gates before it reads pad input: the controller check, the blink timer,
 * a one-second input block, pause, the start press, the grid update, and the round-completion
 * delay. Picking cards fills cardA and then cardB, and TestForMatch either marks them matched or
 * starts a hint period after which both selections are cleared. When every pair of the grid is
 * matched, a timed completion phase may unlock the locked card drawn behind the grid, advances
 * round and calls StartNewRound, which rebuilds the grid for the new round. Subclasses customise
 * drawing, input and scoring through the virtual members.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using MetaEngine.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using MetaEngine;
using Matching_Pairs.GameModes.Objects;
using Microsoft.Xna.Framework.Audio;
using Matching_Pairs.GameModes.Persistence;

namespace Matching_Pairs.GameModes
{
    public abstract class MatchingPairGame : IGameMode
    {
        #region Enums

        /// <summary>
        /// Phase of the current round: WaitingForStart until the start press completes, then
        /// StartState decides between ShowingCards and InPlay; HideCardsAndStartGame also moves to
        /// InPlay.
        /// </summary>
        public enum PlayState
        {
            WaitingForStart,
            ShowingCards,
            InPlay
        }

        #endregion

        #region Constants

        /// <summary>
        /// Seeded with only the millisecond part of the time of day, so the seed lies in 0..999;
        /// used to pick the background texture in DrawBackGround.
        /// </summary>
        private static Random random = new Random(DateTime.UtcNow.TimeOfDay.Milliseconds);
        /// <summary>
        /// Fractions of the screen size used by GetGridBoundsFromScreenSize to place the grid; the
        /// side panel text starts at the grid's right edge.
        /// </summary>
        private const float HEIGHT_OFFSET = 0.9f;
        private const float LEFT_OFFSET = 0.0005f;
        private const string MATCHED_WAV = "matched";
        /// <summary>
        /// The game ends when a round is completed while round equals this value; DrawGameSummary
        /// also shows "Final Round" at this value.
        /// </summary>
        private const int MAX_ROUNDS_FOR_GAME_COMPLETE = 40;
        private const string MUSIC_WAV = "matching music";
        private const string NO_MATCH_WAV = "no match";
        private const string SELECT_WAV = "select";
        private const string SHUFFLE_WAV = "shuffle";
        private const float TOP_OFFSET = 0.05f;
        private const string UNLOCKED_WAV = "unlocked card";
        private const float WIDTH_OFFSET = 0.8f;
        private const string CLICK_WAV = "click";

        #endregion

        #region Fields


        private readonly BackGroundSelector backgroundSelector;
        private readonly DeckOfCards deckOfCards;
        protected readonly Grid grid;
        private readonly Vector2 screenSize;

        /// <summary>
        /// Toggled by UpdateBlinkFlag and used to flash the "to start" prompt.
        /// </summary>
        private bool blinkOn = false;
        /// <summary>
        /// First and second card of the pending guess; both are null between guesses and are
        /// cleared either on a match or when the hint period ends.
        /// </summary>
        private Card cardA;
        private Card cardB;
        private Texture2D currentBackground = null;

        /// <summary>
        /// Locked card whose gallery image is drawn behind the grid and which RoundIsCompleting
        /// unlocks when ShouldUnlockCurrentBackgroundCard holds.
        /// </summary>
        private Card currentBackgroundCard = null;
        private Texture2D currentLockedCardBackground;
        /// <summary>
        /// Seconds since the current hint began; IsShowingHint compares it with showHintSeconds.
        /// </summary>
        private float elapsedHintSeconds;
        protected int height;
        protected bool isLevelCompleting = false;
        private bool isMusicPlaying;
        protected bool isPaused;
        private bool isPausing;
        protected bool isSelecting;
        protected bool isShowingHint;
        protected bool isStarting;
        /// <summary>
        /// Latch so that holding a trigger or the +/- key changes the round only once per press;
        /// TestGridSizes clears it once all four inputs are released.
        /// </summary>
        private bool isTestingGridSize;
        protected bool isTurning;
        /// <summary>
        /// Counts up to 1000 ms after a round starts while shouldBlockInputOnStart is set.
        /// </summary>
        protected int millisecondsSinceRoundStarted;
        /// <summary>
        /// Pairs matched in the current round only, compared against width * height / 2;
        /// totalMatches counts across the whole game.
        /// </summary>
        protected int numberOfMatches;
        protected Score score;
        protected bool shouldBlockInputOnStart;
        protected float showHintSeconds;
        protected int totalGuesses;
        protected int totalMatches;
        /// <summary>
        /// Time spent in the round-completion phase; zero marks its first frame, when the unlock
        /// sound is played.
        /// </summary>
        private int totalMillisecondsLevelCompleting;
        private float totalTimeBlinking;

        protected int width;
        protected int round = 1;

        /// <summary>
        /// Seconds since the last card selection, stopped once it passes 0.2; a selection needs
        /// more than 0.2 s to have elapsed.
        /// </summary>
        public float selectTimer;

        /// <summary>
        /// Static, so it is shared by every game mode instance; set when a game starts, after which
        /// grid size testing and the trigger prompt stop. Reset does not clear it.
        /// </summary>
        public static bool gridSet = false;

        #endregion

        #region Constructors

        /// <summary>
        /// The grid bounds are fixed here from the screen size and never recomputed.
        /// </summary>
        protected MatchingPairGame(DeckOfCards deckOfCards, Vector2 screenSize, Selector selector, Selector cursor, BackGroundSelector backgroundSelector)
        {
            this.deckOfCards = deckOfCards;
            this.screenSize = screenSize;
            this.backgroundSelector = backgroundSelector;

            this.grid = new Grid(GetGridBoundsFromScreenSize(), selector, cursor);
        }

        #endregion

        #region Properties

        public Grid Grid
        {
            get { return grid; }
        }

        public SoundEffect Music { get; set; }

        public SoundEffectManager Sounds { get; set; }

        public ITimer Timer { get; set; }

        public static bool DisableMusic { get; set; }

        public SpriteFont Font { get; set; }

        public GameMode Mode { get; set; }

        public int TotalGuesses
        {
            get { return totalGuesses; }
            set { totalGuesses = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Each event starts with an empty delegate, so raising it needs no null check even with no
        /// subscribers.
        /// </summary>
        private EventHandler<GameCompletedEventArgs> gameCompleted = delegate { };
        private EventHandler<EventArgs> controllerDisconnected = delegate { };
        private EventHandler<EventArgs> controllerReconnected = delegate { };
        private EventHandler<EventArgs> startingNewRound = delegate { };
        private EventHandler<EventArgs> roundCompleted = delegate { };

        public event EventHandler<GameCompletedEventArgs> GameCompleted
        {
            add { gameCompleted += value; }
            remove { gameCompleted -= value; }
        }

        public event EventHandler<EventArgs> ControllerDisconnected
        {
            add { controllerDisconnected += value; }
            remove { controllerDisconnected -= value; }
        }

        public event EventHandler<EventArgs> ControllerReconnected
        {
            add { controllerReconnected += value; }
            remove { controllerReconnected -= value; }    
        }

        public event EventHandler<EventArgs> StartingNewRound
        {
            add { startingNewRound += value; }
            remove { startingNewRound -= value; }
        }

        public event EventHandler<EventArgs> RoundCompleted
        {
            add { roundCompleted += value; }
            remove { roundCompleted -= value; }
        }

        #endregion

        #region Public Methods

        public static Texture2D AButton { get; set; }

        /// <summary>
        /// The order of the gates matters: each early return skips everything below it, so pausing
        /// stops timer and input but still checks the controller, and the round-completion delay
        /// stops the game timer.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            // Capped just past 0.2 s so the float does not grow without bound.
            if (selectTimer < .2f)
            {
                selectTimer += (((float)gameTime.ElapsedGameTime.Milliseconds) / 1000);
            }


            // Before play, triggers or +/- can change the starting round until the first game
            // start sets gridSet.
            if (State != PlayState.InPlay && !gridSet)
                TestGridSizes();

            ProcessControllerDisconnected();
            UpdateBlinkFlag(gameTime);
            // Nothing past this point runs for the first second of a round, including pause and
            // start handling.
            if (ShouldBlockInputOnStart(gameTime))
                return;
            ProcessPauseButton();

            if (IsPaused)
                return;

            ProcessStartGamePress();

            // The grid only updates once the round is in play.
            if (State != PlayState.InPlay)
                return;

            grid.Update(gameTime);

            // isStarting stays true until the A press that started the game is released; input is
            // ignored meanwhile.
            if (isStarting)
                return;

            // While the completion phase runs, the timer stops and card input is ignored.
            if (RoundIsCompleting(gameTime))
                return;

            Timer.Update(gameTime);
            ProcessKeyboardState(gameTime);
            ProcessControllerState(gameTime);
            
        }

        /// <summary>
        /// Drawn back to front: backgrounds first, then side-panel text, grid, timer and finally
        /// the unlock message on top.
        /// </summary>
        public virtual void Draw(CustomSpriteBatch spriteBatch)
        {
            DrawBackGround(spriteBatch);
            DrawLevel(spriteBatch);
            DrawGameSummary(spriteBatch);
            DrawPressStart(spriteBatch);
            DrawGameGrid(spriteBatch);
            DrawGameTimer(spriteBatch);
            DrawUnlockMessage(spriteBatch);
        }

        /// <summary>
        /// A disconnected pad pauses the game and reruns player-one controller setup.
        /// </summary>
        protected virtual void ProcessControllerDisconnected()
        {
            if (!GamePad.GetState(ControllerManager.playerOne).IsConnected)
            {
                IsPaused = true;
                ControllerManager.ControllerSetupPlayerOne(null);
            }
        }

        protected void OnControllerDisconnected()
        {
            controllerDisconnected(this, new EventArgs());
        }

        public void ShowCards()
        {
            grid.ShowCards();   
        }

        public void HideCardsAndStartGame()
        {
            grid.HideCards();
            State = PlayState.InPlay;
        }

        protected void OnControllerReconnected()
        {
            controllerReconnected(this, new EventArgs());
        }

        /// <summary>
        /// Returns the game to round 1 with zeroed counters and a stopped timer; the grid is not
        /// rebuilt here, and gridSet keeps its value.
        /// </summary>
        public virtual void Reset()
        {
            currentLockedCardBackground = null;
            currentBackgroundCard = null;
            currentBackground = null;
            totalMatches = 0;
            totalGuesses = 0;
            blinkOn = true;
            round = 1;
            numberOfMatches = 0;
            isLevelCompleting = false;
            State = PlayState.WaitingForStart;
            isPaused = false;
            Timer.Reset();
        }

        /// <summary>
        /// Subscribers to StartingNewRound are notified before any state is reset.
        /// </summary>
        public virtual void StartNewRound()
        {
            startingNewRound(this, new EventArgs());

            totalTimeBlinking = 0;
            currentLockedCardBackground = null;
            currentBackgroundCard = null;
            currentBackground = null;
            // Starts the one-second input block that ShouldBlockInputOnStart counts down.
            shouldBlockInputOnStart = true;
            millisecondsSinceRoundStarted = 0;
            isStarting = false;
            numberOfMatches = 0;
            Sounds.Play(SHUFFLE_WAV);

            // Music is started only once; isMusicPlaying stays set until StopMusic, so later
            // rounds do not restart it.
            if(!DisableMusic && !isMusicPlaying)
            {
                Sounds.PlayMusic(MUSIC_WAV);
                isMusicPlaying = true;
            }

            ResetGrid();
            // The timer is reset only on the first round, so the total time accumulates across
            // rounds.
            if (round == 1)
                Timer.Reset();
            Timer.Start();
        }

        public event EventHandler<EventArgs> GameStarted
        {
            add { gameStarted += value; }
            remove { gameStarted -= value; }
        }

        private EventHandler<EventArgs> gameStarted = delegate { };

        public void StopMusic()
        {
            isMusicPlaying = false;
            Sounds.StopMusic();
        }

        public Score LatestScore
        {
            get { return score; }
        }

        public bool IsPaused
        {
            get { return isPaused; }
            set { isPaused = value; }
        }

        #endregion

        #region Properties

        public Vector2 ScreenSize
        {
            get { return screenSize; }
        }

        public PlayState State { get; set; }

        public PlayState StartState { get; set; }

        public virtual void ProcessControllerReconnected()
        {
            ControllerManager.ControllerSetupPlayerOne(null);
            if (ControllerManager.playerOneAvailable)
                OnControllerReconnected();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Steps the starting round by 3 to preview grid sizes. Starting at 1, rounds go 1, 4, 7, …
        /// up to 25, because the increase only happens while round is below 25. Each change
        /// rebuilds the grid and sets the latch.
        /// </summary>
        private void TestGridSizes()
        {
            if (!isTestingGridSize)
            {
                KeyboardState key = Keyboard.GetState();
                if (key.IsKeyDown(Keys.Add) || ControllerManager.rightTriggerJustPressedAny)
                {
                    if (round < 25)
                    {
                        round += 3;
                        isTestingGridSize = true;
                        ResetGrid();
                    }
                }
            }
            // The decrease path returns whenever minus is pressed, even at round 1 where nothing
            // changes.
            if (!isTestingGridSize)
            {
                KeyboardState key = Keyboard.GetState();
                if (key.IsKeyDown(Keys.Subtract) || ControllerManager.leftTriggerJustPressedAny)
                {
                    if (round > 1)
                    {
                        round -= 3;
                        isTestingGridSize = true;
                        ResetGrid();
                    }
                    return;
                }
            }

            // The latch is released only when both keys and both triggers of PlayerIndex.One are
            // up.
            if (isTestingGridSize)
            {
                KeyboardState key = Keyboard.GetState();
                if (key.IsKeyUp(Keys.Add))
                {
                    if (Keyboard.GetState().IsKeyUp(Keys.Subtract))
                    {
                        GamePadState gamepadState = GamePad.GetState(PlayerIndex.One);
                        if (gamepadState.IsButtonUp(Buttons.RightTrigger))
                        {
                            if (GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.LeftTrigger))
                            {
                                isTestingGridSize = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true until 1000 ms of frame time have passed since StartNewRound set the flag.
        /// For example, at 16 ms per frame this takes 63 frames.
        /// </summary>
        protected virtual bool ShouldBlockInputOnStart(GameTime gameTime)
        {
            if (shouldBlockInputOnStart)
            {
                millisecondsSinceRoundStarted += gameTime.ElapsedGameTime.Milliseconds;
                if (millisecondsSinceRoundStarted >= 1000)
                {
                    shouldBlockInputOnStart = false;
                }
            }
            return shouldBlockInputOnStart;
        }

        /// <summary>
        /// Shown only during the completion phase of a round that unlocks a card. CardName must
        /// parse as an integer to look up the character name. The save is triggered on every frame
        /// this message is drawn outside trial mode.
        /// </summary>
        public virtual void DrawUnlockMessage(CustomSpriteBatch spriteBatch)
        {
            if (isLevelCompleting && ShouldUnlockCurrentBackgroundCard())
            {
                spriteBatch.DrawString(Font, "Congratulations!", new Vector2(150, ScreenSize.Y / 2 + 190), Color.White);

                String cardName = Gallery.GetCharacterNameFor(int.Parse(currentBackgroundCard.CardName));
                spriteBatch.DrawString(Font, String.Format("You have unlocked {0}'s Card!", cardName), new Vector2(150, ScreenSize.Y / 2 + 220), Color.White);
                spriteBatch.DrawString(Font, String.Format("You can now view {0}'s bio in the Gallery.", cardName), new Vector2(150, ScreenSize.Y / 2 + 250), Color.White);

                if (!Guide.IsTrialMode)
                {
                    MatchingPairsSaveGame.Instance.Save();
                }
            }
        }

        /// <summary>
        /// Grid dimensions come from RoundGridSizes for the current round; X is the width and Y is
        /// the height, and they are kept in width and height for the pair count in TestForMatch.
        /// </summary>
        private void ResetGrid()
        {
            var gridSize = RoundGridSizes.GetGridSizeForRound(round);
            height = (int)gridSize.Y;
            width = (int)gridSize.X;
            grid.ResetGrid(deckOfCards, width, height);
        }

        /// <summary>
        /// Start toggles pause, but not during the one-second block at a round's start.
        /// </summary>
        protected virtual void ProcessPauseButton()
        {
            if (shouldBlockInputOnStart)
                return;
            if (ControllerManager.startJustPressedAny)
            {
                isPaused = !isPaused;
            }
        }

        /// <summary>
        /// Frozen while paused or blocked. Otherwise it stays on for 750 ms and then off for 500
        /// ms, so the prompt repeats every 1250 ms.
        /// </summary>
        private void UpdateBlinkFlag(GameTime gameTime)
        {
            if (isPaused || shouldBlockInputOnStart) return;
            totalTimeBlinking += gameTime.ElapsedGameTime.Milliseconds;
            if (totalTimeBlinking >= (blinkOn ? 750 : 500))
            {
                totalTimeBlinking = 0;
                blinkOn = !blinkOn;
            }
        }

        private void DrawGameTimer(CustomSpriteBatch spriteBatch)
        {
            Timer.Draw(spriteBatch);
        }

        private void DrawGameGrid(CustomSpriteBatch spriteBatch)
        {
            grid.Draw(spriteBatch);
        }

        /// <summary>
        /// Falls back to defaultName when no gamer is signed in at that index.
        /// </summary>
        protected virtual string GetPlayerName(PlayerIndex playerIndex, string defaultName)
        {
            var gamer = Gamer.SignedInGamers[playerIndex];
            return gamer != null ? gamer.Gamertag : defaultName;
        }

        /// <summary>
        /// Fixed y rows for the panel. The timer position is reassigned on every draw so it sits 80
        /// pixels right of the "Time:" label.
        /// </summary>
        protected virtual void DrawGameSummary(CustomSpriteBatch spriteBatch)
        {

            DrawPlayerName(spriteBatch, 130, GetPlayerName(ControllerManager.playerOne, "Player One"));
            DrawNumberOfTries(spriteBatch, totalGuesses, 165);
            DrawTotalMatches(spriteBatch, totalMatches, 195);
            Timer.Position = new Vector2(GetRightHandTextXCoordinate()+80, 225);
            DrawTotalTime(spriteBatch, 225, "Time:");
            if(round == MAX_ROUNDS_FOR_GAME_COMPLETE)
                spriteBatch.DrawString(Font, "Final Round", new Vector2(GetRightHandTextXCoordinate(), 255), Color.White);
        }

        protected void DrawPlayerName(CustomSpriteBatch spriteBatch, int y, string text)
        {
            spriteBatch.DrawString(Font, text, new Vector2(GetRightHandTextXCoordinate(), y), Color.White);
        }

        protected virtual void DrawTotalTime(CustomSpriteBatch spriteBatch, int y, string text)
        {
            spriteBatch.DrawString(Font, text, new Vector2(GetRightHandTextXCoordinate(), y), Color.White);
        }

        protected virtual void DrawNumberOfTries(CustomSpriteBatch spriteBatch, int tries, int y)
        {
            spriteBatch.DrawString(Font, "Guesses: " + tries , new Vector2(GetRightHandTextXCoordinate(), y), Color.White);
        }

        protected void DrawLevel(CustomSpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(Font, "Round " + round.ToString(), new Vector2(GetRightHandTextXCoordinate(), 80), Color.White);
        }

        /// <summary>
        /// Returns true for every frame of the hint, including the frame in which it expires. On
        /// expiry it deselects both cards and clears the pending guess.
        /// </summary>
        protected bool IsShowingHint(GameTime gameTime)
        {
            if (!isShowingHint)
                return false;
            elapsedHintSeconds += ((float)gameTime.ElapsedGameTime.Milliseconds / 1000);
            if (elapsedHintSeconds > showHintSeconds)
            {
                isShowingHint = false;
                cardA.IsSelected = cardB.IsSelected = false;
                cardA = cardB = null;
                elapsedHintSeconds = 0;
            }
            return true;
        }

        /// <summary>
        /// Starting takes two frames: an A press sets isStarting, and a later frame where the pad A
        /// is no longer just pressed or the keyboard A is up completes it. At that point State
        /// becomes StartState, GameStarted fires and gridSet is set.
        /// </summary>
        protected virtual void ProcessStartGamePress()
        {
            if (!isStarting && State == PlayState.WaitingForStart)
            {
                if (ControllerManager.aJustPressed1 || Keyboard.GetState().IsKeyDown(Keys.A))
                {
                    isStarting = true;
                    return;
                }
            }

            if (isStarting)
            {

                if (!ControllerManager.aJustPressed1 || Keyboard.GetState().IsKeyUp(Keys.A))
                {
                    isStarting = false;
                    State = StartState;

                    OnGameStarted();

                    gridSet = true;
                    
                }
            }
        }

        public void OnGameStarted()
        {
            gameStarted(this, new EventArgs());
        }


        /// <summary>
        /// At most one cursor move per frame, checked in order left, right, up, down; the click
        /// plays only when the grid reports a move.
        /// </summary>
        protected virtual void ProcessControllerState(GameTime gameTime)
        {
            if (ControllerManager.leftJustPressed1)
            {
                if (grid.SelectLeft())
                    PlayClick();
            }
            else if (ControllerManager.rightJustPressed1)
            {
                if (grid.SelectRight())
                    PlayClick();
            }
            else if (ControllerManager.upJustPressed1)
            {
                if (grid.SelectUp())
                    PlayClick();
            }
            else if (ControllerManager.downJustPressed1)
            {
                if (grid.SelectDown())
                    PlayClick();
            }

            // During a hint, card selection is skipped, though the cursor can still move.
            if (IsShowingHint(gameTime) && !ShouldBlockInputOnStart(gameTime) && State == PlayState.InPlay)
                return;
            // A selection needs the debounce time, no active hint, no start block and the InPlay
            // state; it then resets selectTimer.
            if (ControllerManager.aJustPressed1 && selectTimer > 0.2f && !isShowingHint && !ShouldBlockInputOnStart(gameTime) && State == PlayState.InPlay)
            {
                selectTimer = 0;  
                SelectCard(grid.GetCurrentSelection());
            }
        }

        protected void PlayClick()
        {
            Sounds.Play(CLICK_WAV);
        }

        protected virtual void ProcessKeyboardState(GameTime gameTime)
        {

        }

        /// <summary>
        /// Matched or already selected cards are ignored. The first pick plays the select sound,
        /// and the second pick triggers TestForMatch.
        /// </summary>
        protected void SelectCard(Card card)
        {
            if (card.IsMatched || card.IsSelected)
                return;
            card.IsSelected = true;
            if (cardA == null)
            {
                cardA = card;
                Sounds.Play(SELECT_WAV);
                return;
            }
            else if (cardB == null)
            {
                cardB = card;
                TestForMatch();
            }
        }

        /// <summary>
        /// The two textures are chosen lazily on the first draw after they are cleared. The
        /// background overshoots the screen by 100 pixels on each side.
        /// </summary>
        protected void DrawBackGround(CustomSpriteBatch spriteBatch)
        {
            if (currentBackground == null)
            {
                currentBackground = ContentLoader.backgroundTextures[random.Next(ContentLoader.backgroundTextures.Length)];
            }

            if (currentLockedCardBackground == null)
            {
                currentBackgroundCard = deckOfCards.GetRandomBackGroundFromLockedCards();
                currentLockedCardBackground = backgroundSelector.GetGalleryImageForCard(currentBackgroundCard.CardName);
            }

            spriteBatch.Draw(currentBackground, new Rectangle(0-100, 0-100, (int)ScreenSize.X + 200, (int)ScreenSize.Y + 200), Color.White);
            spriteBatch.Draw(currentLockedCardBackground, GetBackgroundCardRect(currentLockedCardBackground, grid.ScaledGridBounds), Color.WhiteSmoke);
        }

        /// <summary>
        /// Scales the image to the grid's height, keeping its aspect ratio, and centres it on the
        /// grid. For example, a grid 648 tall and a 1024x768 texture give a scale of 0.84375, so
        /// the image is 864x648, centred horizontally.
        /// </summary>
        Rectangle GetBackgroundCardRect(Texture2D texture, Rectangle gridBounds)
        {
            float scaleX = (float)gridBounds.Height / texture.Height;
            int scaledImageWidth = (int)(texture.Width * scaleX);
            int scaledImageHeight = (int)(texture.Height * scaleX);

            return new Rectangle(
                gridBounds.X + gridBounds.Width / 2 - scaledImageWidth / 2,
                gridBounds.Y + gridBounds.Height / 2 - scaledImageHeight / 2,
                scaledImageWidth,
                scaledImageHeight);
        }

        /// <summary>
        /// Labelled "Score" but shows the matches count passed in.
        /// </summary>
        protected virtual void DrawTotalMatches(CustomSpriteBatch spriteBatch, int matches, int y)
        {
            spriteBatch.DrawString(Font, "Score: " + matches, new Vector2(GetRightHandTextXCoordinate(), y), Color.White);
        }

        /// <summary>
        /// Every test counts as a guess and resets the selection debounce.
        /// </summary>
        protected virtual void TestForMatch()
        {
            IncrementNumberOfGuesses();

            selectTimer = 0;

            if (cardA.CardName == cardB.CardName)
            {
                numberOfMatches++;
                IncrementTotalMatches();
                cardA.IsMatched = cardB.IsMatched = true;
                cardA = cardB = null;
                Sounds.Play(MATCHED_WAV);
                // For example, a 4x3 grid has 6 pairs, so the round ends on the sixth match.
                int totalPairs = (width * height) / 2;
                if (numberOfMatches == totalPairs)
                {
                    RoundComplete();
                }
            }
            else if (!isShowingHint)
            {
                // A mismatch starts the hint period; the two cards stay selected until
                // IsShowingHint expires it.
                Sounds.Play(NO_MATCH_WAV);
                isShowingHint = true;
                elapsedHintSeconds = 0;
            }
        }

        protected virtual void IncrementNumberOfGuesses()
        {
            totalGuesses++;
        }

        protected virtual void IncrementTotalMatches()
        {
            totalMatches++;
        }

        /// <summary>
        /// The trigger prompt for picking the starting round appears only before the first game
        /// start. The start prompt blinks and is hidden during the input block.
        /// </summary>
        protected virtual void DrawPressStart(CustomSpriteBatch spriteBatch)
        {
            if (State == PlayState.WaitingForStart && !gridSet)
            {
                ContentLoader.leftTrigger.Scale = new Vector2(.5f, .5f);
                ContentLoader.rightTrigger.Scale = new Vector2(.5f, .5f);


                ContentLoader.leftTrigger.SetPosition = new Vector2((int)GetRightHandTextXCoordinate() + ContentLoader.leftTrigger.Width + 20, (int)(ScreenSize.Y - 272));
                ContentLoader.rightTrigger.SetPosition = new Vector2((int)GetRightHandTextXCoordinate(), (int)(ScreenSize.Y - 272));

                ContentLoader.leftTrigger.Draw(spriteBatch);
                ContentLoader.rightTrigger.Draw(spriteBatch);

                spriteBatch.DrawString(Font, "Select \nStarting \nRound", new Vector2(ContentLoader.leftTrigger.SetPosition.X + ContentLoader.leftTrigger.Width, ContentLoader.rightTrigger.SetPosition.Y), Color.White);
            }

            if (State == PlayState.WaitingForStart && !shouldBlockInputOnStart && blinkOn)
            {
                
                
                Rectangle rectangle = new Rectangle(GetRightHandTextXCoordinate(), (int)(ScreenSize.Y - 162), 40, 40);

                spriteBatch.Draw(
                    AButton,
                    rectangle,
                    Color.White
                    );
                    
                spriteBatch.DrawString(Font, "to start ...", new Vector2(rectangle.X + rectangle.Width, (int)(ScreenSize.Y - 180)), Color.White);
            }
        }

        /// <summary>
        /// The side panel text is aligned to the right edge of the grid.
        /// </summary>
        protected int GetRightHandTextXCoordinate()
        {
            return grid.ScaledGridBounds.X + grid.ScaledGridBounds.Width;
        }

        /// <summary>
        /// Hides the cursor and begins the completion phase. On the final round it raises
        /// GameCompleted with the winning score and switches to the game-over state; otherwise
        /// RoundIsCompleting advances the game.
        /// </summary>
        protected virtual void RoundComplete()
        {
            grid.DrawCursor = false;
            isLevelCompleting = true;

            if (IsGameComplete())
            {
                gameCompleted(this, new GameCompletedEventArgs { Score = GetWinningScore() });
                StateManager.ChangeState(GameState.GameOver);
            }
            
        }        

        protected virtual Score GetWinningScore()
        {
            return new Score { PlayerName = GetPlayerName(ControllerManager.playerOne, "Player One"), Matches = totalMatches, Guesses = totalGuesses, TotalTimeMilliseconds = Timer.TotalMilliseconds };
        }

        protected bool IsGameComplete()
        {
            return round == MAX_ROUNDS_FOR_GAME_COMPLETE;
        }

        /// <summary>
        /// Keeps the completion phase running for 5000 ms when a card unlocks or 2000 ms otherwise;
        /// any A press ends it early. It then unlocks the card if due, advances round and starts
        /// the next round.
        /// </summary>
        protected virtual bool RoundIsCompleting(GameTime gameTime)
        {
            if (isLevelCompleting)
            {
                bool shouldUnlock = ShouldUnlockCurrentBackgroundCard();
                if (totalMillisecondsLevelCompleting == 0)
                {
                    if (shouldUnlock)
                        Sounds.Play(UNLOCKED_WAV);
                }

                totalMillisecondsLevelCompleting += gameTime.ElapsedGameTime.Milliseconds;
                if (totalMillisecondsLevelCompleting >= (shouldUnlock ? 5000 : 2000) || ControllerManager.aJustPressedAny)
                {
                    isLevelCompleting = false;
                    if (shouldUnlock)
                        deckOfCards.UnlockCard(currentBackgroundCard);
                    round++;
                    // Clearing this texture makes DrawBackGround pick a new locked card for the
                    // next round.
                    currentLockedCardBackground = null;
                    totalMillisecondsLevelCompleting = 0;
                    State = PlayState.WaitingForStart;
                    StartNewRound();
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Every third round unlocks a card, as long as any locked cards remain.
        /// </summary>
        private bool ShouldUnlockCurrentBackgroundCard()
        {
            int totalCardsUnlocked = MatchingPairsSaveGame.Instance.UnlockedCards.Count;
            return round % 3 == 0 && deckOfCards.LockedCardsCount > 0;
        }

        /// <summary>
        /// Converts the offset fractions to pixels. For example, 1280x720 gives the rectangle (0,
        /// 36, 1024, 648).
        /// </summary>
        private Rectangle GetGridBoundsFromScreenSize()
        {
            return new Rectangle(
                (int)(screenSize.X * LEFT_OFFSET),
                (int)(screenSize.Y * TOP_OFFSET),
                (int)(screenSize.X * WIDTH_OFFSET),
                (int)(screenSize.Y * HEIGHT_OFFSET));
        }


        #endregion
    }
}
