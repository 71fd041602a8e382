using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;

namespace CrossSums
{
    /// <summary>
    /// The pause menu comes up over the gameplay screen, giving the player options to resume or
    /// quit the game. Quitting leaves the session and returns to the main menu; the save keeps the
    /// puzzle as it stands.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        NetworkSession networkSession;

        public PauseMenuScreen(NetworkSession networkSession)
            : base(Resources.Paused)
        {
            this.networkSession = networkSession;

            IsPopup = true;

            MenuEntry resumeGameMenuEntry = new MenuEntry(Resources.ResumeGame, this);
            MenuEntry quitGameMenuEntry = new MenuEntry(Resources.QuitGame, this);

            resumeGameMenuEntry.Selected += OnCancel;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }

        public override void LoadContent()
        {
            IsDoneLoading = true;
        }

        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(Resources.ConfirmQuitGame, Resources.Yes, Resources.No);
            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }

        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            NetworkSessionComponent.LeaveSessionWithoutConfirmation(ScreenManager, e.PlayerIndex, delegate()
            {
                LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new BackgroundScreen(), new MainMenuScreen(NetworkSessionType.Local));
            });
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.FadeBackBufferToBackgroundColor(TransitionAlpha * 2 / 3);
            base.Draw(gameTime);
        }
    }
}
