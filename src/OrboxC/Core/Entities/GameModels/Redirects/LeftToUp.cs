using Microsoft.Xna.Framework;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.Attributes;

namespace OrboxC.Core.Entities.GameModels.Redirects
{
    [FigureType(@"\/\#", "mirrors\\triangleLU", typeof(AnimatedTexture), 10, 15)]
    public class LeftToUp : Redirect
    {
        public LeftToUp(Game game, Level level, ITexture sprite)
            : base(game, level, sprite)
        {
        }

        /// <summary>
        /// A player from the Left steps right onto the piece and continues up with (0, -1). One
        /// from Up steps down onto it and continues left with (-1, 0). Other sides only get the
        /// animation and sound.
        /// </summary>
        public override bool Touch(IPlayer player, int x, int y, bool moved)
        {
            var side = GetPlayerSide(player);
            switch (side)
            {
                case Direction.Left:
                    Level.WayPoints.Add(player, 1, 0);
                    player.ClientX += 1;
                    InvokeTouch(player, 0, -1);
                    break;
                case Direction.Up:
                    Level.WayPoints.Add(player, 0, 1);
                    player.ClientY += 1;
                    InvokeTouch(player, -1, 0);
                    break;
                default:
                    break;
            }

            return base.Touch(player, x, y, moved);
        }

        /// <summary>
        /// Other sides always pass. Over passes only toward lower x or lower y: with the piece at
        /// (3, 5), (2, 5) and (3, 4) pass and (4, 6) is refused.
        /// </summary>
        public override bool CanMove(IPlayer player, int x, int y, bool moved)
        {
            var side = GetPlayerSide(player);
            if (side != Direction.Over)
                return true;
            if ((x - ClientX < 0) || (y - ClientY < 0))
                return true;
            return base.CanMove(player, x, y, moved);
        }
    }
}
