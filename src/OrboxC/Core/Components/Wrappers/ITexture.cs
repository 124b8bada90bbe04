using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace OrboxC.Core.Components.Wrappers
{
    /// <summary>
    /// Provide access to functionality IAnimatedTexture 
    /// </summary>
    public interface ITexture
    {
        /// <summary>
        /// Run animation 
        /// </summary>
        void Play();

        /// <summary>
        /// Stop animation, It reaching the end of the index zero  
        /// </summary>
        void Stop();

        /// <summary>
        /// Freeze the animation 
        /// </summary>
        void Pause();

        /// <summary>
        /// Load content to the system 
        /// </summary>
        /// <param name="content">Way to the file,ointed in RootDirectory</param>
        /// <param name="asset"></param>
        /// <param name="frameCount">amount of output images in horizontal line, that includes distant time inclusive</param>
        /// <param name="framesPerSec">Running speed. Preferred amount: 20-30</param>
        void Load(ContentManager content, string asset, int frameCount, int framesPerSec);

        /// <summary>
        /// Update elapsed time
        /// </summary>
        /// <param name="elapsed"></param>
        void UpdateFrame(float elapsed);        
        
        /// <summary>
        /// Draws the current frame at the given position.
        /// </summary>
        void DrawFrame(SpriteBatch batch, Vector2 position);

        /// <summary>
        /// Same as the basic draw, but tinted with color.
        /// </summary>
        void DrawFrame(SpriteBatch batch, Vector2 position, Color color);

        /// <summary>
        /// The full SpriteBatch form, taking source rectangle, rotation, origin, scale, effects and
        /// depth.
        /// </summary>
        void DrawFrame(SpriteBatch batch, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation,
            Vector2 origin, float scale, SpriteEffects effects, float layerDepth);

        /// <summary>
        /// Raised when a playback run finishes.
        /// </summary>
        event EventHandler AnimationComplete;
    }

}
