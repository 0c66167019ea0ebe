/*
 * Declares what MatchingPairGame needs to run a mode: per-frame Update and Draw, round control,
 * lifecycle and controller events, pausing, plus its score, timer and grid.
 */
using System;
using Matching_Pairs.GameModes.Objects;
using Microsoft.Xna.Framework;
using MetaEngine.Graphics;

namespace Matching_Pairs.GameModes
{
    /// <summary>
    /// Represents a game mode that can be run through the generic MatchingPairGame.
    /// </summary>
    public interface IGameMode
    {
        MatchingPairGame.PlayState State { get; set; }
        MatchingPairGame.PlayState StartState { get; set; }

        int TotalGuesses { get; set; }

        void Update(GameTime gameTime);
        void Draw(CustomSpriteBatch spriteBatch);
        void StartNewRound();
        void ShowCards();
        void HideCardsAndStartGame();

        event EventHandler<EventArgs> GameStarted;
        event EventHandler<GameCompletedEventArgs> GameCompleted;
        event EventHandler<EventArgs> ControllerDisconnected;
        event EventHandler<EventArgs> ControllerReconnected;
        event EventHandler<EventArgs> StartingNewRound;

        void Reset();
        void StopMusic();

        /// <summary>
        /// LatestScore and Grid are read-only here, while Timer can be swapped by callers.
        /// </summary>
        Score LatestScore { get; }
        bool IsPaused { get; set; }
        void ProcessControllerReconnected();
        ITimer Timer { get; set; }
        Grid Grid { get; }
    }
}
