using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Textures
{
    /// <summary>A texture asset loaded from the game's content.</summary>
    public class Texture
    {
        /// <summary>The loaded texture.</summary>
        public Microsoft.Xna.Framework.Graphics.Texture BaseTexture { get; private set; }

        /// <summary>True once the asset has been loaded and can be drawn.</summary>
        public bool ReadyToRender { get; private set; }

        /// <summary>Loads the asset at once, so callers that wait for ReadyToRender never wait long.</summary>
        public Texture(Game game, string asset)
        {
            BaseTexture = game.Content.Load<Texture2D>(asset);
            ReadyToRender = true;
        }
    }
}
