/*
 * Exercises engine parts of the running game through the shared GameHost: StateManager's state
 * flow and events, ControllerManager's input flags driven by SDL virtual pads, and sprite drawing
 * read back from a render target. Work that touches the game goes through host.Do, which queues it
 * for the game's thread and waits for its result; the host runs one queued action per Update. The
 * first two tests change shared static state and put the game back on the main menu in finally
 * blocks, so the tests that follow start from there. The drawing test uses its own 8x8 render
 * target and a fresh Camera2D, whose identity transform makes sprite positions target pixels.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ControllerStandIn;
using MetaEngine;
using MetaEngine.Graphics;
using MetaEngine.Maths;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using static MatchingPairs.Tests.GameHost;

namespace MatchingPairs.Tests
{
    /// <summary>
    /// Joins the Game collection, so xUnit passes in the one GameHost that the collection fixture
    /// builds instead of starting a game for each test class.
    /// </summary>
    [Collection("Game")]
    public class EngineTests
    {
        private readonly GameHost host;

        public EngineTests(GameHost host)
        {
            this.host = host;
        }

        [Fact]
        public void StateManagerRaisesItsEventsAndFollowsTheFixedScreenFlow()
        {
            // The whole body runs as one queued action on the game's thread, so no frame runs
            // between its state changes.
            host.Do(() =>
            {
                var states = new List<GameState>();
                var modes = new List<(object, GameMode)>();
                EventHandler<StateManager.GameStateChangedEventArgs> onState = (o, a) => states.Add(a.NewState);
                EventHandler<StateManager.GameModeChangedEventArgs> onMode = (o, a) => modes.Add((o, a.NewMode));
                StateManager.StateChanged += onState;
                StateManager.GameModeChanged += onMode;
                try
                {
                    StateManager.ChangeState(GameState.Options);
                    Assert.Equal(new[] { GameState.Options }, states);
                    var flow = new Dictionary<GameState, GameState>
                    {
                        { GameState.TitleScreen, GameState.PressStartScreen },
                        { GameState.PressStartScreen, GameState.MainMenu },
                        { GameState.Gallery, GameState.MainMenu },
                        { GameState.InstructionScreen, GameState.MainMenu },
                        { GameState.PickGameMode, GameState.PlayingState },
                        { GameState.PlayingState, GameState.GameOver },
                        { GameState.GameOver, GameState.Credits },
                        { GameState.Credits, GameState.MainMenu },
                        { GameState.Options, GameState.MainMenu },
                    };
                    // Each step sets the key state directly, then asks NextState for its
                    // successor; the last recorded event must carry that successor, so NextState
                    // raises StateChanged as well as changing currentState.
                    foreach (var step in flow)
                    {
                        StateManager.ChangeState(step.Key);
                        StateManager.NextState();
                        Assert.Equal(step.Value, StateManager.currentState);
                        Assert.Equal(step.Value, states[states.Count - 1]);
                    }
                    // After Options leads to MainMenu, a further NextState must leave MainMenu in
                    // place and raise no event, which is why the event count is compared.
                    int raised = states.Count;
                    StateManager.NextState();
                    Assert.Equal(GameState.MainMenu, StateManager.currentState);
                    Assert.Equal(raised, states.Count);

                    StateManager.ChangeMode(GameMode.SinglePlayerSpeed);
                    Assert.Equal(GameMode.SinglePlayerSpeed, StateManager.currentMode);
                    // The handler stores the sender, so this checks that the static event passes
                    // typeof(StateManager) as its sender.
                    Assert.Equal((typeof(StateManager), GameMode.SinglePlayerSpeed), modes[0]);
                }
                finally
                {
                    // The handlers come off before the reset, so later state changes do not grow
                    // these lists; the ChangeState below leaves the shared game on the main menu.
                    StateManager.StateChanged -= onState;
                    StateManager.GameModeChanged -= onMode;
                    StateManager.ChangeState(GameState.MainMenu);
                }
            });
        }

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        /// <summary>
        /// A stick or trigger part way, which the controller stand-in has no command for.
        /// </summary>
        private bool Axis(int axis, float amount, bool trigger)
        {
            // Reads VirtualPads' private pads array by reflection; entry 0 is pad 1, which
            // GameHost connected, so this is the joystick the game reads as player one.
            var joystick = Get<IntPtr[]>(typeof(VirtualPads), "pads")[0];
            // Triggers run from -32768 at rest to 32767, sticks from 0 to 32767; amount 0.5 gives
            // -32768 + 32767.5 = -0.5 for a trigger, which the cast truncates to 0, and 16383 for
            // a stick.
            SDL_JoystickSetVirtualAxis(joystick, axis, (short)(trigger ? -32768 + amount * 65535 : amount * 32767));
            // Reports whether the right trigger's just-pressed flag was true on any of the next
            // ten frames; stick moves ignore this result.
            return Watch(() => ControllerManager.rightTriggerJustPressed1).Contains(true);
        }

        /// <summary>
        /// A value over the next ten frames.
        /// </summary>
        private List<bool> Watch(Func<bool> value)
        {
            // Pump runs one queued action per Update, so each Do samples the value on a frame of
            // its own.
            var seen = new List<bool>();
            for (int i = 0; i < 10; i++)
                seen.Add(host.Do(value));
            return seen;
        }

        [Fact]
        public void ControllerManagerFlagsJustPressedOnceAppliesDeadZonesAndClaimsPads()
        {
            // Options is a state that no screen reads input in.
            host.Do(() => StateManager.ChangeState(GameState.Options));
            try
            {
                // Set rather than Hold, so watching starts on the frame the button goes down;
                // Assert.Single with true needs the just-pressed flag on exactly one of the ten
                // frames.
                VirtualPads.Set(1, "B", true);
                Assert.Single(Watch(() => ControllerManager.bJustPressed1), true);
                Assert.True(host.Do(() => ControllerManager.bPressed1));
                // Hold waits until GamePad.GetState reports the release, then one more frame, so
                // bPressed1 has been updated before it is read.
                host.Hold(1, "B", false);
                Assert.False(host.Do(() => ControllerManager.bPressed1));

                // Below half way the stick and trigger count as at rest; a trigger fires only
                // when it leaves rest.
                Axis(0, 0.5f, false);
                Assert.False(host.Do(() => ControllerManager.rightPressed1));
                Axis(0, 1f, false);
                Assert.True(host.Do(() => ControllerManager.rightPressed1));
                Axis(0, 0f, false);
                var fired = new List<bool>();
                // Each amount follows the last without a reset: 0.4 from rest does not fire, 0.8
                // fires, 0 returns to rest, 0.7 fires, and 1 does not fire because the trigger is
                // already past the threshold; this gives the false, true, false, true, false
                // checked at the end.
                foreach (float amount in new[] { 0.4f, 0.8f, 0f, 0.7f, 1f })
                    fired.Add(Axis(5, amount, true));
                Axis(5, 0f, true);

                // Player two never takes player one's pad; player one is claimed once only.
                host.Do(() => { ControllerManager.playerTwoAvailable = false; ControllerManager.playerTwoSet = false; });
                host.Hold(1, "Start", true);
                host.Do(() => ControllerManager.ControllerSetupPlayerTwo(null));
                host.Hold(1, "Start", false);
                Assert.False(host.Do(() => ControllerManager.playerTwoAvailable));
                VirtualPads.Connect(2);
                // The three frames give the game time to see the new device before Start is held
                // on it.
                host.Frames(3);
                host.Hold(2, "Start", true);
                host.Do(() => ControllerManager.ControllerSetupPlayerTwo(null));
                host.Hold(2, "Start", false);
                Assert.Equal(PlayerIndex.Two, host.Do(() => ControllerManager.playerTwo));
                Assert.True(host.Do(() => ControllerManager.playerTwoAvailable));
                // Called directly on the test thread rather than through host.Do, so the exception
                // reaches Assert.Throws unwrapped instead of inside host.Do's wrapper.
                Assert.Throws<NotImplementedException>(() => ControllerManager.MainControllerSetup(null));
                Assert.Equal(new[] { false, true, false, true, false }, fired);
            }
            finally
            {
                host.ToMainMenu();
            }
        }

        /// <summary>
        /// Pixel i of the row-major data lies in column i % width, so a 4x2 sheet coloured red for
        /// x &lt; 2 is red on its left half in both rows.
        /// </summary>
        private static Texture2D Solid(GraphicsDevice device, int width, int height, Func<int, Color> colourOfColumn)
        {
            var texture = new Texture2D(device, width, height);
            var data = new Color[width * height];
            for (int i = 0; i < data.Length; i++)
                data[i] = colourOfColumn(i % width);
            texture.SetData(data);
            return texture;
        }

        [Fact]
        public void SpritesDrawTheirTextureOrCurrentFrameAndTheHelperDrawsItsQueueOnce()
        {
            var pixels = host.Do(() =>
            {
                var device = host.Game.GraphicsDevice;
                var target = new RenderTarget2D(device, 8, 8);
                var batch = new CustomSpriteBatch(device, new Camera2D());
                device.SetRenderTarget(target);
                device.Clear(Color.Black);

                batch.Begin();
                // The 2x2 red sprite at (1,1) covers pixels (1,1) to (2,2), so (2,2) is red and
                // (0,0) stays black.
                new Sprite(Solid(device, 2, 2, x => Color.Red), new Vector2(1, 1)).Draw(batch);
                batch.End();

                // Two 2x2 frames, red then blue; 60 ms at 50 ms a frame shows the second.
                var sheet = Solid(device, 4, 2, x => x < 2 ? Color.Red : Color.Blue);
                var animated = new AnimatedSprite(sheet, new Vector2(5, 1), null, Vector2.One, Vector2.Zero, new Vector2(2, 2));
                animated.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(60)), Rectangle.Empty);
                animated.Draw(new GameTime(), batch);

                var helper = new SpriteHelper(batch);
                var shown = new AnimatedSprite(Solid(device, 2, 2, x => Color.Lime), new Vector2(1, 5), null, Vector2.One, Vector2.Zero, new Vector2(2, 2));
                // Visible false keeps this sprite off the target, so (5,5) stays black.
                var hidden = new AnimatedSprite(Solid(device, 2, 2, x => Color.White), new Vector2(5, 5), null, Vector2.One, Vector2.Zero, new Vector2(2, 2)) { Visible = false };
                helper.DrawSprites(shown, hidden);
                helper.Render();
                // The moved sprite would cover (3,5) to (4,6); (4,6) must stay black, so the
                // second Render draws nothing that the first did not.
                shown.SetPosition = new Vector2(3, 5);
                helper.Render();

                // Drawn depth-sorted, flipped and above the lime sprite drawn after it.
                batch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.SaveState);
                // Flipped, the red-then-blue texture puts blue at (3,3) and red at (4,3).
                new Sprite(Solid(device, 2, 1, x => x < 1 ? Color.Red : Color.Blue), new Vector2(3, 3)) { SpriteEffects = SpriteEffects.FlipHorizontally, Layer = 0.5f }.Draw(batch);
                // Queued later but on the lower layer; FrontToBack draws in rising layer order, so
                // the 0.5 sprite lands on top and (3,3) stays blue.
                new Sprite(Solid(device, 1, 1, x => Color.Lime), new Vector2(3, 3)) { Layer = 0.2f }.Draw(batch);
                batch.End();

                // Both overloads keep the frame they are given; a sprite that does not loop stays
                // on its last frame.
                var twoFrames = Solid(device, 4, 2, x => x < 2 ? Color.Red : Color.Blue);
                new AnimatedSprite(twoFrames, new Vector2(0, 7), null, Vector2.One, Color.White, 0f, Vector2.Zero, 0.1f, Vector2.Zero, Vector2.UnitX, new Vector2(2, 1), new Vector2(2, 2), Vector2.Zero).Draw(new GameTime(), batch);
                new AnimatedSprite(twoFrames, new Vector2(3, 7), null, Vector2.One, Color.White, 0f, Vector2.Zero, true, 0.1f, 50, Vector2.Zero, Vector2.UnitX, new Vector2(2, 1), new Vector2(2, 2), Vector2.Zero, false).Draw(new GameTime(), batch);
                var once = new AnimatedSprite(twoFrames, new Vector2(6, 7), null, Vector2.One, Color.White, 0f, Vector2.Zero, true, 0.1f, 50, Vector2.Zero, Vector2.Zero, new Vector2(2, 1), new Vector2(2, 2), Vector2.Zero, true, false, true);
                // Two 60 ms updates; without looping the sprite must still end on blue, the
                // sheet's second and last frame, at (6,7).
                for (int i = 0; i < 2; i++)
                    once.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(60)), Rectangle.Empty);
                once.Draw(new GameTime(), batch);

                device.SetRenderTarget(null);
                var data = new Color[64];
                target.GetData(data);
                return data;
            });
            // Row-major, 8 pixels a row: At(5,1) is index 13.
            Color At(int x, int y) => pixels[y * 8 + x];
            Assert.Equal(Color.Red, At(2, 2));
            Assert.Equal(Color.Black, At(0, 0));
            Assert.Equal(Color.Blue, At(5, 1));
            Assert.Equal(Color.Lime, At(1, 5));
            Assert.Equal(Color.Black, At(5, 5));
            Assert.Equal(Color.Black, At(4, 6));
            Assert.Equal(Color.Blue, At(3, 3));
            Assert.Equal(Color.Red, At(4, 3));
            Assert.Equal(Color.Blue, At(0, 7));
            Assert.Equal(Color.Blue, At(3, 7));
            Assert.Equal(Color.Blue, At(6, 7));
        }
    }
}
