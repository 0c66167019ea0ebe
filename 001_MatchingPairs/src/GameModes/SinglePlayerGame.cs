/*
 * Sets up the single-player matching mode on a 4 by 4 grid with showHintSeconds at 1.25. The game
 * waits for a start and then goes straight to InPlay, with no card-showing phase.
 */
using Matching_Pairs.GameModes.Objects;
using Microsoft.Xna.Framework;
using MetaEngine;
using MetaEngine.Graphics;
using Microsoft.Xna.Framework.Graphics;

namespace Matching_Pairs.GameModes
{
    public class SinglePlayerGame : MatchingPairGame
    {
        public SinglePlayerGame(DeckOfCards deckOfCards, Vector2 screenSize, Selector selector, Selector cursor, BackGroundSelector backgroundSelector) : base(deckOfCards, screenSize, selector, cursor, backgroundSelector)
        {
            Mode = GameMode.SinglePlayer;

            width = width = 4;
            height = 4;

            showHintSeconds = 1.25f;

            State = PlayState.WaitingForStart;
            StartState = PlayState.InPlay;
        }
    }
}
