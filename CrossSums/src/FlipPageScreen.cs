/*
 * Shows one page of a multi-page help popup: word-wrapped text placed at a given location, a
 * picture, shoulder-button prompts for paging, a page counter and a back prompt. The constructor
 * fixes the content and page position, and LoadContent registers the picture and help font under
 * the keys Draw later looks them up by. HandleInput turns cancel into Cancelled followed by
 * ExitScreen, and increase or decrease into ForwardPaged or BackwardPaged. Within this class
 * pageNum is only set by the constructor, so moving to another page is left to whoever handles
 * those events.
 */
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
    /// A popup screen that shows one page of text and a picture,
    /// with controls to flip between pages.
    /// </summary>
    class FlipPageScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Page text, wrapped and centered with the help font; a null or empty message skips the
        /// text draw.
        /// </summary>
        string message;
        /// <summary>
        /// Only Location and Width are read: Width bounds the word wrap and Location becomes the
        /// top-left of the measured text box.
        /// </summary>
        Rectangle messageLocation;
        /// <summary>
        /// Serves both as the asset name given to the Texture and as the TextureManager key that
        /// Draw looks it up by.
        /// </summary>
        string textureName;
        /// <summary>
        /// Destination rectangle for the picture; SpriteBatch scales the texture to fill it.
        /// </summary>
        Rectangle textureLocation;
        /// <summary>
        /// 1-based current page; with numPages 3, page 1 shows only Next, page 2 shows both prompts
        /// and page 3 shows only Previous.
        /// </summary>
        int pageNum = 1;
        /// <summary>
        /// The "Page x of y" counter is drawn only when this is greater than 1.
        /// </summary>
        int numPages = 1;

        #endregion

        #region Events

        /// <summary>
        /// Raised with the index of the player who pressed cancel, before the screen starts
        /// exiting.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled;
        /// <summary>
        /// Carries ControllingPlayer.Value rather than a detected index, since the increase check
        /// reports no player.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> ForwardPaged;
        public event EventHandler<PlayerIndexEventArgs> BackwardPaged;

        #endregion

        #region Initialization
        /// <summary>
        /// Constructor takes the page text, the picture and where to place them,
        /// along with the current page number and the page count.
        /// </summary>
        public FlipPageScreen(string message, Rectangle messageLocation, string textureName, Rectangle textureLocation, int pageNum, int numPages)
        {
            // Values are stored without checks, so the caller is responsible for keeping pageNum
            // between 1 and numPages.
            this.message = message;
            this.messageLocation = messageLocation;
            this.textureName = textureName;
            this.textureLocation = textureLocation;
            this.pageNum = pageNum;
            this.numPages = numPages;

            IsPopup = true;

            // A 0.2 second fade each way; TransitionAlpha, which sets every colour's alpha in
            // Draw, follows these times.
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        /// <summary>
        /// Loads the page's picture and the help font.
        /// </summary>
        public override void LoadContent()
        {
            // Draw checks ReadyToRender on this texture each frame, so the picture is skipped on
            // any frame before it can be drawn.
            TextureManager.AddTexture(new Texture(ScreenManager.Game, textureName), textureName);
            // Draw also fetches "ControllerSpriteFont", which is not added here, so that font must
            // already be registered before this screen draws.
            FontManager.AddFont("HelpFont", "Fonts/HelpFont");

            // Set only after both assets are registered.
            IsDoneLoading = true;
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, closing the screen or flipping pages.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Filled only by IsMenuCancel; the paging events do not use it.
            PlayerIndex playerIndex;

            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Cancelled
            // event, so it can tell which player triggered it.
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // Raise the cancelled event, then exit the screen.
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                // Called after the event, so Cancelled handlers run while this screen is still in
                // place. Because the checks are an else-if chain, one call acts on at most one
                // input, with cancel taking priority.
                ExitScreen();
            }
            else if (input.IsMenuIncrease(ControllingPlayer))
            {
                // Raise the forward paged event.
                if (ForwardPaged != null)
                    ForwardPaged(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
            }
            else if (input.IsMenuDecrease(ControllingPlayer))
            {
                // Raise the backward paged event.
                if (BackwardPaged != null)
                    BackwardPaged(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
            }
            
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the page.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // All text, prompts and the background are drawn within one Begin/End pair on the
            // shared SpriteBatch.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            SpriteFont font = ScreenManager.Font;

            SpriteFont controllerFont = FontManager.GetFont("ControllerSpriteFont");

            SpriteFont helpFont = FontManager.GetFont("HelpFont");

            Color selectedTextColor, nonSelectedTextColor, titleTextColor, gradientTextColor;

            // Get player's saved options
            if (((CrossSumsGame)ScreenManager.Game).PlayerOptions != null && ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data != null)
            {
                // Saved colours keep their RGB, but their alpha is replaced by TransitionAlpha so
                // the text fades in and out with the screen.
                nonSelectedTextColor = new Color();
                nonSelectedTextColor = ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.MenuTextColor;
                nonSelectedTextColor.A = TransitionAlpha;

                selectedTextColor = new Color();
                selectedTextColor = ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.MenuSelectionColor;
                selectedTextColor.A = TransitionAlpha;

                titleTextColor = new Color();
                titleTextColor = ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.MenuTitleColor;
                titleTextColor.A = TransitionAlpha;

                gradientTextColor = new Color();
                // The background colour uses half the transition alpha; at a full TransitionAlpha
                // of 255 the integer division gives 127.
                gradientTextColor.R = (byte)(((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.BackgroundColor.R / 1);
                gradientTextColor.G = (byte)(((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.BackgroundColor.G / 1);
                gradientTextColor.B = (byte)(((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.BackgroundColor.B / 1);
                gradientTextColor.A = (byte)(TransitionAlpha / 2);
            }
            else
            {
                // With no saved options, a freshly constructed PlayerOptions supplies the default
                // colours, with the same alpha handling as the saved branch.
                SaveData.PlayerOptions tempData = new SaveData.PlayerOptions();

                nonSelectedTextColor = new Color();
                nonSelectedTextColor.R = tempData.MenuTextColor.R;
                nonSelectedTextColor.G = tempData.MenuTextColor.G;
                nonSelectedTextColor.B = tempData.MenuTextColor.B;
                nonSelectedTextColor.A = TransitionAlpha;

                selectedTextColor = new Color();
                selectedTextColor.R = tempData.MenuSelectionColor.R;
                selectedTextColor.G = tempData.MenuSelectionColor.G;
                selectedTextColor.B = tempData.MenuSelectionColor.B;
                selectedTextColor.A = TransitionAlpha;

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

            // Size of a button glyph at the 0.75 scale the glyphs are drawn with, used as the icon
            // size in every prompt position below.
            Vector2 controllerSize = controllerFont.MeasureString(ControllerFont.A) * 0.75f;
            // Previous prompt: top-left of the title safe area, inset 15 pixels.
            Vector2 controlPosition1 = new Vector2(viewport.TitleSafeArea.Left + 15, viewport.TitleSafeArea.Top);
            // Next prompt: top-right, with the icon's right edge 15 pixels inside the safe area.
            Vector2 controlPosition2 = new Vector2(viewport.TitleSafeArea.Right - controllerSize.X - 15, viewport.TitleSafeArea.Top);
            // Back prompt: icon flush with the safe area's bottom-right corner.
            Vector2 controlPosition4 = new Vector2(viewport.TitleSafeArea.Right - controllerSize.X, viewport.TitleSafeArea.Bottom - controllerSize.Y);

            // Fade the popup background nicely
            Color faded = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            spriteBatch.Begin();

            Vector2 padding = new Vector2(15, 0);

            // Returns the wrapped, centered text's bounding box at messageLocation's width; the
            // same rectangle is then the layout box for DrawString.
            Rectangle measure = helpFont.MeasureString(message, messageLocation.Width, SpriteFontExtensions.TextAlignment.Center, true, Vector2.Zero);

            // Moves the measured box so the text's top-left sits at messageLocation.
            measure.Location = messageLocation.Location;

            //wrapper
            backgroundRectangle = new Rectangle();
            Point tempPoint = new Point();
            tempPoint.X = measure.X < textureLocation.X ? measure.X : textureLocation.X;
            tempPoint.Y = measure.Y < textureLocation.Y ? measure.Y : textureLocation.Y;
            backgroundRectangle.Location = tempPoint;
            backgroundRectangle.Width = measure.Right > textureLocation.Right ? measure.Right - backgroundRectangle.Left : textureLocation.Right - backgroundRectangle.Left;
            backgroundRectangle.Height = measure.Bottom > textureLocation.Bottom ? measure.Bottom - backgroundRectangle.Top : textureLocation.Bottom - backgroundRectangle.Top;
            backgroundRectangle.Width += (int)padding.X;
            backgroundRectangle.Height += (int)padding.X;

            // The background actually drawn covers the whole title safe area.
            backgroundRectangle = viewport.TitleSafeArea;

            spriteBatch.DrawRectangle(backgroundRectangle, gradientTextColor);

            if (message != null && message != "")
            {
                Rectangle rect = new Rectangle();
                spriteBatch.DrawString(helpFont,
                                       message,
                                       measure,
                                       titleTextColor,
                                       SpriteFontExtensions.TextAlignment.Center,
                                       true,
                                       Vector2.Zero,
                                       ref rect);
            }

            bool ready = TextureManager.GetTexture(textureName).ReadyToRender;
             if (ready) 
             {
                 // A white tint keeps the picture's own colours while its alpha follows the
                 // transition.
                 spriteBatch.Draw(TextureManager.GetTexture(textureName).BaseTexture as Texture2D, textureLocation, faded);
             }

            if (pageNum > 1)
            {
                Vector2 previousSize = font.MeasureString(Resources.Previous);
                // Text sits 10 pixels right of the icon, vertically centered on it; with a
                // 48-pixel icon and 30-pixel text, the Y offset is 24 - 15 = 9.
                Vector2 previousPosition = controlPosition1 + new Vector2(controllerSize.X + 10, controllerSize.Y / 2 - previousSize.Y / 2);
                spriteBatch.DrawString(controllerFont, ControllerFont.LeftShoulder, controlPosition1, faded, 0, Vector2.Zero, .75f, 0, 0);
                spriteBatch.DrawString(font, Resources.Previous, previousPosition, selectedTextColor);
            }

            if (pageNum < numPages)
            {
                Vector2 nextSize = font.MeasureString(Resources.Next);
                // Mirrors Previous: the text ends 10 pixels left of the Next icon.
                Vector2 nextPosition = controlPosition2 + new Vector2(-nextSize.X - 10, controllerSize.Y / 2 - nextSize.Y / 2);
                spriteBatch.DrawString(controllerFont, ControllerFont.RightShoulder, controlPosition2, faded, 0, Vector2.Zero, .75f, 0, 0);
                spriteBatch.DrawString(font, Resources.Next, nextPosition, selectedTextColor);
            }

            if (numPages > 1)
            {
                // For example "Page 2 of 5".
                string text = "Page " + pageNum + " of " + numPages;
                Vector2 pageTextSize = font.MeasureString(text);
                // The origin at the text's center places it centered on the safe area's horizontal
                // midpoint, level with the middle of the shoulder icons.
                Vector2 pageTextPosition = new Vector2(viewport.TitleSafeArea.Center.X, controlPosition1.Y + controllerSize.Y / 2);
                Vector2 textCenter = new Vector2(pageTextSize.X / 2, pageTextSize.Y / 2);
                spriteBatch.DrawString(font, text, pageTextPosition, selectedTextColor, 0, textCenter, 1, 0, 0);
            }

            // The Back prompt is drawn only while IsActive is true.
            if (IsActive)
            {
                Vector2 backSize = font.MeasureString(Resources.Back);
                // The text's right edge touches the icon's left edge, with no gap, and is
                // vertically centered on the icon.
                Vector2 backPosition = controlPosition4 + new Vector2(-backSize.X, controllerSize.Y / 2 - backSize.Y / 2);
                spriteBatch.DrawString(controllerFont, ControllerFont.B, controlPosition4, faded, 0, Vector2.Zero, .75f, 0, 0);
                spriteBatch.DrawString(font, Resources.Back, backPosition, selectedTextColor);
            }

            spriteBatch.End();
        }


        #endregion
    }
}
