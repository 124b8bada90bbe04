/*
 * Base for grid pieces: ClientX and ClientY count cells, and Position and the bounding box scale
 * them by the 32-pixel cell size. Load loads the four trail textures that DrawOldWayPoint needs,
 * so overrides must call it. Update and Draw forward to the sprite at that position. Touch and
 * CanMove default to allowing the player, with Touch also marking the figure touched, and
 * subclasses override them to block or react.
 */
using OrboxC.Core.Components;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.GameModels.Redirects;
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.IO;

namespace OrboxC.Core.Entities.GameModels
{
    public abstract class Figure : IFigure
    {
        // files
        private const string SledAhName = @"ways\sledA";
        private const string SledBhName = @"ways\sledB";
        private const string SledAvName = @"ways\sledAV";
        private const string SledBvName = @"ways\sledBV";


        /// <summary>
        /// One grid cell in pixels; a figure at cell (2, 3) sits at pixel (64, 96).
        /// </summary>
        public const float CellSize = 32;

        ITexture _sledASprite;
        ITexture _sledBSprite;
        ITexture _sledAVSprite;
        ITexture _sledBVSprite;
        public abstract FigureTypes Type { get; }

        protected Figure(Game game, ILevel level, ITexture sprite)
        {
            Level = level;
            Sprite = sprite;
            Game = game;
        }

        #region Properties
        protected ITexture Sprite { get; set; }
        protected EffectWrapper Effect { get; set; }


        internal Game Game { get; set; }

        internal ILevel Level { get; set; }

        protected bool IsTouched { get; set; }

        public System.Text.RegularExpressions.GroupCollection Groups { get; set; }

        public virtual BlendState BlendState
        {
            get { return BlendState.AlphaBlend; }
        }

        public string GetOption(string name)
        {
            if (Groups == null)
                return null;
            // An unknown or unmatched group name gives a Group with an empty Value rather than
            // null, so this returns an empty string in that case.
            var group = Groups[name];
            if (group == null)
                return null;

            return group.Value;
        }
        #endregion

        public virtual void Delete()
        {
            // Only flags the figure; nothing here removes it from the level.
            IsDeleted = true;
        }

        public bool IsDeleted { get; protected set; }

        #region Position members

        public float ClientX { get; set; }
        public float ClientY { get; set; }

        public Vector2 Position
        {
            get { return new Vector2(ClientX * CellSize, ClientY * CellSize); }
        }

        public virtual Rectangle BoundingBox
        {
            get { return new Rectangle((int)Position.X, (int)Position.Y, (int)Figure.CellSize, (int)Figure.CellSize); }
        }

        /// <summary>
        /// Reports where the player stands relative to this figure using exact equality: figure (3,
        /// 5) with player (3, 4) gives Up, and a diagonal or the same cell gives Over.
        /// </summary>
        protected virtual Direction GetPlayerSide(IPlayer player)
        {
            if (((ClientX - player.ClientX) == 0) && (ClientY - player.ClientY) > 0)
                return Direction.Up;
            if (((ClientX - player.ClientX) == 0) && (ClientY - player.ClientY) < 0)
                return Direction.Down;
            if (((ClientX - player.ClientX) > 0) && (ClientY - player.ClientY) == 0)
                return Direction.Left;
            if (((ClientX - player.ClientX) < 0) && (ClientY - player.ClientY) == 0)
                return Direction.Right;
            return Direction.Over;
        }
        #endregion

        // Определяет, что игрок наехал на Фигуру
        public virtual bool Touch(IPlayer player, int x, int y, bool moved)
        {
            // The default accepts the player and records the touch, which IFigure.IsTouched
            // exposes read-only.
            IsTouched = true;
            return true;
        }

        public virtual bool CanMove(IPlayer player, int x, int y, bool moved)
        {
            return true;
        }

        public virtual void Load()
        {
            _sledASprite = TextureFactory.Create<StaticTexture>(Game.Content, SledAhName, 1);
            _sledBSprite = TextureFactory.Create<StaticTexture>(Game.Content, SledBhName, 1);
            _sledAVSprite = TextureFactory.Create<StaticTexture>(Game.Content, SledAvName, 1);
            _sledBVSprite = TextureFactory.Create<StaticTexture>(Game.Content, SledBvName, 1);
        }

        public virtual void Update(float elapsedTime)
        {
            if (Sprite != null)
            {
                Sprite.UpdateFrame(elapsedTime);
            }
        }

        public virtual void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {

            if (Sprite != null)
            {
                // Draw ignores elapsedTime; animation advances only through Update.
                Sprite.DrawFrame(spriteBatch, Position);
            }
         
        }

        bool IFigure.IsTouched
        {
            get { return IsTouched; }
        }

        protected void DrawOldWayPoint(SpriteBatch spriteBatch)
        {
            // Nothing is drawn unless the level has a list of old way points.
            if(Level.OldWayPoints != null)
            {
                // проверить, есть ли сигнал на тек координату
                var points = Level.OldWayPoints.Where(item => (item.FromX == ClientX && item.FromY == ClientY) ||
                   (item.ToX == ClientX && item.ToY == ClientY)).ToList();
                // Each waypoint starting or ending on this cell draws one trail image, tinted dark
                // gray.
                foreach (var wayPoint in points)
                {
                    var temp = _sledASprite;
                    if (wayPoint.FromX == wayPoint.ToX)
                        temp = _sledAVSprite;

                    // Checked after the vertical test, so a waypoint whose ends coincide falls
                    // back to the horizontal image.
                    if (wayPoint.FromY == wayPoint.ToY)
                        temp = _sledASprite;
                    temp.DrawFrame(spriteBatch, Position, new Color(40, 40, 40));
                }
            }
           
        }
    }
}
