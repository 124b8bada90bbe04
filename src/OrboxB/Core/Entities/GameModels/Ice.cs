/*
 * Cell that breaks over two touches. The first touch plays the break sound, swaps in a paused
 * animated sprite with a larger offset, and returns false. The next touch, once IsTouched is set,
 * plays that animation and returns true, and its completion marks the figure deleted.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Entities;
using OrboxC.Core.Entities.GameModels;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.Attributes;

namespace OrboxB.Core.Entities.GameModels
{
	using OrboxC.Core.Entities.GameModels;

	[FigureType(@"ii", @"ice/ice")]
	public class Ice : Figure
	{
		#region Const
		private const string animatedSprite = @"ice/iceAnimation";
		#endregion

		#region Ctors

		public Ice(Game game, ILevel level, ITexture sprite)
			: base(game, level, sprite)
		{ }

		#endregion

		#region Value properties

		public override FigureTypes Type
		{
			get { return FigureTypes.Ice; }
		}

		public override BlendState BlendState
		{
            get { return BlendState.Additive; }
		}

		#endregion

		public override void Load()
		{
			this.Effect = new EffectWrapper(this.Game.Content, "ice-break1");
			base.Load();
		}

		public override bool Touch(IPlayer player, int x, int y, bool moved)
		{
			if (this.IsTouched)
			{
				Effect.Play();
				Sprite.AnimationComplete += new EventHandler(Sprite_AnimationComplete);
				this.Sprite.Play();

				return true;
			}

			Effect.Play();
			this.Sprite =
				TextureFactory.Create<AnimatedTexture>(this.Game.Content, animatedSprite, 24, 15);
			this.Sprite.Pause();

			this.Sprite.AnimationComplete += new EventHandler(Sprite_AnimationComplete);

			// The animated sprite is drawn from this offset. Before the first touch, Offset is the
			// Vector2 default of zero, so the static sprite sits at Position.
			this.Offset = new Vector2(-26, -26);

            base.Touch(player, x, y, moved);
			return false;
		}

        private Vector2 Offset { get; set; }

		void Sprite_AnimationComplete(object sender, EventArgs e)
		{
			// Pausing holds the final frame, and IsDeleted is set only here, so the figure is
			// flagged only after the whole break animation has played.
			this.Sprite.Pause();

			this.IsDeleted = true;
		}

		public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
		{
			Sprite.DrawFrame(spriteBatch, this.Position + this.Offset);
		}
	}
}
