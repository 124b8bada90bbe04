/*
 * A sensor figure that remembers which sides players have touched it from and draws an overlay for
 * each of them. Touch adds a side to Touches the first time that side appears and plays the sensor
 * sound. Draw relies on the four overlay textures that Load creates. Active stays true until
 * Touches holds four entries.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.GameModels.Redirects;
using OrboxC.Core.Entities.Attributes;

namespace OrboxC.Core.Entities.GameModels
{
    [FigureType("ss", @"sensors\sensor")]
    public class Sensor : Figure
    {
        /// <summary>
        /// These are overlays for each side, created in Load. Draw picks among them using the
        /// entries in Touches.
        /// </summary>
        private ITexture sensorTop;
        private ITexture sensorLeft;
        private ITexture sensorBottom;
        private ITexture sensorRight;

        public Sensor(Game game, ILevel level, ITexture sprite)
            : base(game, level, sprite)
        {
            Touches = new List<Direction>();
        }

        public override FigureTypes Type
        {
            get { return FigureTypes.Sensor; }
        }

        public override void Load()
        {
            base.Load();
            sensorTop = TextureFactory.Create<StaticTexture>(
                Game.Content, @"sensors\sensorU"
                );
            sensorLeft = TextureFactory.Create<StaticTexture>(
                Game.Content, @"sensors\sensorL"
                );
            sensorBottom = TextureFactory.Create<StaticTexture>(
                Game.Content, @"sensors\sensorD"
                );
            sensorRight = TextureFactory.Create<StaticTexture>(
                Game.Content, @"sensors\sensorR"
                );
            Effect = new EffectWrapper(Game.Content,
                                                     "sensor");
        }

        public bool Active
        {
            // Touches never holds duplicates, so the count reaches four only after four different
            // sides have touched the sensor.
            get { return Touches.Count < 4; }
        }

        public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            base.Draw(elapsedTime, spriteBatch);
            // Every overlay is drawn at the same position, shifted by -21 on both axes from
            // Position, so the overlays stack over the base sprite.
            var pad = new Vector2(-21, -21);
            if (Touches.Contains(Direction.Down))
            {
                sensorBottom.DrawFrame(spriteBatch, Position + pad);
            }
            if (Touches.Contains(Direction.Left))
            {
                sensorLeft.DrawFrame(spriteBatch, Position + pad);
            }
            if (Touches.Contains(Direction.Up))
            {
                sensorTop.DrawFrame(spriteBatch, Position + pad);
            }
            if (Touches.Contains(Direction.Right))
            {
                sensorRight.DrawFrame(spriteBatch, Position + pad);
            }
        }

        public override bool Touch(IPlayer player, int x, int y, bool moved)
        {
            var side = GetPlayerSide(player);
            // A repeated touch from a side already recorded changes nothing and makes no sound.
            // Touch returns false in every case.
            if (!Touches.Contains(side))
            {
                Touches.Add(side);
                Effect.Play();
            }
            return false;
        }

        public List<Direction> Touches { get; set; }
    }
}
