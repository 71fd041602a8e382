using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Engine.Components;
using Storage;

namespace CrossSums
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Fields

        List<MenuEntry> menuEntries = new List<MenuEntry>();
        int selectedEntry = 0;
        string menuTitle;

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        /// <summary>
        /// Gets the index of the currently selected Menu Entry
        /// </summary>
        protected int SelectedEntry
        {
            get { return selectedEntry; }
        }

        /// <summary>
        /// Gets the Menu Screen Title.
        /// </summary>
        protected string MenuTitle
        {
            get { return menuTitle; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        #endregion

        #region Handle Input

        /// <summary>
        /// Handles user input. which is obtained from the input system's buffered state. 
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer))
            {
                AudioManager.AddCue("menu_move_3");
                AudioManager.PlayCue("menu_move_3");
                selectedEntry--;
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer))
            {
                AudioManager.AddCue("menu_move_3");
                AudioManager.PlayCue("menu_move_3");
                selectedEntry++;
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            PlayerIndex playerIndex;
            
            // Increase Menu Entry?
            if (input.IsMenuIncrease(ControllingPlayer))
            {
                if (ControllingPlayer != null)
                {
                    OnIncreaseEntry(selectedEntry, ControllingPlayer.Value);
                }
            }
            
            // Decrease Menu Entry?
            if (input.IsMenuDecrease(ControllingPlayer))
            {
                if (ControllingPlayer != null)
                {
                    OnDecreaseEntry(selectedEntry, ControllingPlayer.Value);
                }
            }

            // Accept or cancel the menu? We pass in our ControllingPlayer, which may
            // either be null (to accept input from any player) or a specific index.
            // If we pass a null controlling player, the input manager will accept
            // input from any player, and tell us who that was via the playerIndex
            // argument. This lets us supply the playerIndex to OnSelectEntry and
            // OnCancel, so they can differentiate between players.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                OnSelectEntry(selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
        }


        /// <summary>
        /// Handler for when the user has chosen a menu entry in Menus and GameScreens
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            if (selectedEntry >= 0 && menuEntries.Count > 0)
            {
                MenuEntries[selectedEntry].OnSelectEntry(playerIndex);
            }
        }

        /// <summary>
        /// Handler for when the user has increased an adjustable menu entry
        /// </summary>
        protected virtual void OnIncreaseEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnIncreaseEntry(playerIndex);
        }

        /// <summary>
        /// Handler for when the user has decreased an adjustable menu entry
        /// </summary>
        protected virtual void OnDecreaseEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnDecreaseEntry(playerIndex);
        }


        /// <summary>
        /// Handler for when the user has cancelled the menu without making a selection.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            AudioManager.AddCue("menu_wrong_2");
            AudioManager.PlayCue("menu_wrong_2");
            ExitScreen();
        }

        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the state of the menu entries based on whether this is the
        /// active, and which is currently selected.
        /// </summary>
        public override void Update(GameTime gameTime,
                                    bool otherScreenHasFocus,
                                    bool coveredByOtherScreen)
        {
            // Update each nested MenuEntry object.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(isSelected, gameTime);
            }
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;

            SpriteFont spriteFont = this.ScreenManager.Font;
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;

            Color color = Color.White;
            Color highlightColor = Color.White;
            Color titleColor = Color.Black;
            Color backgroundColor = Color.Wheat;

            // Set Colors From Options data for all drawable assets...
            if ((ScreenManager.Game as CrossSumsGame).PlayerOptions != null &&
                (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data != null)
            {
                color = new Color(
                    (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.MenuTextColor.R,
                    (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.MenuTextColor.G,
                    (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.MenuTextColor.B,
                    TransitionAlpha);

                highlightColor = new Color(
                    (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.MenuSelectionColor.R,
                    (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.MenuSelectionColor.G,
                    (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.MenuSelectionColor.B,
                    TransitionAlpha);

                titleColor = new Color(
                    (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.MenuTitleColor.R,
                    (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.MenuTitleColor.G,
                    (ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.MenuTitleColor.B,
                    TransitionAlpha);

                backgroundColor = new Color(
                    (byte)((ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.BackgroundColor.R / 1),
                    (byte)((ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.BackgroundColor.G / 1),
                    (byte)((ScreenManager.Game as CrossSumsGame).PlayerOptions.Data.BackgroundColor.B / 1),
                    (byte)(TransitionAlpha / 2));
            }
            else
            {
                SaveData.PlayerOptions data = new SaveData.PlayerOptions();

                color = new Color(
                    data.MenuTextColor.R,
                    data.MenuTextColor.G,
                    data.MenuTextColor.B,
                    TransitionAlpha);

                highlightColor = new Color(
                    data.MenuSelectionColor.R,
                    data.MenuSelectionColor.G,
                    data.MenuSelectionColor.B,
                    TransitionAlpha);

                titleColor = new Color(
                    data.MenuTitleColor.R,
                    data.MenuTitleColor.G,
                    data.MenuTitleColor.B,
                    TransitionAlpha);

                backgroundColor = new Color(
                    (byte)(data.BackgroundColor.R / 1),
                    (byte)(data.BackgroundColor.G / 1),
                    (byte)(data.BackgroundColor.B / 1),
                    (byte)(TransitionAlpha / 2));
            }



            // Adjust screen location by the Transition Position...
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            Vector2 titlePosition = new Vector2(viewport.TitleSafeArea.Center.X, viewport.TitleSafeArea.Top);
            Vector2 titleOrigin = new Vector2(spriteFont.MeasureString(menuTitle).X / 2, 0);
            float titleScale = 1.25f;
            titlePosition.Y -= transitionOffset * 100;

            // Draw Menu Title...
            spriteBatch.Begin();
            spriteBatch.DrawString(spriteFont, menuTitle, titlePosition, titleColor, 0, titleOrigin, titleScale, SpriteEffects.None, 0);
            
            Vector2 position = new Vector2(viewport.TitleSafeArea.Left, viewport.TitleSafeArea.Top + FontManager.GetFont("MenuFont").MeasureString(MenuTitle).Y * titleScale * 1.5F);
            
            // Adjust Menu Entry Location from Transition State...
            if (this.ScreenState == ScreenState.TransitionOn)
            {
                position.X -= transitionOffset * 256;
            }
            else
            {
                position.X += transitionOffset * 512;
            }

            // Draw each menu entry in turn...
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(position, isSelected, gameTime);

                if (isSelected == true)
                {
                    menuEntry.Draw(FontManager.GetFont("MenuFont"), position, isSelected, gameTime, highlightColor, backgroundColor);
                }
                else
                {
                    menuEntry.Draw(FontManager.GetFont("MenuFont"), position, isSelected, gameTime, color, Color.Transparent);
                }

                position.Y += menuEntry.GetHeight(this);
            }

            spriteBatch.End();
        }
        #endregion
    }
}
