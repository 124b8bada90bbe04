using Microsoft.Xna.Framework;
using OrboxC.Core.Entities.GameModels.Redirects;

namespace OrboxC.Core.Entities.GameModels
{
    public interface IPlayer : IFigure
    {
        /// <summary>
        /// Perform move in the some direction
        /// </summary>
        /// <param name="direction">Direction</param>
        void Move(Direction direction);

        /// <summary>
        /// Gets value if player is stopped by something
        /// </summary>
        bool IsStopped { get; }

        /// <summary>
        /// Current game level
        /// </summary>
        ILevel Level { get; }

        /// <summary>
        /// Moves the player between two teleports and keeps the given velocity.
        /// </summary>
        void Teleport(ITeleport from, ITeleport to, Vector2 velocity);

        /// <summary>
        /// Set win to player
        /// </summary>
        void Win();
    }
}
