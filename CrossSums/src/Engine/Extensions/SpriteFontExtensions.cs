using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Extensions
{
    /// <summary>Text laid out in a rectangle: wrapped at its width and aligned in each line.</summary>
    public static class SpriteFontExtensions
    {
        public enum TextAlignment
        {
            Left,
            Center,
            Right,
        }

        /// <summary>
        /// The size of the text laid out in the width, less the padding on each side: a rectangle
        /// at the origin whose width is the widest line plus the padding and whose height is the
        /// lines' height plus the padding.
        /// </summary>
        public static Rectangle MeasureString(this SpriteFont font, string text, int width, TextAlignment alignment, bool wrap, Vector2 padding)
        {
            float widest = 0;
            List<string> lines = Lines(font, text, width - 2 * padding.X, wrap);
            foreach (string line in lines)
                widest = System.Math.Max(widest, font.MeasureString(line).X);
            return new Rectangle(0, 0, (int)(widest + 2 * padding.X), (int)(lines.Count * font.LineSpacing + 2 * padding.Y));
        }

        /// <summary>
        /// Draws the text in the bounds, inside a Begin/End pair, each line aligned within the
        /// bounds less the padding. drawn is set to the area that the lines cover.
        /// </summary>
        public static void DrawString(this SpriteBatch spriteBatch, SpriteFont font, string text, Rectangle bounds, Color color,
            TextAlignment alignment, bool wrap, Vector2 padding, ref Rectangle drawn)
        {
            float inner = bounds.Width - 2 * padding.X;
            Vector2 position = new Vector2(bounds.X + padding.X, bounds.Y + padding.Y);
            drawn = new Rectangle((int)position.X, (int)position.Y, 0, 0);
            foreach (string line in Lines(font, text, inner, wrap))
            {
                float lineWidth = font.MeasureString(line).X;
                float x = position.X;
                if (alignment == TextAlignment.Center)
                    x += (inner - lineWidth) / 2;
                else if (alignment == TextAlignment.Right)
                    x += inner - lineWidth;
                spriteBatch.DrawString(font, line, new Vector2(x, position.Y), color);
                drawn = Rectangle.Union(drawn, new Rectangle((int)x, (int)position.Y, (int)lineWidth, font.LineSpacing));
                position.Y += font.LineSpacing;
            }
        }

        /// <summary>Splits the text at its line breaks and, when wrapping, between words that pass the width.</summary>
        private static List<string> Lines(SpriteFont font, string text, float width, bool wrap)
        {
            List<string> lines = new List<string>();
            foreach (string paragraph in (text ?? "").Replace("\r", "").Split('\n'))
            {
                if (!wrap)
                {
                    lines.Add(paragraph);
                    continue;
                }
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && font.MeasureString(candidate).X > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line = candidate;
                    }
                }
                lines.Add(line);
            }
            return lines;
        }
    }
}
