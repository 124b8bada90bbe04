/*
 * Fulfils the texture interface with one still image: timing, play and pause calls do nothing, and
 * Load ignores the frame count and rate.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace OrboxC.Core.Components.Wrappers
{
    /// <summary>
    /// Статическая текстура в виде единичного элемента анимации.
    /// </summary>
    public class StaticTexture : ITexture
    {
        /// <summary>
        /// Событие по завершении анимации
        /// </summary>
        public event EventHandler AnimationComplete;

        private Texture2D Sprite { get; set; }

        public  void UpdateFrame(float elapsed)
        {
            
        }

        public void DrawFrame(SpriteBatch batch, Vector2 position)
        {
            DrawFrame(batch, position, Color.White);
        }

        public void DrawFrame(SpriteBatch batch, Vector2 position, Color color)
        {
            // Raised on every draw call, before the sprite check, so subscribers hear it each
            // frame even when nothing is loaded.
            if (AnimationComplete != null)
                AnimationComplete(this, EventArgs.Empty);

            if (Sprite == null || Sprite.IsDisposed)
                return;
            batch.Draw(Sprite, position, color);
        }

        /// <summary>
        /// Passes every drawing argument straight to SpriteBatch, unlike the shorter overloads,
        /// which use no rotation, scale or depth.
        /// </summary>
        public void DrawFrame(SpriteBatch batch, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            if (AnimationComplete != null)
                AnimationComplete(this, EventArgs.Empty);

            if (Sprite == null || Sprite.IsDisposed)
                return;
            batch.Draw(Sprite, position, sourceRectangle, color, rotation, origin, scale, effects, layerDepth);
        }

        public void Load(ContentManager content, string asset, int frameCount, int framesPerSec)
        {
            if (!string.IsNullOrEmpty(asset))
            {
                // Assets are looked up under the images folder; an empty name leaves Sprite as it
                // was, so drawing does nothing if none was ever loaded.
                Sprite = content.Load<Texture2D>(Path.Combine("images", asset));
            }
        }
        public void Play()
        {
            
        }

        public void Stop()
        {
           
        }

        public void Pause()
        {
            
        }

    }
}
