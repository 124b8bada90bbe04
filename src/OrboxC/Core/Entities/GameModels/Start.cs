/*
 * A figure whose only behaviour of its own is to report FigureTypes.Start as its type, drawn with
 * the "start" texture named in its attribute.
 */
using Microsoft.Xna.Framework;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.Attributes;

namespace OrboxC.Core.Entities.GameModels
{
    [FigureType(@"\<\>", "start")]
    public class Start : Figure
    {
        public Start(Game game, ILevel level, ITexture sprite)
            : base(game, level, sprite) { }

        public override FigureTypes Type
        {
            get { return FigureTypes.Start; }
        }
    }
}
