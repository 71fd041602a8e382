using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Extensions
{
    public static class SpriteBatchExtensions
    {
        /// <summary>One white pixel for each graphics device, stretched to fill rectangles.</summary>
        private static readonly ConditionalWeakTable<GraphicsDevice, Texture2D> Pixels = new ConditionalWeakTable<GraphicsDevice, Texture2D>();

        /// <summary>
        /// Fills the rectangle with the colour, inside a Begin/End pair. The colour is taken as
        /// XNA 3.1 gave it, not premultiplied by its alpha.
        /// </summary>
        public static void DrawRectangle(this SpriteBatch spriteBatch, Rectangle rectangle, Color color)
        {
            Texture2D pixel = Pixels.GetValue(spriteBatch.GraphicsDevice, device =>
            {
                Texture2D texture = new Texture2D(device, 1, 1);
                texture.SetData(new[] { Color.White });
                return texture;
            });
            spriteBatch.Draw(pixel, rectangle, Color.FromNonPremultiplied(color.R, color.G, color.B, color.A));
        }
    }
}
