/*
 * Plays rounds of every game mode through the shared host. StartMode takes a mode number, used
 * here as 0 single player, 1 speed, 2 two player and 3 two-player speed. Inner reaches the running
 * MatchingPairGame, and Pairs, Miss and MatchAll turn cards from a given pad. To keep tests short,
 * private fields such as round are set so that a single cleared round reaches a growth step, an
 * unlock or the end of the game. Timed transitions are awaited with Until. Scores and unlocks land
 * in the MatchingPairsSaveGame singleton, and controller assignments are static, so both carry
 * over from test to test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ControllerStandIn;
using Matching_Pairs.GameModes;
using Matching_Pairs.GameModes.Objects;
using Matching_Pairs.GameModes.Persistence;
using MetaEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static MatchingPairs.Tests.GameHost;

namespace MatchingPairs.Tests
{
    [Collection("Game")]
    public class PlayTests
    {
        private readonly GameHost host;

        public PlayTests(GameHost host)
        {
            this.host = host;
        }

        /// <summary>
        /// Samples only the cards at grid positions (0,0) and (1,0), and is true when both have
        /// IsSelected equal to showing.
        /// </summary>
        private static bool AllShowing(IGameMode mode, bool showing)
        {
            var pairs = new[] { Vector2.Zero, new Vector2(1, 0) };
            return pairs.All(p => mode.Grid.GetCardAt(p).IsSelected == showing);
        }

        [Fact]
        public void SinglePlayerRoundsTurnCardsMatchPairsUnlockCardsAndGrow()
        {
            var mode = host.StartMode(0);
            var game = Inner(mode);
            // Before the first start the triggers move the starting round by 3.
            host.Press(1, "RightTrigger");
            Assert.Equal(4, host.Do(() => Get<int>(game, "round")));
            host.Press(1, "LeftTrigger");
            Assert.Equal(1, host.Do(() => Get<int>(game, "round")));
            // Round 3 is set directly so that clearing one round reaches the unlock at round 3 and
            // the growth into round 4.
            host.Do(() => Set(game, "round", 3));
            host.Press(1, "A");
            host.Frames(2);
            Assert.Equal(MatchingPairGame.PlayState.InPlay, host.Do(() => mode.State));

            // A miss shows both cards for 1.25 s.
            var pairs = host.Pairs(mode);
            // The checks expect Miss to turn the first card of pair 0 and the first card of pair
            // 1, which don't match.
            host.Miss(mode, 1);
            Assert.True(host.Do(() => mode.Grid.GetCardAt(pairs[0][0]).IsSelected && mode.Grid.GetCardAt(pairs[1][0]).IsSelected));
            host.Until(() => !mode.Grid.GetCardAt(pairs[1][0]).IsSelected, 3);
            Assert.False(host.Do(() => mode.Grid.GetCardAt(pairs[0][0]).IsSelected));
            // Hiding takes 1.25 s, so the play timer must already have passed 1000 ms.
            Assert.InRange(host.Do(() => mode.Timer.TotalMilliseconds), 1000, 60000);

            int unlocked = host.Do(() => MatchingPairsSaveGame.Instance.UnlockedCards.Count);
            host.MatchAll(mode, 1);
            // Guesses count the one miss plus one per matched pair, so subtracting the pair count
            // leaves 1.
            Assert.Equal(1, host.Do(() => mode.TotalGuesses - pairs.Count));
            Assert.True(host.Do(() => Get<bool>(game, "isLevelCompleting")));
            // Round 3 unlocks a locked card; A ends the pause and the grid grows for round 4.
            host.Press(1, "A");
            host.Until(() => Get<int>(game, "round") == 4, 3);
            Assert.Equal(unlocked + 1, host.Do(() => MatchingPairsSaveGame.Instance.UnlockedCards.Count));
            // The round 4 grid holds 12 cards.
            Assert.Equal(12, host.Do(() => mode.Grid.Size));
            host.ToMainMenu();
        }

        /// <summary>
        /// Matches every pair of the last round with the pad, and checks the game-over screen and
        /// the score kept for every match, with its time.
        /// </summary>
        private Score FinishLastRound(IGameMode mode, int pad, List<Score> scores)
        {
            // The count is taken before matching so that exactly one new score can be expected.
            int kept = host.Do(() => scores.Count);
            int pairs = host.Pairs(mode).Count;
            host.MatchAll(mode, pad);
            host.Until(() => StateManager.currentState == GameState.GameOver, 3);
            Assert.Equal(kept + 1, host.Do(() => scores.Count));
            var score = host.Do(() => scores.Last());
            Assert.Equal(pairs, score.Matches);
            Assert.True(score.TotalTimeMilliseconds > 0);
            var gameOverScreen = host.Do(() => Get<object>(Get<object>(host.Game, "gameModeManager"), "gameOverScreen"));
            // The game-over message must quote the guess count of the score that was just kept.
            Assert.Contains("took " + score.Guesses + " guesses", host.Do(() => Get<string>(gameOverScreen, "gameOverMessage")));
            return score;
        }

        [Fact]
        public void SinglePlayerGameEndsAfterRoundFortyOnTheGameOverScreenAndKeepsTheScore()
        {
            var mode = host.StartMode(0);
            // Round 40 is the last one, so clearing it ends the game.
            host.Do(() => Set(Inner(mode), "round", 40));
            host.Press(1, "A");
            FinishLastRound(mode, 1, MatchingPairsSaveGame.Instance.SinglePlayerScores);
            host.ToMainMenu();
        }

        [Fact]
        public void SpeedRoundShowsTheCardsThenCountsDownCarryingTimeOverUntilGameOver()
        {
            var mode = host.StartMode(1);
            host.Press(1, "A");
            host.Frames(3);
            Assert.True(host.Do(() => AllShowing(mode, true)));
            // Six cards are shown for 6 x 250 ms, then hidden, with 6 x 2.5 s on the clock.
            host.Until(() => AllShowing(mode, false), 3);
            Assert.Equal(MatchingPairGame.PlayState.InPlay, host.Do(() => Inner(mode).State));
            // Six cards at 2.5 s each give 15000 ms. Part of that has already run down by the time
            // the cards are hidden, hence the range 13000 to 15000.
            int left = host.Do(() => mode.Timer.TotalMilliseconds);
            Assert.InRange(left, 13000, 15000);
            host.MatchAll(mode, 1);
            host.Press(1, "A");
            host.Until(() => Get<int>(Inner(mode), "round") == 2, 3);
            // Above 15000 ms means the time left from round 1 was carried into round 2 on top of
            // round 2's own allowance.
            Assert.True(host.Do(() => mode.Timer.TotalMilliseconds) > 15000);
            // A round blocks input when it starts, so A waits until shouldBlockInputOnStart
            // clears.
            host.Until(() => !Get<bool>(Inner(mode), "shouldBlockInputOnStart"), 3);
            host.Press(1, "A");
            host.Until(() => Inner(mode).State == MatchingPairGame.PlayState.InPlay, 5);
            // Leaving only 100 ms lets the countdown run out quickly and end the game.
            host.Do(() => mode.Timer.Reset(100));
            host.Until(() => StateManager.currentState == GameState.GameOver, 3);
            host.ToMainMenu();
        }

        private void JoinPlayerTwo()
        {
            // Controller assignments are static and may still hold from an earlier test, so the
            // second slot is claimed only when pad 2 does not already own it. The availability
            // flag is cleared before pad 2 presses Start.
            VirtualPads.Connect(2);
            host.ToMainMenu();
            if (host.Do(() => ControllerManager.playerTwo != PlayerIndex.Two))
            {
                host.Do(() => ControllerManager.playerTwoAvailable = false);
                host.Press(2, "Start");
            }
            Assert.Equal(PlayerIndex.Two, host.Do(() => ControllerManager.playerTwo));
        }

        [Fact]
        public void TwoPlayerGamePassesTheTurnOnAMissAndKeepsTheWinnersScore()
        {
            JoinPlayerTwo();
            var mode = host.StartMode(2);
            var game = Inner(mode);
            Assert.False(host.Do(() => Get<bool>(game, "playerTwoSetup")));
            // The test expects Start on pad 1 to complete the two-player setup that playerTwoSetup
            // records.
            host.Press(1, "Start");
            Assert.True(host.Do(() => Get<bool>(game, "playerTwoSetup")));
            host.Do(() => Set(game, "round", 40));
            host.Until(() => !Get<bool>(game, "shouldBlockInputOnStart"), 3);
            host.Press(1, "A");
            host.Frames(2);

            host.Miss(mode, 1);
            // The miss passes the turn to player two, who must wait for the hint to finish before
            // playing.
            Assert.Equal(Player.Two, host.Do(() => Get<Player>(game, "currentPlayer")));
            host.Until(() => !Get<bool>(game, "isShowingHint"), 3);
            // Player two finishes the round from pad 2, so the kept score is the winner's.
            var score = FinishLastRound(mode, 2, MatchingPairsSaveGame.Instance.MultiplayerScores);
            // Player two won, matching every pair at a guess each; player one guessed once.
            Assert.Equal(score.Matches, score.Guesses);
            host.ToMainMenu();
        }

        [Fact]
        public void TwoPlayerSpeedRoundCountsDownToTheGameOverScreen()
        {
            JoinPlayerTwo();
            var mode = host.StartMode(3);
            host.Press(1, "Start");
            host.Until(() => !Get<bool>(Inner(mode), "shouldBlockInputOnStart"), 3);
            host.Press(1, "A");
            host.Until(() => Inner(mode).State == MatchingPairGame.PlayState.InPlay, 5);
            int left = host.Do(() => mode.Timer.TotalMilliseconds);
            host.Frames(10);
            // After ten frames the countdown must have dropped below its start value and still be
            // above zero.
            Assert.InRange(host.Do(() => mode.Timer.TotalMilliseconds), 1, left - 1);
            host.Do(() => mode.Timer.Reset(100));
            host.Until(() => StateManager.currentState == GameState.GameOver, 3);
            host.ToMainMenu();
        }

        [Fact]
        public void StartPausesAndResumesAndBackWhilePausedGoesToTheMainMenu()
        {
            var mode = host.StartMode(0);
            host.Press(1, "Start");
            Assert.True(host.Do(() => mode.IsPaused));
            // Back is honoured only while paused. The second half of the test shows it does
            // nothing once play has resumed.
            host.Press(1, "Back");
            Assert.Equal(GameState.MainMenu, host.Do(() => StateManager.currentState));
            mode = host.StartMode(0);
            host.Press(1, "Start");
            host.Press(1, "Start");
            Assert.False(host.Do(() => mode.IsPaused));
            host.Press(1, "Back");
            Assert.Equal(GameState.PlayingState, host.Do(() => StateManager.currentState));
            host.ToMainMenu();
        }

        [Fact]
        public void LosingPadOnePausesPlayUntilStartOnAnotherPadMakesItPlayerOne()
        {
            JoinPlayerTwo();
            var mode = host.StartMode(0);
            // Losing pad 1 is expected to pause play and mark player one unavailable within five
            // frames.
            VirtualPads.Disconnect(1);
            host.Frames(5);
            Assert.True(host.Do(() => mode.IsPaused));
            Assert.False(host.Do(() => ControllerManager.playerOneAvailable));
            // Start on pad 2 makes pad 2 player one and resumes play.
            host.Press(2, "Start");
            Assert.Equal(PlayerIndex.Two, host.Do(() => ControllerManager.playerOne));
            Assert.True(host.Do(() => ControllerManager.playerOneAvailable));
            Assert.False(host.Do(() => mode.IsPaused));
            // Pad 1 is reconnected and both slots are put back, because later tests assume pad 1
            // is player one and pad 2 is player two.
            VirtualPads.Connect(1);
            host.Frames(3);
            host.Do(() => ControllerManager.playerOne = PlayerIndex.One);
            host.Do(() => ControllerManager.playerTwo = PlayerIndex.Two);
            host.ToMainMenu();
        }

        [Fact]
        public void ProgressIsWrittenAsXmlOutsideTrialModeAndReadBackOnceStorageIsChosen()
        {
            host.Do(() =>
            {
                // Save is called only with trial mode off. Trial mode is restored in finally for
                // the tests that follow.
                Guide.IsTrialMode = false;
                try
                {
                    MatchingPairsSaveGame.Instance.SinglePlayerScores.Add(new Score { PlayerName = "Saved", Matches = 3 });
                    MatchingPairsSaveGame.Instance.Save();
                    // A later run: nothing is loaded until the player has chosen a storage device.
                    Set(typeof(MatchingPairsSaveGame), "instance", null);
                    Set(typeof(MatchingPairsSaveGame), "storageDevice", null);
                    // A fresh instance created before any storage device is chosen starts with no
                    // unlocked cards.
                    Assert.Empty(MatchingPairsSaveGame.Instance.UnlockedCards);
                    // Choosing a device is expected to complete at once here and to load the saved
                    // file into the instance.
                    MatchingPairsSaveGame.ChooseStorageDevice();
                    Assert.False(MatchingPairsSaveGame.IsSelectStoreDevicePending);
                }
                finally
                {
                    Guide.IsTrialMode = true;
                }
            });
            Assert.Equal("Saved", host.Do(() => MatchingPairsSaveGame.Instance.SinglePlayerScores.Last().PlayerName));
            // Card 7, a starter card, comes back from the file along with the saved score.
            Assert.Contains(7, host.Do(() => MatchingPairsSaveGame.Instance.UnlockedCards));
            // The save lands in the host's save folder under this container and file name, written
            // as XML.
            string file = Path.Combine(host.SaveFolder, "MatchingPairs", "MatchingPairsScoresAndUnlocksAllPlayers", "savedGame.sav");
            Assert.Contains("<MatchingPairsSaveGame", File.ReadAllText(file));
        }
    }
}
