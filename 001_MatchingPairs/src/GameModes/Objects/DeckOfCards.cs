/*
 * Holds the cards a round may deal from and a separate pool of locked cards, each named by its
 * texture index. BuildDeckOfCards splits the textures between the two pools. Saved or newly won
 * unlocks move cards from locked to available. Shuffle followed by repeated Next calls hands out
 * clones of the available cards in order.
 */
using System;
using System.Collections.Generic;
using Matching_Pairs.GameModes.Persistence;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Matching_Pairs.GameModes.Objects
{
    public class DeckOfCards
    {
        /// <summary>
        /// In trial mode only the first 15 textures become cards.
        /// </summary>
        private const int MAX_CARDS_FOR_TRIAL = 15;
        private readonly List<Card> cards = new List<Card>();
        private readonly List<Card> lockedCards = new List<Card>();
        /// <summary>
        /// Seeded from the low 32 bits of the current UTC tick count.
        /// </summary>
        private readonly Random random = new Random((int) DateTime.UtcNow.Ticks);
        /// <summary>
        /// Index of the card Next returned last; -1 means the next call returns the first card.
        /// </summary>
        private int currentCardIndex = -1;

        private DeckOfCards()
        {

        }

        public int LockedCardsCount
        {
            get { return lockedCards.Count; }
        }

        public Card this[int index]
        {
            get { return cards[index]; }
        }

        /// <summary>
        /// Each saved id is matched against CardName, which holds the texture index as text. Ids
        /// with no matching locked card, such as ones already released or beyond the trial deck,
        /// are skipped.
        /// </summary>
        public void ReleaseUnlockedCards(List<int> unlockedCards)
        {
            unlockedCards.ForEach(idx =>
                {
                    Card lockedCard = lockedCards.Find(card => card.CardName == idx.ToString());

                    if (lockedCard == null)
                    {
                        return;
                    }

                    cards.Add(lockedCard);
                    lockedCards.Remove(lockedCard);
                });
        }

        /// <summary>
        /// Only indices 0, 7, 12, 16, 20, 28, 30, 38, 41 and 46 start available; every other index
        /// is locked. In trial mode the loop stops at 15, which leaves cards 0, 7 and 12 available
        /// and the other 12 locked. cardTextures must hold at least cardQuantity textures.
        /// </summary>
        public static DeckOfCards BuildDeckOfCards(Texture2D[] cardTextures, Texture2D cardTexture, Texture2D backTexture, int lockedCardsStart)
        {
            DeckOfCards deckOfCards = new DeckOfCards();

            bool trialMode = Guide.IsTrialMode;
            int cardQuantity = trialMode ? MAX_CARDS_FOR_TRIAL : cardTextures.Length;
            lockedCardsStart = trialMode ? 10 : lockedCardsStart;

            for (int i = 0; i < cardQuantity; i++)
            {
                switch (i)
                {
                    case 0:
                    case 7:
                    case 12:
                    case 16:
                    case 20:
                    case 28:
                    case 30:
                    case 38:
                    case 41:
                    case 46:
                        deckOfCards.cards.Add(CreateCard(i, cardTextures[i], backTexture, cardTexture));
                        break;
                    default:
                        deckOfCards.lockedCards.Add(CreateCard(i, cardTextures[i], backTexture, cardTexture));
                        break;
                }
            }

            return deckOfCards;
        }

        private static Card CreateCard(int cardIndex, Texture2D card, Texture2D backTexture, Texture2D cardTexture)
        {
            return new Card(card, backTexture, cardTexture, cardIndex.ToString());
        }

        /// <summary>
        /// Falls back to the available cards once every card has been unlocked, so it throws only
        /// when both lists are empty.
        /// </summary>
        public Card GetRandomBackGroundFromLockedCards()
        {
            return GetRandomCard(lockedCards.Count == 0 ? cards : lockedCards);
        }

        private Card GetRandomCard(List<Card> cardList)
        {
            return cardList[random.Next(cardList.Count)];
        }

        /// <summary>
        /// The unlock is stored as the int parsed from CardName; outside trial mode the save is
        /// written at once.
        /// </summary>
        public void UnlockCard(Card card)
        {
            if (lockedCards.Count == 0)
            {
                throw new InvalidOperationException("All cards are already unlocked!");
            }

            // Move the card to the available cards
            lockedCards.Remove(card);
            cards.Add(card);

            if (MatchingPairsSaveGame.IsStorageDeviceSetup)
            {
                MatchingPairsSaveGame.Instance.UnlockedCards.Add(int.Parse(card.CardName));

                if (!Guide.IsTrialMode)
                {
                    MatchingPairsSaveGame.Instance.Save();
                }
            }
        }

        /// <summary>
        /// Resets the position so the following Next calls start from the top of the newly shuffled
        /// order.
        /// </summary>
        public void Shuffle()
        {
            currentCardIndex = -1;
            cards.Shuffle();
        }

        /// <summary>
        /// Advances one place and wraps to 0 past the end, so a round needing more pairs than there
        /// are available cards reuses them: with 3 cards, four calls return clones of cards 0, 1, 2
        /// and 0.
        /// </summary>
        public Card Next()
        {
            currentCardIndex = (currentCardIndex = ++currentCardIndex) >= cards.Count ? 0 : currentCardIndex;
            return cards[currentCardIndex].CreateClone();
        }
    }
}
