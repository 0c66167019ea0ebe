/*
 * Runs whichever of four matching-pairs modes the StateManager last selected, forwarding each
 * frame's Update and Draw to it and layering a blinking pause overlay and a game-over screen on
 * top. The constructor subscribes to the static StateManager events. Initialise then builds the
 * shared deck, selectors, font and sound manager and registers one game object per GameMode. A
 * GameModeChanged event resets and starts the chosen mode; until one arrives currentGameMode is
 * null, so Update and Draw must not run before then. Each mode's completion handler switches to
 * the game-over screen and records the score in that mode's saved list.
 */
using System;
using System.Collections.Generic;
using Matching_Pairs.GameModes.Objects;
using Matching_Pairs.GameModes.Persistence;
using MetaEngine;
using MetaEngine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Matching_Pairs.GameModes
{
    public class GameModeManager
    {
        /// <summary>
        /// Filled once by Initialise with one entry per GameMode; GameStarted looks modes up here,
        /// so a mode without an entry throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<GameMode, IGameMode> modes = new Dictionary<GameMode, IGameMode>();
        private readonly Texture2D aButtonTexture;
        private readonly Texture2D backButtonTexture;
        private readonly Texture2D backTexture;
        private readonly Texture2D cardTexture;
        private readonly Texture2D cursorTexture;
        private readonly Game game;
        /// <summary>
        /// Passed on to DeckOfCards.BuildDeckOfCards.
        /// </summary>
        private readonly int lockedCardsStart;
        private readonly Vector2 screenSize;
        private readonly Texture2D selectorTexture;
        private readonly Texture2D tintTexture;
        /// <summary>
        /// Set once the saved unlocked cards have been moved into the deck, so Update does that
        /// only once.
        /// </summary>
        private bool areUnlockedCardsReleased;
        /// <summary>
        /// Drives the flashing "Game Paused" heading; true means the heading is drawn.
        /// </summary>
        private bool blinkOn = true;
        private IGameMode currentGameMode;
        private DeckOfCards deckOfCards;
        private GameOverScreen gameOverScreen;
        private bool isGameOver;
        private SpriteFont mediumFont;
        private bool playerDisconnected;
        /// <summary>
        /// Milliseconds gathered in the current blink phase; reset to 0 on each toggle.
        /// </summary>
        private int totalTimeBlinking;

        public GameModeManager(GameSetupInfo gameSetupInfo)
        {
            game = gameSetupInfo.Game;
            screenSize = gameSetupInfo.ScreenSize;
            backTexture = gameSetupInfo.BackTexture;
            cardTexture = gameSetupInfo.CardTexture;
            selectorTexture = gameSetupInfo.SelectorTexture;
            aButtonTexture = gameSetupInfo.AButtonTexture;
            lockedCardsStart = gameSetupInfo.LockedCardsStartIndex;
            cursorTexture = gameSetupInfo.CursorTexture;
            tintTexture = gameSetupInfo.PauseTexture;

            // Only this texture is loaded here; the others come in through the setup info.
            backButtonTexture = game.Content.Load<Texture2D>(@"Sprites\ControllerImages\Back");
            
            StateManager.GameModeChanged += (sender, args) => GameStarted(args);
            StateManager.StateChanged += (sender, args) => StateChanged(args);

            // Builds every mode before any of them can be started.
            Initialise();
        }

        /// <summary>
        /// Stops the current mode's music whenever the game leaves the playing state; nothing
        /// happens if no mode has started yet.
        /// </summary>
        private void StateChanged(StateManager.GameStateChangedEventArgs args)
        {
            if (args.NewState != GameState.PlayingState && currentGameMode != null)
            {
                currentGameMode.StopMusic();
            }
        }

        /// <summary>
        /// Clears the game-over flag and restarts the blink phase as visible, then swaps in the
        /// requested mode and calls Reset before StartNewRound so the round begins from a cleared
        /// mode.
        /// </summary>
        private void GameStarted(StateManager.GameModeChangedEventArgs args)
        {
            blinkOn = true;
            isGameOver = false;

            currentGameMode = modes[args.NewMode];
            currentGameMode.Reset();
            currentGameMode.StartNewRound();
        }

        /// <summary>
        /// Shows the final score and appends it to the single-player list. The list grows in memory
        /// whenever storage is ready, but it is written out only outside trial mode. The three
        /// handlers below follow the same steps for their own score lists.
        /// </summary>
        private void OnSinglePlayerGameCompleted(GameCompletedEventArgs args)
        {
            isGameOver = true;
            gameOverScreen.SetGameOverMessage(args.Score);

            if (MatchingPairsSaveGame.IsStorageDeviceSetup)
            {
                MatchingPairsSaveGame.Instance.SinglePlayerScores.Add(args.Score);

                if (!Guide.IsTrialMode)
                {
                    MatchingPairsSaveGame.Instance.Save();
                }
            }
        }

        private void OnSinglePlayerSpeedGameCompleted(GameCompletedEventArgs args)
        {
            isGameOver = true;
            gameOverScreen.SetGameOverMessage(args.Score);

            if (MatchingPairsSaveGame.IsStorageDeviceSetup)
            {
                MatchingPairsSaveGame.Instance.SinglePlayerSpeedScores.Add(args.Score);

                if (!Guide.IsTrialMode)
                {
                    MatchingPairsSaveGame.Instance.Save();
                }
            }
        }

        private void OnMultiplayerGameCompleted(GameCompletedEventArgs args)
        {
            isGameOver = true;
            gameOverScreen.SetGameOverMessage(args.Score);

            if (MatchingPairsSaveGame.IsStorageDeviceSetup)
            {
                MatchingPairsSaveGame.Instance.MultiplayerScores.Add(args.Score);

                if (!Guide.IsTrialMode)
                {
                    MatchingPairsSaveGame.Instance.Save();
                }
            }
        }

        private void OnMultiplayerSpeedGameCompleted(GameCompletedEventArgs args)
        {
            isGameOver = true;
            gameOverScreen.SetGameOverMessage(args.Score);

            if (MatchingPairsSaveGame.IsStorageDeviceSetup)
            {
                MatchingPairsSaveGame.Instance.MultiplayerSpeedScores.Add(args.Score);

                if (!Guide.IsTrialMode)
                {
                    MatchingPairsSaveGame.Instance.Save();
                }
            }
        }
    

        /// <summary>
        /// All four modes share one deck, selector, cursor, background selector, font and sound
        /// manager; only the timers are separate objects.
        /// </summary>
        private void Initialise()
        {
            deckOfCards = DeckOfCards.BuildDeckOfCards(ContentLoader.cardTextures, cardTexture, backTexture, lockedCardsStart);
            BackGroundSelector backGroundSelector = new BackGroundSelector(ContentLoader.galleryItemTextures);
            Selector selector = new Selector(selectorTexture);
            Selector cursor = new Selector(cursorTexture);
            mediumFont = game.Content.Load<SpriteFont>("GameMode");

            gameOverScreen = new GameOverScreen { Font = mediumFont };

            Timer singlePlayerTimer = new Timer(mediumFont);
            TwoPlayerTimer timer = new TwoPlayerTimer(mediumFont);

            SoundEffectManager soundEffectManager = GetSoundEffects();
            // These static textures are assigned before any game object is constructed.
            MatchingPairGame.AButton = aButtonTexture;
            MultiplayerGame.CurrentPlayerTexture = game.Content.Load<Texture2D>(@"Sprites\CurrentPlayer");
            MultiplayerGame multiplayerMatch = new MultiplayerGame(deckOfCards, screenSize, selector, cursor, backGroundSelector) { Sounds = soundEffectManager, Timer = timer, Font = mediumFont };
            // Each mode's GameCompleted goes to its own handler so the score lands in the matching
            // saved list, and every mode's ControllerReconnected clears the pause.
            multiplayerMatch.GameCompleted += (o, a) => OnMultiplayerGameCompleted(a);
            multiplayerMatch.ControllerReconnected += (o,a) => ControllerReconnected();

            // Each speed round wraps a fresh inner game with a timer of its own, because SpeedRound
            // makes its timer count down.
            SpeedRound multiplayerSpeedMatch = new SpeedRound(new MultiplayerGame(deckOfCards, screenSize, selector, cursor, backGroundSelector) { Sounds = soundEffectManager, Timer = new TwoPlayerTimer(mediumFont), Font = mediumFont });
            multiplayerSpeedMatch.GameCompleted += (o, a) => OnMultiplayerSpeedGameCompleted(a);
            multiplayerSpeedMatch.ControllerReconnected += (o, a) => ControllerReconnected();

            SinglePlayerGame singlePlayerMatch = new SinglePlayerGame(deckOfCards, screenSize, selector, cursor, backGroundSelector) { Sounds = soundEffectManager, Timer = singlePlayerTimer, Font = mediumFont };
            singlePlayerMatch.GameCompleted += (o, a) => OnSinglePlayerGameCompleted(a);
            singlePlayerMatch.ControllerReconnected += (o, a) => ControllerReconnected();

            SpeedRound singlePlayerSpeedMatch = new SpeedRound(new SinglePlayerGame(deckOfCards, screenSize, selector, cursor, backGroundSelector) { Sounds = soundEffectManager, Timer = new Timer(mediumFont), Font = mediumFont });
            singlePlayerSpeedMatch.GameCompleted += (o, a) => OnSinglePlayerSpeedGameCompleted(a);
            singlePlayerSpeedMatch.ControllerReconnected += (o, a) => ControllerReconnected();

            // The keys must match the values that arrive in GameModeChanged.
            modes[GameMode.MultiPlayer] = multiplayerMatch;
            modes[GameMode.MultiplayerSpeed] = multiplayerSpeedMatch;
            modes[GameMode.SinglePlayer] = singlePlayerMatch;
            modes[GameMode.SinglePlayerSpeed] = singlePlayerSpeedMatch;
        }

        private void ControllerDisconnected(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The chained assignment sets IsPaused to false on the current mode first and then copies
        /// that false into playerDisconnected.
        /// </summary>
        private void ControllerReconnected()
        {
            playerDisconnected = currentGameMode.IsPaused = false;
        }

        /// <summary>
        /// Works only while paused: Back on either player's controller leaves for the main menu.
        /// </summary>
        private void ProcessBackButton()
        {
            if (currentGameMode.IsPaused)
            {
                GamePadState state = GamePad.GetState(ControllerManager.playerOne);

                if (state.IsButtonDown(Buttons.Back) || GamePad.GetState(ControllerManager.playerTwo).IsButtonDown(Buttons.Back))
                {
                    StateManager.ChangeState(GameState.MainMenu);
                }
            }
        }

        /// <summary>
        /// The heading stays on for 1500 ms and off for 750 ms. With 16 ms frames starting from 0
        /// while on, the 94th frame brings the total to 1504, which resets it to 0 and hides the
        /// heading; any overshoot past the threshold is dropped.
        /// </summary>
        private void UpdateBlinkFlag(GameTime gameTime)
        {
            totalTimeBlinking += gameTime.ElapsedGameTime.Milliseconds;

            if (totalTimeBlinking >= (blinkOn ? 1500 : 750))
            {
                totalTimeBlinking = 0;
                blinkOn = !blinkOn;
            }
        }

        private void DrawPauseOverlay(CustomSpriteBatch spriteBatch)
        {
            DrawDarkTintOverGameScreen(spriteBatch);
            spriteBatch.DrawString(mediumFont, "Press", new Vector2((int)screenSize.X / 2 - 150, (int)screenSize.Y / 2 + 50), Color.White);
            spriteBatch.Draw(backButtonTexture, new Rectangle((int)screenSize.X / 2 - 105, (int)screenSize.Y / 2 + 50, 40, 40), Color.White);
            spriteBatch.DrawString(mediumFont, "for main menu", new Vector2((int)screenSize.X / 2 - 50, (int)screenSize.Y / 2 + 50), Color.White);

            // The hint line is always drawn; only the "Game Paused" heading blinks.
            if (!blinkOn)
            {
                return;
            }

            spriteBatch.DrawString(mediumFont, "Game Paused", new Vector2((int)screenSize.X / 2 - 95, (int)screenSize.Y / 2), Color.White);
        }

        private void DrawDarkTintOverGameScreen(CustomSpriteBatch spriteBatch)
        {
            // The pause texture is drawn from (-100, -100) at three-quarter alpha.
            spriteBatch.Draw(tintTexture, new Vector2(-100, -100), ColorHelper.ThreeQuarterAlpha);
        }

        /// <summary>
        /// Loads six sound effects and one music track from content into a single manager that
        /// Initialise hands to all four modes.
        /// </summary>
        private SoundEffectManager GetSoundEffects()
        {
            SoundEffectManager effects = new SoundEffectManager();

            effects.LoadSoundEffects(game.Content, new[] { "click", "matched", "no match", "shuffle", "select", "unlocked card" });
            effects.LoadMusic(game.Content, new[] { "matching music" });

            return effects;
        }

        /// <summary>
        /// Order matters. The blink timer advances only while paused. The reconnect and Back-button
        /// checks run even on the game-over screen. Saved unlocked cards are merged into the deck
        /// on the first frame that storage is ready, which may come after construction. While the
        /// game is over, the mode itself stops updating.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (currentGameMode.IsPaused)
            {
                UpdateBlinkFlag(gameTime);
            }

            ProcessControllerReconnected();
            ProcessBackButton();

            if (MatchingPairsSaveGame.IsStorageDeviceSetup && !areUnlockedCardsReleased)
            {
                deckOfCards.ReleaseUnlockedCards(MatchingPairsSaveGame.Instance.UnlockedCards);
                areUnlockedCardsReleased = true;
            }

            if (isGameOver)
            {
                gameOverScreen.Update(gameTime);
                return;
            }

            currentGameMode.Update(gameTime);
        }

        /// <summary>
        /// Forwards to the mode only while playerDisconnected is set.
        /// </summary>
        private void ProcessControllerReconnected()
        {
            if (playerDisconnected)
            {
                currentGameMode.ProcessControllerReconnected();
            }
        }

        /// <summary>
        /// The pause overlay is drawn last, over either the game-over screen or the mode.
        /// </summary>
        public void Draw(CustomSpriteBatch spriteBatch)
        {
            if (isGameOver)
            {
                gameOverScreen.Draw(spriteBatch);
            }
            else
            {
                currentGameMode.Draw(spriteBatch);
            }

            if (currentGameMode.IsPaused)
            {
                DrawPauseOverlay(spriteBatch);
            }
        }
    }
}
