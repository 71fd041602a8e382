using System;

using Microsoft.Xna.Framework;

using Engine.Components;
using Engine.Interfaces;
using Engine.Managers;

namespace CrossSums
{
    /// <summary>
    /// A layer of the game, such as a menu, the gameplay or a message box. The screen manager
    /// updates, draws and passes input to its screens, and each screen moves itself on and off
    /// through its transition.
    /// </summary>
    abstract class GameScreen
    {
        #region Properties

        /// <summary>A popup covers only part of the screen, so the screens below it stay drawn.</summary>
        public bool IsPopup { get; protected set; }

        public TimeSpan TransitionOnTime { get; protected set; }

        public TimeSpan TransitionOffTime { get; protected set; }

        /// <summary>0 when the screen is fully on, 1 when it is fully off.</summary>
        public float TransitionPosition { get; protected set; } = 1;

        /// <summary>The alpha of the transition, from 255 fully on to 0 fully off.</summary>
        public byte TransitionAlpha
        {
            get { return (byte)(255 - TransitionPosition * 255); }
        }

        public ScreenState ScreenState { get; protected set; } = ScreenState.TransitionOn;

        /// <summary>True once the screen is going away for good; it is removed when its transition ends.</summary>
        public bool IsExiting { get; protected internal set; }

        /// <summary>Whether this screen takes input: it is on top and transitioning on or active.</summary>
        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                       (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active);
            }
        }

        bool otherScreenHasFocus;

        /// <summary>Set by a screen once its LoadContent has finished, which may be on another thread.</summary>
        public bool IsDoneLoading { get; set; }

        public ScreenManager ScreenManager { get; set; }

        /// <summary>The player whose input this screen answers, or null for any player.</summary>
        public PlayerIndex? ControllingPlayer { get; internal set; }

        CrossSumsGame Game
        {
            get { return (CrossSumsGame)ScreenManager.Game; }
        }

        public AudioManager AudioManager
        {
            get { return Game.AudioManager; }
        }

        public SpriteFontManager FontManager
        {
            get { return Game.FontManager; }
        }

        public TextureManager TextureManager
        {
            get { return Game.TextureManager; }
        }

        public IMessageDisplay MessageDisplay
        {
            get { return Game.MessageDisplay; }
        }

        /// <summary>The player's loaded options, or null until they are loaded.</summary>
        public SaveData.PlayerOptions PlayerOptions
        {
            get { return Game.PlayerOptions == null ? null : Game.PlayerOptions.Data; }
        }

        #endregion

        #region Initialization

        public virtual void LoadContent() { }

        public virtual void UnloadContent() { }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Moves the transition on or off. Unlike HandleInput, this runs for every screen, whether
        /// or not it is covered or has focus.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (IsExiting)
            {
                ScreenState = ScreenState.TransitionOff;
                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                    ScreenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
            {
                ScreenState = UpdateTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
            }
            else
            {
                ScreenState = UpdateTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
            }
        }

        /// <summary>Moves the transition position; false once it has reached its end.</summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float delta = time == TimeSpan.Zero
                ? 1
                : (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            TransitionPosition += delta * direction;

            if ((direction < 0 && TransitionPosition <= 0) || (direction > 0 && TransitionPosition >= 1))
            {
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
                return false;
            }
            return true;
        }

        /// <summary>Answers the player's input; only the screen on top gets it.</summary>
        public virtual void HandleInput(InputState input) { }

        public virtual void Draw(GameTime gameTime) { }

        #endregion

        #region Public Methods

        /// <summary>Asks the screen to go away: it transitions off, unless it has no time to, and is then removed.</summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
                ScreenManager.RemoveScreen(this);
            else
                IsExiting = true;
        }

        #endregion
    }
}
