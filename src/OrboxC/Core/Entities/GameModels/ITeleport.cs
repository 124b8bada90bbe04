/*
 * A figure that can be animated and carries a number identifying it.
 */
namespace OrboxC.Core.Entities.GameModels
{
    public interface ITeleport : IFigure
    {
        void Animate();

        int Number { get; }
    }
}
