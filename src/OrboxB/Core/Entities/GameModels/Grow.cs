/*
 * Cell whose animation plays once on the first touch and then holds its last frame; later touches
 * only knock. The constructor pauses the sprite and also pauses it again when the animation
 * completes, so it starts still and never loops.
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

	[FigureType(@"\*\*", @"grow/grow", typeof (AnimatedTexture), 15, 20)]
	public class Grow : Figure
	{
		private EffectWrapper growSound;

		public Grow(Game game, ILevel level, ITexture sprite)
			: base(game, level, sprite)
		{
			sprite.Pause();
			sprite.AnimationComplete += new EventHandler(sprite_AnimationComplete);
			this.Offset = new Vector2(-17, -17);
		}

        private Vector2 Offset { get; set; }

		public override void Load()
		{
			this.Effect = new EffectWrapper(this.Game.Content, "knock");
            this.growSound = new EffectWrapper(this.Game.Content, "grow");
			base.Load();
		}

		void sprite_AnimationComplete(object sender, EventArgs e)
		{
			Sprite.Pause();
		}

		public override bool Touch(IPlayer player, int x, int y, bool moved)
		{
			// Already touched: plays the knock sound only when moved is true, and returns false
			// without calling the base Touch.
			if (IsTouched)
			{
				if(moved)
				{
                    this.Effect.Play();
				}

				return false;
			}

			// The first touch starts the paused animation and the grow sound, then lets the base
			// class decide the result.
			Sprite.Play();
			this.growSound.Play();

			return base.Touch(player, x, y, moved);
		}

		public override FigureTypes Type
		{
			get { return FigureTypes.Grow; }
		}

		public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
		{
			Sprite.DrawFrame(spriteBatch, this.Position + Offset);
		}
	}
}
