/*
 * A menu entry holds a label and a fade value that follows selection over time. Each frame the
 * owning screen calls Update and then Draw. Draw picks label and bar colours from the saved player
 * options, or from default options when none are loaded, and then hands off to a second Draw
 * overload that renders the bar and the pulsing text. GetWidth uses the same pulse formula as that
 * overload, so layout matches the drawn size. Subclasses or the screen call the On* methods to
 * raise the select, increase, decrease and change events.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.Managers;
using Engine.Extensions;

namespace CrossSums
{
    /// <summary>
    /// A selectable label owned by a MenuScreen, which supplies its font, sprite batch, audio and
    /// transition alpha.
    /// </summary>
    class MenuEntry
    {
        protected string text;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Kept between 0 and 1 by Update, and multiplies the pulse amplitude in both the second
        /// Draw overload and GetWidth.
        /// </summary>
        protected float selectionFade;
        /// <summary>
        /// Must be non-null, because every draw, measure and audio path reads through it.
        /// </summary>
        protected MenuScreen screen;


        protected AudioManager AudioManager { get { return screen.AudioManager; } }

        public event EventHandler<PlayerIndexEventArgs> Selected;

        /// <summary>
        /// Each On* method raises its event only when it has subscribers, passing the player index
        /// on; they are virtual so subclasses can react first or instead.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        public event EventHandler<PlayerIndexEventArgs> Increased;
        protected internal virtual void OnIncreaseEntry(PlayerIndex playerIndex)
        {
            if (Increased != null)
                Increased(this, new PlayerIndexEventArgs(playerIndex));
        }

        public event EventHandler<PlayerIndexEventArgs> Decreased;

        protected internal virtual void OnDecreaseEntry(PlayerIndex playerIndex)
        {
            if (Decreased != null)
                Decreased(this, new PlayerIndexEventArgs(playerIndex));
        }

        public event EventHandler<PlayerIndexEventArgs> Changed;

        protected internal virtual void OnChangedEntry(PlayerIndex playerIndex)
        {
            if (Changed != null)
                Changed(this, new PlayerIndexEventArgs(playerIndex));
        }

        public MenuEntry(string text, MenuScreen screen)
        {
            this.text = text;
            this.screen = screen;
        }

        public virtual void Update(bool isSelected, GameTime gameTime)
        {
            // The fade moves at 4 units per second, so it takes 0.25 s to go fully in or out; at
            // 60 frames per second each step is about 0.067, which is roughly 15 frames.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // If the entry is selected, this is 1. Otherwise, this is 0.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        public virtual void Draw(Vector2 position, bool isSelected, GameTime gameTime)
        {
            Color fontColor;
            Color selectedFontColor;
            Color bgColor;
            // Every colour below takes this alpha, so the entry fades in and out with its screen.
            byte alpha = screen.TransitionAlpha;

            // If no options are loaded, a new PlayerOptions is created and its colours are used as
            // defaults.
            if (((CrossSumsGame)screen.ScreenManager.Game).PlayerOptions == null || ((CrossSumsGame)screen.ScreenManager.Game).PlayerOptions.Data == null)
            {
                SaveData.PlayerOptions playerOptions = new SaveData.PlayerOptions();
                fontColor = new Color(playerOptions.MenuTextColor.R, playerOptions.MenuTextColor.G, playerOptions.MenuTextColor.B) { A = alpha };
                selectedFontColor = new Color(playerOptions.MenuSelectionColor.R, playerOptions.MenuSelectionColor.G, playerOptions.MenuSelectionColor.B) { A = alpha };
                // The bar is half the transition alpha when selected and fully transparent
                // otherwise, so only the selected entry shows a bar; an alpha of 255 gives 127.
                bgColor = new Color((byte)(playerOptions.BackgroundColor.R / 1), (byte)(playerOptions.BackgroundColor.G / 1), (byte)(playerOptions.BackgroundColor.B / 1)) { A = isSelected ? (byte)(alpha / 2) : (byte)0 };
            }
            else
            {
                fontColor = new Color(((CrossSumsGame)screen.ScreenManager.Game).PlayerOptions.Data.MenuTextColor.R, 
                    ((CrossSumsGame)screen.ScreenManager.Game).PlayerOptions.Data.MenuTextColor.G, ((CrossSumsGame)screen.ScreenManager.Game).PlayerOptions.Data.MenuTextColor.B) { A = alpha };
                selectedFontColor = new Color(((CrossSumsGame)screen.ScreenManager.Game).PlayerOptions.Data.MenuSelectionColor.R,
                    ((CrossSumsGame)screen.ScreenManager.Game).PlayerOptions.Data.MenuSelectionColor.G, ((CrossSumsGame)screen.ScreenManager.Game).PlayerOptions.Data.MenuSelectionColor.B) { A = alpha };
                bgColor = new Color((byte)(((CrossSumsGame)screen.ScreenManager.Game).PlayerOptions.Data.BackgroundColor.R / 1),
                    (byte)(((CrossSumsGame)screen.ScreenManager.Game).PlayerOptions.Data.BackgroundColor.G / 1), (byte)(((CrossSumsGame)screen.ScreenManager.Game).PlayerOptions.Data.BackgroundColor.B / 1)) { A = isSelected ? (byte)(alpha / 2) : (byte)0 };
            }

            Color labelColor = isSelected ? selectedFontColor : fontColor;

            Draw(screen.ScreenManager.Font, position, isSelected, gameTime, labelColor, bgColor);
        }

        /// <summary>
        /// Allows override for single-item spritefonts (e.g. RegularFont vs. BoldFont)
        /// </summary>
        public virtual void Draw(SpriteFont font, Vector2 position, bool isSelected, GameTime gameTime, Color fontColor, Color bgColor)
        {
            // Pulsate the size of the selected menu entry.
            double time = gameTime.TotalGameTime.TotalSeconds;
            // Pulsate swings between 0 and 2, so with selectionFade at 1 the scale ranges from 1
            // to 1.1, and at a fade of 0.5 the peak is 1.05.
            float pulsate = (float)Math.Sin(time * 6) + 1;
            float scale = 1 + pulsate * 0.05f * selectionFade;

            ScreenManager screenManager = this.screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            // Draw text, centered on the middle of each line.
            Vector2 baseline = new Vector2(0, font.LineSpacing / 2);
            Viewport viewport = screenManager.GraphicsDevice.Viewport;

            // The bar spans the full viewport width and starts half a line spacing above
            // position.Y. Its height is the unscaled text height, so the pulse does not resize the
            // bar.
            Rectangle itemContainer =
                    new Rectangle(0, (int)(position.Y - baseline.Y),
                                  viewport.Width, (int)font.MeasureString(text).Y);

            spriteBatch.DrawRectangle(itemContainer, bgColor);
            
            // With this origin, position marks the left edge of the text at its vertical middle,
            // and the scaling pulses outward from that point.
            spriteBatch.DrawString(font, text, position, fontColor,
                                   0, baseline, scale, SpriteEffects.None, 0);
        }

        public virtual int GetHeight(MenuScreen screen)
        {
            // The height does not include the pulse scaling, and it comes from the given screen's
            // font, not from any font passed to the second Draw overload.
            return screen.ScreenManager.Font.LineSpacing;
        }

        public virtual int GetWidth(MenuScreen screen, GameTime gameTime)
        {
            double time = gameTime.TotalGameTime.TotalSeconds;
            float pulsate = (float)Math.Sin(time * 6) + 1;
            float scale = 1 + pulsate * 0.05f * selectionFade;
            // For example, text measuring 200 pixels at a scale of 1.1 reports a width of 220; the
            // cast to int truncates the fraction.
            return (int)(screen.ScreenManager.Font.MeasureString(text).X * scale);
        }
    }
}
