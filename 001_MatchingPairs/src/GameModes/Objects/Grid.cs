/*
 * Lays out a width-by-height board of card squares inside a fixed screen rectangle and tracks one
 * selected square. ResetGrid builds the squares and shuffles both deck and squares. It derives a
 * card scale and square size from the first card's texture, then deals each card twice into the
 * shuffled squares so pairs land at random positions. The Select methods move the selection one
 * step, and Draw paints the cards, then the selector and cursor around the selected square.
 * ResetGrid must run before any selection, lookup or drawing, since selectedSquare and the layout
 * values are set there.
 */
using System;
using System.Collections.Generic;
using Matching_Pairs.GameModes.Persistence;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using MetaEngine.Graphics;

namespace Matching_Pairs.GameModes.Objects
{
    public class Grid
    {
        private const int padding = 20;
        private readonly Selector cursor;

        /// <summary>
        /// The area the board may use; the board actually laid out is scaledGridBounds, centred
        /// within it.
        /// </summary>
        private readonly Rectangle gridBounds;
        private readonly Selector selector;
        /// <summary>
        /// Keyed by (column, row) in whole numbers. ResetGrid fills every position, so the Select
        /// moves can look up neighbours directly.
        /// </summary>
        private readonly Dictionary<Vector2, GridSquare> grid = new Dictionary<Vector2, GridSquare>();
        
        private int centreHeightOffset;
        private int centreWidthOffset;
        private int gridSquareHeight;
        private int gridSquareWidth;
        private int height;
        private Rectangle scaledGridBounds;
        private GridSquare selectedSquare;
        private float textureScale;
        private int width;

        public Grid(Rectangle gridBounds, Selector selector, Selector cursor)
        {
            this.gridBounds = gridBounds;
            this.selector = selector;
            this.cursor = cursor;
        }

        public Rectangle GridBounds
        {
            get { return gridBounds; }
        }

        public Rectangle ScaledGridBounds
        {
            get { return scaledGridBounds; }
        }

        public bool DrawCursor { get; set; }

        public int Size
        {
            // Number of squares, which is twice the number of cards dealt.
            get { return height*width; }
        }

        public Card GetCardAt(Vector2 position)
        {
            // Throws KeyNotFoundException for a position outside the board.
            return grid[position].Card;
        }

        public void Update(GameTime gameTime)
        {
            selector.Update(gameTime);

            foreach (GridSquare gridSquare in grid.Values)
            {
                gridSquare.Card.Update(gameTime);
            }
        }

        /// <summary>
        /// Returns true only when the selection actually moved, so it stays false on the top row.
        /// The Down, Right and Left pairs below work the same way against their own edges.
        /// </summary>
        public bool SelectUp()
        {
            GridSquare startingSquare = selectedSquare;

            SelectUp(selectedSquare);

            return startingSquare != selectedSquare;
        }

        /// <summary>
        /// Does nothing for a null square or one on row 0.
        /// </summary>
        public void SelectUp(GridSquare gridSquare)
        {
            if (gridSquare == null || gridSquare.Position.Y == 0)
            {
                return;
            }

            GridSquare newSquare = grid[new Vector2(gridSquare.Position.X, gridSquare.Position.Y - 1)];
            SwapSelectedSquare(newSquare);
        }

        private void SwapSelectedSquare(GridSquare newSquare)
        {
            selectedSquare = newSquare;
        }

        public bool SelectDown()
        {
            GridSquare startingSquare = selectedSquare;

            SelectDown(selectedSquare);

            return startingSquare != selectedSquare;
        }

        public void SelectDown(GridSquare gridSquare)
        {
            if (gridSquare == null || gridSquare.Position.Y == height - 1)
            {
                return;
            }

            GridSquare newSquare = grid[new Vector2(gridSquare.Position.X, gridSquare.Position.Y + 1)];
            SwapSelectedSquare(newSquare);
        }

        public bool SelectRight()
        {
            GridSquare startingSquare = selectedSquare;

            SelectRight(selectedSquare);

            return startingSquare != selectedSquare;
        }

        public void SelectRight(GridSquare gridSquare)
        {
            if (gridSquare == null || gridSquare.Position.X == width - 1)
            {
                return;
            }

            GridSquare newSquare = grid[new Vector2(gridSquare.Position.X + 1, gridSquare.Position.Y)];
            SwapSelectedSquare(newSquare);
        }

        public bool SelectLeft()
        {
            GridSquare startingSquare = selectedSquare;

            SelectLeft(selectedSquare);

            return startingSquare != selectedSquare;
        }

        private void SelectLeft(GridSquare gridSquare)
        {
            if (gridSquare == null || gridSquare.Position.X == 0)
            {
                return;
            }

            GridSquare newSquare = grid[new Vector2(gridSquare.Position.X - 1, gridSquare.Position.Y)];
            SwapSelectedSquare(newSquare);
        }

        public Card GetCurrentSelection()
        {
            return selectedSquare.Card;
        }

        /// <summary>
        /// Deck and squares are both shuffled, so which cards appear and where they sit change each
        /// round. width × height must be even because cards are dealt in pairs; an odd count runs
        /// past the end of the square list on the last pair. The selection starts in the top-left
        /// square.
        /// </summary>
        public void ResetGrid(DeckOfCards deckOfCards, int width, int height)
        {
            DrawCursor = true;
            this.width = width;
            this.height = height;
            int gridSize = width * height;

            grid.Clear();

            List<GridSquare> gridSquares = InitialiseGridSquares();

            deckOfCards.Shuffle();
            gridSquares.Shuffle();

            // Every square is sized from this one card's texture.
            Card card = deckOfCards[0];
            SetGridSquareDimensions(card.CardTexture.Width, card.CardTexture.Height);

            DealCardsIntoGrid(gridSize, deckOfCards, gridSquares);

            selectedSquare = grid[new Vector2(0, 0)];
        }

        /// <summary>
        /// Consecutive entries of the shuffled square list take the two copies of one card. On a
        /// 4×3 board six cards are drawn from the deck, and each fills two random squares.
        /// </summary>
        private void DealCardsIntoGrid(int gridSize, DeckOfCards deckOfCards, List<GridSquare> gridSquares)
        {
            for (int i = 0; i < gridSize; i += 2)
            {
                Card card = deckOfCards.Next();
                GridSquare gridSquare1 = gridSquares[i];
                GridSquare gridSquare2 = gridSquares[i + 1];

                // Cleared before the clone for the second square is made.
                card.IsMatched = false;

                gridSquare1.Card = card;
                gridSquare1.Card.Position = GetGridSquareScreenPosition(gridSquare1.Position);

                // A separate clone, so the two halves of a pair are distinct objects with
                // positions of their own.
                gridSquare2.Card = card.CreateClone();
                gridSquare2.Card.Position = GetGridSquareScreenPosition(gridSquare2.Position);

                grid[gridSquare1.Position] = gridSquare1;
                grid[gridSquare2.Position] = gridSquare2;
            }
        }

        /// <summary>
        /// Worked example: bounds 1000×600, a 4×3 board and 200×250 textures. The height limit is
        /// min(600/3 − 20, 170) = 170, giving 170/250 = 0.68. The width limit is (1000/4 − 20)/200
        /// = 1.15. The smaller, 0.68, becomes the scale. Squares are then 136 + 20 = 156 wide and
        /// 170 + 20 = 190 high, so the board is 624×570, placed 188 px and 15 px in from the
        /// bounds.
        /// </summary>
        private void SetGridSquareDimensions(int textureWidth, int textureHeight)
        {
            // Let's scale our cards so they fill the space of the play area.
            textureScale = ClampToMinimum(ClampToMaxHeight() / textureHeight, (float)(GridBounds.Width / width - padding) /textureWidth);

            // We need to calculate the width and height of our scaled grid
            // square...Add padding to give a nice border around the texture.
            int scaledWidth = (int)(textureScale * textureWidth + padding) * width;
			int scaledHeight = (int)(textureScale * textureHeight + padding) * height;

            scaledGridBounds = new Rectangle(
                GridBounds.X + (GridBounds.Width - scaledWidth) / 2,
                GridBounds.Y + (GridBounds.Height - scaledHeight) / 2,
                scaledWidth,
                scaledHeight
                );

            // Dividing back gives the size of one square, 156×190 in the example.
            gridSquareWidth = scaledWidth / width;
            gridSquareHeight = scaledHeight / height;

            // We don't want our grid squares sitting in the top left corner...we want it
            // offset to the right so it sits in the middle of the scaled grid. To do this
            // we need to find the amount we need to add to the placement of the texture
            // width and height. We need to take the grid square, divide it in half and then
            // take the scaled width of the texture halve it and subtract it from the width
            // of the grid piece divided in half - giving us the amount we should offset the
            // x postion of the texture. Same rule applies for the height.
            // We then need to also offset this so it sits in our grid space 
            centreWidthOffset = (int)(gridSquareWidth / 2 - (textureScale * textureWidth / 2)) + ScaledGridBounds.X;
            // In the example both offsets come to 10 px (78 − 68 and 95 − 85) beyond the board's
            // top-left corner.
            centreHeightOffset = (int) ((gridSquareHeight/2) - (textureScale*textureHeight/2)) + ScaledGridBounds.Y;
        }

        /// <summary>
        /// Integer division comes first, so each row's share of the bounds is rounded down before
        /// the 20 px margin is taken off.
        /// </summary>
        private float ClampToMaxHeight()
        {
			return Math.Min(GridBounds.Height / height - 20, 170); // <-- Clamp to max height of 170 pixels.
        }
        /// <summary>
        /// Returns the smaller of the two scales, so the card fits both the height limit and the
        /// width limit.
        /// </summary>
        private float ClampToMinimum(float a, float b)
        {
            return Math.Min(b, a);
        }

        /// <summary>
        /// Converts (column, row) to a screen position. In the example, column 2 lands 2 × 156 +
        /// centreWidthOffset across.
        /// </summary>
        private Vector2 GetGridSquareScreenPosition(Vector2 gridPosition)
        {
            return new Vector2(gridPosition.X * gridSquareWidth + centreWidthOffset,
                               gridPosition.Y * gridSquareHeight + centreHeightOffset);
        }

        /// <summary>
        /// Squares are created row by row with Position holding (column, row); ResetGrid shuffles
        /// the list afterwards.
        /// </summary>
        private List<GridSquare> InitialiseGridSquares()
        {
            List<GridSquare> gridSquares = new List<GridSquare>(height * width);
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    gridSquares.Add(new GridSquare {Position = new Vector2(j, i)});
                }
            }
            return gridSquares;
        }

        public void ShowCards()
        {
            ToggleCardsShowing(true);
        }

        /// <summary>
        /// Sets IsSelected on every card on the board; ShowCards and HideCards pass true and false.
        /// </summary>
        private void ToggleCardsShowing(bool showCard)
        {
            foreach (GridSquare gridSquare in grid.Values)
            {
                gridSquare.Card.IsSelected = showCard;
            }
        }

        public void HideCards()
        {
            ToggleCardsShowing(false);
        }

        /// <summary>
        /// Cards whose ShouldDraw is false are skipped. The selector appears only when the selected
        /// card is neither matched nor selected. The cursor is drawn whenever DrawCursor is set,
        /// which ResetGrid turns on.
        /// </summary>
        public void Draw(CustomSpriteBatch spriteBatch)
        {
            foreach (GridSquare gridSquare in grid.Values)
            {
                if (gridSquare.Card.ShouldDraw())
                {
                    gridSquare.Card.Draw(spriteBatch, textureScale);
                }
            }

            if (!selectedSquare.Card.IsMatched && !selectedSquare.Card.IsSelected)
            {
                selector.Draw(spriteBatch, selectedSquare, textureScale);
            }

            if (DrawCursor)
            {
                cursor.Draw(spriteBatch, selectedSquare, textureScale);
            }
        }
    }
}
