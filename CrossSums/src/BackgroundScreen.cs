/*
 * Draws one background texture stretched over the whole viewport, with the texture name and tint
 * taken from the game's player options, or from a new default PlayerOptions object when none are
 * loaded. LoadContent registers the texture with the shared TextureManager under its own name and
 * polls every 100 ms until it reports ReadyToRender, then sets IsDoneLoading. Draw looks the
 * texture up by the same name, registers it again if the manager no longer holds it, and draws
 * nothing until it is ready. The tint's alpha comes from TransitionAlpha.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Engine.Textures;
using System.Threading;

namespace CrossSums
{
    /// <summary>
    /// A background screen simply displays the background textures for the current option set
    /// The screen is the same size as the window
    /// </summary>
    class BackgroundScreen : GameScreen
    {
        // Texture for Background...
        private string BackgroundTexture
        {
            get
            {
                // Both PlayerOptions and its Data must be non-null to use the saved name. The name
                // is read again on every access, so a changed option takes effect on the next
                // lookup.
                if ((ScreenManager.Game as CrossSumsGame).PlayerOptions != null &&
                    (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data != null)
                {
                    return (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.BackgroundTexture;
                }
                else
                {
                    SaveData.PlayerOptions data = new SaveData.PlayerOptions();
                    return data.BackgroundTexture;
                }
            }
        }


        #region Constructor

        public BackgroundScreen()
        {
            TransitionOnTime  = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        #endregion

        #region Load/Unload Content

        public override void LoadContent()
        {
            base.LoadContent();
            bool ReadyToRender = false;

            TextureManager.AddTexture(new Engine.Textures.Texture(ScreenManager.Game, this.BackgroundTexture), this.BackgroundTexture);
            ReadyToRender = TextureManager.GetTexture(this.BackgroundTexture).ReadyToRender;
            // There is no timeout: LoadContent returns only once the texture reports ready, and it
            // blocks the calling thread while it waits.
            while (!ReadyToRender)
            {
                ReadyToRender = TextureManager.GetTexture(this.BackgroundTexture).ReadyToRender;
                Thread.Sleep(100);
            }
            IsDoneLoading = true;
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }
        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime,
                                    bool otherScreenHasFocus,
                                    bool coveredByOtherScreen)
        {
            // The base always gets false for coveredByOtherScreen, so this screen's transition
            // state is updated as if nothing covers it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            byte fade = TransitionAlpha;
            Color BackgroundColor = Color.White;
            
            if ((ScreenManager.Game as CrossSumsGame).PlayerOptions != null &&
                (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data != null)
            {
                BackgroundColor = (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.BackgroundColor;
            }
            else
            {
                SaveData.PlayerOptions data = new CrossSums.SaveData.PlayerOptions();
                BackgroundColor = data.BackgroundColor;
            }

            spriteBatch.Begin(blendState: BlendState.Opaque);
            
            bool renderBackground = true;
            // Lookups are keyed by texture name, so a name with no entry, such as one just changed
            // in the options, is loaded here.
            if (TextureManager.GetTexture(this.BackgroundTexture) == null)
                TextureManager.AddTexture(new Engine.Textures.Texture(ScreenManager.Game, this.BackgroundTexture), this.BackgroundTexture);
            renderBackground = TextureManager.GetTexture(this.BackgroundTexture).ReadyToRender;
            if (renderBackground)
            {
                // The destination is the viewport's size, not the texture's: a 1280x720 viewport
                // gives Rectangle(0, 0, 1280, 720).
                spriteBatch.Draw(TextureManager.GetTexture(this.BackgroundTexture).BaseTexture as Texture2D,
                    fullscreen, new Color(BackgroundColor.R, 
                                          BackgroundColor.G, 
                                          BackgroundColor.B, 
                                          fade));
            }

            spriteBatch.End();
        }
        #endregion
    }
}
