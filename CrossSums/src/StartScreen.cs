/*
 * Shows the title screen and starts the sign-in and loading chain. The constructor titles the menu
 * from the assembly's title attribute and adds a single press-start entry, and LoadContent starts
 * the menu music once and loads the title font. Selecting the entry opens a local profile sign-in
 * screen. When a profile signs in, its handler creates the game's storage device manager,
 * registers the options and save-game data with it, starts a threaded load, and hands off to
 * LoadingScreen with a background screen and the main menu. Cancelling raises an exit
 * confirmation, and Draw slides the title and entry with the transition using colors from the
 * player options or their defaults.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using System;
using System.Reflection;
using Storage;
using Engine.Extensions;
#endregion

namespace CrossSums
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class StartScreen : MenuScreen
    {
        #region Initialization

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public StartScreen()
            : base(((AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute))).Title)
        {
            // Set the transition times for this screen
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            // The screen takes one second to come on and half a second to go off, and Draw's slide
            // offsets are computed from TransitionPosition, so these spans set how long the title
            // and entry take to move.
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            
            // Create our Start entry
            MenuEntry pressStartMenuEntry = new MenuEntry(Resources.PressStart, this);
            // The handler receives the index of the player who pressed the entry; that index later
            // ties the storage prompt, the sign-in screen and the loading screen to the same
            // player.
            pressStartMenuEntry.Selected += PressStartMenuEntrySelected;


            // Add entries to the menu.
            MenuEntries.Add(pressStartMenuEntry);
        }
        /// <summary>
        /// Loads the music and the title font used by the start screen.
        /// </summary>
        public override void LoadContent()
        {
            // Call the base class method.
            base.LoadContent();

            // Add the default background music to the audio manager if it hasn't already been added
            AudioManager.AddCue("Music Tracks");

            // Play the song only if it isn't already playing
            if (!AudioManager.GetCue("Music Tracks").IsPlaying)
            {
                // Play the default background song
                AudioManager.GetCue("Music Tracks").Play();
            }

            // Load the font we're using just for our main title text
            FontManager.AddFont("StartTitle", "Fonts/StartTitleFont");

            // Set the screen done loading flag
            IsDoneLoading = true;
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Plays the select sound, then pushes a local profile sign-in screen. All storage and
        /// loading work is deferred into its ProfileSignedIn handler, so none of it runs until a
        /// profile is signed in. The lambda captures e, so the device manager and loading screen
        /// use the player who pressed start rather than anything in signInArgs.
        /// </summary>
        private void PressStartMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Add the menu selection sound effect to the audio manager
            AudioManager.AddCue("menu_select_8");

            // Play the menu selection sound effect
            AudioManager.PlayCue("menu_select_8");

            // Create our Profile sign in screen
            ProfileSignInScreen psis = new ProfileSignInScreen(NetworkSessionType.Local);
            psis.ProfileSignedIn += (signInSender, signInArgs) =>
                {
                    // The cast requires the running game to be a CrossSumsGame; the device
                    // manager, options and save data are stored on it so later screens can reach
                    // them through ScreenManager.Game.
                    CrossSumsGame game = (CrossSumsGame)ScreenManager.Game;

                    // Display a StorageSelector to the player after the player signs in
                    game.DeviceManager = new StorageDeviceManager(ScreenManager.Game, "Cross Sums", e.PlayerIndex);

                    // EXCEPTION HANDLING
                    // Handle device disconnects
                    game.DeviceManager.DeviceDisconnected += game.DeviceDisconnected;
                    // Handle canceled storage devices
                    game.DeviceManager.DeviceSelectorCanceled += game.DeviceSelectorCancelled;

                    // Add the Device Manager game component so that it can be reached later
                    ScreenManager.Game.Components.Add(game.DeviceManager);
                    // The disconnect and cancel handlers are attached and the component is added
                    // before the prompt, so a cancel or removal raised while selecting reaches the
                    // game's handlers. The options and save-game objects are registered after the
                    // prompt but before LoadThreaded, so the threaded load covers both of them.
                    game.DeviceManager.PromptForDevice();

                    // Create our player options object
                    game.PlayerOptions = new SaveData<SaveData.PlayerOptions>("PlayerOptions.xml");
                    
                    // Set the options container filename suffix
                    game.PlayerOptions.ContainerNameSuffix = " Options";

                    // Add the player options to the device manager
                    game.DeviceManager.SaveData.Add(game.PlayerOptions);


                    // Create our save game object
                    game.SaveGame = new SaveData<SaveData.CrossSumsSave>("SaveGame.xml");

                    // Set the save game container filename suffix
                    game.SaveGame.ContainerNameSuffix = " Save Game";

                    // Add the save game to the device manager
                    game.DeviceManager.SaveData.Add(game.SaveGame);

                    // Load the save data after initializing everything
                    game.DeviceManager.LoadThreaded(HardwareThread.LeastUsed);

                    // Start a loading screen with a background screen and the main menu screen in its array of screens to load
                    GameScreen mainMenu = new MainMenuScreen(NetworkSessionType.Local);
                    // Passing true makes the loading screen draw its animated bar. Load exits
                    // every screen now in the manager, including this one and the sign-in screen,
                    // and adds the background and main menu only after they report being done
                    // loading.
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new BackgroundScreen(), mainMenu);
            };
            // The sign-in screen is added with the pressing player as its controlling player,
            // matching the index used for the storage prompt.
            ScreenManager.AddScreen(psis, e.PlayerIndex);
        }


        /// <summary>
        /// When the user cancels the main menu, ask if they want to exit the sample.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Raise the message box
            MessageBoxScreen mbs = new MessageBoxScreen(Resources.ConfirmExitSample);
            // Only Accepted is handled, so declining just closes the box and leaves this screen in
            // place.
            mbs.Accepted += ConfirmExitMessageBoxAccepted;

            // The box is added for the player who cancelled, on top of this screen.
            ScreenManager.AddScreen(mbs, playerIndex);
        }

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        private void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Exiting the game here ends the run without saving anything.
            ScreenManager.Game.Exit();
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the main menu screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Grab the spritebatch
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            
            // Grab the viewport so we can control where the entries are drawn
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // Font colors
            // Check to see if our options have been initialized
            Color menuEntryColor;
            Color menuEntryHighlightColor;
            Color menuTitleColor;
            Color backgroundColor;
            // Colors come from the player options once they exist. Otherwise a fresh PlayerOptions
            // supplies its default values, so the screen draws the same way before and after the
            // save data loads. Each color keeps the option's RGB but takes TransitionAlpha as its
            // alpha, so the text fades with the screen.
            if (PlayerOptions != null)
            {
                menuEntryColor = new Color(PlayerOptions.MenuTextColor.R, 
                                           PlayerOptions.MenuTextColor.G,
                                           PlayerOptions.MenuTextColor.B,
                                           TransitionAlpha);
                menuEntryHighlightColor = new Color(PlayerOptions.MenuSelectionColor.R,
                                                    PlayerOptions.MenuSelectionColor.G,
                                                    PlayerOptions.MenuSelectionColor.B,
                                                    TransitionAlpha);
                menuTitleColor = new Color(PlayerOptions.MenuTitleColor.R,
                                           PlayerOptions.MenuTitleColor.G,
                                           PlayerOptions.MenuTitleColor.B,
                                           TransitionAlpha);
                // The background color goes only to the selected entry's Draw, while unselected
                // entries get transparent black. Its alpha is half the transition alpha, so at a
                // full 255 it is drawn at 127.
                backgroundColor = new Color((byte)(PlayerOptions.BackgroundColor.R / 1),
                                            (byte)(PlayerOptions.BackgroundColor.G / 1),
                                            (byte)(PlayerOptions.BackgroundColor.B / 1),
                                            (byte)(TransitionAlpha / 2));
            }
            else
            {
                // Just create a new player options
                SaveData.PlayerOptions options = new SaveData.PlayerOptions();
                menuEntryColor = new Color(options.MenuTextColor.R,
                                           options.MenuTextColor.G,
                                           options.MenuTextColor.B,
                                           TransitionAlpha);
                menuEntryHighlightColor = new Color(options.MenuSelectionColor.R,
                                                    options.MenuSelectionColor.G,
                                                    options.MenuSelectionColor.B,
                                                    TransitionAlpha);
                menuTitleColor = new Color(options.MenuTitleColor.R,
                                           options.MenuTitleColor.G,
                                           options.MenuTitleColor.B,
                                           TransitionAlpha);
                backgroundColor = new Color((byte)(options.BackgroundColor.R / 1),
                                            (byte)(options.BackgroundColor.G / 1),
                                            (byte)(options.BackgroundColor.B / 1),
                                            (byte)(TransitionAlpha / 2));
            }

            // Creates an offset by which we want to move the entries off screen based on the transition position
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // The title is anchored at the top centre of the title-safe area.
            Vector2 position = new Vector2(viewport.TitleSafeArea.Center.X, viewport.TitleSafeArea.Top);
            // Using half the title's measured width in the StartTitle font as the origin centres
            // the text horizontally on that anchor.
            Vector2 origin = new Vector2(FontManager.GetFont("StartTitle").MeasureString(MenuTitle).X / 2, 0);
            float titleScale = 1f;
            // The squared transition position eases the slide: at TransitionPosition 0.5 the title
            // rises 0.25 × 100 = 25 pixels, and at 1 it rises the full 100.
            position.Y -= transitionOffset * 100;

            // Begin drawing entries for the menu
            spriteBatch.Begin();

            // Draw the menu title
            spriteBatch.DrawString(FontManager.GetFont("StartTitle"), MenuTitle, position, menuTitleColor, 
                0f, origin, titleScale, SpriteEffects.None, 0f);

            // Move the start stuff over to a new position so as not to mess with the drawing of the menu title
            Vector2 startPosition = viewport.TitleSafeArea.Center.ToVector2();

            // Draw the start option off to the left while the screen is in its first transition state
            if (ScreenState == ScreenState.TransitionOff)
                startPosition.X -= transitionOffset * 256;
            // Otherwise move it in from the right
            else
                startPosition.X += transitionOffset * 512;
            
            // Entries start from the centre of the title-safe area. They are pushed left by up to
            // 256 pixels while transitioning off and right by up to 512 otherwise. For example, at
            // TransitionPosition 0.5 the offset of 0.25 gives 64 pixels left or 128 right. Each
            // pass subtracts half the entry's width from the running X to centre it, then moves Y
            // down by the entry's height.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                // Grab our menu entry
                MenuEntry menuEntry = MenuEntries[i];
                // Get the center of the screen
                startPosition.X = startPosition.X - menuEntry.GetWidth(this, gameTime) / 2;

                // While IsActive is false, no entry is drawn as selected, even the one at
                // SelectedEntry.
                bool isSelected = IsActive && (i == SelectedEntry);
                // Check to see if the current menu entry is selected, and handle it appropriately if it is
                if (isSelected)
                {
                    // Draw the menu entry while it is selected for input
                    menuEntry.Draw(FontManager.GetFont("MenuFont"), startPosition, isSelected, gameTime, menuEntryHighlightColor, backgroundColor);
                }
                // If the menu item isn't selected, draw it in the standard color
                else
                {
                    // Unselected entries get no highlight box, because the background argument is
                    // transparent black.
                    menuEntry.Draw(FontManager.GetFont("MenuFont"), startPosition, isSelected, gameTime, menuEntryColor, Color.Transparent);
                }

                // Advancing Y by the entry's height stacks any further entries downward from the
                // centre.
                startPosition.Y += menuEntry.GetHeight(this);
            }
            // End drawing entries for the menu
            spriteBatch.End();
        }

        #endregion
    }
}
