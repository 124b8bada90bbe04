/*
 * A triangle redirect piece for the left and lower sides. A player on the left side is shifted one
 * cell toward larger x, and the piece tries a (0, 1) step through Redirect.InvokeTouch. A player
 * below is shifted toward smaller y, and the piece tries a (-1, 0) step. While a player is on top,
 * only moves toward smaller x or larger y are let through.
 */
using Microsoft.Xna.Framework;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.Attributes;

namespace OrboxC.Core.Entities.GameModels.Redirects
{
    [FigureType(@"\\\#", "mirrors\\triangleLD", typeof(AnimatedTexture), 10, 15)]
    public class LeftToDown : Redirect
    {
        public LeftToDown(Game game, Level level, ITexture sprite) : base(game, level, sprite)
        {
        }

        public override bool Touch(IPlayer player, int x, int y, bool moved)
        {
            var side = GetPlayerSide(player);
            switch (side)
            {
                case Direction.Left:
                    Level.WayPoints.Add(player, 1, 0);
                    player.ClientX += 1;
                    InvokeTouch(player, 0, 1);
                    break;
                case Direction.Down:
                    Level.WayPoints.Add(player, 0, -1);
                    player.ClientY -= 1;
                    InvokeTouch(player, -1, 0);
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
            // Leaving toward smaller x or larger y is allowed. Any other move from on top falls to
            // Redirect.CanMove, which refuses it.
            if ((x - ClientX < 0) || (y - ClientY > 0))
                return true;
            return base.CanMove(player, x, y, moved);
        }
    }
}
