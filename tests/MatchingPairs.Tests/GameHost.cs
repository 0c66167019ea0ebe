using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using ControllerStandIn;
using Matching_Pairs;
using MetaEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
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

        public void Hold(int pad, string button, bool down)
        {
            VirtualPads.Set(pad, button, down);
            Frames(3);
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

        public static T Get<T>(object owner, string field)
        {
            var type = owner as Type ?? owner.GetType();
            FieldInfo info = null;
            for (; info == null && type != null; type = type.BaseType)
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)info.GetValue(owner is Type ? null : owner);
        }

        public static void Set(object owner, string field, object value)
        {
            var type = owner as Type ?? owner.GetType();
            FieldInfo info = null;
            for (; info == null && type != null; type = type.BaseType)
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            info.SetValue(owner is Type ? null : owner, value);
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
