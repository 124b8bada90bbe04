/*
 * Vertical gate whose sides are the cells at y - 1 and y + 1, both deleted when the gate animation
 * ends. Its sprite is drawn at an offset of -32 in Y.
 */
namespace OrboxC.Core.Entities.GameModels.Gates
{
	using OrboxC.Core.Entities.Attributes;
	using OrboxC.Core.Components.Wrappers;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	[FigureType(@"vv", @"gates\gateV", typeof(AnimatedTexture), 9, 25)]
	public class VGate : Gate
	{
		#region Identifiers

		#endregion

		#region Fields

		#endregion

		#region Constructors

        public VGate(Game game, ILevel level, ITexture texture)
            : base(game, level, texture)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// The gate must not sit in the first or last row, since both neighbours are indexed.
		/// </summary>
		public override IFigure SideA
		{
            get { return Level.Figures[(int)this.ClientX, (int)this.ClientY - 1]; }
		}

		public override IFigure SideB
		{
            get { return Level.Figures[(int)this.ClientX, (int)this.ClientY + 1]; }
		}

		public override Vector2 Offset
		{
			get { return new Vector2(0, -32); }
		}
		#endregion

		#region Methods
		#endregion
	}
}
