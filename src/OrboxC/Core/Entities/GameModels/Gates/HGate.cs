/*
 * Horizontal gate whose sides are the cells at x - 1 and x + 1, both deleted when the gate
 * animation ends. Its sprite is drawn 32 units to the left of Position.
 */
namespace OrboxC.Core.Entities.GameModels.Gates
{
	using OrboxC.Core.Entities.Attributes;
	using OrboxC.Core.Components.Wrappers;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	[FigureType(@"hh", @"gates\gateH", typeof(AnimatedTexture), 9, 25)]
	public class HGate : Gate
	{
		#region Identifiers

		#endregion

		#region Fields

		#endregion

		#region Constructors

        public HGate(Game game, ILevel level, ITexture texture)
            : base(game, level, texture)
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// The gate must not sit in the first or last column, since both neighbours are indexed.
		/// </summary>
		public override IFigure SideA
		{
            get { return Level.Figures[(int)this.ClientX - 1, (int)this.ClientY]; }
		}

		public override IFigure SideB
		{
            get { return Level.Figures[(int)this.ClientX + 1, (int)this.ClientY]; }
		}

		public override Vector2 Offset
		{
			get { return new Vector2(-32, 0); }
		}
		#endregion

		#region Methods
		#endregion
	}
}
