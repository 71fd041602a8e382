using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Engine.Components;
using Engine.Extensions;

namespace CrossSums
{
    /// <summary>
    /// Holds the stack of screens: updates all of them, gives input to the topmost screen that
    /// can take it, and draws them bottom to top.
    /// </summary>
    class ScreenManager : DrawableGameComponent
    {
        readonly List<GameScreen> screens = new List<GameScreen>();
        readonly List<GameScreen> screensToUpdate = new List<GameScreen>();
        readonly InputState input = new InputState();

        public SpriteBatch SpriteBatch { get; private set; }

        /// <summary>The menu font that the screens share.</summary>
        public SpriteFont Font { get; private set; }

        public ScreenManager(Game game) : base(game) { }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            Font = Game.Content.Load<SpriteFont>("Fonts/menuFont");

            foreach (GameScreen screen in screens.ToArray())
                LoadScreen(screen);
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
                screen.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            input.Update();

            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);
                        otherScreenHasFocus = true;
                    }

                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens.ToArray())
            {
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }

        /// <summary>
        /// Puts the screen on top for the player. Its content is loaded here, unless it has loaded
        /// already (LoadingScreen hands over screens that it loaded) or the manager has not loaded
        /// its own content yet, in which case that happens with it.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            if (SpriteBatch != null)
                LoadScreen(screen);

            screens.Add(screen);
        }

        void LoadScreen(GameScreen screen)
        {
            if (!screen.IsDoneLoading)
                screen.LoadContent();
        }

        /// <summary>Takes the screen away at once, without a transition.</summary>
        public void RemoveScreen(GameScreen screen)
        {
            if (SpriteBatch != null)
                screen.UnloadContent();

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>Covers the screen with the player's background colour at the alpha, 0 to 255.</summary>
        public void FadeBackBufferToBackgroundColor(int alpha)
        {
            CrossSumsGame game = (CrossSumsGame)Game;
            Color color = game.PlayerOptions != null && game.PlayerOptions.Data != null
                ? game.PlayerOptions.Data.BackgroundColor
                : new SaveData.PlayerOptions().BackgroundColor;

            Viewport viewport = GraphicsDevice.Viewport;
            SpriteBatch.Begin();
            SpriteBatch.DrawRectangle(new Rectangle(0, 0, viewport.Width, viewport.Height),
                new Color(color.R, color.G, color.B, (byte)alpha));
            SpriteBatch.End();
        }
    }
}
