/*
 * Holds a player's savable display and audio settings and raises DataChanged after any of them is
 * set. Field initializers are the only source of defaults: the Restore methods, and the busy
 * screen when no options are loaded, read them from a freshly constructed instance. Each color is
 * kept twice, as a display name and as a Color, and each audio switch as a string such as "On" and
 * as a bool; the two halves of a pair are set independently, so callers must keep them in step.
 * Changes inside the attached used-puzzle collection are forwarded through the same event.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Storage;

namespace CrossSums.SaveData
{
    public class PlayerOptions : ISavable
    {
        /// <summary>
        /// The default background comes from the Backgrounds constants; none of the Restore methods
        /// change this value.
        /// </summary>
        private string _BackgroundTexture = Backgrounds.Gradient;
        /// <summary>
        /// Each name starts out matching the Color on the next line, as with "SteelBlue" and
        /// Color.SteelBlue here; nothing in this class keeps the two matched after that.
        /// </summary>
        private string _BackgroundColorName = "SteelBlue";
        private Color _BackgroundColor = Color.SteelBlue;
        private string _SumsBGColorName = "White";
        private Color _SumsBGColor = Color.White;
        private string _SumsTextColorName = "Black";
        private Color _SumsTextColor = Color.Black;
        private string _CellBGColorName = "SteelBlue";
        private Color _CellBGColor = Color.SteelBlue;
        private string _CellTextColorName = "BlanchedAlmond";
        private Color _CellTextColor = Color.BlanchedAlmond;
        private string _CellHoverColorName = "Honeydew";
        private Color _CellHoverColor = Color.Honeydew;
        private string _CellSelectionColorName = "LightSeaGreen";
        private Color _CellSelectionColor = Color.LightSeaGreen;
        private string _CellWarningColorName = "Red";
        private Color _CellWarningColor = Color.Red;
        private string _MenuTextColorName = "Black";
        private Color _MenuTextColor = Color.Black;
        private string _MenuSelectionColorName = "AliceBlue";
        private Color _MenuSelectionColor = Color.AliceBlue;
        private string _MenuTitleColorName = "Silver";
        private Color _MenuTitleColor = Color.Silver;
        /// <summary>
        /// _Music and _IsMusicEnabled, like _SFX and _IsSFXEnabled below, start as "On" and true,
        /// and this class sets each one separately.
        /// </summary>
        private string _Music = "On";
        private bool _IsMusicEnabled = true;
        private string _SFX = "On";
        private bool _IsSFXEnabled = true;

        /// <summary>
        /// If there is any data in the object, run the changed event
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// Texture to use for the background of the game
        /// </summary>
        public string BackgroundTexture
        {
            get { return _BackgroundTexture; }
            set
            {
                // Every setter in this class follows this shape: store the value, then raise
                // DataChanged with this object as sender and null args, even when the new value
                // equals the old one, so handlers must not read the event args.
                _BackgroundTexture = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the background texture during the game
        /// </summary>
        public string BackgroundColorName
        {
            get { return _BackgroundColorName; }
            set
            {
                _BackgroundColorName = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the background texture during the game
        /// </summary>
        public Color BackgroundColor
        {
            // Color is a value type, so changing a component of the returned copy neither alters
            // the stored setting nor raises DataChanged; assign a whole Color instead.
            get { return _BackgroundColor; }
            set
            {
                // Setting the Color does not update BackgroundColorName, nor the reverse;
                // RestoreColorDefaults assigns both members of every pair.
                _BackgroundColor = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Sums Background Color Name
        /// </summary>
        public string SumsBackgroundColorName
        {
            get { return _SumsBGColorName; }
            set
            {
                _SumsBGColorName = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Sums Background Color
        /// </summary>
        public Color SumsBackgroundColor
        {
            get { return _SumsBGColor; }
            set
            {
                _SumsBGColor = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Sums Text Color Name
        /// </summary>
        public string SumsTextColorName
        {
            get { return _SumsTextColorName; }
            set
            {
                _SumsTextColorName = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Sums Text Color
        /// </summary>
        public Color SumsTextColor
        {
            get { return _SumsTextColor; }
            set
            {
                _SumsTextColor = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the cell background in the game
        /// </summary>
        public string CellBackgroundColorName
        {
            // Backed by _CellBGColorName; like every string setter here it accepts any value,
            // including null, without checking that it names a real color.
            get { return _CellBGColorName; }
            set
            {
                _CellBGColorName = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the cell background in the game
        /// </summary>
        public Color CellBackgroundColor
        {
            get { return _CellBGColor; }
            set
            {
                _CellBGColor = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the cell text in the game
        /// </summary>
        public string CellTextColorName
        {
            get { return _CellTextColorName; }
            set
            {
                _CellTextColorName = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the cell text in the game
        /// </summary>
        public Color CellTextColor
        {
            get { return _CellTextColor; }
            set
            {
                _CellTextColor = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the background when the cursor is over the cell
        /// </summary>
        public string CellHoverColorName
        {
            get { return _CellHoverColorName; }
            set
            {
                _CellHoverColorName = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the background when the cursor is over the cell
        /// </summary>
        public Color CellHoverColor
        {
            get { return _CellHoverColor; }
            set
            {
                _CellHoverColor = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the background when the cell is selected
        /// </summary>
        public string CellSelectionColorName
        {
            get { return _CellSelectionColorName; }
            set
            {
                _CellSelectionColorName = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the background when the cell is selected
        /// </summary>
        public Color CellSelectionColor
        {
            get { return _CellSelectionColor; }
            set
            {
                _CellSelectionColor = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }
        
        /// <summary>
        /// Color of the background when a cell fails verification
        /// </summary>
        public string CellWarningColorName
        {
            get { return _CellWarningColorName; }
            set
            {
                _CellWarningColorName = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the background when a cell fails verification
        /// </summary>
        public Color CellWarningColor
        {
            get { return _CellWarningColor; }
            set
            {
                _CellWarningColor = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the menu text
        /// </summary>
        public string MenuTextColorName
        {
            get { return _MenuTextColorName; }
            set
            {
                _MenuTextColorName = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the menu text
        /// </summary>
        public Color MenuTextColor
        {
            get { return _MenuTextColor; }
            set
            {
                _MenuTextColor = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the selected menu item
        /// </summary>
        public string MenuSelectionColorName
        {
            get { return _MenuSelectionColorName; }
            set
            {
                _MenuSelectionColorName = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the selected menu item
        /// </summary>
        public Color MenuSelectionColor
        {
            get { return _MenuSelectionColor; }
            set
            {
                _MenuSelectionColor = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the title on the menu screens
        /// </summary>
        public string MenuTitleColorName
        {
            get { return _MenuTitleColorName; }
            set
            {
                _MenuTitleColorName = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Color of the title on the menu screens
        /// </summary>
        public Color MenuTitleColor
        {
            get { return _MenuTitleColor; }
            set
            {
                _MenuTitleColor = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// On or Off music
        /// </summary>
        public string Music
        {
            get { return _Music; }
            set
            {
                // Setting Music leaves IsMusicEnabled unchanged, and the reverse.
                _Music = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Is music enabled
        /// </summary>
        public bool IsMusicEnabled
        {
            get { return _IsMusicEnabled; }
            set
            {
                _IsMusicEnabled = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// On or Off sfx
        /// </summary>
        public string SFX
        {
            // Accepts any string; nothing here checks that it is "On" or any other expected word.
            get { return _SFX; }
            set
            {
                _SFX = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Starts null, and none of the Restore methods touch it, so a new PlayerOptions, including
        /// the ones built as default sources, has no collection attached.
        /// </summary>
        private UsedPuzzleCollection _UsedPuzzles;
        public UsedPuzzleCollection UsedPuzzles
        {
            get { return _UsedPuzzles; }
            set
            {
                // Skips all work when the value compares equal to the current one, so assigning
                // the same collection again neither raises DataChanged nor subscribes the handler
                // a second time, which would forward each change twice.
                if (_UsedPuzzles != value)
                {
                    // Detaches from the outgoing collection first so its later changes are no
                    // longer reported as changes to these options; removing a freshly built
                    // delegate works because delegates match on target and method.
                    if (_UsedPuzzles != null)
                        _UsedPuzzles.DataChanged -= new EventHandler(_UsedPuzzles_DataChanged);
                    _UsedPuzzles = value;
                    // Raised after the field is replaced, so handlers already see the new
                    // collection; null is an accepted value and leaves nothing attached.
                    if (DataChanged != null)
                        DataChanged(this, null);
                    // From here on, each DataChanged raised by the new collection is forwarded
                    // once by the handler below.
                    if (_UsedPuzzles != null)
                        _UsedPuzzles.DataChanged += new EventHandler(_UsedPuzzles_DataChanged);
                }
            }
        }

        /// <summary>
        /// Re-raises with this object as sender and null args, so listeners see one source for both
        /// direct setting changes and used-puzzle changes; the collection's own sender and args are
        /// dropped.
        /// </summary>
        void _UsedPuzzles_DataChanged(object sender, EventArgs e)
        {
            if (DataChanged != null)
                DataChanged(this, null);
        }

        /// <summary>
        /// Is sfx enabled
        /// </summary>
        public bool IsSFXEnabled
        {
            // Same store-then-notify shape as the other setters; this bool pairs with the SFX
            // string above and is not updated by it.
            get { return _IsSFXEnabled; }
            set
            {
                _IsSFXEnabled = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Restore defaults
        /// </summary>
        public void RestoreDefaults()
        {
            // Audio first, then colors, for 4 plus 22 property assignments that each raise
            // DataChanged, so one call raises it 26 times when a handler is attached;
            // BackgroundTexture and UsedPuzzles are left as they are.
            RestoreAudioDefaults();
            RestoreColorDefaults();
        }

        /// <summary>
        /// Restore color defaults
        /// </summary>
        public void RestoreColorDefaults()
        {
            // A fresh instance carries the field-initializer defaults and has no handlers, so
            // building it raises nothing; only the assignments below on this object raise events.
            PlayerOptions defaults = new PlayerOptions();

            // Every Color is assigned together with its name so the pairs agree again; for
            // example, BackgroundColor becomes Color.SteelBlue and BackgroundColorName becomes
            // "SteelBlue".
            BackgroundColor = defaults.BackgroundColor;
            BackgroundColorName = defaults.BackgroundColorName;
            CellBackgroundColor = defaults.CellBackgroundColor;
            CellBackgroundColorName = defaults.CellBackgroundColorName;
            CellHoverColor = defaults.CellHoverColor;
            CellHoverColorName = defaults.CellHoverColorName;
            CellSelectionColor = defaults.CellSelectionColor;
            CellSelectionColorName = defaults.CellSelectionColorName;
            CellTextColor = defaults.CellTextColor;
            CellTextColorName = defaults.CellTextColorName;
            CellWarningColor = defaults.CellWarningColor;
            CellWarningColorName = defaults.CellWarningColorName;
            MenuSelectionColor = defaults.MenuSelectionColor;
            MenuSelectionColorName = defaults.MenuSelectionColorName;
            MenuTextColor = defaults.MenuTextColor;
            MenuTextColorName = defaults.MenuTextColorName;
            MenuTitleColor = defaults.MenuTitleColor;
            MenuTitleColorName = defaults.MenuTitleColorName;
            SumsBackgroundColor = defaults.SumsBackgroundColor;
            SumsBackgroundColorName = defaults.SumsBackgroundColorName;
            SumsTextColor = defaults.SumsTextColor;
            SumsTextColorName = defaults.SumsTextColorName;
        }

        /// <summary>
        /// Restore audio defaults
        /// </summary>
        public void RestoreAudioDefaults()
        {
            // Works the same way as RestoreColorDefaults, copying from a new instance both bools
            // and both strings, which gives true, true, "On" and "On", with one DataChanged per
            // assignment.
            PlayerOptions defaults = new PlayerOptions();
            IsMusicEnabled = defaults.IsMusicEnabled;
            IsSFXEnabled = defaults.IsSFXEnabled;
            Music = defaults.Music;
            SFX = defaults.SFX;
        }
    }
}
