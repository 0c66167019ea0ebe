/*
 * Keeps the game's current state and mode in static fields shared by the whole program, and
 * announces each change through static event handlers. NextState advances along a fixed chain of
 * screens. ChangeState and ChangeMode set the value before raising StateChanged or
 * GameModeChanged, so handlers read the new value.
 */
using System;
using Microsoft.Xna.Framework;

namespace MetaEngine
{
    public class StateManager
    {
        public static GameState currentState = GameState.TitleScreen;

        public static GameMode currentMode;

        private static GameState previousState;

        private Game thisGame;

        /// <summary>
        /// Both handlers start as an empty delegate so they can be invoked before anyone
        /// subscribes; writing currentState or currentMode directly raises no event.
        /// </summary>
        public static EventHandler<GameStateChangedEventArgs> StateChanged = delegate { };
        public static EventHandler<GameModeChangedEventArgs> GameModeChanged = delegate { };

        public StateManager(Game game)
        {
            thisGame = game;
        }

        public class GameStateChangedEventArgs : EventArgs
        {
            public GameState NewState { get; set; }
        }

        public class GameModeChangedEventArgs : EventArgs
        {
            public GameMode NewMode { get; set; }
        }

        /// <summary>
        /// States without a branch, such as MainMenu, leave the state unchanged and raise no event.
        /// PlayingState leads to GameOver, then Credits, then MainMenu; Gallery, InstructionScreen
        /// and Options all return to MainMenu.
        /// </summary>
        public static void NextState()
        {
            previousState = currentState;

            if (currentState == GameState.TitleScreen)
            {
                ChangeState(GameState.PressStartScreen);
            }

            else if (currentState == GameState.PressStartScreen)
            {
                ChangeState(GameState.MainMenu);
            }

            else if (currentState == GameState.Gallery)
            {
                ChangeState(GameState.MainMenu);
            }

            else if (currentState == GameState.InstructionScreen)
            {
                ChangeState(GameState.MainMenu);
            }

            else if(currentState == GameState.PickGameMode)
            {
                ChangeState(GameState.PlayingState);
            }

            else if (currentState == GameState.PlayingState)
            {
                ChangeState(GameState.GameOver);
            }

            else if(currentState == GameState.GameOver)
            {
                ChangeState(GameState.Credits);
            }

            else if(currentState == GameState.Credits)
            {
                ChangeState(GameState.MainMenu);
            }

            else if(currentState == GameState.Options)
            {
                ChangeState(GameState.MainMenu);
            }

        }

        public static void PreviousState()
        {
        }

        public static void ChangeState(GameState stateToGoTo)
        {
            previousState = currentState;
            currentState = stateToGoTo;

            // The sender is null here, unlike the mode event, whose sender is the StateManager
            // type.
            StateChanged(null, new GameStateChangedEventArgs() { NewState = currentState });
        }

        public static void ChangeMode(GameMode modeToGoTo)
        {
            currentMode = modeToGoTo;
            GameModeChanged(typeof(StateManager), new GameModeChangedEventArgs { NewMode = modeToGoTo });
        }

        
    }
}
