namespace CrossSums
{
    #region Initialization

    using System;
    using System.Xml.Serialization;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Net;
    using Microsoft.Xna.Framework.Storage;

    using Engine.Components;
    using Engine.Interfaces;
    using Engine.Textures;
    using Texture = Engine.Textures.Texture;
    using Engine.Extensions;

    #endregion

    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Fields

        string message;

        string aText;
        string bText;

        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor automatically includes the standard "A=ok, B=cancel"
        /// usage text prompt.
        /// </summary>
        public MessageBoxScreen(string message) : this(message, true) 
        {
        }


        /// <summary>
        /// Constructor lets the caller specify whether to include the standard
        /// "A=ok, B=cancel" usage text prompt.
        /// </summary>
        public MessageBoxScreen(string message, bool includeUsageText)
        {
            if (includeUsageText)
            {
                this.message = message;
                aText = Resources.OK;
                bText = Resources.Back;
            }
            else
            {
                this.message = message;
            }

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public MessageBoxScreen(string message, string aText, string bText) : this(message)
        {
            this.aText = aText;
            this.bText = bText;
        }


        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent MessageBoxScreen tries to load this same content,
        /// it will just get back another reference to the already loaded data.
        /// </summary>
        public override void LoadContent()
        {
            TextureManager.AddTexture(new Texture(ScreenManager.Game, TextureResources.Gradient), TextureResources.Gradient);

            IsDoneLoading = true;
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Accepted and
            // Cancelled events, so they can tell which player triggered them.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex) && aText != "")
            {
                AudioManager.AddCue("menu_select_8");
                AudioManager.PlayCue("menu_select_8");
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex) && bText != "")
            {
                AudioManager.AddCue("menu_wrong_2");
                AudioManager.PlayCue("menu_wrong_2");
                // Raise the cancelled event, then exit the message box.
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }
        

        #endregion

        #region Draw


        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            SpriteFont font = ScreenManager.Font;

            SpriteFont controllerFont = FontManager.GetFont("ControllerSpriteFont");

            Color selectedTextColor, nonSelectedTextColor, titleTextColor, gradientTextColor;

            // Get player's saved options
            if (((CrossSumsGame)ScreenManager.Game).PlayerOptions != null && ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data != null)
            {
                selectedTextColor = new Color();
                selectedTextColor = ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.MenuTextColor;
                selectedTextColor.A = TransitionAlpha;

                nonSelectedTextColor = new Color();
                nonSelectedTextColor = ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.MenuSelectionColor;
                nonSelectedTextColor.A = TransitionAlpha;

                titleTextColor = new Color();
                titleTextColor = ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.MenuTitleColor;
                titleTextColor.A = TransitionAlpha;

                gradientTextColor = new Color();
                gradientTextColor.R = (byte)(((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.BackgroundColor.R / 1);
                gradientTextColor.G = (byte)(((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.BackgroundColor.G / 1);
                gradientTextColor.B = (byte)(((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.BackgroundColor.B / 1);
                gradientTextColor.A = (byte)(TransitionAlpha / 2);
            }
            else
            {
                SaveData.PlayerOptions tempData = new SaveData.PlayerOptions();

                selectedTextColor = new Color();
                selectedTextColor.R = tempData.MenuTextColor.R;
                selectedTextColor.G = tempData.MenuTextColor.G;
                selectedTextColor.B = tempData.MenuTextColor.B;
                selectedTextColor.A = TransitionAlpha;

                nonSelectedTextColor = new Color();
                nonSelectedTextColor.R = tempData.MenuSelectionColor.R;
                nonSelectedTextColor.G = tempData.MenuSelectionColor.G;
                nonSelectedTextColor.B = tempData.MenuSelectionColor.B;
                nonSelectedTextColor.A = TransitionAlpha;

                titleTextColor = new Color();
                titleTextColor.R = tempData.MenuTitleColor.R;
                titleTextColor.G = tempData.MenuTitleColor.G;
                titleTextColor.B = tempData.MenuTitleColor.B;
                titleTextColor.A = TransitionAlpha;

                gradientTextColor = new Color();
                gradientTextColor.R = (byte)(tempData.BackgroundColor.R / 1);
                gradientTextColor.G = (byte)(tempData.BackgroundColor.G / 1);
                gradientTextColor.B = (byte)(tempData.BackgroundColor.B / 1);
                gradientTextColor.A = (byte)(TransitionAlpha / 2);
            }

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBackgroundColor(TransitionAlpha * 2 / 3);

            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The background includes a border somewhat larger than the text itself.
            const int hPad = 32;
            const int vPad = 16;
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                          (int)textPosition.Y - vPad,
                                                          (int)textSize.X + hPad * 2,
                                                          (int)textSize.Y + vPad * 2);

            Vector2 controllerSize = controllerFont.MeasureString(ControllerFont.A) * 0.75f;
            Vector2 controlPosition1 = new Vector2(viewport.Width / 10, viewport.Height - viewport.Height / 10 - controllerSize.Y);
            Vector2 controlPosition2 = new Vector2(viewport.Width - viewport.Width / 10 - controllerSize.X, viewport.Height - viewport.Height / 10 - controllerSize.Y);

            // Fade the popup background nicely
            Color faded = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            spriteBatch.Begin();

            // Draw the background rectangle.

            if (TextureManager.GetTexture(TextureResources.Gradient).ReadyToRender)
            {
                spriteBatch.Draw(TextureManager.GetTexture(TextureResources.Gradient).BaseTexture as Texture2D, backgroundRectangle, gradientTextColor);
            }

            if (message != null && message != "")
            {
                spriteBatch.DrawString(font, message, textPosition, titleTextColor);
            }

            if (aText != null && aText != "")
            {
                Vector2 aTextSize = font.MeasureString(aText);
                Vector2 aTextPosition = controlPosition1 + new Vector2(controllerSize.X, controllerSize.Y / 2 - aTextSize.Y / 2 );

                spriteBatch.DrawString(controllerFont, ControllerFont.A, controlPosition1, faded, 0, Vector2.Zero, .75f, 0, 0);
                spriteBatch.DrawString(font, aText, aTextPosition, nonSelectedTextColor);
            }

            if (bText != null && bText != "")
            {
                Vector2 bTextSize = font.MeasureString(bText);
                Vector2 bTextPosition = controlPosition2 + new Vector2(-bTextSize.X, controllerSize.Y / 2 - bTextSize.Y / 2);

                spriteBatch.DrawString(controllerFont, ControllerFont.B, controlPosition2, faded, 0, Vector2.Zero, .75f, 0, 0);
                spriteBatch.DrawString(font, bText, bTextPosition, nonSelectedTextColor);
            }

            spriteBatch.End();
        }


        #endregion
    }
}
