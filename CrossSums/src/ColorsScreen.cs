/*
 * Lets the player choose a background texture and eleven named colors, and previews every choice
 * live before anything is saved. LoadContent copies the current PlayerOptions values into the temp
 * fields. It builds twelve spinners whose items come from the CrossSums.Backgrounds resource set
 * and from the public static Color properties, and it blocks until the sample-puzzle textures are
 * ready. Each spinner's Changed handler writes its choice back into the temp fields, and Draw
 * paints the menu, the background and a 2x2 sample puzzle using only those temp values. Pressing Y
 * resets the temp values to the defaults of a new PlayerOptions. On cancel, any difference from
 * PlayerOptions brings up a confirm box that either copies the temp values back and saves them, or
 * discards them.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using System.Reflection;
using System.Resources;
using System.Globalization;
using Engine.Textures;
using Engine.Extensions;
#endregion

namespace CrossSums
{
    /// <summary>
    /// The Screen for customizing the game colors
    /// </summary>
    internal class ColorsScreen : MenuScreen
    {
        #region Fields



        /// <summary>
        /// Held only so OnBack can build a new OptionsScreen with the same session type.
        /// </summary>
        NetworkSessionType sessionType;

        /// <summary>
        /// The first spinner picks a background by display name (a resource key with underscores
        /// shown as spaces). The other eleven pick a Color property name. They are kept as fields
        /// so RestoreDefaultsSelected can reset each Value and the Changed handlers can read
        /// SelectedItem.
        /// </summary>
        ListSpinnerEntry<string> bgTextureSpinnerEntry;
        ListSpinnerEntry<string> bgColorSpinnerEntry;
        ListSpinnerEntry<string> sumsBGSpinnerEntry;
        ListSpinnerEntry<string> sumsTextSpinnerEntry;
        ListSpinnerEntry<string> cellBGSpinnerEntry;
        ListSpinnerEntry<string> cellTextSpinnerEntry;
        ListSpinnerEntry<string> cellHoverSpinnerEntry;
        ListSpinnerEntry<string> cellSelectionSpinnerEntry;
        ListSpinnerEntry<string> cellWarningSpinnerEntry;
        ListSpinnerEntry<string> menuTextSpinnerEntry;
        ListSpinnerEntry<string> menuSelectionSpinnerEntry;
        ListSpinnerEntry<string> menuTitleSpinnerEntry;

        /// <summary>
        /// Working copies of the PlayerOptions values being edited. Draw reads only these, and they
        /// reach PlayerOptions only in ConfirmSaveMessageBoxAccepted. tempBackgroundTexture holds
        /// the resource value used as a TextureManager key, not the display name. Each color is
        /// stored twice: the property name positions its spinner, and the Color value is used for
        /// drawing and comparison.
        /// </summary>
        private string tempBackgroundTexture;
        private string tempBackgroundColorName;
        private Color tempBackgroundColor;
        private string tempSumsBGColorName;
        private Color tempSumsBGColor;
        private string tempSumsTextColorName;
        private Color tempSumsTextColor;
        private string tempCellBGColorName;
        private Color tempCellBGColor;
        private string tempCellTextColorName;
        private Color tempCellTextColor;
        private string tempCellHoverColorName;
        private Color tempCellHoverColor;
        private string tempCellSelectionColorName;
        private Color tempCellSelectionColor;
        private string tempCellWarningColorName;
        private Color tempCellWarningColor;
        private string tempMenuTextColorName;
        private Color tempMenuTextColor;
        private string tempMenuSelectionColorName;
        private Color tempMenuSelectionColor;
        private string tempMenuTitleColorName;
        private Color tempMenuTitleColor;

        /// <summary>
        /// Fixed sample puzzle for the preview. The three indices point into its row-major Grid
        /// string and mark which cell is drawn as hovered, which as selected and which with the
        /// warning tint.
        /// </summary>
        private SaveData.CrossSumsSolution _Solution;
        private int _HoveredIndex;
        private int _SelectionIndex;
        private int _WarningIndex;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public ColorsScreen(NetworkSessionType sessionType)
            : base(Resources.Colors)
        {
            this.sessionType = sessionType;

            // The screen takes one second to slide and fade in and half a second to leave.
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // Runs the base menu loading before any options are read.
            base.LoadContent();
            // Spins without sleeping until PlayerOptions is assigned, because every temp field
            // below is copied from it.
            while (this.PlayerOptions == null) { }
            // Every value is copied, so edits on this screen leave PlayerOptions untouched until
            // the player accepts the save prompt.
            this.tempBackgroundTexture = PlayerOptions.BackgroundTexture;
            this.tempBackgroundColorName = PlayerOptions.BackgroundColorName;
            this.tempBackgroundColor = PlayerOptions.BackgroundColor;
            this.tempSumsBGColorName = PlayerOptions.SumsBackgroundColorName;
            this.tempSumsBGColor = PlayerOptions.SumsBackgroundColor;
            this.tempSumsTextColorName = PlayerOptions.SumsTextColorName;
            this.tempSumsTextColor = PlayerOptions.SumsTextColor;
            this.tempCellBGColorName = PlayerOptions.CellBackgroundColorName;
            this.tempCellBGColor = PlayerOptions.CellBackgroundColor;
            this.tempCellTextColorName = PlayerOptions.CellTextColorName;
            this.tempCellTextColor = PlayerOptions.CellTextColor;
            this.tempCellHoverColorName = PlayerOptions.CellHoverColorName;
            this.tempCellHoverColor = PlayerOptions.CellHoverColor;
            this.tempCellSelectionColorName = PlayerOptions.CellSelectionColorName;
            this.tempCellSelectionColor = PlayerOptions.CellSelectionColor;
            this.tempCellWarningColorName = PlayerOptions.CellWarningColorName;
            this.tempCellWarningColor = PlayerOptions.CellWarningColor;
            this.tempMenuTextColorName = PlayerOptions.MenuTextColorName;
            this.tempMenuTextColor = PlayerOptions.MenuTextColor;
            this.tempMenuSelectionColorName = PlayerOptions.MenuSelectionColorName;
            this.tempMenuSelectionColor = PlayerOptions.MenuSelectionColor;
            this.tempMenuTitleColorName = PlayerOptions.MenuTitleColorName;
            this.tempMenuTitleColor = PlayerOptions.MenuTitleColor;

            // Start index for the texture spinner. It stays 0, the first sorted entry, when the
            // texture in use matches no resource value.
            Int32 temp = 0;

            // Enumerates the Backgrounds resource set for the current culture. Passing true, true
            // loads the set if needed and falls back to parent cultures. Keys are entry names and
            // values are texture names.
            ResourceManager rm = new ResourceManager("CrossSums.Backgrounds", Assembly.GetExecutingAssembly());
            CultureInfo ci = CultureInfo.CurrentCulture;
            ResourceSet set = rm.GetResourceSet(ci, true, true);
            IDictionaryEnumerator dEnum = set.GetEnumerator();
            System.Collections.Generic.List<String> backgrounds = new System.Collections.Generic.List<string>();
            string tempVal = "";
            while (dEnum.MoveNext())
            {
                // Builds the display name by turning underscores into spaces, so a key "Night_Sky"
                // becomes "Night Sky". bgTextureSpinnerEntry_Changed reverses this.
                char[] working = dEnum.Key.ToString().ToCharArray();
                for (int i = 0; i < working.Length; i++)
                {
                    if (working[i] == '_')
                    {
                        working[i] = ' ';
                    }
                }

                string result = new String(working);
                backgrounds.Add(result);
                // Records the display name whose resource value equals the texture currently in
                // use. A resource set has no fixed order, so the index can only be found after
                // sorting.
                if (dEnum.Value.ToString() == this.tempBackgroundTexture)
                {
                    tempVal = result;
                }
            }
            // Sorting gives the spinner an alphabetical list and changes positions, so the search
            // for the current entry runs afterward. If tempVal is still empty, no entry matches
            // and temp keeps 0.
            backgrounds.Sort();
            for (int i = 0; i < backgrounds.Count; i++)
            {
                if (backgrounds[i] == tempVal)
                {
                    temp = i;
                    break;
                }
            }
            // The spinner takes a label, its items, the starting index and this screen.
            this.bgTextureSpinnerEntry = new ListSpinnerEntry<string>("Background Texture", backgrounds, temp, this);
            // Every spinner shares the empty MenuEntrySelected handler; the real work happens in
            // its own Changed handler.
            this.bgTextureSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.MenuEntrySelected);
            this.bgTextureSpinnerEntry.Changed += new EventHandler<PlayerIndexEventArgs>(this.bgTextureSpinnerEntry_Changed);
            this.MenuEntries.Add(this.bgTextureSpinnerEntry);

            // The color list is built by reflection from every public static property of the XNA
            // Color type, sorted by name with string.CompareTo, which compares using the current
            // culture.
            List<PropertyInfo> properties = new List<PropertyInfo>(typeof(Color).GetProperties(BindingFlags.Static | BindingFlags.Public));
            properties.Sort(
                delegate(PropertyInfo propertyInfo1, PropertyInfo propertyInfo2)
                { return propertyInfo1.Name.CompareTo(propertyInfo2.Name); }
            );

            List<string> colors = new List<string>();

            foreach (PropertyInfo property in properties)
            {
                colors.Add(property.Name);
            }
            // These two names are dropped from the list; List.Remove does nothing if a name is
            // absent.
            colors.Remove("TransparentBlack");
            colors.Remove("TransparentWhite");
            // If the saved color name is not in the list, IndexOf returns -1 and that value goes
            // to the spinner as it is.
            temp = colors.IndexOf(this.tempBackgroundColorName);
            // The same colors list instance backs all eleven color spinners, so they offer
            // identical items in identical order.
            this.bgColorSpinnerEntry = new ListSpinnerEntry<string>("Background Color", colors, temp, this);
            this.bgColorSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.MenuEntrySelected);
            this.bgColorSpinnerEntry.Changed += new EventHandler<PlayerIndexEventArgs>(this.bgColorSpinnerEntry_Changed);
            this.MenuEntries.Add(this.bgColorSpinnerEntry);

            // Every color spinner below follows the same four steps: find its saved name, create
            // it, hook the shared Selected handler and its own Changed handler, and add it to
            // MenuEntries, which fixes its place in the menu.
            temp = colors.IndexOf(this.tempSumsBGColorName);
            this.sumsBGSpinnerEntry = new ListSpinnerEntry<string>("Sums Background Color", colors, temp, this);
            this.sumsBGSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.MenuEntrySelected);
            this.sumsBGSpinnerEntry.Changed += new EventHandler<PlayerIndexEventArgs>(this.sumsBGSpinnerEntry_Changed);
            this.MenuEntries.Add(this.sumsBGSpinnerEntry);

            temp = colors.IndexOf(this.tempSumsTextColorName);
            this.sumsTextSpinnerEntry = new ListSpinnerEntry<string>("Sums Text Color", colors, temp, this);
            this.sumsTextSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.MenuEntrySelected);
            this.sumsTextSpinnerEntry.Changed += new EventHandler<PlayerIndexEventArgs>(this.sumsTextSpinnerEntry_Changed);
            this.MenuEntries.Add(this.sumsTextSpinnerEntry);

            temp = colors.IndexOf(this.tempCellBGColorName);
            this.cellBGSpinnerEntry = new ListSpinnerEntry<string>("Cell Background Color", colors, temp, this);
            this.cellBGSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.MenuEntrySelected);
            this.cellBGSpinnerEntry.Changed += new EventHandler<PlayerIndexEventArgs>(this.cellBGSpinnerEntry_Changed);
            this.MenuEntries.Add(this.cellBGSpinnerEntry);

            temp = colors.IndexOf(this.tempCellTextColorName);
            this.cellTextSpinnerEntry = new ListSpinnerEntry<string>("Cell Text Color", colors, temp, this);
            this.cellTextSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.MenuEntrySelected);
            this.cellTextSpinnerEntry.Changed += new EventHandler<PlayerIndexEventArgs>(this.cellTextSpinnerEntry_Changed);
            this.MenuEntries.Add(this.cellTextSpinnerEntry);

            temp = colors.IndexOf(this.tempCellHoverColorName);
            this.cellHoverSpinnerEntry = new ListSpinnerEntry<string>("Cell Hover Color", colors, temp, this);
            this.cellHoverSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.MenuEntrySelected);
            this.cellHoverSpinnerEntry.Changed += new EventHandler<PlayerIndexEventArgs>(this.cellHoverSpinnerEntry_Changed);
            this.MenuEntries.Add(this.cellHoverSpinnerEntry);

            temp = colors.IndexOf(this.tempCellSelectionColorName);
            this.cellSelectionSpinnerEntry = new ListSpinnerEntry<string>("Cell Selection Color", colors, temp, this);
            this.cellSelectionSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.MenuEntrySelected);
            this.cellSelectionSpinnerEntry.Changed += new EventHandler<PlayerIndexEventArgs>(this.cellSelectionSpinnerEntry_Changed);
            this.MenuEntries.Add(this.cellSelectionSpinnerEntry);

            temp = colors.IndexOf(this.tempCellWarningColorName);
            this.cellWarningSpinnerEntry = new ListSpinnerEntry<string>("Cell Warning Color", colors, temp, this);
            this.cellWarningSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.MenuEntrySelected);
            this.cellWarningSpinnerEntry.Changed += new EventHandler<PlayerIndexEventArgs>(this.cellWarningSpinnerEntry_Changed);
            this.MenuEntries.Add(this.cellWarningSpinnerEntry);

            temp = colors.IndexOf(this.tempMenuTextColorName);
            this.menuTextSpinnerEntry = new ListSpinnerEntry<string>("Menu Text Color", colors, temp, this);
            this.menuTextSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.MenuEntrySelected);
            this.menuTextSpinnerEntry.Changed += new EventHandler<PlayerIndexEventArgs>(this.menuTextSpinnerEntry_Changed);
            this.MenuEntries.Add(this.menuTextSpinnerEntry);

            temp = colors.IndexOf(this.tempMenuSelectionColorName);
            this.menuSelectionSpinnerEntry = new ListSpinnerEntry<string>("Menu Selection Color", colors, temp, this);
            this.menuSelectionSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.MenuEntrySelected);
            this.menuSelectionSpinnerEntry.Changed += new EventHandler<PlayerIndexEventArgs>(this.menuSelectionSpinnerEntry_Changed);
            this.MenuEntries.Add(this.menuSelectionSpinnerEntry);

            temp = colors.IndexOf(this.tempMenuTitleColorName);
            this.menuTitleSpinnerEntry = new ListSpinnerEntry<string>("Menu Title Color", colors, temp, this);
            this.menuTitleSpinnerEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.MenuEntrySelected);
            this.menuTitleSpinnerEntry.Changed += new EventHandler<PlayerIndexEventArgs>(this.menuTitleSpinnerEntry_Changed);
            this.MenuEntries.Add(this.menuTitleSpinnerEntry);

            // Fonts used only by Draw: "Cell" for the sample digits, "Sum" for the sum labels and
            // "Colors" for the menu entries.
            FontManager.AddFont("Cell", @"Fonts/CellFont");
            FontManager.AddFont("Sum", @"Fonts/SumFont");
            FontManager.AddFont("Colors", @"Fonts/ColorsFont");

            //prepare crossword visual sample
            bool isDone = false;
            // Registers the six preview textures in TextureManager, each keyed by its own resource
            // name, so Draw can look them up by the same constant.
            TextureManager.AddTexture(new Engine.Textures.Texture(ScreenManager.Game, TextureResources.CellBackground), TextureResources.CellBackground);
            TextureManager.AddTexture(new Engine.Textures.Texture(ScreenManager.Game, TextureResources.CellHover), TextureResources.CellHover);
            TextureManager.AddTexture(new Engine.Textures.Texture(ScreenManager.Game, TextureResources.SumBottom), TextureResources.SumBottom);
            TextureManager.AddTexture(new Engine.Textures.Texture(ScreenManager.Game, TextureResources.SumLeft), TextureResources.SumLeft);
            TextureManager.AddTexture(new Engine.Textures.Texture(ScreenManager.Game, TextureResources.SumRight), TextureResources.SumRight);
            TextureManager.AddTexture(new Engine.Textures.Texture(ScreenManager.Game, TextureResources.SumTop), TextureResources.SumTop);

            // Blocks LoadContent, polling every 100 ms, until all six textures report
            // ReadyToRender. The selected background texture is not part of this wait; Draw falls
            // back to a plain rectangle until it is ready.
            while (!isDone)
            {

                isDone = TextureManager.GetTexture(TextureResources.CellBackground).ReadyToRender &&
                    TextureManager.GetTexture(TextureResources.CellHover).ReadyToRender &&
                    TextureManager.GetTexture(TextureResources.SumBottom).ReadyToRender &&
                    TextureManager.GetTexture(TextureResources.SumLeft).ReadyToRender &&
                    TextureManager.GetTexture(TextureResources.SumRight).ReadyToRender &&
                    TextureManager.GetTexture(TextureResources.SumTop).ReadyToRender;
                System.Threading.Thread.Sleep(100);
            }

            // A 2 by 2 grid read row by row: "98" on top and "77" below, with no '.' blocks. Index
            // 1 (top right) is drawn as hovered, index 2 (bottom left) as selected and index 3
            // (bottom right) with the warning tint. Index 0 is a plain cell, so each cell style
            // appears once.
            _Solution = new SaveData.CrossSumsSolution() { ID = 0, Rating = 0, Width = 2, Height = 2, Grid = "9877" };
            _HoveredIndex = 1;
            _SelectionIndex = 2;
            _WarningIndex = 3;

            // Set only after the spinners, fonts, textures and sample puzzle all exist.
            IsDoneLoading = true;
        }

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(Engine.Components.InputState input)
        {
            // The base menu handles navigation, spinner changes and cancel before the extra Y
            // handling below.
            base.HandleInput(input);

            // Look up inputs for the active player profile.
            PlayerIndex playerIndex;

            // A new Y press from the controlling player resets every choice to its default. The
            // reset is not saved until the player confirms on exit.
            if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
            {
                RestoreDefaultsSelected(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
            }
        }

        /// <summary>
        /// Event handler for when a color menu entry is selected.
        /// </summary>
        private void MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
        }

        /// <summary>
        /// Resets the edit state to the values of a newly constructed PlayerOptions. Only the temp
        /// fields and spinner positions change here; PlayerOptions and storage are untouched until
        /// the save prompt is accepted.
        /// </summary>
        private void RestoreDefaultsSelected(object sender, PlayerIndexEventArgs e)
        {
            SaveData.PlayerOptions defaults = new SaveData.PlayerOptions();

            this.tempBackgroundTexture = defaults.BackgroundTexture;
            this.tempBackgroundColorName = defaults.BackgroundColorName;
            this.tempBackgroundColor = defaults.BackgroundColor;
            this.tempSumsBGColorName = defaults.SumsBackgroundColorName;
            this.tempSumsBGColor = defaults.SumsBackgroundColor;
            this.tempSumsTextColorName = defaults.SumsTextColorName;
            this.tempSumsTextColor = defaults.SumsTextColor;
            this.tempCellBGColorName = defaults.CellBackgroundColorName;
            this.tempCellBGColor = defaults.CellBackgroundColor;
            this.tempCellTextColorName = defaults.CellTextColorName;
            this.tempCellTextColor = defaults.CellTextColor;
            this.tempCellHoverColorName = defaults.CellHoverColorName;
            this.tempCellHoverColor = defaults.CellHoverColor;
            this.tempCellSelectionColorName = defaults.CellSelectionColorName;
            this.tempCellSelectionColor = defaults.CellSelectionColor;
            this.tempCellWarningColorName = defaults.CellWarningColorName;
            this.tempCellWarningColor = defaults.CellWarningColor;
            this.tempMenuTextColorName = defaults.MenuTextColorName;
            this.tempMenuTextColor = defaults.MenuTextColor;
            this.tempMenuSelectionColorName = defaults.MenuSelectionColorName;
            this.tempMenuSelectionColor = defaults.MenuSelectionColor;
            this.tempMenuTitleColorName = defaults.MenuTitleColorName;
            this.tempMenuTitleColor = defaults.MenuTitleColor;

            // Rebuilds the texture list exactly as LoadContent does, so the indices computed here
            // match the spinner's items.
            Int32 temp = 0;

            ResourceManager rm = new ResourceManager("CrossSums.Backgrounds", Assembly.GetExecutingAssembly());
            CultureInfo ci = CultureInfo.CurrentCulture;
            ResourceSet set = rm.GetResourceSet(ci, true, true);
            IDictionaryEnumerator dEnum = set.GetEnumerator();
            System.Collections.Generic.List<String> backgrounds = new System.Collections.Generic.List<string>();
            string tempVal = "";
            while (dEnum.MoveNext())
            {
                char[] working = dEnum.Key.ToString().ToCharArray();
                for (int i = 0; i < working.Length; i++)
                {
                    if (working[i] == '_')
                    {
                        working[i] = ' ';
                    }
                }

                string result = new String(working);
                backgrounds.Add(result);
                // The default texture name is matched against resource values, the same way
                // LoadContent matches the saved name.
                if (dEnum.Value.ToString() == this.tempBackgroundTexture)
                {
                    tempVal = result;
                }
            }
            backgrounds.Sort();
            // Unlike LoadContent's search loop, this uses IndexOf and clamps to 0. An unmatched
            // name gives -1, so the first sorted entry is chosen, which is the same result.
            temp = Math.Max(0, backgrounds.IndexOf(tempVal));
            this.bgTextureSpinnerEntry.Value = temp;

            // The color list is rebuilt in the same order as in LoadContent, because the spinners
            // hold only indices into their own item lists.
            List<PropertyInfo> properties = new List<PropertyInfo>(typeof(Color).GetProperties(BindingFlags.Static | BindingFlags.Public));
            properties.Sort(
                delegate(PropertyInfo propertyInfo1, PropertyInfo propertyInfo2)
                { return propertyInfo1.Name.CompareTo(propertyInfo2.Name); }
            );

            List<string> colors = new List<string>();

            foreach (PropertyInfo property in properties)
            {
                colors.Add(property.Name);
            }
            colors.Remove("TransparentBlack");
            colors.Remove("TransparentWhite");
            // Color indices are not clamped here; a default name missing from the list would give
            // -1.
            temp = colors.IndexOf(this.tempBackgroundColorName);
            this.bgColorSpinnerEntry.Value = temp;
            temp = colors.IndexOf(this.tempSumsBGColorName);
            this.sumsBGSpinnerEntry.Value = temp;
            temp = colors.IndexOf(this.tempSumsTextColorName);
            this.sumsTextSpinnerEntry.Value = temp;
            temp = colors.IndexOf(this.tempCellBGColorName);
            this.cellBGSpinnerEntry.Value = temp;
            temp = colors.IndexOf(this.tempCellTextColorName);
            this.cellTextSpinnerEntry.Value = temp;
            temp = colors.IndexOf(this.tempCellHoverColorName);
            this.cellHoverSpinnerEntry.Value = temp;
            temp = colors.IndexOf(this.tempCellSelectionColorName);
            this.cellSelectionSpinnerEntry.Value = temp;
            temp = colors.IndexOf(this.tempCellWarningColorName);
            this.cellWarningSpinnerEntry.Value = temp;
            temp = colors.IndexOf(this.tempMenuTextColorName);
            this.menuTextSpinnerEntry.Value = temp;
            temp = colors.IndexOf(this.tempMenuSelectionColorName);
            this.menuSelectionSpinnerEntry.Value = temp;
            temp = colors.IndexOf(this.tempMenuTitleColorName);
            this.menuTitleSpinnerEntry.Value = temp;
        }

        /// <summary>
        /// Turns the chosen display name back into a resource key by replacing spaces with
        /// underscores, then scans the resource set for that exact key. If no key matches, the
        /// preview texture stays as it was.
        /// </summary>
        private void bgTextureSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e)
        {
            char[] working = this.bgTextureSpinnerEntry.SelectedItem.ToCharArray();
            for (int i = 0; i < working.Length; i++)
            {
                if (working[i] == ' ')
                {
                    working[i] = '_';
                }
            }

            string entry = new String(working);

            ResourceManager rm = new ResourceManager("CrossSums.Backgrounds", Assembly.GetExecutingAssembly());
            CultureInfo ci = CultureInfo.CurrentCulture;
            ResourceSet set = rm.GetResourceSet(ci, true, true);
            IDictionaryEnumerator dEnum = set.GetEnumerator();
            while (dEnum.MoveNext())
            {
                if (dEnum.Key.ToString() == entry)
                {
                    // Unloads the texture previewed so far, but only if it is not the saved one,
                    // so the live background stays loaded while the player browses.
                    if (this.tempBackgroundTexture != PlayerOptions.BackgroundTexture)
                        TextureManager.RemoveTexture(this.tempBackgroundTexture);
                    // The new texture is registered under its own name. Draw shows the plain
                    // background color until it reports ReadyToRender.
                    this.tempBackgroundTexture = dEnum.Value.ToString();
                    TextureManager.AddTexture(new Engine.Textures.Texture(ScreenManager.Game, this.tempBackgroundTexture), this.tempBackgroundTexture);
                    break;
                }
            }
        }

        /// <summary>
        /// Each color handler reads the static Color property with the selected name through
        /// reflection; a null target is passed because the property is static. It stores the name
        /// and the value together so the pair never diverges.
        /// </summary>
        private void bgColorSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e)
        {
            PropertyInfo property = typeof(Color).GetProperty(this.bgColorSpinnerEntry.SelectedItem);

            object ret = property.GetValue(null, null);

            this.tempBackgroundColorName = this.bgColorSpinnerEntry.SelectedItem;

            this.tempBackgroundColor = (Color)ret;
        }

        /// <summary>
        /// Same lookup as the background color handler, applied to the sum tab background.
        /// </summary>
        private void sumsBGSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e)
        {
            PropertyInfo property = typeof(Color).GetProperty(this.sumsBGSpinnerEntry.SelectedItem);

            object ret = property.GetValue(null, null);

            this.tempSumsBGColorName = this.sumsBGSpinnerEntry.SelectedItem;

            this.tempSumsBGColor = (Color)ret;
        }

        /// <summary>
        /// Sets the color used for the sum numbers in the preview.
        /// </summary>
        private void sumsTextSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e)
        {
            PropertyInfo property = typeof(Color).GetProperty(this.sumsTextSpinnerEntry.SelectedItem);

            object ret = property.GetValue(null, null);

            this.tempSumsTextColorName = this.sumsTextSpinnerEntry.SelectedItem;

            this.tempSumsTextColor = (Color)ret;
        }

        /// <summary>
        /// Sets the fill tint of ordinary sample cells.
        /// </summary>
        private void cellBGSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e)
        {
            PropertyInfo property = typeof(Color).GetProperty(this.cellBGSpinnerEntry.SelectedItem);

            object ret = property.GetValue(null, null);

            this.tempCellBGColorName = this.cellBGSpinnerEntry.SelectedItem;

            this.tempCellBGColor = (Color)ret;
        }

        /// <summary>
        /// Sets the color of the digits drawn in each sample cell.
        /// </summary>
        private void cellTextSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e)
        {
            PropertyInfo property = typeof(Color).GetProperty(this.cellTextSpinnerEntry.SelectedItem);

            object ret = property.GetValue(null, null);

            this.tempCellTextColorName = this.cellTextSpinnerEntry.SelectedItem;

            this.tempCellTextColor = (Color)ret;
        }

        /// <summary>
        /// Sets the tint of the hover overlay on sample index 1.
        /// </summary>
        private void cellHoverSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e)
        {
            PropertyInfo property = typeof(Color).GetProperty(this.cellHoverSpinnerEntry.SelectedItem);

            object ret = property.GetValue(null, null);

            this.tempCellHoverColorName = this.cellHoverSpinnerEntry.SelectedItem;

            this.tempCellHoverColor = (Color)ret;
        }

        /// <summary>
        /// Sets the tint used on its own for the selected sample cell, index 2.
        /// </summary>
        private void cellSelectionSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e)
        {
            PropertyInfo property = typeof(Color).GetProperty(this.cellSelectionSpinnerEntry.SelectedItem);

            object ret = property.GetValue(null, null);

            this.tempCellSelectionColorName = this.cellSelectionSpinnerEntry.SelectedItem;

            this.tempCellSelectionColor = (Color)ret;
        }

        /// <summary>
        /// Sets the tint drawn over the cell background on sample index 3.
        /// </summary>
        private void cellWarningSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e)
        {
            PropertyInfo property = typeof(Color).GetProperty(this.cellWarningSpinnerEntry.SelectedItem);

            object ret = property.GetValue(null, null);

            this.tempCellWarningColorName = this.cellWarningSpinnerEntry.SelectedItem;

            this.tempCellWarningColor = (Color)ret;
        }

        /// <summary>
        /// Sets the color of unselected menu entries.
        /// </summary>
        private void menuTextSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e)
        {
            PropertyInfo property = typeof(Color).GetProperty(this.menuTextSpinnerEntry.SelectedItem);

            object ret = property.GetValue(null, null);

            this.tempMenuTextColorName = this.menuTextSpinnerEntry.SelectedItem;

            this.tempMenuTextColor = (Color)ret;
        }

        /// <summary>
        /// Sets the color of the highlighted entry and of the footer hint text.
        /// </summary>
        private void menuSelectionSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e)
        {
            PropertyInfo property = typeof(Color).GetProperty(this.menuSelectionSpinnerEntry.SelectedItem);

            object ret = property.GetValue(null, null);

            this.tempMenuSelectionColorName = this.menuSelectionSpinnerEntry.SelectedItem;

            this.tempMenuSelectionColor = (Color)ret;
        }

        /// <summary>
        /// Sets the color of the screen heading.
        /// </summary>
        private void menuTitleSpinnerEntry_Changed(object sender, PlayerIndexEventArgs e)
        {
            PropertyInfo property = typeof(Color).GetProperty(this.menuTitleSpinnerEntry.SelectedItem);

            object ret = property.GetValue(null, null);

            this.tempMenuTitleColorName = this.menuTitleSpinnerEntry.SelectedItem;

            this.tempMenuTitleColor = (Color)ret;
        }

        /// <summary>
        /// When the user cancels the colors screen.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Compares every temp name, Color and the texture name against PlayerOptions. A single
            // difference shows the save prompt; otherwise the screen closes directly through the
            // base cancel.
            if (this.PlayerOptions.BackgroundColorName != this.tempBackgroundColorName ||
                PlayerOptions.BackgroundColor != this.tempBackgroundColor ||
                PlayerOptions.BackgroundTexture != this.tempBackgroundTexture ||
                PlayerOptions.SumsBackgroundColorName != this.tempSumsBGColorName ||
                PlayerOptions.SumsBackgroundColor != this.tempSumsBGColor ||
                PlayerOptions.SumsTextColorName != this.tempSumsTextColorName ||
                PlayerOptions.SumsTextColor != this.tempSumsTextColor ||
                PlayerOptions.CellBackgroundColorName != this.tempCellBGColorName ||
                PlayerOptions.CellBackgroundColor != this.tempCellBGColor ||
                PlayerOptions.CellTextColorName != this.tempCellTextColorName ||
                PlayerOptions.CellTextColor != this.tempCellTextColor ||
                PlayerOptions.CellHoverColorName != this.tempCellHoverColorName ||
                PlayerOptions.CellHoverColor != this.tempCellHoverColor ||
                PlayerOptions.CellSelectionColorName != this.tempCellSelectionColorName ||
                PlayerOptions.CellSelectionColor != this.tempCellSelectionColor ||
                PlayerOptions.CellWarningColorName != this.tempCellWarningColorName ||
                PlayerOptions.CellWarningColor != this.tempCellWarningColor ||
                PlayerOptions.MenuTextColorName != this.tempMenuTextColorName ||
                PlayerOptions.MenuTextColor != this.tempMenuTextColor ||
                PlayerOptions.MenuSelectionColorName != this.tempMenuSelectionColorName ||
                PlayerOptions.MenuSelectionColor != this.tempMenuSelectionColor ||
                PlayerOptions.MenuTitleColorName != this.tempMenuTitleColorName ||
                PlayerOptions.MenuTitleColor != this.tempMenuTitleColor)
            {
                // Both outcomes of the prompt end by closing this screen; the prompt only decides
                // whether the edits are kept.
                MessageBoxScreen confirmOptionsMessageBox = new MessageBoxScreen(Resources.ConfirmSaveOptions, Resources.Yes, Resources.No);
                confirmOptionsMessageBox.Accepted += this.ConfirmSaveMessageBoxAccepted;
                confirmOptionsMessageBox.Cancelled += this.ConfirmSaveMessageBoxCancelled;
                ScreenManager.AddScreen(confirmOptionsMessageBox, playerIndex);
            }
            else
            {
                base.OnCancel(playerIndex);
            }
        }

        private void ConfirmSaveMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // When the texture changed, the old live texture is unloaded, and the already loaded
            // preview texture becomes the live one once its name is copied below.
            if (this.tempBackgroundTexture != PlayerOptions.BackgroundTexture)
                TextureManager.RemoveTexture(PlayerOptions.BackgroundTexture);
            // Copies every temp value into PlayerOptions, names and Colors alike, so later screens
            // see the new scheme.
            PlayerOptions.BackgroundTexture = this.tempBackgroundTexture;
            PlayerOptions.BackgroundColorName = this.tempBackgroundColorName;
            PlayerOptions.BackgroundColor = this.tempBackgroundColor;
            PlayerOptions.SumsBackgroundColorName = this.tempSumsBGColorName;
            PlayerOptions.SumsBackgroundColor = this.tempSumsBGColor;
            PlayerOptions.SumsTextColorName = this.tempSumsTextColorName;
            PlayerOptions.SumsTextColor = this.tempSumsTextColor;
            PlayerOptions.CellBackgroundColorName = this.tempCellBGColorName;
            PlayerOptions.CellBackgroundColor = this.tempCellBGColor;
            PlayerOptions.CellTextColorName = this.tempCellTextColorName;
            PlayerOptions.CellTextColor = this.tempCellTextColor;
            PlayerOptions.CellHoverColorName = this.tempCellHoverColorName;
            PlayerOptions.CellHoverColor = this.tempCellHoverColor;
            PlayerOptions.CellSelectionColorName = this.tempCellSelectionColorName;
            PlayerOptions.CellSelectionColor = this.tempCellSelectionColor;
            PlayerOptions.CellWarningColorName = this.tempCellWarningColorName;
            PlayerOptions.CellWarningColor = this.tempCellWarningColor;
            PlayerOptions.MenuTextColorName = this.tempMenuTextColorName;
            PlayerOptions.MenuTextColor = this.tempMenuTextColor;
            PlayerOptions.MenuSelectionColorName = this.tempMenuSelectionColorName;
            PlayerOptions.MenuSelectionColor = this.tempMenuSelectionColor;
            PlayerOptions.MenuTitleColorName = this.tempMenuTitleColorName;
            PlayerOptions.MenuTitleColor = this.tempMenuTitleColor;
            ((CrossSumsGame)ScreenManager.Game).DeviceManager.SaveThreaded(Storage.HardwareThread.Player);
            // Closes using the player index from the message box event rather than the one passed
            // to OnCancel.
            base.OnCancel(e.PlayerIndex);
        }

        private void ConfirmSaveMessageBoxCancelled(object sender, PlayerIndexEventArgs e)
        {
            // Discarding unloads the previewed texture if it differs from the saved one and points
            // tempBackgroundTexture back at the saved texture. The color temps are left as they
            // are because the screen closes next.
            if (this.tempBackgroundTexture != PlayerOptions.BackgroundTexture)
                TextureManager.RemoveTexture(this.tempBackgroundTexture);
            this.tempBackgroundTexture = PlayerOptions.BackgroundTexture;
            base.OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Returns to the options menu by loading a new BackgroundScreen and OptionsScreen through
        /// LoadingScreen, using the stored session type.
        /// </summary>
        private void OnBack(PlayerIndex playerIndex)
        {
            // Exit the options screen
            LoadingScreen.Load(ScreenManager, false, playerIndex,
                                                     new BackgroundScreen(),
                                                     new OptionsScreen(this.sessionType));
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            //START SPRITE BATCH, GRAPHICS DEVICE, & COLORS
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // Each color below takes its RGB from the temp value and uses TransitionAlpha as
            // alpha, so the whole screen fades with its transition.
            Color backgroundColor = new Color();
            backgroundColor.R = this.tempBackgroundColor.R;
            backgroundColor.G = this.tempBackgroundColor.G;
            backgroundColor.B = this.tempBackgroundColor.B;
            backgroundColor.A = TransitionAlpha;

            Color sumsBgColor = new Color();
            sumsBgColor.R = this.tempSumsBGColor.R;
            sumsBgColor.G = this.tempSumsBGColor.G;
            sumsBgColor.B = this.tempSumsBGColor.B;
            sumsBgColor.A = TransitionAlpha;

            Color cellBgColor = new Color();
            cellBgColor.R = this.tempCellBGColor.R;
            cellBgColor.G = this.tempCellBGColor.G;
            cellBgColor.B = this.tempCellBGColor.B;
            cellBgColor.A = TransitionAlpha;

            Color cellTextColor = new Color();
            cellTextColor.R = this.tempCellTextColor.R;
            cellTextColor.G = this.tempCellTextColor.G;
            cellTextColor.B = this.tempCellTextColor.B;
            cellTextColor.A = TransitionAlpha;

            Color sumsTextColor = new Color();
            sumsTextColor.R = this.tempSumsTextColor.R;
            sumsTextColor.G = this.tempSumsTextColor.G;
            sumsTextColor.B = this.tempSumsTextColor.B;
            sumsTextColor.A = TransitionAlpha;

            Color cellHoverColor = new Color();
            cellHoverColor.R = this.tempCellHoverColor.R;
            cellHoverColor.G = this.tempCellHoverColor.G;
            cellHoverColor.B = this.tempCellHoverColor.B;
            cellHoverColor.A = TransitionAlpha;

            Color cellSelectionColor = new Color();
            cellSelectionColor.R = this.tempCellSelectionColor.R;
            cellSelectionColor.G = this.tempCellSelectionColor.G;
            cellSelectionColor.B = this.tempCellSelectionColor.B;
            cellSelectionColor.A = TransitionAlpha;

            Color cellWarningColor = new Color();
            cellWarningColor.R = this.tempCellWarningColor.R;
            cellWarningColor.G = this.tempCellWarningColor.G;
            cellWarningColor.B = this.tempCellWarningColor.B;
            cellWarningColor.A = TransitionAlpha;

            Color menuTextColor = new Color();
            menuTextColor.R = this.tempMenuTextColor.R;
            menuTextColor.G = this.tempMenuTextColor.G;
            menuTextColor.B = this.tempMenuTextColor.B;
            menuTextColor.A = TransitionAlpha;

            Color menuSelectionColor = new Color();
            menuSelectionColor.R = this.tempMenuSelectionColor.R;
            menuSelectionColor.G = this.tempMenuSelectionColor.G;
            menuSelectionColor.B = this.tempMenuSelectionColor.B;
            menuSelectionColor.A = TransitionAlpha;

            Color menuTitleColor = new Color();
            menuTitleColor.R = this.tempMenuTitleColor.R;
            menuTitleColor.G = this.tempMenuTitleColor.G;
            menuTitleColor.B = this.tempMenuTitleColor.B;
            menuTitleColor.A = TransitionAlpha;

            // Reused for each texture: a texture is drawn only when it reports ReadyToRender.
            bool isDrawable = false;

            // The background covers the whole viewport. It is the selected texture stretched and
            // tinted by the background color, or a solid rectangle of that color while the texture
            // is not ready.
            Rectangle canvas = new Rectangle(0, 0, viewport.Width, viewport.Height);

            spriteBatch.Begin();
            isDrawable = TextureManager.GetTexture(this.tempBackgroundTexture).ReadyToRender;
            if (isDrawable)
                spriteBatch.Draw(TextureManager.GetTexture(this.tempBackgroundTexture).BaseTexture as Texture2D, canvas, backgroundColor);
            else
                spriteBatch.DrawRectangle(canvas, backgroundColor);
            spriteBatch.End();

            // Center the heading title
            Vector2 zeroVector = new Vector2(viewport.TitleSafeArea.Center.X, viewport.TitleSafeArea.Top);

            Vector2 stringCenter = new Vector2(FontManager.GetFont("MenuFont").MeasureString(MenuTitle).X / 2.0f, 0);
            float titleScale = 1.25f;

            // Squaring TransitionPosition makes the motion ease out. At position 0.5 the offset is
            // 0.25, so the title sits 25 pixels higher.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            zeroVector.Y -= transitionOffset * 100;

            spriteBatch.Begin();
            spriteBatch.DrawString(FontManager.GetFont("MenuFont"), MenuTitle, zeroVector, menuTitleColor,
                                    0, stringCenter, titleScale, SpriteEffects.None, 0);
            spriteBatch.End();
            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            Vector2 position = new Vector2(viewport.TitleSafeArea.Left,
                                                viewport.TitleSafeArea.Top + FontManager.GetFont("MenuFont").MeasureString(MenuTitle).Y * titleScale * 1.5f);

            // Entering, the menu slides in from the left by up to 256 pixels; leaving, it slides
            // right by up to 512. At offset 0.25 that is 64 pixels left, or 128 pixels right.
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            // Draw each menu entry in turn.
            spriteBatch.Begin();
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];

                // An entry is highlighted only while this screen is active, so no entry looks
                // selected while the save prompt is on top.
                bool isSelected = IsActive && (i == SelectedEntry);

                if (isSelected)
                {
                    // The highlighted entry uses the selection color on a backing of the
                    // background color at half the transition alpha.
                    menuEntry.Draw(FontManager.GetFont("Colors"), position, isSelected, gameTime, menuSelectionColor, new Color(backgroundColor.R, backgroundColor.G, backgroundColor.B, (byte)(TransitionAlpha / 2)));
                }
                else
                {
                    menuEntry.Draw(FontManager.GetFont("Colors"), position, isSelected, gameTime, menuTextColor, Color.Transparent);
                }

                // Entries are spaced at 85% of each entry's reported height.
                position.Y += menuEntry.GetHeight(this) * .85f;
            }
            spriteBatch.End();

            // Pad these
            Vector2 puzzleOffset = new Vector2(72, 72);
            char[] crosswordContent = _Solution.Grid.ToCharArray();

            // Builds a viewport over the right half of the screen, keeping the depth range. On a
            // 1280x720 screen it starts at X 640 and is 640 wide and 720 tall. Cell rectangles are
            // computed relative to it.
            Viewport newView = new Viewport();
            newView.MaxDepth = ScreenManager.GraphicsDevice.Viewport.MaxDepth;
            newView.MinDepth = ScreenManager.GraphicsDevice.Viewport.MinDepth;
            newView.X = ScreenManager.GraphicsDevice.Viewport.Width / 2;
            newView.Y = 0;
            newView.Width = ScreenManager.GraphicsDevice.Viewport.Width / 2;
            newView.Height = ScreenManager.GraphicsDevice.Viewport.Height;

            Viewport oldView = newView;

            ScreenManager.GraphicsDevice.Viewport = oldView;
            spriteBatch.Begin();

            // '.' marks a block, and blocks draw nothing; the sample grid has none, so all four
            // cells are drawn.
            for (int index = 0; index < crosswordContent.Length; index++)
            {
                if (crosswordContent[index] != '.')
                {
                    Rectangle cellRect = Helpers.GetCellRectangle(_Solution, index, puzzleOffset, oldView);

                    // The selected cell is filled only with the selection tint. Any other cell
                    // gets the cell background, and the warning cell gets a second pass with the
                    // warning tint on top.
                    isDrawable = TextureManager.GetTexture(TextureResources.CellBackground).ReadyToRender;
                    if (isDrawable && index == _SelectionIndex)
                    {
                        spriteBatch.Draw(TextureManager.GetTexture(TextureResources.CellBackground).BaseTexture as Texture2D, cellRect, cellSelectionColor);
                    }
                    else if (isDrawable)
                    {
                        spriteBatch.Draw(TextureManager.GetTexture(TextureResources.CellBackground).BaseTexture as Texture2D, cellRect, cellBgColor);
                        if (index == _WarningIndex)
                        {
                            spriteBatch.Draw(TextureManager.GetTexture(TextureResources.CellBackground).BaseTexture as Texture2D, cellRect, cellWarningColor);
                        }
                    }

                    // The hover texture is drawn over whatever fill the cell received.
                    isDrawable = TextureManager.GetTexture(TextureResources.CellHover).ReadyToRender;
                    if (isDrawable && index == _HoveredIndex)
                    {
                        spriteBatch.Draw(TextureManager.GetTexture(TextureResources.CellHover).BaseTexture as Texture2D, cellRect, cellHoverColor);
                    }

                    // The digit is drawn even if a texture is not ready yet, placed by
                    // Helpers.GetCellTextLocation within the cell rectangle.
                    spriteBatch.DrawString(FontManager.GetFont("Cell"), crosswordContent[index].ToString(), Helpers.GetCellTextLocation(FontManager.GetFont("Cell"), cellRect, crosswordContent[index].ToString()), cellTextColor);

                    // A side gets a sum tab when it lies on the grid edge or touches a '.' block.
                    // In the 2x2 sample, index 0 gets Above and Left, 1 Above and Right, 2 Below
                    // and Left, and 3 Below and Right.
                    Enumerations.SumLocations flags = Enumerations.SumLocations.None;

                    // index >= Width means the cell is not in the top row, so the cell one row up
                    // can be checked.
                    if (index >= _Solution.Width)
                    {//determine if there is a top
                        if (crosswordContent[index - _Solution.Width] == '.')
                        {
                            flags |= Enumerations.SumLocations.Above;
                            flags &= (Enumerations.SumLocations)(~0);
                        }
                    }
                    else
                    {
                        flags |= Enumerations.SumLocations.Above;
                        flags &= (Enumerations.SumLocations)(~0);
                    }

                    // index < Width * (Height - 1) means the cell is not in the bottom row; for
                    // the 2x2 sample this holds only for indices 0 and 1.
                    if (index < _Solution.Width * (_Solution.Height - 1))
                    {//determine if there is a bottom
                        if (crosswordContent[index + _Solution.Width] == '.')
                        {
                            flags |= Enumerations.SumLocations.Below;
                            flags &= (Enumerations.SumLocations)(~0);
                        }
                    }
                    else
                    {//determine if there is a bottom
                        flags |= Enumerations.SumLocations.Below;
                        flags &= (Enumerations.SumLocations)(~0);
                    }

                    // A nonzero column (index % Width) means there is a cell to the left.
                    if (index % _Solution.Width != 0)
                    {//determine if there is a left
                        if (crosswordContent[index - 1] == '.')
                        {
                            flags |= Enumerations.SumLocations.Left;
                            flags &= (Enumerations.SumLocations)(~0);
                        }
                    }
                    else
                    {//determine if there is a left
                        flags |= Enumerations.SumLocations.Left;
                        flags &= (Enumerations.SumLocations)(~0);
                    }

                    // A column other than Width - 1 means there is a cell to the right.
                    if (index % _Solution.Width != _Solution.Width - 1)
                    {//determine if there is a right
                        if (crosswordContent[index + 1] == '.')
                        {
                            flags |= Enumerations.SumLocations.Right;
                            flags &= (Enumerations.SumLocations)(~0);
                        }
                    }
                    else
                    {//determine if there is a right
                        flags |= Enumerations.SumLocations.Right;
                        flags &= (Enumerations.SumLocations)(~0);
                    }

                    // For each flagged side the tab texture is tinted with the sums background,
                    // then the run total from Helpers.GetSum is drawn in the sums text color. The
                    // number appears even while the tab texture is loading.
                    if (Helpers.CheckFlag(flags, Enumerations.SumLocations.Above))
                    {
                        Rectangle sumTopRect = Helpers.GetSumRectangle(Enumerations.SumLocations.Above, cellRect);
                        isDrawable = TextureManager.GetTexture(TextureResources.SumTop).ReadyToRender;
                        if (isDrawable)
                        {
                            spriteBatch.Draw(TextureManager.GetTexture(TextureResources.SumTop).BaseTexture as Texture2D, sumTopRect, sumsBgColor);
                        }
                        int sumTop = Helpers.GetSum(_Solution, index, Enumerations.SumLocations.Above);
                        spriteBatch.DrawString(FontManager.GetFont("Sum"), sumTop.ToString(), Helpers.GetSumTextLocation(FontManager.GetFont("Sum"), Enumerations.SumLocations.Above, sumTopRect, sumTop.ToString()), sumsTextColor);
                    }
                    // Same steps as the top tab, for the side below the cell.
                    if (Helpers.CheckFlag(flags, Enumerations.SumLocations.Below))
                    {
                        Rectangle sumBottomRect = Helpers.GetSumRectangle(Enumerations.SumLocations.Below, cellRect);
                        isDrawable = TextureManager.GetTexture(TextureResources.SumBottom).ReadyToRender;
                        if (isDrawable)
                        {
                            spriteBatch.Draw(TextureManager.GetTexture(TextureResources.SumBottom).BaseTexture as Texture2D, sumBottomRect, sumsBgColor);
                        }
                        int sumBottom = Helpers.GetSum(_Solution, index, Enumerations.SumLocations.Below);
                        spriteBatch.DrawString(FontManager.GetFont("Sum"), sumBottom.ToString(), Helpers.GetSumTextLocation(FontManager.GetFont("Sum"), Enumerations.SumLocations.Below, sumBottomRect, sumBottom.ToString()), sumsTextColor);
                    }
                    // Same steps, for the left side.
                    if (Helpers.CheckFlag(flags, Enumerations.SumLocations.Left))
                    {
                        Rectangle sumLeftRect = Helpers.GetSumRectangle(Enumerations.SumLocations.Left, cellRect);
                        isDrawable = TextureManager.GetTexture(TextureResources.SumLeft).ReadyToRender;
                        if (isDrawable)
                        {
                            spriteBatch.Draw(TextureManager.GetTexture(TextureResources.SumLeft).BaseTexture as Texture2D, sumLeftRect, sumsBgColor);
                        }
                        int sumLeft = Helpers.GetSum(_Solution, index, Enumerations.SumLocations.Left);
                        spriteBatch.DrawString(FontManager.GetFont("Sum"), sumLeft.ToString(), Helpers.GetSumTextLocation(FontManager.GetFont("Sum"), Enumerations.SumLocations.Left, sumLeftRect, sumLeft.ToString()), sumsTextColor);
                    }
                    // Same steps, for the right side.
                    if (Helpers.CheckFlag(flags, Enumerations.SumLocations.Right))
                    {
                        Rectangle sumRightRect = Helpers.GetSumRectangle(Enumerations.SumLocations.Right, cellRect);
                        isDrawable = TextureManager.GetTexture(TextureResources.SumRight).ReadyToRender;
                        if (isDrawable)
                        {
                            spriteBatch.Draw(TextureManager.GetTexture(TextureResources.SumRight).BaseTexture as Texture2D, sumRightRect, sumsBgColor);
                        }
                        int sumRight = Helpers.GetSum(_Solution, index, Enumerations.SumLocations.Right);
                        spriteBatch.DrawString(FontManager.GetFont("Sum"), sumRight.ToString(), Helpers.GetSumTextLocation(FontManager.GetFont("Sum"), Enumerations.SumLocations.Right, sumRightRect, sumRight.ToString()), sumsTextColor);
                    }
                }
            }
            spriteBatch.End();

            // Restores the full-screen viewport saved at the start of Draw, so the footer and
            // later screens draw across the whole display.
            ScreenManager.GraphicsDevice.Viewport = viewport;

            // The button hints are drawn only while this screen is active.
            if (IsActive)
            {
                spriteBatch.Begin();
                // Measures the B glyph at 0.75 scale and places it in the bottom-right corner of
                // the title-safe area. The return text sits to its left, vertically centered on
                // the glyph.
                Vector2 faceSize = FontManager.GetFont("ControllerSpriteFont").MeasureString(ControllerFont.B) * .75f;
                Vector2 startPos = new Vector2(viewport.TitleSafeArea.Right - faceSize.X,
                                               viewport.TitleSafeArea.Bottom - faceSize.Y);
                Vector2 strSize = FontManager.GetFont("MenuFont").MeasureString(Resources.ReturnToOptionsScreen);
                Vector2 txtPos = startPos + new Vector2(-strSize.X, faceSize.Y / 2 - strSize.Y / 2);

                // The Y glyph goes in the bottom-left corner, with the restore-defaults text to
                // its right, centered the same way.
                Vector2 restoreForce = new Vector2(viewport.TitleSafeArea.Left,
                                               viewport.TitleSafeArea.Bottom - faceSize.Y);
                Vector2 restoreStrSize = FontManager.GetFont("MenuFont").MeasureString(Resources.RestoreDefaults);
                Vector2 restoreStr = restoreForce + new Vector2(faceSize.X, faceSize.Y / 2 - restoreStrSize.Y / 2);

                // The glyphs are drawn white with the transition alpha so they fade in step with
                // the text.
                Color faceColor = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

                spriteBatch.DrawString(FontManager.GetFont("ControllerSpriteFont"), ControllerFont.B, startPos, faceColor, 0, Vector2.Zero, .75f, SpriteEffects.None, 0);
                spriteBatch.DrawString(FontManager.GetFont("MenuFont"), Resources.ReturnToOptionsScreen, txtPos, menuSelectionColor);

                //restore values
                spriteBatch.DrawString(FontManager.GetFont("ControllerSpriteFont"), ControllerFont.Y, restoreForce, faceColor, 0, Vector2.Zero, .75f, SpriteEffects.None, 0);
                spriteBatch.DrawString(FontManager.GetFont("MenuFont"), Resources.RestoreDefaults, restoreStr, menuSelectionColor);
                spriteBatch.End();
            }

            // During a transition the back buffer fade is given 255 - TransitionAlpha, which grows
            // as the screen becomes more transparent.
            if (TransitionPosition > 0)
            {
                ScreenManager.FadeBackBufferToBackgroundColor(255 - TransitionAlpha);
            }
        }

        #endregion
    }
}
