/*
 * Lets the player switch music and sound effects on or off with two On/Off spinners, and applies
 * each change to AudioManager and PlayerOptions.Data as soon as it is made. LoadContent waits
 * until PlayerOptions.Data exists, copies the four audio values into the temp fields, and then
 * builds the spinners from them. When the player backs out, OnCancel compares Data with that copy.
 * If anything differs, it shows a Yes/No message box: the Accepted handler keeps the new values,
 * and the Cancelled handler writes the copy back and restores AudioManager before closing. Draw
 * adds a B-button hint in the lower right corner.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
namespace CrossSums {
    /// <summary>
    /// The audio screen is brought up over the top of the options
    /// screen, and gives the user a chance to switch music and
    /// sound effects on or off.
    /// </summary>
    class AudioScreen : MenuScreen {
        /// <summary>
        /// Used only to build the options screen in OnBack.
        /// </summary>
        NetworkSessionType sessionType;
        /// <summary>
        /// Private Member Music for the ListSpinnerEntry
        /// </summary>
        private ListSpinnerEntry<string> musicListSpinnerEntry;

        /// <summary>
        /// Private Member SFX for the ListSpinnerEntry
        /// </summary>
        private ListSpinnerEntry<string> sfxListSpinnerEntry;

        /// <summary>
        /// These four fields hold the audio settings as they were when the screen loaded. OnCancel
        /// compares against them, and ConfirmSaveMessageBoxCancelled writes them back.
        /// </summary>
        private string tempMusicEnableName;
        private bool tempMusicEnable;
        private string tempSFXEnableName;
        private bool tempSFXEnable;
        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public AudioScreen(NetworkSessionType sessionType)
            : base(Resources.Audio) {
                this.sessionType = sessionType;
            // Transition time when entering this screen
            this.TransitionOnTime = TimeSpan.FromSeconds(1.0);

            // Transition time when exiting this screen
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        public override void LoadContent() {
            base.LoadContent();
            //Wait For Player Options to be Completely Loaded
            while (((CrossSumsGame)ScreenManager.Game).PlayerOptions == null || ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data == null) { }
            // The wait loop above makes Data non-null here, so these fields always hold the saved
            // values.
            tempMusicEnableName = ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.Music;
            tempMusicEnable = ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.IsMusicEnabled;
            tempSFXEnableName = ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.SFX;
            tempSFXEnable = ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.IsSFXEnabled;
            // The order On, Off sets the spinner positions. IndexOf gives 0 for On, 1 for Off, and
            // -1 if the saved name matches neither.
            List<string> list = new List<string>() { Resources.On, Resources.Off };
            //Music
            int index = list.IndexOf(tempMusicEnableName);
            musicListSpinnerEntry = new ListSpinnerEntry<string>(Resources.MusicEntry, list, index, this);
            // Choosing the entry steps it forward like an increase. Both arrow directions go to
            // one handler, which reads SelectedItem after the move instead of tracking which way
            // it went.
            musicListSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(musicListSpinnerEntry_Selected);
            musicListSpinnerEntry.Decreased += new EventHandler<PlayerIndexEventArgs>(musicListSpinnerEntry_Changed);
            musicListSpinnerEntry.Increased += new EventHandler<PlayerIndexEventArgs>(musicListSpinnerEntry_Changed);
            this.MenuEntries.Add(musicListSpinnerEntry);
            //SFX
            index = list.IndexOf(tempSFXEnableName);
            sfxListSpinnerEntry = new ListSpinnerEntry<string>(Resources.SFXEntry, list, index, this);
            sfxListSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(sfxListSpinnerEntry_Selected);
            sfxListSpinnerEntry.Decreased += new EventHandler<PlayerIndexEventArgs>(sfxListSpinnerEntry_Changed);
            sfxListSpinnerEntry.Increased += new EventHandler<PlayerIndexEventArgs>(sfxListSpinnerEntry_Changed);
            this.MenuEntries.Add(sfxListSpinnerEntry);
            // Set only after both entries are in MenuEntries, so code that waits on this flag
            // never sees a half-built menu.
            IsDoneLoading = true;
        }
        
        #endregion
        void musicListSpinnerEntry_Selected(object sender, PlayerIndexEventArgs e) {
            musicListSpinnerEntry.OnIncreaseEntry(e.PlayerIndex);
        }
        void sfxListSpinnerEntry_Selected(object sender, PlayerIndexEventArgs e) {
            sfxListSpinnerEntry.OnIncreaseEntry(e.PlayerIndex);
        }
        /// <summary>
        /// Applies the choice at once to AudioManager and PlayerOptions.Data, and any item other
        /// than Resources.On counts as off. The display string and the flag are stored together, so
        /// OnCancel can detect a change in either.
        /// </summary>
        void sfxListSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e) {
            bool enable = true;
            if (sfxListSpinnerEntry.SelectedItem == Resources.On) {
                AudioManager.EnableSFX();
            }
            else {
                AudioManager.DisableSFX();
                enable = false;
            }
            ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.SFX = sfxListSpinnerEntry.SelectedItem;
            ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.IsSFXEnabled = enable;
        }
        /// <summary>
        /// Works like the SFX handler, but for music: it switches AudioManager music and stores the
        /// name and flag in Data.
        /// </summary>
        void musicListSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e) {
            bool enable = true;
            if (musicListSpinnerEntry.SelectedItem == Resources.On) {
                AudioManager.EnableMusic();
            }
            else {
                AudioManager.DisableMusic();
                enable = false;
            }
            ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.Music = musicListSpinnerEntry.SelectedItem;
            ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.IsMusicEnabled = enable;

        }
        #region Handle Input

        /// <summary>
        /// Asks the user to confirm changed audio settings before leaving the screen.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex) {
            // Only a net change prompts. Toggling music On, then Off, then On again leaves all
            // four values equal to the copy, so the screen closes without asking.
            if (((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.Music != tempMusicEnableName || ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.IsMusicEnabled != tempMusicEnable || ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.SFX != tempSFXEnableName || ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.IsSFXEnabled != tempSFXEnable) {
                MessageBoxScreen confirmExitMessageBox =
                    new MessageBoxScreen(Resources.ConfirmSaveOptions, Resources.Yes, Resources.No);
                confirmExitMessageBox.Accepted += ConfirmSaveMessageBoxAccepted;
                confirmExitMessageBox.Cancelled += ConfirmSaveMessageBoxCancelled;
                ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
            }
            else
                base.OnCancel(playerIndex);
        }
        /// <summary>
        /// Keeps the values the spinners already wrote into Data and AudioManager, and only closes
        /// the screen.
        /// </summary>
        void ConfirmSaveMessageBoxAccepted(object sender, PlayerIndexEventArgs e) {
            base.OnCancel(e.PlayerIndex);
        }


        /// <summary>
        /// Handler for when the user has chosen to Exit the Options Screen without Confirming Saved Changes.
        /// </summary>
        void ConfirmSaveMessageBoxCancelled(object sender, PlayerIndexEventArgs e) {
            ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.Music = tempMusicEnableName;
            ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.IsMusicEnabled = tempMusicEnable;
            ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.SFX = tempSFXEnableName;
            ((CrossSumsGame)ScreenManager.Game).PlayerOptions.Data.IsSFXEnabled = tempSFXEnable;
            // AudioManager is reset to match the restored flags, which undoes any change the
            // spinners applied live.
            if (tempMusicEnable)
                AudioManager.EnableMusic();
            else
                AudioManager.DisableMusic();
            if (tempSFXEnable)
                AudioManager.EnableSFX();
            else
                AudioManager.DisableSFX();
            // Closes this screen only after Data and audio playback are back to the values from
            // load time.
            base.OnCancel(e.PlayerIndex);
        }

        private void OnBack(PlayerIndex playerIndex) {
            LoadingScreen.Load(ScreenManager, false, playerIndex,
                                               new BackgroundScreen(),
                                                new OptionsScreen(sessionType));
        }
        #endregion // Handle Input
        #region Draw
        public override void Draw(GameTime gameTime) {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont menuFont = ScreenManager.Font;
            SpriteFont font = FontManager.GetFont("ControllerSpriteFont");
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 controllerStringSize = font.MeasureString(ControllerFont.B) * .75f;
            // Places the B glyph, drawn at 75% scale, so its bottom-right corner sits a tenth of
            // the viewport in from the bottom-right edge. Example: a 1280x720 viewport and a 40x40
            // glyph (30x30 scaled) give (1280-128-30, 720-72-30) = (1122, 618).
            Vector2 controllerPosition = new Vector2((viewport.Width - (viewport.Width / 10)) - controllerStringSize.X, (viewport.Height - viewport.Height / 10) - controllerStringSize.Y);
            Vector2 menuStringSize = menuFont.MeasureString(Resources.ReturnToOptionsScreen);
            // The label ends at the glyph's left edge and is centred on it vertically. Continuing
            // the example, a 200x36 label gives (1122-200, 618+15-18) = (922, 615).
            Vector2 menuStringPosition = controllerPosition + new Vector2(-menuStringSize.X, controllerStringSize.Y / 2 - menuStringSize.Y / 2);
            // Alpha follows TransitionAlpha, so the hint fades in and out with the screen
            // transition.
            Color color = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);
            spriteBatch.Begin();
            // The hint is drawn only while this screen is active, and base.Draw still runs
            // afterwards to draw the menu entries.
            if (IsActive) {
                spriteBatch.DrawString(font, ControllerFont.B, controllerPosition, color, 0f, Vector2.Zero, .75f, SpriteEffects.None, 0f);
                spriteBatch.DrawString(menuFont, Resources.ReturnToOptionsScreen, menuStringPosition, color);
            }
            spriteBatch.End();
            base.Draw(gameTime);

        }
        #endregion // Draw
    }
}
