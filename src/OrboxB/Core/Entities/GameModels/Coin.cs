/*
 * Cell that, once touched, puts a new Space in its own grid slot. The Space takes Game and Level
 * from the slot's current occupant, plays the coin\coinAnim animation once, and receives the same
 * touch so its path tail starts at once.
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

	[FigureType(@"\$\$", @"coin/coin", typeof (AnimatedTexture), 18, 15)]
	public class Coin : Figure
	{
		public Coin(Game game, ILevel level, ITexture sprite)
			: base(game, level, sprite)
		{
			offset = new Vector2(-10, -10);
		}

		public override FigureTypes Type
		{
			get { return FigureTypes.Coin; }
		}

		public override void Load()
		{
            this.Effect = new EffectWrapper(this.Game.Content, "star-take");
			base.Load();
		}

		private Vector2 offset { get; set; }

		public override bool Touch(IPlayer player, int x, int y, bool moved)
		{
			Effect.Play();
			offset = new Vector2(-39, -39);

			// The occupant at [x, y] must be a Figure, because the Space constructor reads Game
			// and Level from it. Load must run before Touch: it creates the tail sprites that
			// Touch plays and starts the coin animation.
			Figure space = new Space((this.Level.Figures[x, y] as Figure), @"coin\coinAnim", 17, 24);
			this.Level.Figures[x, y] = space;
			space.ClientX = x;
			space.ClientY = y;
			space.Load();
			space.Touch(player, x, y, moved);
			return true;
		}

		public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
		{
			this.DrawOldWayPoint(spriteBatch);

			Sprite.DrawFrame(spriteBatch, this.Position + offset);
		}
	}
}
