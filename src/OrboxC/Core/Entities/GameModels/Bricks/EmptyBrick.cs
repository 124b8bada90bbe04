/*
 * Brick tagged with the "00" pattern and an empty sprite name, adding nothing to the base
 * constructor.
 */
using OrboxC.Core.Components.Wrappers;
using Microsoft.Xna.Framework;
using OrboxC.Core.Entities.Attributes;

namespace OrboxC.Core.Entities.GameModels.Bricks
{
	[FigureType("00",@"")]
	public class EmptyBrick : Brick
	{
		public EmptyBrick(Game game, ILevel level, ITexture sprite) 
            : base(game, level, sprite) 
		{}
	}

}
