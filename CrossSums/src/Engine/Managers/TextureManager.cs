using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Engine.Textures;

namespace Engine.Managers
{
    /// <summary>Holds the game's textures by name; screens on loading threads add to it too.</summary>
    public class TextureManager : GameComponent
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public TextureManager(Game game) : base(game) { }

        /// <summary>Adds the texture under the name, unless the name is already taken.</summary>
        public void AddTexture(Texture texture, string name)
        {
            lock (textures)
            {
                if (!textures.ContainsKey(name))
                    textures.Add(name, texture);
            }
        }

        /// <summary>The texture added under the name, or null.</summary>
        public Texture GetTexture(string name)
        {
            lock (textures)
            {
                Texture texture;
                textures.TryGetValue(name, out texture);
                return texture;
            }
        }

        public void RemoveTexture(string name)
        {
            lock (textures)
                textures.Remove(name);
        }
    }
}
