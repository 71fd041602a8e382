/*
 * Menu entry that steps through a list of items by index, wrapping from the last item to the first
 * and back. It reuses SpinnerEntry's fields with min 0, max equal to the item count and an
 * increment of 1. Its overridden Value setter wraps the index by that count, and SelectedItem
 * reads the item at the current index. Draw follows the base layout but shows the selected item's
 * ToString instead of the index.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.Extensions;
using Engine.Managers;

namespace CrossSums
{
    /// <summary>
    /// Menu entry that lets the user spin through a list of items, wrapping
    /// around at either end.
    /// </summary>
    class ListSpinnerEntry<T> : SpinnerEntry
    {
        /// <summary>
        /// The list is held by reference, but its count was copied into max at construction, so
        /// later changes to the list do not move the wrap point.
        /// </summary>
        List<T> items;

        public T SelectedItem
        {
            // The setter keeps the index in 0..Count-1, but the starting index is never checked.
            get { return items[current]; }
        }

        public override int Value
        {
            get { return current; }

            set
            {
                if (value != current)
                {
                    current = value;
                    // Wraps by subtracting or adding the count: with 4 items, 3 + 1 = 4 becomes 0
                    // and 0 - 1 = -1 becomes 3. Here max is exclusive, unlike the base setter's
                    // inclusive bound.
                    while (current >= max)
                    {
                        current -= max;
                    }
                    while (current < min)
                    {
                        current += max;
                    }
                    // The text shows the item, not its index.
                    this.text = pretext + ": " + items[current];
                    OnChangedEntry(screen.ControllingPlayer.Value);
                }
            }
        }

        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public ListSpinnerEntry(string text, List<T> items, int start, MenuScreen screen)
            : base(text, 0, items.Count, 1, start, screen)
        {
            // The base constructor built text from the start index because items was not assigned
            // yet, so the text is rebuilt here with the item itself. An empty list, or a start
            // outside 0..Count-1, makes items[current] throw.
            this.items = items;
            this.text = pretext + ": " + items[current];

        }

        /// <summary>
        /// Moves to the next item.
        /// </summary>
        protected override void OnIncrement(object sender, PlayerIndexEventArgs e)
        {
            // Play the cue
            AudioManager.AddCue("menu_select_1");
            AudioManager.PlayCue("menu_select_1");

            // Calls the overridden setter, so stepping past either end wraps.
            Value += increment;

        }

        /// <summary>
        /// Moves to the previous item.
        /// </summary>
        protected override void OnDecrement(object sender, PlayerIndexEventArgs e)
        {
            // Play the cue
            AudioManager.AddCue("menu_select_1");
            AudioManager.PlayCue("menu_select_1");

            Value -= increment;
        }

        /// <summary>
        /// Draws the menu entry.
        /// </summary>
        public override void Draw(SpriteFont font, Vector2 position, bool isSelected, GameTime gameTime, Color fontColor, Color bgColor)
        {
            // Pulsate the size if selected.
            double time = gameTime.TotalGameTime.TotalSeconds;

            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 1 + pulsate * 0.05f * selectionFade;

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            // The menu entry background rectangle starts out at the same position 
            // as the menu entry's left side but at the y position of the bottom of // the last menu entry just above it.
            Vector2 pos = new Vector2(0.0f, font.LineSpacing / 2);
            Viewport viewport = screenManager.GraphicsDevice.Viewport;
            // Same row background as the base: full viewport width, with its top half a line above
            // position.Y.
            Rectangle menuEntryBgRect = new Rectangle(
                0,
                (int)(position.Y - pos.Y),
                viewport.Width,
                (int)font.MeasureString(this.text).Y
            );

            // Draw the menu entry's background rectangle and text.
            spriteBatch.DrawRectangle(menuEntryBgRect, bgColor);

            if (isSelected)
            {
                SpriteFontManager fontManager = ((CrossSumsGame)screen.ScreenManager.Game).FontManager;
                float arrowScale = 0.75f;

                Vector2 textWidth = font.MeasureString(pretext + ": ");

                // Uses the same spacing as SpinnerEntry: label, 50 pixels, left glyph, 25 pixels,
                // item, 25 pixels, right glyph.
                Vector2 arrowXXOrigin = fontManager.GetFont("ControllerSpriteFont").MeasureString(ControllerFont.LeftShoulder) * arrowScale;
                Vector2 arrowXXOriginRight = new Vector2(0.0f, arrowXXOrigin.Y / arrowScale / 2.0f);

                Vector2 arrowPositionXXLeft = new Vector2(position.X + textWidth.X + 50.0f, position.Y);

                // Measures the item's ToString so that items of any length are centred between the
                // shoulder glyphs.
                Vector2 currentValueSize = font.MeasureString(SelectedItem.ToString());
                Vector2 currentValueOrigin = new Vector2(currentValueSize.X / 2.0f, currentValueSize.Y / 2.0f);
                Vector2 valuePosition = new Vector2(arrowPositionXXLeft.X + arrowXXOrigin.X + 25.0f + currentValueOrigin.X, position.Y);

                Vector2 arrowPositionXXRight = new Vector2(valuePosition.X + currentValueOrigin.X + 25.0f, position.Y);

                // Draw text, centered on the middle of each line.
                spriteBatch.DrawString(font, pretext + ": ", position, fontColor, 0,
                                       pos, scale, SpriteEffects.None, 0);

                // Draw the Left XX
                spriteBatch.DrawString(fontManager.GetFont("ControllerSpriteFont"), ControllerFont.LeftShoulder, arrowPositionXXLeft, Color.White, 0,
                    arrowXXOriginRight, arrowScale, SpriteEffects.None, 0);

                // Draw the value
                spriteBatch.DrawString(font, SelectedItem.ToString(), valuePosition, fontColor, 0, currentValueOrigin, scale, SpriteEffects.None, 0);

                // Draw the Right XX    
                spriteBatch.DrawString(fontManager.GetFont("ControllerSpriteFont"), ControllerFont.RightShoulder, arrowPositionXXRight, Color.White, 0,
                    arrowXXOriginRight, arrowScale, SpriteEffects.None, 0);
            }
            else
            {
                // Draw text, centered on the middle of each line.
                spriteBatch.DrawString(font, text, position, fontColor, 0,
                                       pos, scale, SpriteEffects.None, 0);
            }
        }
    }
}
