/*
 * Plays a sprite sheet whose frames sit side by side in one horizontal strip. It advances one
 * frame per UpdateFrame call once enough time has built up, and cuts each frame out by column when
 * drawn. Load must run before UpdateFrame or DrawFrame, as it sets the frame count and timing.
 * Pause, Play, Stop and Reset act on the shared frame and paused state, and an AnimationComplete
 * handler may call them.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Entities;

namespace OrboxC.Core.Components.Wrappers
{
    public class AnimatedTexture : ITexture
    {
        private int framecount;
        private float timePerFrame;
        private int frame;
        private float totalElapsed;
        private bool paused;

        public float Rotation;
        public float Scale;
        public float Depth;
        public Vector2 Origin;
        private Texture2D Sprite { get; set; }
        /// <summary>
        /// Defaults to zero origin, no rotation, unit scale and a layer depth of 1.
        /// </summary>
        public AnimatedTexture() : this(Vector2.Zero, 0f, 1f, 1f)
        {
        }

        public AnimatedTexture(Vector2 origin, float rotation, float scale, float depth)
        {
            Origin = origin;
            Rotation = rotation;
            Scale = scale;
            Depth = depth;
        }

        /// <summary>
        /// Событие по завершении анимации
        /// </summary>
        public event EventHandler AnimationComplete;

        /// <summary>
        /// Load our content.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="asset"></param>
        /// <param name="frameCount">Количество кадров анимации.</param>
        /// <param name="framesPerSec">Кадров в секунду.</param>
        public void Load(ContentManager content, string asset, int frameCount, int framesPerSec)
        {
            framecount = frameCount;
            if (!string.IsNullOrEmpty(asset))
            {
                // An empty asset name keeps any sprite already loaded while still resetting the
                // timing below.
                Sprite = content.Load<Texture2D>(Path.Combine("images", asset));
            }
            // Each frame lasts half of one over framesPerSec seconds: at 10 frames per second that
            // is 0.05 seconds.
            timePerFrame = 0.5f / framesPerSec;
            frame = 0;
            totalElapsed = 0f;
            paused = false;
        }

        /// <summary>
        /// Обновить кадр.
        /// </summary>
        /// <param name="elapsed"></param>
        public void UpdateFrame(float elapsed)
        {
            if (paused)
                return;
            totalElapsed += elapsed;
            if (totalElapsed > timePerFrame)
            {
                // The event fires just before wrapping from the last frame back to the first, so a
                // handler sees the last frame still current.
                if (frame + 1 == framecount && AnimationComplete != null)
                {
                    AnimationComplete(this, EventArgs.Empty);
                }

                // Re-checked because the handler may have paused; then the frame stays on the last
                // one instead of wrapping.
                if(!paused)
                {
                    frame++;
                    // Keep the Frame between 0 and the total frames, minus one.
                    frame %= framecount;
                    // Subtracting rather than zeroing keeps leftover time, though only one frame
                    // advances per call even after a long gap.
                    totalElapsed -= timePerFrame;
                }

                
            }
        }

        public void DrawFrame(SpriteBatch batch, Vector2 position)
        {
            DrawFrame(batch, frame, position);
        }

        public void DrawFrame(SpriteBatch batch, Vector2 position, Color color)
        {
            DrawFrame(batch, frame, position, color);
        }

        /// <summary>
        /// Only position and color are used; rotation, origin, scale and depth come from the
        /// object's fields.
        /// </summary>
        public void DrawFrame(SpriteBatch batch, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            DrawFrame(batch, frame, position, color);
        }

        public void DrawFrame(SpriteBatch batch, int frame, Vector2 position)
        {
            DrawFrame(batch, frame, position, Color.White);
        }

        public void DrawFrame(SpriteBatch batch, int frame, Vector2 position, Color color)
        {
            if (Sprite == null || Sprite.IsDisposed)
                return;

            // framecount must be at least 1; with a 320-pixel sheet and 10 frames, frame 3 is the
            // 32-pixel column starting at x 96.
            var frameSize = Sprite.Width / framecount;
            var source = new Rectangle(frameSize * frame, 0, frameSize, Sprite.Height);
            batch.Draw(Sprite, position, source, color, Rotation, Origin, Scale, SpriteEffects.None, Depth);
        }

        #region Animation Commands
        /// <summary>
        /// Пауза.
        /// </summary>
        public bool IsPaused
        {
            get { return paused; }
        }

        /// <summary>
        /// Начать заново.
        /// </summary>
        public void Reset()
        {
            frame = 0;
            totalElapsed = 0f;
        }

        /// <summary>
        /// Остановить
        /// </summary>
        public void Stop()
        {
            // Pauses first, then rewinds, so the animation rests on frame 0 until Play.
            Pause();
            Reset();
        }

        /// <summary>
        /// Play the animation.
        /// </summary>
        public void Play()
        {
            paused = false;
        }

        /// <summary>
        /// Pause the animation
        /// </summary>
        public void Pause()
        {
            paused = true;
        }
        #endregion


    }
}
