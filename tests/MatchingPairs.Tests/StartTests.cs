/*
 * Checks what the shared host recorded while the game started: the captured intro frame, the time
 * and order of its state changes, and the controller and storage device that were set up when
 * Start was pressed.
 */
using System.Linq;
using ControllerStandIn;
using Matching_Pairs;
using Matching_Pairs.GameModes.Persistence;
using MetaEngine;
using Microsoft.Xna.Framework;
using Xunit;

namespace MatchingPairs.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameHost host;

        public StartTests(GameHost host)
        {
            this.host = host;
        }

        public static Color Pixel(Color[] frame, int x, int y)
        {
            // Design coordinates; the camera scales them by 1.5 onto the 1920x1080 back buffer.
            return frame[(int)(y * 1.5f) * 1920 + (int)(x * 1.5f)];
        }

        [Fact]
        public void IntroShowsTheVideoAndLogoThenPressStartAfterTheVideoPlusSevenSeconds()
        {
            Assert.Equal(1920, host.Do(() => host.Game.GraphicsDevice.PresentationParameters.BackBufferWidth));
            // The black video frame, and the goldenrod "powered by" logo at (800,530) at half scale.
            Assert.Equal(Color.Black, Pixel(host.IntroFrame, 400, 300));
            // (900,570) maps to back-buffer pixel (1350,855).
            Assert.Equal(Color.Goldenrod, Pixel(host.IntroFrame, 900, 570));
            var pressStart = host.StateChanges.First(c => c.State == GameState.PressStartScreen);
            // Press start is expected 11 s after launch, allowing 0.1 s early and 0.5 s late.
            Assert.InRange(pressStart.At.TotalSeconds, 4 + 7 - 0.1, 4 + 7 + 0.5);
        }

        [Fact]
        public void StartOnAPadMakesItPlayerOneChoosesStorageAndOpensTheMainMenu()
        {
            var order = host.StateChanges.Select(c => c.State).ToList();
            // The press-start screen must come before the main menu in the recorded state changes.
            Assert.True(order.IndexOf(GameState.PressStartScreen) < order.IndexOf(GameState.MainMenu));
            Assert.Equal(PlayerIndex.One, ControllerManager.playerOne);
            Assert.True(ControllerManager.playerOneAvailable);
            Assert.True(MatchingPairsSaveGame.IsStorageDeviceSetup);
        }
    }
}
