/*
 * Marks a figure class with a pattern string, an asset name and texture settings that match the
 * arguments of TextureFactory.Create. The shorter constructors chain down, defaulting to
 * StaticTexture, one frame and TextureFactory.FPS; for example, FigureType("##", "brick") yields a
 * static single-frame texture at 10 frames per second.
 */
using System;
using OrboxC.Core.Components.Wrappers;

namespace OrboxC.Core.Entities.Attributes
{
    /// <summary>
    /// Inherited is true, so a subclass without its own attribute reports its base class's
    /// settings; only one attribute per class is allowed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class FigureTypeAttribute : Attribute
    {
        private readonly string pattern;
        private readonly string assetName;
        private readonly Type texture;
        private readonly int framesCount;
        private readonly int fps;

        public FigureTypeAttribute(string type, string assetName, Type texture, int framesCount, int fps)
        {
            this.pattern = type;
            this.assetName = assetName;
            this.texture = texture;
            this.framesCount = framesCount;
            this.fps = fps;
        }

        public FigureTypeAttribute(string type, string assetName, Type texture, int framesCount)
            : this(type, assetName, texture, framesCount, TextureFactory.FPS)
        {
        }

        public FigureTypeAttribute(string type, string assetName, Type texture)
            : this(type, assetName, texture, 1)
        {

        }

        public FigureTypeAttribute(string type, string assetName) : this(type, assetName, typeof(StaticTexture))
        {}

        public string Pattern
        {
            get { return pattern; }
        }
        public string AssetName
        {
            get { return assetName; }
        }
        public Type Texture
        {
            get { return texture; }
        }

        public int FramesCount
        {
            get { return framesCount; }
        }

        public int FPS
        {
            get { return fps; }
        }
    }

}
