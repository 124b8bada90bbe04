using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.Attributes;
using OrboxC.Core.Entities.GameModels;
using OrboxC.Core.Helpers;
using OrboxC.Core.ScreenManager;
using OrboxC.Level;

namespace OrboxC.Core.Entities
{
    /// <summary>
    /// Builds levels and their figures from maps.
    /// </summary>
    public static class LevelFactory
    {
        /// <summary>
        /// The play area left of the score board, in virtual pixels.
        /// </summary>
        private const float PlayWidth = 800 - LevelGameScreen.ScoreBoardWidth;
        private const float PlayHeight = 480;

        private static (FigureConfig Config, Regex Pattern)[] figureConfigs;

        /// <summary>
        /// Every figure class with its attribute, found once. A pattern of one fixed code comes
        /// before one with a numbered group, so "00" makes an EmptyBrick, not a Labyrinth.
        /// </summary>
        private static (FigureConfig Config, Regex Pattern)[] FigureConfigs
        {
            get
            {
                return figureConfigs ?? (figureConfigs = typeof(Figure).Assembly.GetTypes()
                    .Where(type => typeof(Figure).IsAssignableFrom(type) && !type.IsAbstract)
                    .Select(type => new FigureConfig(type, type.GetCustomAttribute<FigureTypeAttribute>(false)))
                    .Where(config => config.Metadata != null)
                    .OrderBy(config => config.Metadata.Pattern.Contains("(?<"))
                    .ThenBy(config => config.FigureType.FullName)
                    .Select(config => (config, new Regex("^(?:" + config.Metadata.Pattern + ")$")))
                    .ToArray());
            }
        }

        /// <summary>
        /// The zoom fits the map's cells into the play area, never above 1, and the offset centres
        /// the grid there.
        /// </summary>
        public static Level Create(Game game, Map map)
        {
            Vector2 size = new Vector2(map.MaxX, map.MaxY) * Figure.CellSize;
            float zoom = Math.Min(1f, Math.Min(PlayWidth / size.X, PlayHeight / size.Y));
            Vector2 offset = (new Vector2(PlayWidth, PlayHeight) - size * zoom) / 2;

            var level = new Level(map, offset, zoom);
            BuildFigures(game, map, level);
            return level;
        }

        /// <summary>
        /// Each cell gets the figure whose pattern matches its whole code; a code that matches
        /// nothing leaves the cell empty.
        /// </summary>
        public static void BuildFigures(Game game, Map map, Level level)
        {
            level.Figures = new Figure[map.MaxX, map.MaxY];
            for (int x = 0; x < map.MaxX; x++)
            {
                for (int y = 0; y < map.MaxY; y++)
                {
                    string code = map[x, y].Value.Type;
                    if (code != null)
                        level.Figures[x, y] = CreateFigure(game, level, code, x, y);
                }
            }
        }

        /// <summary>
        /// Reload runs no LoadContent, so the new figures are loaded here.
        /// </summary>
        public static void BuildFiguresWithoutReload(Game game, Map map, Level level)
        {
            BuildFigures(game, map, level);
            ArrayHelpers.ForEach(level.Figures, item => item.Load());
        }

        private static Figure CreateFigure(Game game, Level level, string code, int x, int y)
        {
            foreach (var (config, pattern) in FigureConfigs)
            {
                Match match = pattern.Match(code);
                if (!match.Success)
                    continue;

                FigureTypeAttribute attribute = config.Metadata;
                ITexture sprite = TextureFactory.Create(attribute.Texture, game.Content, attribute.AssetName,
                                                        attribute.FramesCount, attribute.FPS);
                var figure = (Figure)Activator.CreateInstance(config.FigureType, game, level, sprite);
                figure.ClientX = x;
                figure.ClientY = y;
                figure.Groups = match.Groups;
                return figure;
            }
            return null;
        }
    }
}
