/*
 * Shared base for the triangle redirect pieces. Touching one plays its animation and sound, and
 * subclasses add the player's shift and the piece's follow-up step. InvokeTouch records that step
 * only when the level accepts the target cell.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using OrboxC.Core.Components.Wrappers;

namespace OrboxC.Core.Entities.GameModels.Redirects
{
    public abstract class Redirect : Figure
    {
        public Redirect(Game game, Level level, ITexture sprite)
            : base(game, level, sprite)
        {
            // The sprite starts stopped and is stopped again when an animation completes, so each
            // Touch plays it through once.
            Sprite.Stop();
            Sprite.AnimationComplete += Sprite_AnimationComplete;
        }

        void Sprite_AnimationComplete(object sender, EventArgs e)
        {
            Sprite.Stop();
        }

        public override FigureTypes Type
        {
            get { return FigureTypes.Redirect; }
        }

        public override void Load()
        {
            base.Load();
            Effect = new EffectWrapper(Game.Content,
                                                     "triangle");
        }

        public override bool Touch(IPlayer player, int x, int y, bool moved)
        {
            Sprite.Play();
            Effect.Play();
            return false;
        }

        public override bool CanMove(IPlayer player, int x, int y, bool moved)
        {
            return false;
        }

        public bool InvokeTouch(IPlayer player, int x, int y)
        {
            // The target is the piece's own cell plus the offset. For example, a piece at (4, 2)
            // given (0, 1) has CheckMove test (4, 3), and only then is the waypoint for this piece
            // added.
            if (Level.CheckMove(player, (int)ClientX + x, (int)ClientY + y, false))
            {
                Level.WayPoints.Add(this, x, y);
                return true;
            }
            return false;
        }

    }
}
