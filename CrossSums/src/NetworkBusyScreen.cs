using System;
using Engine.Components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrossSums
{
    /// <summary>
    /// A busy screen that uses the standard IAsyncResult Begin/End pattern,
    /// rather than the build-in Microsoft.Xna.Framework.Net approach.
    /// </summary>
    internal class NetworkBusyScreen : GameScreen
    {
        #region Properties

        /// <summary>
        /// The event is raised when the async operation completes
        /// </summary>
        public event EventHandler<OperationCompletedEventArgs> OperationCompleted;

        /// <summary>
        /// Controls the used background
        /// </summary>
        private string BackgroundTexture
        {
            get
            {
                //If set, return, otherwise, return the default gradient
                if (((CrossSumsGame)ScreenManager.Game).PlayerOptions != null && ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data != null)
                    return ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.BackgroundTexture;
                else
                {
                    SaveData.PlayerOptions po = new SaveData.PlayerOptions();
                    return po.BackgroundTexture;
                }
            }
        }

        #endregion

        #region Fields

        private int spriteWidth = 126;
        private float interval = 40.0f;
        private int spriteHeight = 22;
        private int frameCount = 19;

        private IAsyncResult asyncResult;
        private float timer = 0.0f;
        private int currentFrame = 0;
        private Rectangle sourceRect;
        private Rectangle destinationRect;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkBusyScreen(IAsyncResult asyncResult)
        {
            this.asyncResult = asyncResult;
            //Popup screen
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.1);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        /// <summary>
        /// Load textures
        /// </summary>
        public override void LoadContent()
        {
            TextureManager.AddTexture(new Engine.Textures.Texture(ScreenManager.Game, TextureResources.LoadingBar), TextureResources.LoadingBar);
        }

        #endregion


        /// <summary>
        /// Polls the async operation to see if it's completed.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Is the async operation complete?
            if ((asyncResult != null) && asyncResult.IsCompleted)
            {
                if (OperationCompleted != null)
                    OperationCompleted(this, new OperationCompletedEventArgs(asyncResult));

                // Exit this screen.
                ExitScreen();
                asyncResult = null;
            }
        }

        /// <summary>
        /// Handles input for quitting the game.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            //If pressing cancel, exit
            PlayerIndex playerIndex;

            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                HandleMenuCancel(ControllingPlayer.Value);
            }
        }

        /// <summary>
        /// Sends the return message
        /// </summary>
        /// <param name="playerIndex"></param>
        private void HandleMenuCancel(PlayerIndex playerIndex)
        {
            // Exit this screen.
            ExitScreen();
            asyncResult = null;
        }

        /// <summary>
        /// Draws the busy screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            //Handle the animation
            this.timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (this.timer > this.interval)
            {
                this.currentFrame++;
                if (this.currentFrame > this.frameCount - 1) { this.currentFrame = 0; }
                this.timer = 0;
            }

            this.sourceRect = new Rectangle(this.currentFrame * this.spriteWidth, 0, this.spriteWidth, this.spriteHeight);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            string message = Resources.Loading;

            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize) / 2;

            Rectangle rect = new Rectangle(0, 0, viewport.Width, viewport.Height);

            //Set color options
            Color bgColor = Color.White;
            if (((CrossSumsGame)ScreenManager.Game).PlayerOptions != null && ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data != null)
                bgColor = ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.BackgroundColor;

            this.destinationRect = new Rectangle((int)textPosition.X, (int)textPosition.Y, this.spriteWidth, this.spriteHeight);

            spriteBatch.Begin();


            bool prepared = TextureManager.GetTexture(BackgroundTexture).ReadyToRender; //Check to see if the texture is ready to render
            if (prepared)
                spriteBatch.Draw(TextureManager.GetTexture(BackgroundTexture).BaseTexture as Texture2D, rect, new Color(bgColor.R, bgColor.G, bgColor.B, TransitionAlpha));

            prepared = TextureManager.GetTexture(TextureResources.LoadingBar).ReadyToRender; //Check to see if the texture is ready to render
            if (prepared)
                spriteBatch.Draw(TextureManager.GetTexture(TextureResources.LoadingBar).BaseTexture as Texture2D, this.destinationRect, this.sourceRect, Color.White);

            spriteBatch.End();
        }
    }
}
