/*
 * Wraps another game mode and turns it into a timed round in which the wrapped game's timer counts
 * down and the round ends once it reaches zero. When the wrapped game reports a start, all cards
 * are shown for a time that grows with the grid size, then hidden so play can begin. Each new
 * round adds time in proportion to the grid size on top of whatever was left. Completion and
 * controller events are passed on with this wrapper as the sender.
 */
using System;
using Matching_Pairs.GameModes.Objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MetaEngine;
using MetaEngine.Graphics;

namespace Matching_Pairs.GameModes
{
	public class SpeedRound : IGameMode
	{
		private int showCardMilliseconds;
		private readonly IGameMode game;
		private bool gameOver;
		private bool isShowingCards;
		private readonly Timer showCardsTimer = new Timer();
		private float remainingTime;

		public event EventHandler<EventArgs> GameStarted;
		public event EventHandler<GameCompletedEventArgs> GameCompleted;
		public event EventHandler<EventArgs> ControllerDisconnected = (o, a) => { };
		public event EventHandler<EventArgs> ControllerReconnected = (o, a) => { };
		public event EventHandler<EventArgs> StartingNewRound;

		/// <summary>
		/// Setting StartState to ShowingCards and hooking GameStarted hands the start back to this
		/// wrapper so the card preview can run first. The down timer mode is what the zero check in
		/// ProcessGameOver relies on.
		/// </summary>
		public SpeedRound(IGameMode game)
		{
			this.game = game;
			game.State = MatchingPairGame.PlayState.WaitingForStart;
			game.StartState = MatchingPairGame.PlayState.ShowingCards;
			game.GameStarted += (o, a) => ShowCardsAndStartGame();
			game.GameCompleted += game_GameCompleted;
			game.ControllerDisconnected += game_ControllerDisconnected;
			game.ControllerReconnected += game_ControllerReconnected;
			game.StartingNewRound += (o, a) => SetRemainingTimeAndResetTimer();
			game.Timer.Mode = TimerMode.Down;
		}

		void game_ControllerReconnected(object sender, EventArgs e)
		{
			ControllerReconnected(this, new EventArgs());
		}

		void game_ControllerDisconnected(object sender, EventArgs e)
		{
			ControllerDisconnected(this, e);
		}

		void game_GameCompleted(object sender, GameCompletedEventArgs e)
		{
			GameCompleted(this, e);
		}

		/// <summary>
		/// The preview timer advances first, then an expired preview hides the cards, then the
		/// countdown is checked. The wrapped game is updated only when the round is not over and no
		/// preview is running.
		/// </summary>
		public void Update(GameTime gameTime)
		{
			if (isShowingCards)
			{
				showCardsTimer.Update(gameTime);
			}
			HandleShowCardsTimeElapsed();
			ProcessGameOver();
			if (gameOver)
			{
				return;
			}
			if (isShowingCards)
			{
				return;
			}
			game.Update(gameTime);
		}

		public void Draw(CustomSpriteBatch spriteBatch)
		{
			game.Draw(spriteBatch);
			if (!gameOver)
			{
				return;
			}
			// Runs on every draw while gameOver is true, after the wrapped game has drawn its
			// frame.
			StateManager.ChangeState(GameState.GameOver);
		}

		public MatchingPairGame.PlayState State { get; set; }
		public MatchingPairGame.PlayState StartState { get; set; }

		public int TotalGuesses
		{
			get
			{
				return game.TotalGuesses;
			}
			set
			{
				game.TotalGuesses = value;
			}
		}

		public void StartNewRound()
		{
			game.State = MatchingPairGame.PlayState.WaitingForStart;
			game.StartNewRound();
			SetRemainingTimeAndResetTimer();
		}

		public void ShowCards()
		{
			game.ShowCards();
		}

		public void HideCardsAndStartGame()
		{
			game.HideCardsAndStartGame();
		}

		public void Reset()
		{
			gameOver = false;
			showCardsTimer.Reset();
			game.Reset();
		}

		public void StopMusic()
		{
			game.StopMusic();
		}

		public Score LatestScore
		{
			get
			{
				return game.LatestScore;
			}
		}

		public bool IsPaused
		{
			get
			{
				return game.IsPaused;
			}
			set
			{
				game.IsPaused = value;
			}
		}

		public void ProcessControllerReconnected()
		{
			game.ProcessControllerReconnected();
		}

		public ITimer Timer
		{
			get { return game.Timer; }
			set { game.Timer = value; }
		}

		public Grid Grid
		{
			get { return game.Grid; }
		}

		void ProcessGameOver()
		{
			if (gameOver)
			{
				return;
			}
			// The flag latches: once true it stays true until Reset, even if the timer is later
			// set above zero.
			gameOver = game.Timer.TotalMilliseconds <= 0;
		}

		void DrawGameOverOverlay(CustomSpriteBatch batch)
		{
			batch.DrawString(((MatchingPairGame)game).Font, "Game Over!", new Vector2(((MatchingPairGame)game).ScreenSize.X / 2, ((MatchingPairGame)game).ScreenSize.Y / 2), Color.White);
		}

		void SetRemainingTimeAndResetTimer()
		{
			// Leftover time carries over. For example, with a Grid.Size of 16 and 3000 ms left,
			// the timer restarts at 16 * 5 * 500 + 3000 = 43000 ms.
			remainingTime = game.Timer.TotalMilliseconds;
			game.Timer.Reset(GetMillisecondsForGame() + remainingTime);
		}

		void ShowCardsAndStartGame()
		{
			// The preview lasts 250 ms per unit of Grid.Size, so a size of 16 shows the cards for
			// 4000 ms.
			showCardMilliseconds = game.Grid.Size * 250;
			isShowingCards = true;
			showCardsTimer.Reset();
			showCardsTimer.Start();
			ShowCards();
		}

		float GetMillisecondsForGame()
		{
			return game.Grid.Size * 5 * 500;
		}

		void HandleShowCardsTimeElapsed()
		{
			// Nothing happens until the preview has run for showCardMilliseconds. The flag is
			// cleared before hiding, so the cards are hidden only once per preview.
			if (!isShowingCards || showCardsTimer.TotalMilliseconds < showCardMilliseconds)
			{
				return;
			}
			isShowingCards = false;
			HideCardsAndStartGame();
		}
	}
}
