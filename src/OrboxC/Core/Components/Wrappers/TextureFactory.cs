/*
 * Creates and loads ITexture instances. The generic and shorter overloads all funnel into the last
 * one, filling in one frame and the default of 10 frames per second when these are left out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;


namespace OrboxC.Core.Components.Wrappers
{
    public static class TextureFactory
    {
        public const int FPS = 10;
        public static ITexture Create<T>(ContentManager content, string assetName, int framesCount, int fps) where T: ITexture
        {
            return Create(typeof(T), content, assetName, framesCount, fps);
        }

        public static ITexture Create<T>(ContentManager content, string assetName, int framesCount) where T : ITexture
        {
            return Create(typeof(T), content, assetName, framesCount);
        }

        public static ITexture Create<T>(ContentManager content, string assetName) where T : ITexture
        {
            return Create(typeof(T), content, assetName, 1);
        }

        public static ITexture Create(Type type, ContentManager content, string assetName, int framesCount)
        {
            return Create(type, content, assetName, framesCount, FPS);
        }

        public static ITexture Create(Type type, ContentManager content, string assetName, int framesCount, int fps)
        {
            // The type needs a public parameterless constructor, and a type that does not
            // implement ITexture fails at this cast.
            var texture = (ITexture) Activator.CreateInstance(type);
            // Without an asset name the instance comes back unloaded.
            if(texture != null && !string.IsNullOrEmpty(assetName))
            {
                texture.Load(content, assetName, framesCount, fps);
            }
            return texture;
        }
    }
}
