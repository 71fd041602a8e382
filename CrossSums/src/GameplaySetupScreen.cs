/*
 * Menu screen where the host picks a difficulty and a grid size, then starts a new puzzle in a
 * fresh network session. Selecting either spinner entry runs ContinueMenuEntrySelected. When the
 * save holds a nonzero SolutionID, that handler first asks for confirmation in a message box;
 * otherwise it goes straight on. CreateSessionMenuEntrySelected begins an asynchronous session
 * creation and hands the pending result to a busy screen, whose completion event calls
 * CreateSessionOperationCompleted. That final step finishes the session, writes a random rating
 * from the chosen band and the grid size into its properties, starts the game and loads the
 * gameplay screen. Any exception along the way is shown on a network error screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using CrossSums.Enumerations;
using CrossSums.Networking;
using Engine.Managers;

namespace CrossSums
{
    class GameplaySetupScreen : MenuScreen
    {
        /// <summary>
        /// Session type given by the caller; used to choose gamers and create the session, and
        /// handed back to the main menu when backing out so the choice is kept.
        /// </summary>
        NetworkSessionType sessionType;

        /// <summary>
        /// Kept as fields so CreateSessionOperationCompleted can read SelectedItem after the
        /// asynchronous creation finishes, long after LoadContent has returned.
        /// </summary>
        ListSpinnerEntry<string> difficultyListSpinnerEntry;
        ListSpinnerEntry<string> sizeListSpinnerEntry;

        private CrossSums.SaveData.CrossSumsSave SaveGame
        {
            // Read through the game object on every access, so it reflects whatever save is loaded
            // at the moment an entry is selected; the cast requires the game to be a
            // CrossSumsGame.
            get { return ((CrossSumsGame)(ScreenManager.Game)).SaveGame.Data; }
        }

        public GameplaySetupScreen(NetworkSessionType sessionType)
            : base(Resources.GameplaySetup)
        {
            this.sessionType = sessionType;

            // Fades in over one second and out over half a second.
            TransitionOnTime = TimeSpan.FromSeconds(1);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);            
        }

        /// <summary>
        /// Fill the base menu with default options.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            List<string> items = new List<string>();
            items.Add(Difficulties.Easy);
            items.Add(Difficulties.Medium);
            items.Add(Difficulties.Hard);
            items.Add(Difficulties.Extreme);
            // Start index 0 selects Easy. These strings are the same Difficulties constants
            // compared in CreateSessionOperationCompleted, so a new level needs a matching rating
            // branch there.
            difficultyListSpinnerEntry = new ListSpinnerEntry<string>(Resources.DifficultyLevel, items, 0, this);
            List<string> items2 = new List<string>();
            items2.Add(PuzzleSizes._5x5);
            items2.Add(PuzzleSizes._8x8);
            // Start index 0 selects 5x5; each size string needs a branch in
            // CreateSessionOperationCompleted that sets Width and Height.
            sizeListSpinnerEntry = new ListSpinnerEntry<string>(Resources.PuzzleSize, items2, 0, this);

            // Both entries share one handler, so pressing select on either one starts the game
            // with the current values of both spinners.
            difficultyListSpinnerEntry.Selected += ContinueMenuEntrySelected;
            sizeListSpinnerEntry.Selected += ContinueMenuEntrySelected;

            MenuEntries.Add(difficultyListSpinnerEntry);
            MenuEntries.Add(sizeListSpinnerEntry);

            // We are finally done
            IsDoneLoading = true;
        }

        /// <summary>
        /// Responds to a menu selection by starting a new game, asking first before overwriting a saved one.
        /// </summary>
        void ContinueMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The cue plays on every selection, before the overwrite check, whether or not a
            // prompt follows.
            AudioManager.AddCue("menu_select_8");
            AudioManager.PlayCue("menu_select_8");

            // If there is a solution to this puzzle, then we ask the user if he really wants to overwrite
            if (SaveGame.SolutionID != 0)
            {
                // Session creation waits for the box's Accepted event; only Accepted is wired
                // here, so declining starts nothing and leaves the save as it is.
                MessageBoxScreen messageBox = new MessageBoxScreen(Resources.SaveOverwrite, Resources.Yes, Resources.No);
                messageBox.Accepted += CreateSessionMenuEntrySelected;
                ScreenManager.AddScreen(messageBox, e.PlayerIndex);
            }
            else
            {
                // With no saved solution, creation runs at once with the same sender and event
                // args.
                CreateSessionMenuEntrySelected(sender, e);
            }
        }

        void CreateSessionMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // ControllingPlayer.Value needs a controlling player. BeginCreate asks for at most 16
            // gamers, 0 private slots, no preset properties and no callback, so completion is
            // observed only through the busy screen. Any exception from these calls lands in the
            // catch and is shown on a NetworkErrorScreen.
            try
            {
                // Choose the gamers who take part in the network session.
                IEnumerable<SignedInGamer> availableGamers =
                    NetworkSessionComponent.ChooseGamers(sessionType, ControllingPlayer.Value);

                // start creating a network session
                IAsyncResult asyncResult = NetworkSession.BeginCreate(sessionType,
                                                                   availableGamers,
                                                                   16,
                                                                   0,
                                                                   null,
                                                                   null, null);

                // The busy screen gets the pending IAsyncResult, and the completion handler is
                // subscribed before the screen is added.
                NetworkBusyScreen busyScreen =
                            new NetworkBusyScreen(asyncResult);

                busyScreen.OperationCompleted += CreateSessionOperationCompleted;
                ScreenManager.AddScreen(busyScreen, ControllingPlayer);
            }
            catch (Exception exception)
            {
                NetworkErrorScreen errorScreen = new NetworkErrorScreen(exception);
                ScreenManager.AddScreen(errorScreen, ControllingPlayer);
            }
        }

        void CreateSessionOperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            // EndCreate surfaces any failure of the asynchronous creation, so errors from
            // creating, writing properties or loading all end in the error screen below.
            try
            {
                // Create a new network session, by calling EndCreate.
                NetworkSession networkSession =
                    NetworkSession.EndCreate(e.AsyncResult);

                // Once the session has been created, it needs to be hooked
                // up to the network session component so it can start
                // sending and receiving data over the network.
                // The session component takes care of this for us.
                NetworkSessionComponent.Create(ScreenManager, networkSession);

                // Make a note of what kind of game the host player selected
                // from the menu, so we can send this information to the
                // other client.
                SessionProperties sessionProperties = new SessionProperties();
                sessionProperties.GameType = GameTypes.NewGame;
                // A new Random is made per creation. Next(min, max) excludes max, so Easy gives 1
                // to 25, Medium 26 to 50, Hard 51 to 75 and Extreme 76 to 100: four adjacent bands
                // of 25 covering 1 to 100.
                Random random = new Random();
                // Strings compare by value with ==, so the spinner item must equal a Difficulties
                // constant; if none matches, Rating keeps whatever value SessionProperties starts
                // with.
                if (difficultyListSpinnerEntry.SelectedItem == Difficulties.Easy)
                {
                    sessionProperties.Rating = random.Next(1, 26);
                }
                else if (difficultyListSpinnerEntry.SelectedItem == Difficulties.Medium)
                {
                    sessionProperties.Rating = random.Next(26, 51);
                }
                else if (difficultyListSpinnerEntry.SelectedItem == Difficulties.Hard)
                {
                    sessionProperties.Rating = random.Next(51, 76);
                }
                else if (difficultyListSpinnerEntry.SelectedItem == Difficulties.Extreme)
                {
                    sessionProperties.Rating = random.Next(76, 101);
                }
                // Only square grids are set: 5x5 gives Width = Height = 5 and 8x8 gives 8. An
                // unmatched string leaves both as SessionProperties starts them.
                if (sizeListSpinnerEntry.SelectedItem == PuzzleSizes._5x5)
                {
                    sessionProperties.Width = 5;
                    sessionProperties.Height = 5;
                }
                else if (sizeListSpinnerEntry.SelectedItem == PuzzleSizes._8x8)
                {
                    sessionProperties.Width = 8;
                    sessionProperties.Height = 8;
                }
                // Properties are written into the session before StartGame. LoadingScreen.Load
                // then replaces the menus with a background and a GameplayScreen bound to this
                // session.
                sessionProperties.WriteProperties(ref networkSession);

                // Start the game
                networkSession.StartGame();

                // move on to the game
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                   new BackgroundScreen(),
                                   new GameplayScreen(networkSession));
            }
            catch (Exception exception)
            {
                NetworkErrorScreen errorScreen = new NetworkErrorScreen(exception);
                ScreenManager.AddScreen(errorScreen, ControllingPlayer);
            }
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            base.OnCancel(playerIndex);
        }

        /// <summary>
        /// Returns to the main menu.
        /// </summary>
        void OnBack(PlayerIndex playerIndex)
        {
            // Rebuilds the main menu with the same sessionType so that choice survives going back.
            LoadingScreen.Load(ScreenManager, false, playerIndex, new BackgroundScreen(),
                                                                  new MainMenuScreen(sessionType));
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            SpriteFont controllerFont = FontManager.GetFont("ControllerSpriteFont");

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // The colours come from the loaded player options when both the options object and its
            // Data exist; otherwise they come from a freshly constructed PlayerOptions, whose
            // initial values act as defaults.
            Color menuTextColor;
            Color menuTextColorSelected;
            Color menuTitleColor;
            Color backgroundColor;
            // if the user has loaded player options, then they contain the color settings
            if (((CrossSumsGame)(ScreenManager.Game)).PlayerOptions != null && ((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data != null)
            {
                menuTextColor = new Color();
                menuTextColor.R = ((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data.MenuTextColor.R;
                menuTextColor.G = ((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data.MenuTextColor.G;
                menuTextColor.B = ((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data.MenuTextColor.B;
                // Alpha follows TransitionAlpha so the text fades with the screen transition.
                menuTextColor.A = TransitionAlpha;

                menuTextColorSelected = new Color();
                menuTextColorSelected.R = ((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data.MenuSelectionColor.R;
                menuTextColorSelected.G = ((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data.MenuSelectionColor.G;
                menuTextColorSelected.B = ((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data.MenuSelectionColor.B;
                menuTextColorSelected.A = TransitionAlpha;

                menuTitleColor = new Color();
                menuTitleColor.R = ((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data.MenuTitleColor.R;
                menuTitleColor.G = ((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data.MenuTitleColor.G;
                menuTitleColor.B = ((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data.MenuTitleColor.B;
                menuTitleColor.A = TransitionAlpha;

                backgroundColor = new Color();
                backgroundColor.R = (byte)(((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data.BackgroundColor.R / 1);
                backgroundColor.G = (byte)(((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data.BackgroundColor.G / 1);
                backgroundColor.B = (byte)(((CrossSumsGame)(ScreenManager.Game)).PlayerOptions.Data.BackgroundColor.B / 1);
                // Background alpha is half the transition alpha after integer division, so 255
                // gives 127.
                backgroundColor.A = (byte)(TransitionAlpha / 2);
            }
            else
            {
                CrossSums.SaveData.PlayerOptions playerOptions = new CrossSums.SaveData.PlayerOptions();
                menuTextColor = new Color();
                menuTextColor.R = playerOptions.MenuTextColor.R;
                menuTextColor.G = playerOptions.MenuTextColor.G;
                menuTextColor.B = playerOptions.MenuTextColor.B;
                menuTextColor.A = TransitionAlpha;

                menuTextColorSelected = new Color();
                menuTextColorSelected.R = playerOptions.MenuSelectionColor.R;
                menuTextColorSelected.G = playerOptions.MenuSelectionColor.G;
                menuTextColorSelected.B = playerOptions.MenuSelectionColor.B;
                menuTextColorSelected.A = TransitionAlpha;

                menuTitleColor = new Color();
                menuTitleColor.R = playerOptions.MenuTitleColor.R;
                menuTitleColor.G = playerOptions.MenuTitleColor.G;
                menuTitleColor.B = playerOptions.MenuTitleColor.B;
                menuTitleColor.A = TransitionAlpha;

                backgroundColor = new Color();
                backgroundColor.R = (byte)(playerOptions.BackgroundColor.R / 1);
                backgroundColor.G = (byte)(playerOptions.BackgroundColor.G / 1);
                backgroundColor.B = (byte)(playerOptions.BackgroundColor.B / 1);
                backgroundColor.A = (byte)(TransitionAlpha / 2);
            }

            // Draw the location of the select and cancel hints
            Vector2 hintLocationBBox = controllerFont.MeasureString(ControllerFont.B) * 0.75f;
            // The B glyph, measured at the 0.75 draw scale, sits a tenth of the viewport in from
            // the right and bottom edges. On 1280x720 with a 40x40 glyph that is (1280 - 128 - 40,
            // 720 - 72 - 40) = (1112, 608).
            Vector2 hintLocationB = new Vector2(viewport.Width - (viewport.Width / 10) - hintLocationBBox.X, viewport.Height - (viewport.Height / 10) - hintLocationBBox.Y);
            Vector2 textLocationB = font.MeasureString(Resources.ReturnToOptionsScreen);
            // The cancel text ends where the B glyph starts. It is centred vertically on the glyph
            // by adding half the glyph height and subtracting half the text height.
            Vector2 cancelLocation = hintLocationB + new Vector2(-textLocationB.X, (hintLocationBBox.Y / 2) - (textLocationB.Y / 2));
            // The A glyph sits a tenth of the viewport in from the left, on the same row as B.
            Vector2 hintLocationABBox = new Vector2(viewport.Width / 10, viewport.Height - (viewport.Height / 10) - hintLocationBBox.Y);
            Vector2 textLocationAB = font.MeasureString(Resources.BeginGame);
            // The select text is shifted right by the measured B glyph width and centred
            // vertically the same way as the cancel text.
            Vector2 selectLocation = hintLocationABBox + new Vector2(hintLocationBBox.X, (hintLocationBBox.Y / 2) - (textLocationAB.Y / 2));

            // Glyphs are drawn in white that fades with the transition, not in the option colours.
            Color locationColor = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            spriteBatch.Begin();
            // Hints are drawn only while IsActive is true.
            if (IsActive)
            {
                spriteBatch.DrawString(controllerFont, ControllerFont.B, hintLocationB, locationColor, 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0f);
                spriteBatch.DrawString(font, Resources.ReturnToOptionsScreen, cancelLocation, menuTextColorSelected);

                spriteBatch.DrawString(controllerFont, ControllerFont.A, hintLocationABBox, locationColor, 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0f);
                spriteBatch.DrawString(font, Resources.BeginGame, selectLocation, menuTextColorSelected);
            }
            spriteBatch.End();

            // The base menu draws its entries after this sprite batch has ended.
            base.Draw(gameTime);
        }
    }
}
