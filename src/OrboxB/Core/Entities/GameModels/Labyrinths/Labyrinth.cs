/*
 * Wall cell whose blocked sides come from a two-digit code in its pattern, read as a bit mask.
 * Bits 1 and 2 cover positive and negative X, bits 4 and 8 cover positive and negative Y, and sums
 * combine them, so 15 covers all four. Touch handles steps into the cell, CanMove handles steps
 * taken while the player stands on it, and Draw lays the code-specific sprite over the base one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Entities;
using OrboxC.Core.Entities.GameModels;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.Attributes;
using OrboxC.Core.Entities.GameModels.Bricks;

namespace OrboxB.Core.Entities.GameModels.Labyrinths
{
	using OrboxC.Core.Entities.GameModels;

	[FigureType(@"(?<num>[0-1][0-9])", @"labyrinth\item")]
	public class Labyrinth : Brick
	{
		private EffectWrapper labSound;

		public Labyrinth(Game game, ILevel level, ITexture sprite)
			: base(game, level, sprite)
		{ }

		public override FigureTypes Type
		{
			get { return FigureTypes.Labyrinth; }
		}

		/// <summary>
		/// Cached code in which 0 means not yet parsed, so a code that parses as 0, or fails to
		/// parse, is read again on every access.
		/// </summary>
		private int labType;

		/// <summary>
		/// GetOption is asked for "num", the group name in this type's pattern, which allows 00 to
		/// 19; only 1 to 15 are handled by Touch and CanMove.
		/// </summary>
		public int LabirintType
		{
			get
			{
				if (this.labType == 0)
				{
					int.TryParse(GetOption("num"), out labType);
				}

				return this.labType;
			}
		}

		private ITexture sprite;

		public override void Load()
		{
			// The overlay is loaded by code, so code 5 loads labyrinth\5. This separate field is
			// drawn over the base Sprite.
			sprite = TextureFactory.Create<StaticTexture>(this.Game.Content,
				String.Format(@"labyrinth\{0}", LabirintType));

			labSound = new EffectWrapper(this.Game.Content, "lab");
			base.Load();
		}

		public override bool Touch(IPlayer player, int x, int y, bool moved)
		{
			// The sound plays on every touch, before any direction check.
			labSound.Play();

			// Offset from the player's cell to the touched cell: a player at (3, 4) touching (4,
			// 4) gives (1, 0), a step in positive X.
			Vector2 offsetBet = new Vector2(x - player.ClientX, y - player.ClientY);

			// Each branch returns true, without calling the base Touch, when the step is in a
			// direction whose bit is set. For code 5 (1 + 4), the step (1, 0) returns true while
			// (-1, 0) goes to the base.
			if (this.LabirintType == 1)
			{
				if (offsetBet.X > 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 2)
			{
				if (offsetBet.X < 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 4)
			{
				if (offsetBet.Y > 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 8)
			{
				if (offsetBet.Y < 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 3)
			{
				if (offsetBet.X > 0 || offsetBet.X < 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 5)
			{
				if (offsetBet.X > 0 || offsetBet.Y > 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 9)
			{
				if (offsetBet.X > 0 || offsetBet.Y < 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 6)
			{
				if (offsetBet.X < 0 || offsetBet.Y > 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 10)
			{
				if (offsetBet.X < 0 || offsetBet.Y < 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 12)
			{
				if (offsetBet.Y > 0 || offsetBet.Y < 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 14)
			{
				if (offsetBet.X < 0 || offsetBet.Y < 0 || offsetBet.Y > 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 7)
			{
				if (offsetBet.X > 0 || offsetBet.X < 0 || offsetBet.Y > 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 13)
			{
				if (offsetBet.X > 0 || offsetBet.Y < 0 || offsetBet.Y > 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			if (this.LabirintType == 11)
			{
				if (offsetBet.X > 0 || offsetBet.X < 0 || offsetBet.Y < 0)
				{
					return true;
				}

				return base.Touch(player, x, y, moved);
			}
			// Code 15 covers every direction, so no touch on such a cell reaches the base.
			if (this.LabirintType == 15)
			{
				return true;
			}

			// Code 0 and codes 16 to 19 match no branch, so the base decides.
			return base.Touch(player, x, y, moved);
		}

		public override bool CanMove(IPlayer player, int x, int y, bool moved)
		{
			Vector2 offsetBet = new Vector2(x - player.ClientX, y - player.ClientY);

			// Only the labyrinth cell the player is standing on applies its own rules; for any
			// other cell the base decides.
			if (player.ClientX != this.ClientX || player.ClientY != this.ClientY)
			{
				return base.CanMove(player, x, y, moved);
			}

			// A call with moved set is refused outright on this cell.
			if (moved)
			{
				return false;
			}

			// Here the bits map to the opposite direction from Touch: 1 tests negative X, 2
			// positive X, 4 negative Y and 8 positive Y. For code 5, the steps (-1, 0) and (0, -1)
			// return true, while (1, 0) falls through to false.
			if (this.LabirintType == 1)
			{
				if (offsetBet.X < 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 2)
			{
				if (offsetBet.X > 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 4)
			{
				if (offsetBet.Y < 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 8)
			{
				if (offsetBet.Y > 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 3)
			{
				if (offsetBet.X > 0 || offsetBet.X < 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 5)
			{
				if (offsetBet.X < 0 || offsetBet.Y < 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 9)
			{
				if (offsetBet.X < 0 || offsetBet.Y > 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 6)
			{
				if (offsetBet.X > 0 || offsetBet.Y < 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 10)
			{
				if (offsetBet.X > 0 || offsetBet.Y > 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 12)
			{
				if (offsetBet.Y > 0 || offsetBet.Y < 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 14)
			{
				if (offsetBet.X > 0 || offsetBet.Y < 0 || offsetBet.Y > 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 7)
			{
				if (offsetBet.X < 0 || offsetBet.X > 0 || offsetBet.Y < 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 13)
			{
				if (offsetBet.X < 0 || offsetBet.Y < 0 || offsetBet.Y > 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 11)
			{
				if (offsetBet.X > 0 || offsetBet.X < 0 || offsetBet.Y > 0)
				{
					return true;
				}
			}
			else if (this.LabirintType == 15)
			{
				return true;
			}

			// Unmatched directions and unhandled codes end here with false.
			return false;
		}

		public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
		{
			Sprite.DrawFrame(spriteBatch, this.Position);
			sprite.DrawFrame(spriteBatch, this.Position);
		}
	}
}
