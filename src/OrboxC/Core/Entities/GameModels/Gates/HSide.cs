/*
 * Brick tagged with the "||" pattern and an empty sprite name; its constructor only forwards to
 * Brick.
 */
namespace OrboxC.Core.Entities.GameModels.Gates
{
	using Microsoft.Xna.Framework;

	using OrboxC.Core.Entities.Attributes;
	using OrboxC.Core.Entities.GameModels.Bricks;
    using OrboxC.Core.Components.Wrappers;

	[FigureType(@"\|\|", @"")]
	public class HSide : Brick
	{
        #region Constructors

        public HSide(Game game, ILevel level, ITexture texture) 
            : base(game, level, texture) 
		{ }

		#endregion

	}
}
