/*
 * Shows the game credits as a menu of text lines loaded from an embedded resource set and sorted
 * by resource key, with a B-button prompt in the lower-right corner for going back to the options
 * screen. While it updates, it also sets the controlling gamer's presence to watching credits.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using System.Reflection;

namespace CrossSums
{
    class CreditsScreen : MenuScreen
    {
        /// <summary>
        /// Handed to the OptionsScreen that OnBack builds, so the options screen keeps the same
        /// network session type.
        /// </summary>
        private NetworkSessionType sessionType;

        public CreditsScreen(NetworkSessionType sessionType)
            : base(CrossSums.Resources.Credits)
        {
            this.sessionType = sessionType;

            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("CrossSums.Credits", Assembly.GetExecutingAssembly());
            // The two true arguments create the set if it is not yet loaded and fall back to
            // parent cultures, so a culture with no credits of its own still gets the neutral
            // lines.
            System.Resources.ResourceSet resourceSet = resourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true);
            System.Collections.IDictionaryEnumerator id = resourceSet.GetEnumerator();
            // Keys are collected separately so the lines can be ordered by key, since the resource
            // enumerator gives no set order.
            List<string> keys = new List<string>();
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            while (id.MoveNext())
            {
                keys.Add(id.Key.ToString());
                dictionary.Add(id.Key.ToString(), id.Value.ToString());
            }
            // Default string sorting orders the keys as text, not as numbers: "Line10" comes
            // before "Line2", so keys need zero-padded numbers to keep their intended order.
            keys.Sort();
            foreach (string key in keys)
            {
                MenuEntries.Add(new MenuEntry(dictionary[key], this));
            }

            IsDoneLoading = true;
        }

        private void OnBack(PlayerIndex playerIndex)
        {
            LoadingScreen.Load(ScreenManager, false, playerIndex, new BackgroundScreen(), new OptionsScreen(sessionType));
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            base.OnCancel(playerIndex);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            try
            {
                // This runs every frame. If ControllingPlayer is null or no gamer is signed in at
                // that index, the exception is swallowed so the screen keeps updating.
                Gamer.SignedInGamers[ControllingPlayer.Value].Presence.PresenceMode = GamerPresenceMode.WatchingCredits;
            }
            catch (Exception) { }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            SpriteFont buttonFont = FontManager.GetFont("ControllerSpriteFont");

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 buttonSize = buttonFont.MeasureString(ControllerFont.B) * 0.75f;
            // Insets the glyph by a tenth of the viewport from the right and bottom edges. On a
            // 1280x720 viewport, the glyph's lower-right corner lands at (1152, 648).
            Vector2 buttonPosition = new Vector2(viewport.Width - (viewport.Width / 10) - buttonSize.X,
                                                 viewport.Height - (viewport.Height / 10) - buttonSize.Y);


            Vector2 measure = font.MeasureString(CrossSums.Resources.ReturnToOptionsScreen);

            // Ends the label where the button glyph starts and centres it vertically on the glyph.
            Vector2 textPosition = buttonPosition + new Vector2(-measure.X, (buttonSize.Y / 2.0f) - (measure.Y / 2.0f));

            // The alpha follows TransitionAlpha, so the prompt fades in and out with the screen.
            Color color = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            spriteBatch.Begin();
            spriteBatch.DrawString(buttonFont, ControllerFont.B, buttonPosition, color, 0.0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(font, CrossSums.Resources.ReturnToOptionsScreen, textPosition, color);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
