/*
 * Declares the level goals, the popup choices and the contract of a loaded level: its figure grid,
 * waypoints, movement checks, goal, loss state, offset and camera.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using OrboxC.Core.Entities.GameModels;
using OrboxC.Core.Entities.GameModels.Redirects;
using OrboxC.Core.ScreenManager;
using System.Collections.Generic;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Components;
using OrboxB.Core.Entities.GameModels.Labyrinths;
using OrboxB.Core.Entities.GameModels.Magnets;
using OrboxB.Core.Components;
using OrboxC.Level;

namespace OrboxC.Core.Entities
{
    /// <summary>
    /// Each goal is a separate bit from 0x01 to 0x10, so goals can be combined in one int, e.g.
    /// GoToExit | CollectAllCoins is 0x09.
    /// </summary>
    public enum LevelGoals
    {
        GoToExit = 0x01,
        BlowAllBombs = 0x02,
        ActivateSensors = 0x04,
        CollectAllCoins = 0x08,
        BlowAllIce = 0x10
    }

    /// <summary>
    /// Restart is 0, Select is 1 and Sound is 2.
    /// </summary>
    public enum PopupState
    {
        Restart = 0,
        Select,
        Sound
    }

    public interface ILevel
    {
        IFigure[,] Figures { get; }

        WayPointCollection WayPoints { get; }

        KeyboardState LastKey { get; }

        void Reload();

        bool CheckMove(IPlayer player, int x, int y, bool moved);

        bool CanMove(IPlayer player, int wayX, int wayY, bool moved);

        void Win();

        IEnumerable<IFigure> GetFiguresByType(FigureTypes type);

        int Goal { get; }

        bool IsLose { get; }

        Vector2 Offset { get; }

        WayPointCollection OldWayPoints { get; }

        Camera2D Camera { get; }

        ScreenManager.ScreenManager ScreenManager { get; }
    }
}
