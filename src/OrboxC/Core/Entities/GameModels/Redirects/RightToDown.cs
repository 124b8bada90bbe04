/*
 * A triangle redirect piece for the right and lower sides. A player on the right side is shifted
 * one cell toward smaller x, and the piece tries a (0, 1) step. A player below is shifted toward
 * smaller y, and the piece tries a (1, 0) step. From on top, only moves toward larger x or larger
 * y pass.
 */
using Microsoft.Xna.Framework;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.Attributes;

namespace OrboxC.Core.Entities.GameModels.Redirects
{
    [FigureType(@"\#\/", "mirrors\\triangleRD", typeof(AnimatedTexture), 10, 15)]
    public class RightToDown : Redirect
    {
        public RightToDown(Game game, Level level, ITexture sprite)
            : base(game, level, sprite)
        {
        }

        public override bool Touch(IPlayer player, int x, int y, bool moved)
        {
            var side = GetPlayerSide(player);
            switch (side)
            {
                case Direction.Right:
                    Level.WayPoints.Add(player, -1, 0);
                    player.ClientX -= 1;
                    InvokeTouch(player, 0, 1);
                    break;
                case Direction.Down:
                    Level.WayPoints.Add(player, 0, -1);
                    player.ClientY -= 1;
                    InvokeTouch(player, 1, 0);
                    break;
                default:
                    break;
            }

            return base.Touch(player, x, y, moved);
        }

        public override bool CanMove(IPlayer player, int x, int y, bool moved)
        {
            var side = GetPlayerSide(player);
            if (side != Direction.Over)
                return true;
            // Both tests compare the target with the piece's cell, so x - ClientX > 0 means a step
            // toward larger x. Other moves from on top get false from Redirect.CanMove.
            if ((x - ClientX > 0) || (y - ClientY > 0))
                return true;
            return base.CanMove(player, x, y, moved);
        }
    }
}
