/*
 * A wall block drawn with a static "brick" texture. Touching it never succeeds and never marks it
 * touched; the "knock" sound plays only when the move flag is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.Attributes;

namespace OrboxC.Core.Entities.GameModels.Bricks
{
    [FigureType("##", "brick")]
    public class Brick : Figure
    {
        public Brick(Game game, ILevel level, ITexture sprite) : base(game, level, sprite)
        {
        }

        public override FigureTypes Type
        {
            get { return FigureTypes.Blocks; }
        }

        public override void Load()
        {
            // base.Load loads the trail textures; Effect exists only after this, so Touch must
            // follow Load.
            base.Load();
            Effect = new EffectWrapper(Game.Content, "knock");
        }

        public override bool Touch(IPlayer player, int x, int y, bool moved)
        {
            if (moved)
                Effect.Play();
            return false;
        }
    }
}
