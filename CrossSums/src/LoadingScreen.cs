/*
 * Shows a transitional screen while the next screens load. The static Load exits every screen in
 * the manager and adds a new loading screen that holds the screens to bring up. Update waits until
 * this screen is active and alone in the manager, then gives each pending screen the manager and
 * calls its LoadContent. It moves screens to a done list as they report IsDoneLoading, and finally
 * adds them all to the manager and exits itself. When loading is flagged slow, Draw shows the
 * options background tinted by the background color and an animated strip-based loading bar near
 * the centre.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using Engine.Interfaces;
using Engine.Textures;
using Texture = Engine.Textures.Texture;
using System.Collections.Generic;
using System;
using Storage;
#endregion

namespace CrossSums
{
    /// <summary>
    /// The loading screen provides visual feedback while the main game content
    /// is loaded.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Only when this is true does the constructor fetch the device and services and does Draw
        /// render anything.
        /// </summary>
        bool loadingIsSlow;
        /// <summary>
        /// Becomes true once this screen is active and is the only screen left, meaning the exited
        /// screens have finished. It is never reset, and both Update and Draw may set it.
        /// </summary>
        bool otherScreensAreGone;

        /// <summary>
        /// Screens still waiting for their LoadContent call. A screen leaves this list when it
        /// moves to ScreensStillLoading.
        /// </summary>
        List<GameScreen> screensToLoad;

        /// <summary>
        /// These stay null unless loading is slow, since only that path of the constructor assigns
        /// them.
        /// </summary>
        GraphicsDevice graphicsDevice;
        NetworkSession networkSession;
        IMessageDisplay messageDisplay;

        // Loading bar animation state
        float timer;
        /// <summary>
        /// Index of the bar's current frame, from 0 to frameCount - 1. sourceRect picks that frame
        /// out of the horizontal strip, and destinationRect places it on screen.
        /// </summary>
        int currentFrame;
        Rectangle sourceRect;
        Rectangle destinationRect;

        /// <summary>
        /// Holds screens whose LoadContent has run but which have not yet reported IsDoneLoading.
        /// The next list holds those that have, and only those are handed to the manager, in the
        /// order they finished.
        /// </summary>
        List<GameScreen> ScreensStillLoading;
        List<GameScreen> ScreensDoneLoading;

        /// <summary>
        /// The background texture chosen in the player options, or the default one.
        /// </summary>
        private string BackgroundTexture
        {
            // Recomputed on every read, so once the options data is available the name switches
            // from the default PlayerOptions value to the player's choice. The same string serves
            // as the TextureManager key in LoadContent and Draw.
            get
            {
                CrossSumsGame game = (CrossSumsGame)ScreenManager.Game;
                // PlayerOptions is null until the start screen creates it, and its Data is checked
                // separately before being read.
                if (game.PlayerOptions != null && game.PlayerOptions.Data != null)
                {
                    return game.PlayerOptions.Data.BackgroundTexture;
                }
                SaveData.PlayerOptions options = new SaveData.PlayerOptions();
                return options.BackgroundTexture;
            }
        }

        // Milliseconds between animation frames
        float interval = 40f;
        /// <summary>
        /// The bar sheet is one row of 19 frames, each 126 by 22 pixels, advanced when more than 40
        /// ms have passed. One loop therefore lasts over 19 × 40 = 760 ms, and the last frame, 18,
        /// starts at x = 18 × 126 = 2268.
        /// </summary>
        int frameCount = 19;
        int spriteWidth = 126;
        int spriteHeight = 22;
        #endregion

        #region Initialization


        /// <summary>
        /// The constructor is private: loading screens should
        /// be activated via the static Load method instead.
        /// </summary>
        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,
                                                            GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            // The params array is copied into a list so screens can be removed as they are loaded
            // without touching the caller's array.
            this.screensToLoad = new List<GameScreen>();
            this.screensToLoad.AddRange(screensToLoad);

            // Set the transition time on this screen
            TransitionOnTime = TimeSpan.FromSeconds(0.5);

            ScreensStillLoading = new List<GameScreen>();
            ScreensDoneLoading = new List<GameScreen>();


            // If we are going to do some slow loading, look up some
            // information that we will need to draw a progress message.
            if (loadingIsSlow)
            {
                // GetService returns null when no such service is registered, and the casts keep
                // that null.
                graphicsDevice = screenManager.GraphicsDevice;

                IServiceProvider services = screenManager.Game.Services;

                networkSession = (NetworkSession)services.GetService(typeof(NetworkSession));

                messageDisplay = (IMessageDisplay)services.GetService(typeof(IMessageDisplay));
            }
        }

        /// <summary>
        /// Load the resources that were used from ScreenManager
        /// </summary>
        public override void LoadContent()
        {
            // The bar and background textures are added here so they are in TextureManager before
            // the first Draw. Draw still checks ReadyToRender before drawing either one.
            base.LoadContent();

            // Preload the loading bar
            TextureManager.AddTexture(new Texture(ScreenManager.Game, TextureResources.LoadingBar), TextureResources.LoadingBar);

            // Preload the background texture
            TextureManager.AddTexture(new Texture(ScreenManager.Game, BackgroundTexture), BackgroundTexture);
        }

        /// <summary>
        /// Iterates through the current ScreenManager GameScreens instance, calling
        /// ExitScreen(), which fades out the current screen and then removes it from
        /// the ScreenManager.  At the end of the for-loop, the LoadingScreen is
        /// instantied and passed the new GameScreen to load in the LoadingScreen's
        /// screensToLoad list, which is then passed to ScreenManager.AddScreen()
        /// 
        /// This sets the ScreenManager to transition to the LoadingScreen `Game Loading`
        /// as the only screen left in the ScreenManager.GameScreens container.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                            PlayerIndex? controllingPlayer,
                                            params GameScreen[] screensToLoad)
        {
            // Tell all of the screens to exit
            foreach (GameScreen screen in screenManager.GetScreens())
            {
                // Tell each screen to exit and remove from the screen manager
                screen.ExitScreen();
            }

            // Create and instantiate a loading screen
            LoadingScreen loadingScreen = new LoadingScreen(screenManager, 
                                                            loadingIsSlow, screensToLoad);
            
            // Add it to the ScreenManager as the controlling screen
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the loading screen
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {

            // Check to see if all of the other screens are done exiting from the screen manager
            if (ScreenState == ScreenState.Active &&
                ScreenManager.GetScreens().Length == 1)
            {
                // If so, then set the flag
                otherScreensAreGone = true;
            }

            // Call the screen base class update to deal with transitioning
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // If we still have screens to load
            // and the other screens have exited
            if (screensToLoad.Count > 0 && otherScreensAreGone)
            {
                // This branch runs only after every earlier screen has gone, so new screens never
                // load alongside exiting ones. It repeats on later updates while screensToLoad
                // still has entries. Each screen is given the manager before its LoadContent runs,
                // because that call may reach the manager.
                for (int i = 0; i < screensToLoad.Count; i++)
                {
                    // Null entries are dropped, never given the manager or loaded.
                    if (screensToLoad[i] == null)
                        screensToLoad.RemoveAt(i);
                    else
                    {
                        // Add the screen to the list of screens to load 
                        // on the next go round which will eventually be added 
                        // to screens done loading
                        ScreensStillLoading.Add(screensToLoad[i]);

                        // Update the screen to contain an instance of our screen manager
                        screensToLoad[i].ScreenManager = ScreenManager;

                        // Load any content associated with the screens to load
                        screensToLoad[i].LoadContent();

                        // Remove this screen from the screens to load container
                        screensToLoad.RemoveAt(i);
                    }
                }
            }
            // If we have some screens still trying to load
            // and the other screens have exited
            else if (ScreensStillLoading.Count > 0 && otherScreensAreGone)
            {
                // Iterate through the screens still loading
                for (int i = 0; i < ScreensStillLoading.Count; i++)
                {
                    // Check to see if the screen is done loading
                    if (ScreensStillLoading[i].IsDoneLoading)
                    {
                        // Add the done loading screens to the screen manager list
                        ScreensDoneLoading.Add(ScreensStillLoading[i]);

                        // Remove this completed screen from the still loading container
                        ScreensStillLoading.RemoveAt(i);
                    }
                }
            }

            // Once every screen has finished loading, hand them over to the screen manager
            if (otherScreensAreGone == true && screensToLoad.Count == 0 && ScreensStillLoading.Count == 0)
            {
                // Tell the ScreenManager to add the newly loaded screens to its active list
                foreach (GameScreen screen in ScreensDoneLoading)
                {
                    // Add the screen to our screen manager
                    ScreenManager.AddScreen(screen, ControllingPlayer);
                }

                // Exit the load screen, removing all non-active screens and updating the fading/state variables
                ExitScreen();
            }
        }


        /// <summary>
        /// Draws the loading screen
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Check to see if all of the other screens are done exiting from the screen manager
            if (ScreenState == ScreenState.Active &&
                ScreenManager.GetScreens().Length == 1)
            {
                // If so, then set the flag
                otherScreensAreGone = true;
            }

            // Only draw the loading animation when the loading is slow
            if (loadingIsSlow)
            {
                // Update our timer while the loading screen is up
                timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                // Check to see if we're ready for the next animation frame
                if (timer > interval)
                {
                    // Advance to the next current frame of animation
                    currentFrame++;

                    // Check to see if the current frame has advanced past the last
                    // if it has, then reset it to 0, repeating the animation
                    if (currentFrame > frameCount - 1)
                    {
                        // Wrapping after frameCount - 1 keeps the source rectangle inside the
                        // 19-frame strip, so the animation loops back to frame 0.
                        currentFrame = 0;
                    }
                    // Reset the timer so the animation can play again
                    timer = 0.0f;
                }

                // Update our source rectangle for rendering 
                sourceRect = new Rectangle(currentFrame * spriteWidth, 0, 
                    spriteWidth, spriteHeight);




                // Centered text means we have to measure the text first.
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                // The loading message is only measured here, with the manager's font; its centred
                // position places the bar.
                SpriteFont font = ScreenManager.Font;

                // The display text is kept in the Resources.resx file
                string message = Resources.Loading;
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize = font.MeasureString(message);
                // This is the top-left that would centre the message. For example, on a 1280 by
                // 720 viewport with a 100 by 30 message it is (590, 345), and the bar's top-left
                // is put there.
                Vector2 textPosition = (viewportSize - textSize) / 2;

                // Create our destination rectangle for the background texture based on our viewport
                Rectangle backgroundRectangle = new Rectangle(0, 0, viewport.Width, viewport.Height);
                Color color = Color.White;


                // Check to see if the player options have been initialized
                CrossSumsGame game = (CrossSumsGame)ScreenManager.Game;
                // The tint comes from the loaded options when they exist, or else from a default
                // PlayerOptions. Only its RGB is used below, with TransitionAlpha as the alpha, so
                // the background fades in with the screen.
                if (game.PlayerOptions != null && game.PlayerOptions.Data != null)
                {
                    color = game.PlayerOptions.Data.BackgroundColor;
                }
                else
                {
                    color = new SaveData.PlayerOptions().BackgroundColor;
                }

                destinationRect = new Rectangle((int)textPosition.X, (int)textPosition.Y, spriteWidth, spriteHeight);



                // Begin the rendering of this new frame
                spriteBatch.Begin();

                // Draw the background for the encompasses the entire screen
                if (TextureManager.GetTexture(BackgroundTexture) != null && TextureManager.GetTexture(BackgroundTexture).ReadyToRender)
                {
                    // If the background texture is missing or not ready, it is added again through
                    // TextureManager instead of being drawn. That frame shows no background, and a
                    // later frame tries again.
                    spriteBatch.Draw((TextureManager.GetTexture(BackgroundTexture).BaseTexture as Texture2D), 
                        backgroundRectangle, new Color(color.R, color.G, color.B, TransitionAlpha));
                }
                else
                {
                    // Load the background texture just to make sure
                    TextureManager.AddTexture(new Texture(ScreenManager.Game, BackgroundTexture), BackgroundTexture);
                }

                // Draw the loading bar
                if (TextureManager.GetTexture(TextureResources.LoadingBar).ReadyToRender)
                {
                    // The bar's texture was added in LoadContent, so only its readiness is checked
                    // here. sourceRect selects the current 126-pixel frame, and destinationRect
                    // draws it at the same size.
                    spriteBatch.Draw((TextureManager.GetTexture(TextureResources.LoadingBar).BaseTexture as Texture2D), destinationRect,
                        sourceRect, Color.White); 
                }
                
                // End the rendering of this new frame after we're finished
                spriteBatch.End();
            }
        }

        #endregion
    }
}
