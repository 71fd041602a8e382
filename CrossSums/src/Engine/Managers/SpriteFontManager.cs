using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Managers
{
    /// <summary>Loads sprite fonts from content and holds them by name.</summary>
    public class SpriteFontManager : GameComponent
    {
        private readonly Dictionary<string, SpriteFont> fonts = new Dictionary<string, SpriteFont>();

        public SpriteFontManager(Game game) : base(game) { }

        /// <summary>Loads the font asset under the name, unless the name is already taken.</summary>
        public void AddFont(string name, string asset)
        {
            if (GetFont(name) != null)
                return;

            // Loaded outside the lock: off the main thread the load waits for the main thread,
            // which may be reading fonts meanwhile.
            SpriteFont font = Game.Content.Load<SpriteFont>(asset);
            lock (fonts)
            {
                if (!fonts.ContainsKey(name))
                    fonts.Add(name, font);
            }
        }

        /// <summary>The font added under the name, or null.</summary>
        public SpriteFont GetFont(string name)
        {
            lock (fonts)
            {
                SpriteFont font;
                fonts.TryGetValue(name, out font);
                return font;
            }
        }
    }
}
