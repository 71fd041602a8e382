/*
 * Defines the event-args type that menu entries use to report which controller acted, and an
 * options menu that opens the help, audio, colors and credits screens. The constructor builds the
 * four entries and wires each Selected event to a handler that adds the matching screen for the
 * acting PlayerIndex. Content loading is handed to a ThreadManager, and IsDoneLoading becomes true
 * only once base.LoadContent has finished there. Update marks the controlling gamer's presence as
 * using menus each frame, and Draw adds a B-button hint for returning to the main menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using Engine.Managers;

namespace CrossSums
{
    /// <summary>
    /// Carries the controller that triggered a menu event and is read-only after construction.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs {
        PlayerIndex playerIndex;

        public PlayerIndexEventArgs(PlayerIndex playerIndex) {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex {
            get { return playerIndex; }
        }
    }

    /// <summary>
    /// The options screen is brought up over the top of the main menu
    /// screen, and gives the user a chance to configure the game
    /// in various ways.
    /// </summary>
    class OptionsScreen : MenuScreen {
        /// <summary>
        /// Passed on to the audio and credits screens and to the main menu built in OnBack. The
        /// colors screen gets NetworkSessionType.Local instead.
        /// </summary>
        NetworkSessionType sessionType;
        ThreadManager LoadThreadManager = new ThreadManager();
        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsScreen(NetworkSessionType sessionType)
            : base(Resources.Options) {
            this.sessionType = sessionType;
            // Transition time when entering this screen
            this.TransitionOnTime = TimeSpan.FromSeconds(1.0);

            // Transition time when exiting this screen
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
            // The entries appear in the order they are added below: Help, Audio, Colors, Credits.
            MenuEntry HelpMenuEntry = new MenuEntry(Resources.Help, this);
            MenuEntry AudioMenuEntry = new MenuEntry(Resources.Audio, this);
            MenuEntry ColorOptionsOptionsMenuEntry = new MenuEntry(Resources.Colors, this);
            MenuEntry CreditsMenuEntry = new MenuEntry(Resources.Credits, this);
            HelpMenuEntry.Selected += HelpMenuEntrySelected;
            AudioMenuEntry.Selected += AudioMenuEntrySelected;
            ColorOptionsOptionsMenuEntry.Selected += ColorOptionsEntrySelected;
            CreditsMenuEntry.Selected += CreditsMenuEntrySelected;
            MenuEntries.Add(HelpMenuEntry);
            MenuEntries.Add(AudioMenuEntry);
            MenuEntries.Add(ColorOptionsOptionsMenuEntry);
            MenuEntries.Add(CreditsMenuEntry);
        }
        public override void LoadContent() {
            // Returns at once, and loading continues in OnBeginLoad when the thread manager runs
            // the queued item. Other code must wait for IsDoneLoading rather than assume content
            // is ready.
            LoadThreadManager.QueueItem(OnBeginLoad);
        }
        /// <summary>
        /// Sets IsDoneLoading only after base.LoadContent returns, so the flag never reports
        /// content that is still loading.
        /// </summary>
        private void OnBeginLoad(object stateInfo) {
            base.LoadContent();
            IsDoneLoading = true;
        }
        #endregion // Initialization
        #region Handle Input
        void ColorOptionsEntrySelected(object sender, PlayerIndexEventArgs e) {
            // Opens with a local session type whatever session type this screen holds.
            ScreenManager.AddScreen(new ColorsScreen(NetworkSessionType.Local), e.PlayerIndex);
        }
        void HelpMenuEntrySelected(object sender, PlayerIndexEventArgs e) {
                HelpScreen help = new HelpScreen();
                ScreenManager.AddScreen(help, e.PlayerIndex);
        }
        void AudioMenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            // The audio screen gets the same session type so it can rebuild this screen from its
            // own OnBack.
            ScreenManager.AddScreen(new AudioScreen(sessionType), e.PlayerIndex);
        }
        void CreditsMenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            ScreenManager.AddScreen(new CreditsScreen(sessionType), e.PlayerIndex);
        }


        private void OnBack(PlayerIndex playerIndex) {
            LoadingScreen.Load(ScreenManager, false, playerIndex,
                                               new BackgroundScreen(),
                                                new MainMenuScreen(sessionType));
        }
        /// <summary>
        /// Defers to the base behaviour, because this screen holds no unconfirmed changes of its
        /// own.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex) {
            base.OnCancel(playerIndex);
            
        }

        #endregion // Handle Input
        #region Update and Draw
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
            try {
                // ControllingPlayer.Value throws when no controlling player is set, and the
                // signed-in gamer lookup can fail. The empty catch skips the presence update in
                // those cases, so base.Update still runs every frame.
                Gamer.SignedInGamers[ControllingPlayer.Value].Presence.PresenceMode = GamerPresenceMode.UsingMenus;
            }
            catch (Exception) { }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void Draw(GameTime gameTime) {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont menuFont = ScreenManager.Font;
            SpriteFont font = FontManager.GetFont("ControllerSpriteFont");
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 controllerStringSize = font.MeasureString(ControllerFont.B) * .75f;
            // Uses the same layout rule as the audio screen: the scaled B glyph sits a tenth of
            // the viewport in from the bottom-right corner. The viewport divisions are integer, so
            // a 1366-wide viewport gives an inset of 136, not 136.6.
            Vector2 controllerPosition = new Vector2((viewport.Width - (viewport.Width / 10)) - controllerStringSize.X, (viewport.Height - viewport.Height / 10) - controllerStringSize.Y);
            Vector2 menuStringSize = menuFont.MeasureString(Resources.BackToMainMenu);
            // The back-to-main-menu label ends at the glyph's left edge and is centred vertically
            // on the glyph.
            Vector2 menuStringPosition = controllerPosition + new Vector2(-menuStringSize.X, controllerStringSize.Y / 2 - menuStringSize.Y / 2);
            // TransitionAlpha drives the alpha, so the hint fades with the screen transition.
            Color color = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);
            spriteBatch.Begin();
            // Drawn only while this screen has focus, so the hint disappears when a sub-screen
            // covers it.
            if (IsActive) {
                spriteBatch.DrawString(font, ControllerFont.B, controllerPosition, color, 0f, Vector2.Zero, .75f, SpriteEffects.None, 0f);
                spriteBatch.DrawString(menuFont, Resources.BackToMainMenu, menuStringPosition, color);
            }
            spriteBatch.End();
            base.Draw(gameTime);

        }
        #endregion // Update and Draw
    }

}
