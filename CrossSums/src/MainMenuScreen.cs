/*
 * Builds the game's main menu and handles its entries: single player, options, exit confirmation,
 * purchase through the marketplace, and continuing a saved puzzle. Loading runs on a ThreadManager
 * worker, which waits for player options and save data, applies the audio settings, then marks the
 * screen loaded; if a load throws, it is queued again. Each Update adds or removes the purchase
 * entry by trial mode, and the continue entry by whether the save has a nonzero SolutionID.
 * Continuing creates a network session asynchronously behind a busy screen, writes the saved
 * puzzle's properties into it and starts gameplay.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Threading;
using System.IO.IsolatedStorage;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

using Engine.Managers;
using Engine.Components;
#endregion

namespace CrossSums
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    internal class MainMenuScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// Used only when continuing a saved game, to choose the gamers and the type of the created
        /// session; the parameterless constructor sets it to Local.
        /// </summary>
        NetworkSessionType sessionType;
        /// <summary>
        /// The continue and purchase entries are kept as fields because Update inserts and removes
        /// them at runtime instead of the constructor adding them.
        /// </summary>
        MenuEntry continueMenuEntry;
        MenuEntry purchaseMenuEntry;

        /// <summary>
        /// Reads the save data through the game on every access, so it reflects whatever the game
        /// currently holds.
        /// </summary>
        SaveData.CrossSumsSave SaveGame
        {
            get { return ((CrossSumsGame)this.ScreenManager.Game).SaveGame.Data; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen()
            : this(NetworkSessionType.Local)
        {
        }

        public MainMenuScreen(NetworkSessionType sessionType)
            : base(Resources.MainMenu)
        {
            this.sessionType = sessionType;

            // Transition timings: one second to appear and half a second to leave.
            TransitionOnTime = TimeSpan.FromSeconds(1.0f);
            TransitionOffTime = TimeSpan.FromSeconds(0.5f);

            // Create our menu entries.
            MenuEntry singlePlayerMenuEntry = new MenuEntry(Resources.SinglePlayer, this);
            continueMenuEntry = new MenuEntry(Resources.ContinueGame, this);
            MenuEntry optionsMenuEntry = new MenuEntry(Resources.Options, this);
            purchaseMenuEntry = new MenuEntry(Resources.Purchase, this);
            MenuEntry exitMenuEntry = new MenuEntry(Resources.Exit, this);

            // Hook up menu event handlers.
            singlePlayerMenuEntry.Selected += SinglePlayerMenuEntrySelected;
            continueMenuEntry.Selected += ContinueMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            purchaseMenuEntry.Selected += PurchaseMenuEntrySelected;
            // Selecting Exit takes the same path as cancelling the menu, so both ask for
            // confirmation before quitting.
            exitMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(singlePlayerMenuEntry);
            // Only these three entries are added here; Update later inserts purchase before the
            // last entry and continue at index 1, both relying on this order.
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(exitMenuEntry);

            // Subscribed in the constructor, before LoadContent queues any work, so the first
            // completion is always seen.
            LoadThreadManager.OnItemComplete += new ThreadManager.ItemCompleteHandler(LoadThreadManager_OnItemComplete);
        }

        #endregion

        /// <summary>
        /// Field initializers run before the constructor body, so this manager already exists when
        /// the constructor subscribes to it.
        /// </summary>
        private ThreadManager LoadThreadManager = new ThreadManager();

        public override void LoadContent()
        {
            // Queues OnBeginLoad on the manager's worker thread rather than loading on the calling
            // thread.
            LoadThreadManager.QueueItem(new WaitCallback(OnBeginLoad));
        }

        private void OnBeginLoad(Object stateInfo)
        {
            // The base content load runs here on the worker thread, ahead of the wait for saved
            // data.
            base.LoadContent();
            // Polls every 100 ms until the options and save wrappers and their data all exist;
            // there is no timeout, so the worker stays here until they do.
            while (((CrossSumsGame)this.ScreenManager.Game).PlayerOptions == null || ((CrossSumsGame)this.ScreenManager.Game).PlayerOptions.Data == null ||
                ((CrossSumsGame)this.ScreenManager.Game).SaveGame == null || ((CrossSumsGame)this.ScreenManager.Game).SaveGame.Data == null)
                System.Threading.Thread.Sleep(100);

            // Apply the saved audio settings, as the audio screen does when they change
            if (!((CrossSumsGame)this.ScreenManager.Game).PlayerOptions.Data.IsMusicEnabled)
                AudioManager.DisableMusic();
            if (!((CrossSumsGame)this.ScreenManager.Game).PlayerOptions.Data.IsSFXEnabled)
                AudioManager.DisableSFX();

            // Set last, so the screen reports itself loaded only after the data has arrived and
            // the audio settings have been applied.
            this.IsDoneLoading = true;
        }

        #region Handle Input

        private void SinglePlayerMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            AudioManager.AddCue("menu_select_8");
            AudioManager.PlayCue("menu_select_8");
            // Always starts a Local setup screen, whatever session type this menu was built with.
            ScreenManager.AddScreen(new GameplaySetupScreen(NetworkSessionType.Local), e.PlayerIndex);
        }

        void ContinueMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            AudioManager.AddCue("menu_select_8");
            AudioManager.PlayCue("menu_select_8");
            // Trial players get an upsell box instead, and accepting it goes straight to the
            // purchase handler.
            if (Guide.IsTrialMode)
            {
                MessageBoxScreen message = new MessageBoxScreen(Resources.Upsell, Resources.BuyGame, Resources.BackToMainMenu);
                message.Accepted += PurchaseMenuEntrySelected;
                ScreenManager.AddScreen(message, e.PlayerIndex);
            }
            else
            {
                try
                {
                    // Any exception from choosing gamers or starting the create call, including a
                    // missing controlling player, is shown on a NetworkErrorScreen instead of
                    // propagating.
                    IEnumerable<SignedInGamer> gamers = NetworkSessionComponent.ChooseGamers(this.sessionType, this.ControllingPlayer.Value);
                    IAsyncResult result;
                    // Allows up to 16 gamers with no private slots; callback and state are null
                    // because completion is reported through the busy screen's OperationCompleted
                    // event.
                    result = NetworkSession.BeginCreate(this.sessionType, gamers, 16, 0, null, null, null);
                    NetworkBusyScreen busyScreen = new NetworkBusyScreen(result);
                    busyScreen.OperationCompleted += CreateSessionOperationCompleted;
                    ScreenManager.AddScreen(busyScreen, ControllingPlayer);
                }
                catch (Exception ex)
                {
                    NetworkErrorScreen message = new NetworkErrorScreen(ex);
                    ScreenManager.AddScreen(message, ControllingPlayer);
                }
            }
        }

        private void CreateSessionOperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            try
            {
                // EndCreate throws if creation failed, which sends control to the error screen
                // below.
                NetworkSession session = NetworkSession.EndCreate(e.AsyncResult);
                NetworkSessionComponent.Create(this.ScreenManager, session);

                // The session properties are copied from the save, so the new session describes
                // the saved puzzle as a continuation rather than a new game.
                CrossSums.Networking.SessionProperties properties = new Networking.SessionProperties();
                properties.GameType = Enumerations.GameTypes.Continuation;
                properties.SolutionID = this.SaveGame.SolutionID;
                properties.Rating = this.SaveGame.Rating;
                properties.Width = this.SaveGame.Width;
                properties.Height = this.SaveGame.Height;
                // Properties are written into the session before StartGame, so they are in place
                // when gameplay begins.
                properties.WriteProperties(ref session);

                session.StartGame();

                //Display Screens
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new GameScreen[] { new BackgroundScreen(), new GameplayScreen(session) });
            }
            catch (Exception ex)
            {
                NetworkErrorScreen message = new NetworkErrorScreen(ex);
                ScreenManager.AddScreen(message, ControllingPlayer);
            }
        }

        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            AudioManager.AddCue("menu_select_8");
            AudioManager.PlayCue("menu_select_8");
            ScreenManager.AddScreen(new OptionsScreen(NetworkSessionType.Local), e.PlayerIndex);
        }

        void PurchaseMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            AudioManager.AddCue("menu_select_8");
            AudioManager.PlayCue("menu_select_8");
            // The marketplace opens only for a signed-in gamer; otherwise selecting purchase just
            // plays the cue.
            if (Gamer.SignedInGamers[e.PlayerIndex] != null)
            {
                try
                {
                    Guide.ShowMarketplace(e.PlayerIndex);
                }
                catch (GamerPrivilegeException)
                {
                    // A gamer without marketplace privileges is shown a message instead of an
                    // exception.
                    MessageBoxScreen msgScreen = new MessageBoxScreen(Resources.InsufficientPrivileges);
                    msgScreen.Accepted += InsufficientPrivilegesMessageBoxAccepted;
                    ScreenManager.AddScreen(msgScreen, e.PlayerIndex);
                }
            }
        }
        
        void InsufficientPrivilegesMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {

        }

        /// <summary>
        /// When the user cancels the main menu, ask if they want to exit the game.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(Resources.ConfirmExitSample, Resources.Yes, Resources.No);
            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Reached only when the player confirms the exit box.
            ScreenManager.Game.Exit();
        }

        #endregion

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Are we in trial mode?
            if (Guide.IsTrialMode)
            {
                // Are we missing the purchase/continue games?
                if (!MenuEntries.Contains(purchaseMenuEntry))
                    this.MenuEntries.Insert(MenuEntries.Count - 1, purchaseMenuEntry);

                // Continue is shown only while the save has a nonzero SolutionID, and is inserted
                // at index 1, directly after single player: Single, Options, Purchase, Exit
                // becomes Single, Continue, Options, Purchase, Exit.
                if (MenuEntries.Contains(continueMenuEntry) && SaveGame.SolutionID == 0)
                    this.MenuEntries.Remove(continueMenuEntry);
                else if (!MenuEntries.Contains(continueMenuEntry) && SaveGame.SolutionID != 0)
                    this.MenuEntries.Insert(1, continueMenuEntry);
            }
            else
            {
                // Are we not in trial mode with a purchase/continue game?
                if (MenuEntries.Contains(purchaseMenuEntry))
                    this.MenuEntries.Remove(purchaseMenuEntry);

                // Outside trial mode the continue entry follows the same SolutionID rule, so only
                // the purchase entry depends on trial mode.
                if (MenuEntries.Contains(continueMenuEntry) && SaveGame.SolutionID == 0)
                    this.MenuEntries.Remove(continueMenuEntry);
                else if (!MenuEntries.Contains(continueMenuEntry) && SaveGame.SolutionID != 0)
                    this.MenuEntries.Insert(1, continueMenuEntry);
            }

            // The base update runs after the entry list changes, so it works with this frame's
            // menu.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        private void LoadThreadManager_OnItemComplete(MethodContainer container, int itemsRemaining)
        {
            // A load that threw is retried by calling LoadContent again, which queues another
            // OnBeginLoad; a load that succeeded needs no further action.
            if (container.Exception != null)
                LoadContent();
        }
    }
}
