/*
 * Lays out a cross-sums grid on screen and reads its cells. The solution's Grid string holds the
 * cells row by row, Width to a row; '.' ends a run of cells, and every other cell is read as a
 * digit. GetCellRectangle centres the grid in the viewport and places one cell in it.
 * GetSumRectangle and the two text-location methods place a sum's box beside a cell and position
 * text within a cell or a box. GetSum, GetHorizontal and GetVertical walk from a cell along its
 * row or column until an edge or a '.', adding up digits or collecting indices.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.Extensions;
using CrossSums.Enumerations;

namespace CrossSums
{
    internal static class Helpers
    {
        internal static Rectangle GetCellRectangle(SaveData.CrossSumsSolution solution, int cellIndex, Vector2 cellSize, Viewport viewport)
        {
            // The grid's size in pixels. The cell size is truncated to whole pixels first, so the
            // rectangles tile without gaps.
            var solutionWidth = solution.Width * (int)cellSize.X;
            var solutionHeight = solution.Height * (int)cellSize.Y;

            var mid = new Vector2(viewport.Width / 2, viewport.Height / 2);
            // For example, 5 cells of 40 px in an 800 px viewport: mid 400, minus 200 / 2, gives a
            // left edge of 300.
            var solutionTopLeft = new Vector2(mid.X - solutionWidth / 2, mid.Y - solutionHeight / 2);
            
            // Continuing that example, cellIndex 7 is column 7 % 5 = 2 and row 7 / 5 = 1, so X =
            // 300 + 80 = 380 and Y = top + 40.
            return new Rectangle()
            {
                Width = (int)cellSize.X,
                Height = (int)cellSize.Y,
                X = (int)(solutionTopLeft.X + ((cellIndex % solution.Width) * cellSize.X)),
                Y = (int)(solutionTopLeft.Y + ((cellIndex / solution.Width) * cellSize.Y))
            };
        }

        internal static Vector2 GetCellTextLocation(SpriteFont font, Rectangle cellRect, string text)
        {
            var size = font.MeasureString(text);
            // Centres the text in the cell, then nudges it down by a fraction of its height less
            // one pixel.
            var result = cellRect.Center.ToVector2() - (size / 2) + new Vector2(0, size.Y / 14 - 1);
            return result;
        }

        /// <summary>
        /// Returns the cell-sized rectangle beside the cell on the given side.
        /// </summary>
        internal static Rectangle GetSumRectangle(SumLocations location, Rectangle cellRect)
        {
            var result = new Rectangle(0, 0, cellRect.Width, cellRect.Height);

            switch(location)
            {
                case SumLocations.Above:
                    result.X = cellRect.X;
                    result.Y = cellRect.Y - cellRect.Height;
                    break;
                case SumLocations.Below:
                    result.X = cellRect.X;
                    result.Y = cellRect.Y + cellRect.Height;
                    break;
                case SumLocations.Left:
                    result.X = cellRect.X - cellRect.Width;
                    result.Y = cellRect.Y;
                    break;
                case SumLocations.Right:
                    result.X = cellRect.X + cellRect.Width;
                    result.Y = cellRect.Y;
                    break;
                // Any value that is not one of the four sides, including combined flags, gives an
                // empty rectangle at the origin.
                default:
                    result.Width = 0;
                    result.Height = 0;
                    break;
            }

            return result;
        }

        internal static Vector2 GetSumTextLocation(SpriteFont font, SumLocations location, Rectangle sumRect, string text)
        {
            var result = Vector2.Zero;
            var size = font.MeasureString(text);

            switch(location)
            {
                case SumLocations.Above:
                    // Each case centres the text on the sum's box, then moves it 18 px toward the
                    // cell, plus a small nudge per side. Above shifts down, Below shifts up, Left
                    // shifts right and Right shifts left.
                    result = sumRect.Center.ToVector2() + new Vector2(0, 18) - size / 2 + new Vector2(0, 7);
                    break;
                case SumLocations.Below:
                    result = sumRect.Center.ToVector2() - new Vector2(0, 18) - size / 2 - new Vector2(0, 3);
                    break;
                case SumLocations.Left:
                    result = sumRect.Center.ToVector2() + new Vector2(18, 0) - size / 2 + new Vector2(3, 2);
                    break;
                case SumLocations.Right:
                    result = sumRect.Center.ToVector2() - new Vector2(18, 0) - size / 2 + new Vector2(-4, 2);
                    break;
                default:
                    // Unmeasured here: the text's top-left corner sits on the box's centre.
                    result = sumRect.Center.ToVector2();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Adds the digits in the run that starts at index, going away from the sum's side. A sum
        /// Above reads downward, Below reads upward, Left reads rightward and Right reads leftward.
        /// The run stops at the grid's edge or at a '.'. A non-digit character makes int.Parse
        /// throw. A '.' at index, or an unmatched location, gives 0.
        /// </summary>
        internal static int GetSum(SaveData.CrossSumsSolution solution, int index, SumLocations location)
        {
            var gridArray = solution.Grid.ToCharArray();
            var result = 0;
            var i = 0;

            switch(location)
            {
                case SumLocations.Above:
                    for (i = index; i < solution.Width * solution.Height && gridArray[i] != '.'; i += solution.Width)
                        result += int.Parse(gridArray[i].ToString());
                    break;
                case SumLocations.Below:
                    for (i = index; i >= 0 && gridArray[i] != '.'; i -= solution.Width)
                        result += int.Parse(gridArray[i].ToString());
                    break;
                case SumLocations.Left:
                    i = index;
                    // max is the last index in index's row. For example, with width 4, row "12.3"
                    // and index 0, max is 3, and the sum is 1 + 2 = 3, stopping at the '.'.
                    for (var max = i + solution.Width - 1 - i % solution.Width; i <= max && gridArray[i] != '.'; i++)
                        result += int.Parse(gridArray[i].ToString());
                    break;
                case SumLocations.Right:
                    i = index;
                    // min is the first index in index's row, so the walk never wraps into the row
                    // above.
                    for (var min = i - i % solution.Width; i >= min && gridArray[i] != '.'; i--)
                        result += int.Parse(gridArray[i].ToString());
                    break;
            }

            return result;
        }

        internal static bool CheckFlag(SumLocations targetVal, SumLocations checkVal)
        {
            // True only when every bit of checkVal is set in targetVal, so a checkVal of zero
            // always passes.
            return ((targetVal & checkVal) == checkVal);
        }

        /// <summary>
        /// Returns the run of cells through index in its row, in left-to-right order; index itself
        /// is included whatever it holds. For example, with width 4, a row "12.3" and index 1, the
        /// result is [0, 1].
        /// </summary>
        public static int[] GetHorizontal(int index, SaveData.CrossSumsSolution solution, SaveData.CrossSumsSave save)
        {
            var row = GetCellRow(index, solution);
            var result = new List<int>();

            result.Add(index);

            var found = false;
            var position = index;

            while (!found)
            {
                position--;

                if (position < 0)
                    found = true;
                else if (GetCellRow(position, solution) != row)
                    found = true;
                else if (solution.Grid[position] == '.')
                    found = true;

                if (!found)
                    result.Insert(0, position);
            }

            found = false;
            position = index;

            while (!found)
            {
                // The row check comes before Grid is read. Past the last cell, position is Width *
                // Height, whose row equals Height, so the scan stops without reading outside the
                // string.
                if (GetCellRow(++position, solution) != row)
                    found = true;
                else if (solution.Grid[position] == '.')
                    found = true;

                if (!found)
                    result.Add(position);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Returns the same kind of run, top to bottom, in index's column. Stepping by Width keeps
        /// the scan in the column, so there is no row check.
        /// </summary>
        public static int[] GetVertical(int index, SaveData.CrossSumsSolution solution, SaveData.CrossSumsSave save)
        {
            var result = new List<int>();

            result.Add(index);

            var found = false;
            var position = index;

            while (!found)
            {
                position -= solution.Width;

                if (position < 0)
                    found = true;
                else if (solution.Grid[position] == '.')
                    found = true;

                if (!found)
                    result.Insert(0, position);
            }

            found = false;
            position = index;

            while (!found)
            {
                position += solution.Width;

                // Below the last row, the scan stops at the grid's cell count before it indexes
                // Grid.
                if (position >= solution.Width * solution.Height)
                    found = true;
                else if (solution.Grid[position] == '.')
                    found = true;

                if (!found)
                    result.Add(position);
            }

            return result.ToArray();
        }

        /// <summary>
        /// For example, with width 5, index 7 is row 1 and column 2.
        /// </summary>
        public static int GetCellRow(int index, SaveData.CrossSumsSolution solution)
        {
            return index / solution.Width;
        }

        public static int GetCellColumn(int index, SaveData.CrossSumsSolution solution)
        {
            return index % solution.Width;
        }
    }
}
