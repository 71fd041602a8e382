/*
 * Menu entry that holds an integer and steps it by a fixed increment when the entry's Increased or
 * Decreased events fire. Both handlers play a cue and go through the virtual Value setter. The
 * setter pulls an out-of-range value back inside min..max one increment at a time, rebuilds the
 * display text as the label, a colon and the number, and raises the changed event. Draw shows the
 * plain text when unselected; when selected, it shows the label and the number framed by left- and
 * right-shoulder glyphs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.Extensions;
using Engine.Managers;

namespace CrossSums
{
    /// <summary>
    /// Menu entry that lets the user spin a number between a minimum and a
    /// maximum value in fixed steps.
    /// </summary>
    class SpinnerEntry : MenuEntry
    {
        /// <summary>
        /// Here min and max are both reachable, inclusive bounds; ListSpinnerEntry reuses them as 0
        /// and an exclusive item count.
        /// </summary>
        protected int min;
        protected int max;
        protected int increment;
        protected int current;

        /// <summary>
        /// The label is kept apart from text so the value part can be rebuilt after each change.
        /// </summary>
        protected string pretext;

        public virtual int Value
        {
            get { return current; }

            set
            {
                // Assigning the current value does nothing: no text rebuild and no change event.
                if (value != current)
                {
                    current = value;
                    // Steps back by increment instead of clamping. With min 0, max 10 and
                    // increment 3, 9 + 3 = 12 becomes 9, so the value stays on its step; with
                    // increment 2, 10 + 2 = 12 becomes 10.
                    while (current > max)
                    {
                        current -= increment;
                    }
                    while (current < min)
                    {
                        current += increment;
                    }
                    this.text = pretext + ": " + current;
                    // The owning screen must have a controlling player, since the nullable's Value
                    // is read.
                    OnChangedEntry(screen.ControllingPlayer.Value);
                }
            }
        }

        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public SpinnerEntry(string text, int min, int max, int increment, int start, MenuScreen screen)
            : base(text + ": " + start, screen)
        {
            this.min = min;
            this.max = max;
            this.increment = increment;
            // start is stored as given, without checking it against min and max.
            this.current = start;
            this.pretext = text;

            // Register the events
            Increased += OnIncrement;
            Decreased += OnDecrement;
        }

        /// <summary>
        /// Raises the value by one step.
        /// </summary>
        protected virtual void OnIncrement(object sender, PlayerIndexEventArgs e)
        {
            // Play the cue
            AudioManager.AddCue("menu_select_1");
            AudioManager.PlayCue("menu_select_1");

            // Goes through the virtual setter, so a subclass override decides how the new value is
            // kept in range.
            Value += increment;

        }

        /// <summary>
        /// Lowers the value by one step.
        /// </summary>
        protected virtual void OnDecrement(object sender, PlayerIndexEventArgs e)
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

            // The sine of six times the elapsed seconds, shifted into the range 0 to 2.
            float pulsate = (float)Math.Sin(time * 6) + 1;

            // selectionFade scales the pulse: at 1 the scale swings between 1 and 1.1, and at 0 it
            // stays 1.
            float scale = 1 + pulsate * 0.05f * selectionFade;

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            // The menu entry background rectangle starts out at the same position 
            // as the menu entry's left side but at the y position of the bottom of // the last menu entry just above it.
            Vector2 pos = new Vector2(0.0f, font.LineSpacing / 2);
            Viewport viewport = screenManager.GraphicsDevice.Viewport;
            // The row background spans the full viewport width. Its top is position.Y minus half
            // the line spacing, matching the text origin below; LineSpacing / 2 is integer
            // division, so 25 gives 12.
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

                // The glyph size is measured at the 0.75 arrow scale. The origin, in the glyph's own
                // unscaled size, is half its height, which centres the glyph vertically on the row.
                Vector2 arrowXXOrigin = fontManager.GetFont("ControllerSpriteFont").MeasureString(ControllerFont.LeftShoulder) * arrowScale;
                Vector2 arrowXXOriginRight = new Vector2(0.0f, arrowXXOrigin.Y / arrowScale / 2.0f);

                // Layout from left to right: label, 50 pixels, left glyph, 25 pixels, value
                // centred on its own midpoint, 25 pixels, right glyph.
                Vector2 arrowPositionXXLeft = new Vector2(position.X + textWidth.X + 50.0f, position.Y);

                Vector2 currentValueSize = font.MeasureString(current.ToString());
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
                spriteBatch.DrawString(font, current.ToString(), valuePosition, fontColor, 0, currentValueOrigin, scale, SpriteEffects.None, 0);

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
