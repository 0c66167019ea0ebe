/*
 * Two-player form of MatchingPairGame on a 5-wide, 4-high grid. The players take turns:
 * TestForMatch hands the turn and the TwoPlayerTimer to the other player whenever a turn adds no
 * match, and the increment overrides send player two's guesses and matches to separate counters.
 * Play cannot begin until player two joins with Start. Until then a blinking join prompt replaces
 * "press start" and pause is refused, and pause stays blocked for just over a second after the
 * join. Timer must be a TwoPlayerTimer, or the casts below throw InvalidCastException.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MetaEngine;
using Matching_Pairs.GameModes.Objects;
using Matching_Pairs.GameModes.Persistence;
using MetaEngine.Graphics;

namespace Matching_Pairs.GameModes
{
    public class MultiplayerGame : MatchingPairGame
    {
        private bool blinkJoinOn;
        private Player currentPlayer;
        private int player2TotalMatches;
        private int player2Tries;
        private bool playerTwoSetup;
        private int totalTimeJoinBlinking;
        private int totalTimeSincePlayerTwoSetup;
        /// <summary>
        /// Starts true and is set back to true by Reset. It clears only after more than 1000 ms
        /// have passed since player two joined, and ProcessPauseButton refuses pause while it is
        /// set.
        /// </summary>
        private bool shouldBlockPause = true;

        public MultiplayerGame(DeckOfCards deckOfCards, Vector2 screenSize, Selector selector, Selector cursor, BackGroundSelector backgroundSelector)
            : base(deckOfCards, screenSize, selector, cursor, backgroundSelector)
        {
            Mode = GameMode.MultiPlayer;

            height = 4;
            width = 5;
            showHintSeconds = 1.75f;

            // The game waits for a start press; ProcessStartGamePress then moves State to
            // StartState, which is InPlay.
            State = PlayState.WaitingForStart;
            StartState = PlayState.InPlay;
            currentPlayer = Player.One;

        }

        /// <summary>
        /// If player two has joined but ControllerManager reports no second pad available, this
        /// calls ControllerSetupPlayerTwo(null) and skips the base handling.
        /// </summary>
        public override void ProcessControllerReconnected()
        {
            if (playerTwoSetup && !ControllerManager.playerTwoAvailable)
            {
                ControllerManager.ControllerSetupPlayerTwo(null);
                return;
            }
            base.ProcessControllerReconnected();
        }

        public static Texture2D CurrentPlayerTexture { get; set; }

        /// <summary>
        /// Marks whose turn it is with a half-alpha 150x150 texture beside that player's summary
        /// rows: y 100 for player one, y 285 for player two, whose name is drawn at y 290.
        /// </summary>
        private void DrawCurrentPlayerIndicator(CustomSpriteBatch spriteBatch)
        {
            const int playerOneTop = 100;
            const int playerTwoTop = 285;
            var indicatorTop = currentPlayer == Player.One ? playerOneTop : playerTwoTop;
            spriteBatch.Draw(CurrentPlayerTexture, new Rectangle(GetRightHandTextXCoordinate() - 10, indicatorTop, 150, 150), ColorHelper.HalfAlpha);
        }

        /// <summary>
        /// Counts elapsed milliseconds only after the join. For example, at 16 ms per frame the
        /// 63rd frame reaches 1008 and unblocks pause.
        /// </summary>
        private void UpdatePlayerJoinedSince(GameTime gameTime)
        {
            if (!playerTwoSetup) return;

            if (shouldBlockPause)
            {
                totalTimeSincePlayerTwoSetup += gameTime.ElapsedGameTime.Milliseconds;
                if(totalTimeSincePlayerTwoSetup > 1000)
                    shouldBlockPause = false;
            }
        }

        /// <summary>
        /// The prompt's visible phase lasts 1500 ms and its hidden phase 750 ms, because the
        /// threshold doubles while blinkJoinOn is true. Time beyond the threshold is dropped when
        /// the counter resets to 0.
        /// </summary>
        private void UpdateBlinkJoinFlag(GameTime gameTime)
        {
            const int blinkTotalMilliSeconds = 750;
            const int blinkTotalMilliSecondsWithOff = blinkTotalMilliSeconds * 2;
            totalTimeJoinBlinking += gameTime.ElapsedGameTime.Milliseconds;
            if (totalTimeJoinBlinking >= (blinkJoinOn ? blinkTotalMilliSecondsWithOff : blinkTotalMilliSeconds))
            {
                totalTimeJoinBlinking = 0;
                blinkJoinOn = !blinkJoinOn;
            }
        }

        /// <summary>
        /// Overridden empty, so a controller disconnect runs neither the base handling nor anything
        /// else here.
        /// </summary>
        protected override void ProcessControllerDisconnected()
        {
        }

        public override void Update(GameTime gameTime)
        {
            UpdatePlayerJoinedSince(gameTime);
            // The prompt only blinks while player two has not joined and the game is neither
            // paused nor blocking input at start. Otherwise the phase freezes where it is.
            if (!playerTwoSetup && !isPaused && !shouldBlockInputOnStart)
            {
                UpdateBlinkJoinFlag(gameTime);
            }
            base.Update(gameTime);
        }

        public override void Draw(CustomSpriteBatch spriteBatch)
        {
            // The join prompt is drawn after the base screen so it appears on top.
            base.Draw(spriteBatch);
            DrawPlayerTwoPressStartToJoin(spriteBatch);
        }

        /// <summary>
        /// The winner's name, matches, guesses and time go into the score.
        /// </summary>
        protected override Score GetWinningScore()
        {
            // Each field comes from the winner's own counter and timer share. Player one's name
            // falls back to "Guest", the same as player two's.
            var winner = GetWinner();
            return new Score
            {
                PlayerName = GetPlayerName(winner == Player.One ? ControllerManager.playerOne : ControllerManager.playerTwo, "Guest"),
                Matches = winner == Player.One ? totalMatches : player2TotalMatches,
                Guesses = winner == Player.One ? totalGuesses : player2Tries,
                TotalTimeMilliseconds = winner == Player.One ? ((TwoPlayerTimer)Timer).TotalMilliseconds : ((TwoPlayerTimer)Timer).PlayerTwoTotalMilliseconds
            };
        }

        private Player GetWinner()
        {
            // A tie on matches goes to the lower time. For example, with 5 matches each, 40000 ms
            // for player one against 38000 ms for player two gives Player.Two. Equal times also
            // give Player.Two, because the comparison is strict.
            if (totalMatches == player2TotalMatches)
                return (Timer.TotalMilliseconds < ((TwoPlayerTimer)Timer).PlayerTwoTotalMilliseconds) ? Player.One : Player.Two;
            return totalMatches > player2TotalMatches ? Player.One : Player.Two;
        }

        /// <summary>
        /// Draws player two's name, tries and matches at y 290, 325 and 355 and the turn marker;
        /// the base call then draws its own summary.
        /// </summary>
        protected override void DrawGameSummary(CustomSpriteBatch spriteBatch)
        {
            DrawCurrentPlayerIndicator(spriteBatch);
            DrawPlayerName(spriteBatch, 290, GetPlayerName(ControllerManager.playerTwo, "Player Two"));
            DrawNumberOfTries(spriteBatch, player2Tries, 325);
            DrawTotalMatches(spriteBatch, player2TotalMatches, 355);
            base.DrawGameSummary(spriteBatch);
        }

        /// <summary>
        /// Clears all player-two state and blocks pause again before base.Reset, so each new game
        /// needs a fresh join.
        /// </summary>
        public override void Reset()
        {
            player2Tries = player2TotalMatches = 0;
            playerTwoSetup = false;
            currentPlayer = Player.One;
            shouldBlockPause = true;
            totalTimeSincePlayerTwoSetup = 0;
            base.Reset();
        }

        protected override void ProcessPauseButton()
        {
            // Pause is ignored until player two has joined and for the first second after the
            // join.
            if (!playerTwoSetup || shouldBlockPause) return;

            base.ProcessPauseButton();
        }

        protected override void IncrementNumberOfGuesses()
        {
            // During player two's turn the guess goes to player2Tries and the base counter is left
            // alone.
            if (currentPlayer == Player.Two)
            {
                player2Tries++;
                return;
            }
            base.IncrementNumberOfGuesses();
        }

        protected override void IncrementTotalMatches()
        {
            // Same routing as for guesses: player two's matches never reach totalMatches.
            if (currentPlayer == Player.Two)
            {
                player2TotalMatches++;
                return;
            }
            base.IncrementTotalMatches();
        }

        protected override void TestForMatch()
        {
            // The count is compared before and after base.TestForMatch. A turn that adds a match
            // keeps the same player; otherwise both currentPlayer and the timer switch over.
            var numberOfMatchesBefore = numberOfMatches;

            base.TestForMatch();
            if (numberOfMatches == numberOfMatchesBefore)
            {
                currentPlayer = (currentPlayer == Player.One) ? Player.Two : Player.One;
                ((TwoPlayerTimer)Timer).SwitchPlayer();
            }
        }

        protected override void ProcessStartGamePress()
        {
            // Before the join, every start-press check is used for registration instead.
            if (!playerTwoSetup)
            {
                ProcessPlayerTwoRegister();
                return;
            }
            if (currentPlayer == Player.Two)
            {
                // On player two's turn the start takes two frames. An A press on pad two arms
                // isStarting, or an A press on pad one does when no second pad is available.
                if (!isStarting && State == PlayState.WaitingForStart && ControllerManager.aJustPressed2)
                {
                    isStarting = true;
                    return;
                }

                if (!isStarting && State == PlayState.WaitingForStart && !ControllerManager.playerTwoAvailable && ControllerManager.aJustPressed1)
                {
                    isStarting = true;
                    return;
                }

                // On a later frame with no fresh A press on pad two, the game enters StartState
                // and OnGameStarted is raised.
                if (isStarting && !ControllerManager.aJustPressed2)
                {
                    isStarting = false;
                    State = StartState;
                    OnGameStarted();
                    return;
                }

                if (isStarting && !ControllerManager.playerTwoAvailable && ControllerManager.aJustPressed1)
                {
                    isStarting = false;
                    State = StartState;
                    OnGameStarted();
                }
            }
            else
            {
                base.ProcessStartGamePress();
            }
        }

        protected override void DrawPressStart(CustomSpriteBatch spriteBatch)
        {
            // "Press start" stays hidden until player two has joined, because the join prompt
            // takes its place.
            if (playerTwoSetup)
                base.DrawPressStart(spriteBatch);
        }

        private void DrawPlayerTwoPressStartToJoin(CustomSpriteBatch spriteBatch)
        {
            if (!playerTwoSetup && blinkJoinOn)
            {
                const string playerTwoJoinText = "Player Two\npress Start to join...";
                spriteBatch.DrawString(Font, playerTwoJoinText, new Vector2(GetRightHandTextXCoordinate(), 500), Color.White);
            }
        }

        private void ProcessPlayerTwoRegister()
        {
            if (!playerTwoSetup)
            {
                // Player-two controller setup is retried on every call until the join happens.
                ControllerManager.ControllerSetupPlayerTwo(null);
            }

            
            // The join happens when startJustPressed1 is true. After that, playerTwoSetup stays
            // true until Reset.
            if (!playerTwoSetup)
                playerTwoSetup = ControllerManager.startJustPressed1;

            if (playerTwoSetup)
            {
                // Joining sets shouldBlockInputOnStart and sets millisecondsSinceRoundStarted to
                // 500 for the base class's start-input check.
                shouldBlockInputOnStart = true;
                millisecondsSinceRoundStarted = 500;
            }
        }

        /// <summary>
        /// Player one uses the base handling. For player two, the dedicated pad is used when pad
        /// two is connected and assigned to a different player from player one; otherwise pad one's
        /// inputs drive player two.
        /// </summary>
        protected override void ProcessControllerState(GameTime gameTime)
        {
            if (currentPlayer == Player.One)
            {
                base.ProcessControllerState(gameTime);
                return;
            }
            //player two is playing
            var clickPlayed = false;
            if (ControllerManager.pad2State.IsConnected && ControllerManager.playerOne != ControllerManager.playerTwo)
            {
                // At most one direction is handled per frame because of the else-if chain. The
                // click sound plays only when the grid reports that the selection moved.
                if (ControllerManager.leftJustPressed2)
                {
                    clickPlayed = grid.SelectLeft();
                }
                else if (ControllerManager.rightJustPressed2)
                {
                    clickPlayed = grid.SelectRight();
                }
                else if (ControllerManager.upJustPressed2)
                {
                    clickPlayed = grid.SelectUp();
                }
                else if (ControllerManager.downJustPressed2)
                {
                    clickPlayed = grid.SelectDown();
                }

                if (clickPlayed)
                    PlayClick();

                // While a hint is showing, the cursor can still move but no card can be picked.
                if (IsShowingHint(gameTime)) return;

                // A card is picked only if more than 0.2 s have passed since the last pick, the
                // start block is over, play is in progress and no hint is showing. selectTimer is
                // then set back to 0.
                if (ControllerManager.aJustPressed2
                    && selectTimer > 0.2f
                    && !ShouldBlockInputOnStart(gameTime)
                    && State == PlayState.InPlay
                    && !isShowingHint)
                {
                    selectTimer = 0f;
                    SelectCard(grid.GetCurrentSelection());
                }
                return;
            }
            // Fallback for a shared controller: the same steps as above, read from pad one.
            if (!ControllerManager.pad2State.IsConnected || ControllerManager.playerTwo == ControllerManager.playerOne)
            {
                if (ControllerManager.leftJustPressed1)
                {
                    clickPlayed = grid.SelectLeft();
                }
                else if (ControllerManager.rightJustPressed1)
                {
                    clickPlayed = grid.SelectRight();
                }
                else if (ControllerManager.upJustPressed1)
                {
                    clickPlayed = grid.SelectUp();
                }
                else if (ControllerManager.downJustPressed1)
                {
                    clickPlayed = grid.SelectDown();
                }

                if (clickPlayed)
                    PlayClick();

                if (IsShowingHint(gameTime)) return;

                if (ControllerManager.aJustPressed1
                    && selectTimer > 0.2f
                    && !ShouldBlockInputOnStart(gameTime)
                    && State == PlayState.InPlay
                    && !isShowingHint)
                {
                    selectTimer = 0f;
                    SelectCard(grid.GetCurrentSelection());
                }
            }
        }

        /// <summary>
        /// Player two's keyboard controls: NumPad 2, 8, 4 and 6 move down, up, left and right.
        /// isSelecting lets a held key move only once until all four keys are released.
        /// </summary>
        protected override void ProcessKeyboardState(GameTime gameTime)
        {
            if (currentPlayer == Player.One)
            {
                base.ProcessKeyboardState(gameTime);
                return;
            }

            var keyState = Keyboard.GetState();

            if (keyState.IsKeyDown(Keys.NumPad2) && !isSelecting)
            {
                isSelecting = true;
                if(grid.SelectDown())
                    PlayClick();
            }
            else if (keyState.IsKeyDown(Keys.NumPad8) && !isSelecting)
            {
                isSelecting = true;
                if (grid.SelectUp())
                    PlayClick();
            }
            else if (keyState.IsKeyDown(Keys.NumPad4) && !isSelecting)
            {
                isSelecting = true;
               if(grid.SelectLeft())
                   PlayClick();
            }
            else if (keyState.IsKeyDown(Keys.NumPad6) && !isSelecting)
            {
                isSelecting = true;
                if (grid.SelectRight())
                    PlayClick();
            }
            else if (isSelecting
                && keyState.IsKeyUp(Keys.NumPad8)
                && keyState.IsKeyUp(Keys.NumPad4)
                && keyState.IsKeyUp(Keys.NumPad6)
                && keyState.IsKeyUp(Keys.NumPad2))
            {
                isSelecting = false;

            }

            // The A key picks a card. isTurning needs the key released before the next pick, and
            // the 0.2 s selectTimer spacing applies as well.
            if (keyState.IsKeyDown(Keys.A) && !isTurning && selectTimer > 0.2f)
            {
                selectTimer = 0f;
                isTurning = true;
                SelectCard(grid.GetCurrentSelection());
            }
            else if (keyState.IsKeyUp(Keys.A) && isTurning)
            {
                isTurning = false;
            }
        }
    }
}
