/*
 * Checks rules that need no running game: the grid size for each round, which cards of a trial
 * deck start locked and how releasing saved unlocks changes that, how TwoPlayerTimer splits time
 * between two players, and where gallery names come from.
 */
using System;
using Matching_Pairs;
using Matching_Pairs.GameModes;
using Matching_Pairs.GameModes.Objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace MatchingPairs.Tests
{
    [Collection("Game")]
    public class RulesTests
    {
        [Fact]
        public void TrialModeCapsTheGridAtRoundSevensSize()
        {
            // Round 1 is 2 by 3, which is six cards. From round 7 onward the grid stays 4 by 4,
            // even at round 30.
            Assert.Equal(new Vector2(2, 3), RoundGridSizes.GetGridSizeForRound(1));
            Assert.Equal(new Vector2(4, 4), RoundGridSizes.GetGridSizeForRound(7));
            Assert.Equal(new Vector2(4, 4), RoundGridSizes.GetGridSizeForRound(30));
        }

        [Fact]
        public void TrialDeckLocksAllButItsStarterCardsAndReleasesSavedOnes()
        {
            var deck = DeckOfCards.BuildDeckOfCards(new Texture2D[50], null, null, 9);
            // Fifteen cards in trial mode, of which 0, 7 and 12 start playable.
            Assert.Equal(12, deck.LockedCardsCount);
            // Cards 1 and 2 were locked, so the count drops from 12 to 10. Card 0 is already
            // playable and 99 lies outside the deck, so neither changes it.
            deck.ReleaseUnlockedCards(new System.Collections.Generic.List<int> { 1, 2, 0, 99 });
            Assert.Equal(10, deck.LockedCardsCount);
            deck.ReleaseUnlockedCards(new System.Collections.Generic.List<int> { 3, 4, 5, 6, 8, 9, 10, 11, 13, 14 });
            Assert.Equal(0, deck.LockedCardsCount);
            // With no locked cards left, the call is still expected to return a card, and
            // unlocking that card throws.
            var card = deck.GetRandomBackGroundFromLockedCards();
            Assert.NotNull(card);
            Assert.Throws<InvalidOperationException>(() => deck.UnlockCard(card));
        }

        [Fact]
        public void TwoPlayerTimerAdvancesOnlyThePlayerWhoseTurnItIs()
        {
            var timer = new TwoPlayerTimer(null);
            // Each update advances the clock by 100 ms.
            var frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(100));
            timer.Start();
            timer.Update(frame);
            timer.SwitchPlayer();
            timer.Update(frame);
            timer.Update(frame);
            // Player one got one update, which is 100 ms, and player two got two, which is 200 ms.
            // In Down mode one more update subtracts 100 from 200, leaving 100.
            Assert.Equal(100, timer.TotalMilliseconds);
            Assert.Equal(200, timer.PlayerTwoTotalMilliseconds);
            timer.Mode = TimerMode.Down;
            timer.Update(frame);
            Assert.Equal(100, timer.PlayerTwoTotalMilliseconds);
        }

        [Fact]
        public void CharacterNamesComeFromTheFirstLineOfTheBioOrAPlaceholder()
        {
            Assert.Equal("Alpha-Pyramid", Gallery.GetCharacterNameFor(0));
            // Card 50 lies past the last bio, so the placeholder is returned.
            Assert.Equal("NOT ENTERED", Gallery.GetCharacterNameFor(50));
        }
    }
}
