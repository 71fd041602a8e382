/*
 * Keeps a list of short messages and draws them stacked at the top right of the title-safe area,
 * right-aligned, oldest first. ShowMessage adds to the list, and may be called from other threads.
 * Update ages the messages and drops those that have run their time. Draw fades each message in
 * and out by its age. All three lock the list, so adding, ageing and drawing never overlap.
 */
using System;
using System.Collections.Generic;
using Engine.Interfaces;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Components
{
    /// <summary>
    /// Draws notification messages at the top right of the screen, each fading in, staying a
    /// while and fading out. It registers itself as the game's IMessageDisplay service.
    /// </summary>
    public class MessageDisplayComponent : DrawableGameComponent, IMessageDisplay
    {
        private static readonly TimeSpan FadeInTime = TimeSpan.FromSeconds(0.25);
        /// <summary>
        /// The whole life of a message: the fade-out happens inside these 3 seconds, not after
        /// them.
        /// </summary>
        private static readonly TimeSpan ShowTime = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Taken from the end of ShowTime, so a message starts fading at 2.5 s of age.
        /// </summary>
        private static readonly TimeSpan FadeOutTime = TimeSpan.FromSeconds(0.5);

        private class Message
        {
            public string Text;
            public TimeSpan Age;
        }

        /// <summary>
        /// Shared between ShowMessage callers and the game loop, so every access locks it.
        /// </summary>
        private readonly List<Message> messages = new List<Message>();
        private SpriteBatch spriteBatch;
        private SpriteFont font;

        public MessageDisplayComponent(Game game) : base(game)
        {
            game.Services.AddService(typeof(IMessageDisplay), this);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Game.Content.Load<SpriteFont>("Fonts/menuFont");
        }

        public void ShowMessage(string message)
        {
            lock (messages)
                messages.Add(new Message { Text = message });
        }

        public override void Update(GameTime gameTime)
        {
            lock (messages)
            {
                foreach (Message message in messages)
                    message.Age += gameTime.ElapsedGameTime;
                // A message is gone once Age reaches ShowTime, which is also where the fade-out
                // alpha reaches 0.
                messages.RemoveAll(message => message.Age >= ShowTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            lock (messages)
            {
                // Returns before Begin, so an empty list draws nothing and never opens the batch.
                if (messages.Count == 0)
                    return;

                Rectangle safeArea = GraphicsDevice.Viewport.TitleSafeArea;
                Vector2 position = new Vector2(safeArea.Right, safeArea.Top);
                spriteBatch.Begin();
                foreach (Message message in messages)
                {
                    float alpha = 1;
                    // Fade in, for example an age of 0.1 s gives 0.1 / 0.25 = 0.4. Fade out, for
                    // example an age of 2.75 s gives (3 - 2.75) / 0.5 = 0.5.
                    if (message.Age < FadeInTime)
                        alpha = (float)(message.Age.TotalSeconds / FadeInTime.TotalSeconds);
                    else if (message.Age > ShowTime - FadeOutTime)
                        alpha = (float)((ShowTime - message.Age).TotalSeconds / FadeOutTime.TotalSeconds);

                    Vector2 size = font.MeasureString(message.Text);
                    // The text's right edge sits on the safe area's right edge. Color.White *
                    // alpha scales every channel, which fades the text with premultiplied alpha.
                    spriteBatch.DrawString(font, message.Text, position - new Vector2(size.X, 0), Color.White * alpha);
                    position.Y += size.Y;
                }
                spriteBatch.End();
            }
        }
    }
}
