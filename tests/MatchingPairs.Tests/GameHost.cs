using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using ControllerStandIn;
using Matching_Pairs;
using Matching_Pairs.GameModes;
using Matching_Pairs.GameModes.Objects;
using MetaEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MatchingPairs.Tests
{
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameHost>
    {
    }

    /// <summary>
    /// Runs the real game on a thread of its own, with pad 1 of the controller stand-in plugged in,
    /// through the intro and the press-start screen to the main menu. Tests run code on the game's
    /// thread between frames and press buttons as a player would.
    /// </summary>
    public sealed class GameHost : IDisposable
    {
        public readonly List<(GameState State, TimeSpan At)> StateChanges = new List<(GameState, TimeSpan)>();
        public readonly string SaveFolder = Directory.CreateTempSubdirectory("matching-pairs-").FullName;
        public Matching_Pairs.MatchingPairs Game;
        public Color[] IntroFrame;
        private readonly ConcurrentQueue<Action> work = new ConcurrentQueue<Action>();
        private readonly Thread thread;
        private TimeSpan gameTime;
        private Color[] capture;

        public GameHost()
        {
            // The storage device is a folder under local application data: keep it in a temp folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            var started = new ManualResetEventSlim();
            thread = new Thread(() =>
            {
                Game = new Matching_Pairs.MatchingPairs();
                Game.Components.Add(new Pump(this));
                StateManager.StateChanged += (o, a) => StateChanges.Add((a.NewState, gameTime));
                started.Set();
                Game.Run();
            });
            thread.Start();
            started.Wait();
            VirtualPads.Connect(1);
            Until(() => StateManager.currentState == GameState.TitleScreen && gameTime.TotalSeconds > 1, 20);
            IntroFrame = Capture();
            Until(() => StateManager.currentState == GameState.PressStartScreen, 30);
            Press(1, "Start");
            Until(() => StateManager.currentState == GameState.MainMenu, 10);
        }

        public T Do<T>(Func<T> action)
        {
            var done = new TaskCompletionSourceSlim<T>();
            work.Enqueue(() =>
            {
                try { done.Set(action()); }
                catch (Exception e) { done.Fail(e); }
            });
            return done.Wait();
        }

        public void Do(Action action)
        {
            Do(() => { action(); return 0; });
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Do(() => 0);
        }

        public void Until(Func<bool> condition, double seconds)
        {
            var limit = DateTime.UtcNow.AddSeconds(seconds);
            while (!Do(condition))
            {
                if (DateTime.UtcNow > limit)
                    throw new TimeoutException("the game did not get there in " + seconds + " s");
            }
        }

        /// <summary>
        /// Waits until the game has seen the button go down or up (pad n is PlayerIndex n here).
        /// </summary>
        public void Hold(int pad, string button, bool down)
        {
            VirtualPads.Set(pad, button, down);
            var index = (PlayerIndex)(pad - 1);
            var name = Enum.Parse<Buttons>(button);
            Until(() => GamePad.GetState(index).IsButtonDown(name) == down, 5);
            Frames(1);
        }

        public void Press(int pad, string button)
        {
            Hold(pad, button, true);
            Hold(pad, button, false);
        }

        /// <summary>
        /// The back buffer as the next frame leaves it, in 1920x1080 pixels.
        /// </summary>
        public Color[] Capture()
        {
            capture = null;
            Do(() => capture = new Color[0]);
            Until(() => capture.Length > 0, 5);
            return capture;
        }

        /// <summary>
        /// Goes to the main menu the way the game does after a screen is left.
        /// </summary>
        public void ToMainMenu()
        {
            Do(() => StateManager.ChangeState(GameState.MainMenu));
            Frames(3);
        }

        public void Dispose()
        {
            // The main menu's fourth entry quits the game.
            ToMainMenu();
            Press(1, "DPadUp");
            VirtualPads.Set(1, "A", true);
            bool quit = thread.Join(TimeSpan.FromSeconds(20));
            VirtualPads.Set(1, "A", false);
            if (!quit)
                throw new TimeoutException("the main menu's fourth entry did not quit the game");
        }

        /// <summary>
        /// Moves a menu's selection down, as a player would, until the entry is selected.
        /// </summary>
        public void Choose(object menu, int entry)
        {
            for (int i = 0; i < 4 && Do(() => Get<int>(menu, "selectedItem")) != entry; i++)
                Press(1, "DPadDown");
            Assert.Equal(entry, Do(() => Get<int>(menu, "selectedItem")));
        }

        /// <summary>
        /// Picks a main menu entry with A and waits for the screen it opens.
        /// </summary>
        public void OpenFromMainMenu(int entry, GameState state)
        {
            ToMainMenu();
            // A Start press that claims player two holds some entries back for 1.5 s.
            Until(() => Get<double>(Get<object>(Game, "mainMenu"), "timer") <= 0, 5);
            Choose(Get<object>(Game, "mainMenu"), entry);
            Press(1, "A");
            Until(() => StateManager.currentState == state, 5);
        }

        /// <summary>
        /// From the main menu's first entry to the game-mode menu's entry, then waits out the
        /// second in which a new round takes no input.
        /// </summary>
        public IGameMode StartMode(int entry)
        {
            OpenFromMainMenu(0, GameState.PickGameMode);
            Choose(Get<object>(Game, "subMenu"), entry);
            Press(1, "A");
            Until(() => StateManager.currentState == GameState.PlayingState, 5);
            var mode = Mode();
            Until(() => !Get<bool>(Inner(mode), "shouldBlockInputOnStart"), 5);
            return mode;
        }

        public IGameMode Mode()
        {
            return Do(() => Get<IGameMode>(Get<object>(Game, "gameModeManager"), "currentGameMode"));
        }

        /// <summary>
        /// The game that a speed round wraps, or the game itself.
        /// </summary>
        public static MatchingPairGame Inner(IGameMode mode)
        {
            return mode as MatchingPairGame ?? Get<MatchingPairGame>(mode, "game");
        }

        public void SelectCard(IGameMode mode, Vector2 target, int pad)
        {
            while (true)
            {
                var at = Do(() => Get<GridSquare>(mode.Grid, "selectedSquare").Position);
                if (at == target)
                    break;
                Press(pad, at.X < target.X ? "DPadRight" : at.X > target.X ? "DPadLeft" : at.Y < target.Y ? "DPadDown" : "DPadUp");
            }
            Press(pad, "A");
            Frames(10);
        }

        /// <summary>
        /// Where the unmatched cards lie, by name.
        /// </summary>
        public List<List<Vector2>> Pairs(IGameMode mode)
        {
            return Do(() =>
            {
                var byName = new Dictionary<string, List<Vector2>>();
                for (int x = 0; x < Get<int>(mode.Grid, "width"); x++)
                    for (int y = 0; y < Get<int>(mode.Grid, "height"); y++)
                    {
                        var card = mode.Grid.GetCardAt(new Vector2(x, y));
                        if (card.IsMatched)
                            continue;
                        if (!byName.ContainsKey(card.CardName))
                            byName[card.CardName] = new List<Vector2>();
                        byName[card.CardName].Add(new Vector2(x, y));
                    }
                return new List<List<Vector2>>(byName.Values);
            });
        }

        public void MatchAll(IGameMode mode, int pad)
        {
            foreach (var positions in Pairs(mode))
                for (int i = 0; i + 1 < positions.Count; i += 2)
                {
                    SelectCard(mode, positions[i], pad);
                    SelectCard(mode, positions[i + 1], pad);
                }
        }

        /// <summary>
        /// Turns two cards that do not match.
        /// </summary>
        public void Miss(IGameMode mode, int pad)
        {
            var pairs = Pairs(mode);
            SelectCard(mode, pairs[0][0], pad);
            SelectCard(mode, pairs[1][0], pad);
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)Field(owner, field).GetValue(owner is Type ? null : owner);
        }

        public static void Set(object owner, string field, object value)
        {
            Field(owner, field).SetValue(owner is Type ? null : owner, value);
        }

        /// <summary>
        /// A field of an object, or a static one of a type, declared on it or a base class.
        /// </summary>
        private static FieldInfo Field(object owner, string field)
        {
            FieldInfo info = null;
            for (var type = owner as Type ?? owner.GetType(); info == null && type != null; type = type.BaseType)
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            return info;
        }

        private class Pump : DrawableGameComponent
        {
            private readonly GameHost host;

            public Pump(GameHost host) : base(host.Game)
            {
                this.host = host;
            }

            public override void Update(GameTime time)
            {
                host.gameTime = time.TotalGameTime;
                if (host.work.TryDequeue(out Action action))
                    action();
            }

            public override void Draw(GameTime time)
            {
                if (host.capture != null && host.capture.Length == 0)
                {
                    var pixels = new Color[GraphicsDevice.PresentationParameters.BackBufferWidth * GraphicsDevice.PresentationParameters.BackBufferHeight];
                    GraphicsDevice.GetBackBufferData(pixels);
                    host.capture = pixels;
                }
            }
        }

        private class TaskCompletionSourceSlim<T>
        {
            private readonly ManualResetEventSlim done = new ManualResetEventSlim();
            private T result;
            private Exception error;

            public void Set(T value) { result = value; done.Set(); }
            public void Fail(Exception e) { error = e; done.Set(); }

            public T Wait()
            {
                if (!done.Wait(TimeSpan.FromSeconds(20)))
                    throw new TimeoutException("the game's loop stopped");
                if (error != null)
                    throw new Exception("on the game's thread", error);
                return result;
            }
        }
    }
}
