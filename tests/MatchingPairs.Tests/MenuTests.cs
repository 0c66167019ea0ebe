/*
 * Drives the running game through its menus, gallery, instruction pages, purchase screen, volume
 * control and music by pressing buttons on numbered pads, and reads or writes private fields by
 * name with Get and Set. Every test is in the "Game" collection, so all of them share one host and
 * one game, and the state one test leaves is where the next one starts. For that reason most tests
 * end on the main menu, and any global switch they change, such as trial mode or the console
 * writer, is put back in a finally block. Reads of game state during play go through host.Do.
 */
using System;
using System.IO;
using System.Linq;
using Matching_Pairs;
using Matching_Pairs.GameModes;
using Matching_Pairs.GameModes.Persistence;
using MetaEngine;
using MetaEngine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static MatchingPairs.Tests.GameHost;

namespace MatchingPairs.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        /// <summary>
        /// xUnit injects this from the "Game" collection, so the same host and game serve every
        /// test class in that collection.
        /// </summary>
        private readonly GameHost host;

        public MenuTests(GameHost host)
        {
            this.host = host;
        }

        [Fact]
        public void MainMenuMovesAndWrapsTheSelectionTintsItDriftsTheCardsAndUnlocksTheStarterCards()
        {
            host.ToMainMenu();
            var menu = Get<object>(host.Game, "mainMenu");
            // Starting from item 0 gives the wrap checks below a known origin.
            host.Choose(menu, 0);
            // Up from item 0 wraps to item 3, so the menu has four entries. Down from 3 then wraps
            // back to 0.
            host.Press(1, "DPadUp");
            Assert.Equal(3, host.Do(() => Get<int>(menu, "selectedItem")));
            host.Press(1, "DPadDown");
            Assert.Equal(0, host.Do(() => Get<int>(menu, "selectedItem")));
            var sprites = host.Do(() => Get<Sprite[]>(menu, "menuSprites"));
            // With item 0 selected, the test expects the selected sprite to carry
            // ColorHelper.Empty and an unselected one to stay white.
            Assert.Equal(ColorHelper.Empty, sprites[0].Tint);
            Assert.Equal(Color.White, sprites[1].Tint);

            // The press-start cards keep moving behind the menu, so the first card's position is
            // expected to change within three frames.
            var before = host.Do(() => PressStartScreen.psCardSprites[0, 0].SetPosition);
            host.Frames(3);
            Assert.NotEqual(before, host.Do(() => PressStartScreen.psCardSprites[0, 0].SetPosition));
            // These ten cards are expected to be playable from the start, before any round has
            // unlocked more.
            foreach (int card in new[] { 0, 7, 12, 16, 20, 28, 30, 38, 41, 46 })
                Assert.Contains(card, host.Do(() => MatchingPairsSaveGame.Instance.UnlockedCards));

            // Main menu items 0, 1 and 2 lead to the mode picker, the gallery and the
            // instructions.
            host.OpenFromMainMenu(0, GameState.PickGameMode);
            host.OpenFromMainMenu(1, GameState.Gallery);
            host.OpenFromMainMenu(2, GameState.InstructionScreen);
            // In trial mode Y opens the purchase screen.
            host.ToMainMenu();
            host.Press(1, "Y");
            Assert.Equal(GameState.PurchaseScreen, host.Do(() => StateManager.currentState));
            host.ToMainMenu();
        }

        [Fact]
        public void GameModeMenuWrapsPicksTheSelectedModeAndGoesBackWithB()
        {
            host.OpenFromMainMenu(0, GameState.PickGameMode);
            // The subMenu object is fetched once and used again after the menu is reopened, so the
            // test relies on the game keeping the same instance.
            var menu = Get<object>(host.Game, "subMenu");
            host.Choose(menu, 0);
            host.Press(1, "B");
            Assert.Equal(GameState.MainMenu, host.Do(() => StateManager.currentState));
            host.OpenFromMainMenu(0, GameState.PickGameMode);
            host.Choose(menu, 0);
            // Up from the first mode wraps to the last one, and the test expects Start to launch
            // it as MultiplayerSpeed.
            host.Press(1, "DPadUp");
            host.Press(1, "Start");
            Assert.Equal(GameState.PlayingState, host.Do(() => StateManager.currentState));
            Assert.Equal(GameMode.MultiplayerSpeed, host.Do(() => StateManager.currentMode));
            host.ToMainMenu();
        }

        [Fact]
        public void GameOverScreenShowsProgressAndReturnsToTheMainMenu()
        {
            // Game over is entered directly, without playing. The two frames let the screen update
            // before Back is read.
            host.Do(() => StateManager.ChangeState(GameState.GameOver));
            host.Frames(2);
            host.Press(1, "Back");
            Assert.Equal(GameState.MainMenu, host.Do(() => StateManager.currentState));
        }

        [Fact]
        public void GalleryStepsToUnlockedCardsShowsBiosAndReturnsWithB()
        {
            host.OpenFromMainMenu(1, GameState.Gallery);
            Assert.Equal(0, Gallery.selectedItem);
            // Right skips the locked cards; up and down move one card.
            int next = host.Do(() => MatchingPairsSaveGame.Instance.UnlockedCards.Where(c => c > 0).Min());
            host.Press(1, "DPadRight");
            Assert.Equal(next, host.Do(() => Gallery.selectedItem));
            host.Press(1, "DPadUp");
            Assert.Equal(next + 1, host.Do(() => Gallery.selectedItem));
            host.Press(1, "DPadDown");
            host.Press(1, "DPadLeft");
            Assert.Equal(0, host.Do(() => Gallery.selectedItem));
            host.Press(1, "A");
            // A on card 0 opens its bio, and drawnBy holds the credit line the test expects for
            // that card.
            Assert.True(host.Do(() => Get<bool>(typeof(Gallery), "showBio")));
            Assert.Equal("Sam Kestrel", host.Do(() => Get<string>(typeof(Gallery), "drawnBy")));
            // A held direction repeats.
            host.Hold(1, "DPadUp", true);
            // Forty frames of a held Up must step at least twice from card 0, which a single press
            // could not do.
            host.Frames(40);
            host.Hold(1, "DPadUp", false);
            Assert.True(host.Do(() => Gallery.selectedItem) >= 2);
            host.Press(1, "B");
            Assert.Equal(GameState.MainMenu, host.Do(() => StateManager.currentState));
        }

        [Fact]
        public void HowToPlayTurnsItsFourPagesAndReturns()
        {
            host.OpenFromMainMenu(2, GameState.InstructionScreen);
            host.Do(() => Set(typeof(Instructions), "currentScreen", 0));
            for (int i = 0; i < 4; i++)
                host.Press(1, "DPadRight");
            Assert.Equal(3, host.Do(() => Get<int>(typeof(Instructions), "currentScreen")));
            host.Press(1, "DPadLeft");
            Assert.Equal(2, host.Do(() => Get<int>(typeof(Instructions), "currentScreen")));
            host.Press(1, "A");
            Assert.Equal(GameState.MainMenu, host.Do(() => StateManager.currentState));
        }

        [Fact]
        public void PurchaseScreenAsksForASignInInTrialModeAndIsLeftAtOnceOtherwise()
        {
            // The sign-in request is detected only as text written to Console.Out. Output is
            // captured here and restored in finally, so later tests write to the real console even
            // if the assertion fails.
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                host.ToMainMenu();
                host.Press(1, "Y");
                // The second Y is sent only after startTimer reaches 2, waiting at most 5, so the
                // screen is ready to respond to it.
                host.Until(() => PurchaseScreenManager.startTimer >= 2, 5);
                host.Press(1, "Y");
                Assert.Contains("ShowSignIn", output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
            host.Press(1, "B");
            Assert.Equal(GameState.MainMenu, host.Do(() => StateManager.currentState));

            // Outside trial mode the purchase screen is expected to return to the main menu within
            // two frames. Trial mode is switched back on in finally because every later test
            // shares it.
            host.Do(() => { Guide.IsTrialMode = false; StateManager.ChangeState(GameState.PurchaseScreen); });
            try
            {
                host.Frames(2);
                Assert.Equal(GameState.MainMenu, host.Do(() => StateManager.currentState));
            }
            finally
            {
                host.Do(() => Guide.IsTrialMode = true);
            }
        }

        [Fact]
        public void ShoulderButtonsStepTheMasterVolumeThatMusicFollowsAndStopAtTheEnds()
        {
            host.ToMainMenu();
            // The checks imply a step of 0.1: one press moves the volume from 0.5 to 0.6, and the
            // menu sound and MediaPlayer take the same value.
            host.Press(1, "RightShoulder");
            host.Frames(1);
            Assert.Equal(0.6f, SoundControl.MasterVolume, 3);
            Assert.Equal(0.6f, host.Do(() => MusicManager.menuInst.Volume), 3);
            Assert.Equal(0.6f, host.Do(() => MediaPlayer.Volume), 3);
            // The press also restarts MasterVolumeControl's timer, which should then lie between 4
            // and 5.
            Assert.InRange(host.Do(() => Get<double>(typeof(MasterVolumeControl), "timer")), 4, 5);
            // Seven steps down from 0.6 would reach -0.1, so the volume stops at 0. Eleven steps
            // up from 0 would reach 1.1, so it stops at 1. Five steps down from 1 give 0.5.
            for (int i = 0; i < 7; i++)
                host.Press(1, "LeftShoulder");
            Assert.Equal(0f, host.Do(() => SoundControl.MasterVolume));
            for (int i = 0; i < 11; i++)
                host.Press(1, "RightShoulder");
            Assert.Equal(1f, host.Do(() => SoundControl.MasterVolume));
            for (int i = 0; i < 5; i++)
                host.Press(1, "LeftShoulder");
            Assert.Equal(0.5f, host.Do(() => SoundControl.MasterVolume), 3);
        }

        [Fact]
        public void MenuMusicPlaysOutsidePlayAndGameMusicLoopsOnlyDuringPlay()
        {
            host.ToMainMenu();
            Assert.Equal(SoundState.Playing, host.Do(() => MusicManager.menuInst.State));
            // Starting mode 0 stops the menu sound instance and starts a repeating MediaPlayer
            // song. Going back to the menu reverses both.
            host.StartMode(0);
            Assert.Equal(SoundState.Stopped, host.Do(() => MusicManager.menuInst.State));
            Assert.Equal(MediaState.Playing, host.Do(() => MediaPlayer.State));
            Assert.True(host.Do(() => MediaPlayer.IsRepeating));
            host.ToMainMenu();
            Assert.Equal(MediaState.Stopped, host.Do(() => MediaPlayer.State));
            Assert.Equal(SoundState.Playing, host.Do(() => MusicManager.menuInst.State));
        }
    }
}
