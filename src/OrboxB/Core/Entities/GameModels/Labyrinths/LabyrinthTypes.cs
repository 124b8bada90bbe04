/*
 * Four direction flags with distinct power-of-two values, so they can be combined with bitwise OR.
 */
namespace OrboxB.Core.Entities.GameModels.Labyrinths
{
    public enum LabyrinthTypes
    {
        Left    = 1,
        Right   = 2,
        Up      = 4,
        Down    = 8,
    }
}
