/*
 * Abstract animated gate built on a Space cell. The first touch sets IsTouched, and the next
 * Update plays the gate animation. When the animation finishes, the sprite pauses and both side
 * figures named by the subclass are deleted. Later touches knock and return false.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Entities.GameModels;
using OrboxC.Core.Components.Wrappers;

namespace OrboxC.Core.Entities.GameModels.Gates
{
	public abstract class Gate: Space
	{
		#region Constructors

        public Gate(Game game, ILevel level, ITexture texture) : base(game, level, texture)
        {
            // The constructor dereferences the texture, so it must be non-null.
            this.Sprite.Stop();
            this.Sprite.AnimationComplete += new EventHandler(Sprite_AnimationComplete);
        }

        private void Sprite_AnimationComplete(object sender, EventArgs e)
        {
            this.Sprite.Pause();
            this.SideA.Delete();
            this.SideB.Delete();
        }

		#endregion

		#region Properties

		public override FigureTypes Type
		{
			get { return FigureTypes.Gate; }
		}
		#endregion

		#region Methods

		public abstract IFigure SideA { get; }

		public abstract IFigure SideB { get; }

		public override void Load()
		{
			base.Load();

            // Effect is set after base.Load, so the knock sound replaces any effect the base sets.
            this.Effect = new EffectWrapper(this.Game.Content, "knock");
		}

        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);

            if (this.IsTouched)
            {
                this.Sprite.Play();
                this.IsTouched = false;
            }
        }

		public override bool Touch(IPlayer player, int x, int y, bool moved)
		{
			base.Touch(player, x, y, moved);

			// Space.Touch has already counted this touch, so the first touch gives a count of 1
			// and passes, while later touches give 2 or more.
			if(this.TouchCounter > 1)
			{
                this.Effect.Play();
				return false;
			}
            this.IsTouched = true;

			return true;
		}

		public abstract Vector2 Offset{get; }

		public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
		{
			base.Draw(elapsedTime, spriteBatch);

            this.Sprite.DrawFrame(spriteBatch, this.Position + this.Offset);
		}

		#endregion
	}
}
