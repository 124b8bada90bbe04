/*
 * Defines the kinds of grid cell, from Space at 0 to Player at 14, and the contract every cell
 * object meets: touch handling against a player, a screen position, deletion and named options.
 */
namespace OrboxC.Core.Entities.GameModels
{
    public enum FigureTypes
    {
        Space = 0,
        Start,
        Blocks,
        Redirect,
        Exit,
        Bomb,
        Ice,
        Grow,
        Coin,
        Teleport,
        Gate,
        Sensor,
        Labyrinth,
        Magnet,
        Player
    }

    public interface IFigure
    {
        bool IsTouched { get; }

        bool Touch(IPlayer player, int x, int y, bool moved);

        float ClientX { get; set; }

        float ClientY { get; set; }

        void Delete();

        string GetOption(string name);
    }
}
