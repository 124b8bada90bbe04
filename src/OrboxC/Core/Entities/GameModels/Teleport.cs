/*
 * A numbered teleport cell, paired with the one other teleport in the level that carries the same
 * number. The number comes from the "num" group of the attribute pattern. It picks the tint Draw
 * uses and, through Other, the partner teleport. Touch plays the teleportOut animation and passes
 * the player to player.Teleport along with the touched cell's offset. When that animation
 * completes, the teleportAnim sprite returns.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.Attributes;

namespace OrboxC.Core.Entities.GameModels
{
    [FigureType(@"t(?<num>[1-9])", "")]
    public class Teleport : Space, ITeleport
    {
        private int number;
        private Vector2 offset;
        private ITeleport other;
        /// <summary>
        /// There is one tint per digit 1 to 9 in the attribute pattern. Draw reads index Number -
        /// 1, so t3 is drawn with the third entry.
        /// </summary>
        private readonly Color[] _colors = new[]
        {
            new Color(204, 168, 0),
            new Color(0, 200, 0),
            new Color(0, 200, 200),
            new Color(0, 70, 255),
            new Color(255, 117, 198),
            new Color(255, 132, 0),
            new Color(142, 0, 255),
            new Color(200, 0, 0),
            new Color(255, 255, 255)
        };

        public Teleport(Game game, ILevel level, ITexture texture)
            : base(game, level, texture)
        {
            offset = new Vector2(-16);
        }

        private void Sprite_AnimationComplete(object sender, EventArgs e)
        {
            Sprite = TextureFactory.Create<AnimatedTexture>(
                Game.Content, @"teleports\teleportAnim", 30, 20
                );
            offset = new Vector2(-16);
        }

        protected int Number
        {
            get
            {
                // Zero means the number has not been parsed yet. The option is parsed on first
                // read and cached in the field.
                if (number == 0)
                {
                    int.TryParse(GetOption("num"), out number);
                }
                return number;
            }
        }

        public ITeleport Other
        {
            get
            {
                // The partner is found on first use and then cached. Single throws unless exactly
                // one other teleport shares this number, so each number must appear on exactly two
                // teleports.
                return other
                    ?? (other = (from ITeleport item in Level.GetFiguresByType(FigureTypes.Teleport)
                                 where item.Number == Number && item != this
                                 select item).Single());
            }
        }

        public override FigureTypes Type
        {
            get { return FigureTypes.Teleport; }
        }

        public override void Load()
        {
            Sprite = TextureFactory.Create<AnimatedTexture>(
                Game.Content, @"teleports\teleportAnim", 30, 20
                );
            base.Load();
        }

        public override bool Touch(IPlayer player, int x, int y, bool moved)
        {
            Sprite = TextureFactory.Create<AnimatedTexture>(
                Game.Content, @"teleports\teleportIn", 13, 20
                );
            offset = new Vector2(-16);
            TouchCounter += 1;
            Animate();
            // The last argument is the touched cell's offset from the player. For example, a
            // player at (3, 4) touching (4, 4) passes (1, 0).
            player.Teleport(this, Other,
                            new Vector2(x - player.ClientX, y - player.ClientY));
            return false;
        }

        public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            var color = _colors[Number - 1];
            Sprite.DrawFrame(spriteBatch, Position + offset, color);
        }

        public void InvokeTouch(IPlayer player, int x, int y)
        {
            // This checks the cell next to the partner, not next to this teleport, and records the
            // step for the partner.
            if (Level.CheckMove(player, (int)Other.ClientX + x, (int)Other.ClientY + y, false))
                Level.WayPoints.Add(Other, x, y);
        }

        public void Animate()
        {
            Sprite = TextureFactory.Create<AnimatedTexture>(
                Game.Content, @"teleports\teleportOut", 18, 20
                );
            offset = new Vector2(-21);
            // The handler is attached to the newly created sprite. When that one animation ends,
            // Sprite_AnimationComplete swaps back to teleportAnim at offset -16.
            Sprite.AnimationComplete += Sprite_AnimationComplete;
        }

        #region Implementation of ITeleport

        int ITeleport.Number
        {
            get { return Number; }
        }

        #endregion
    }
}
