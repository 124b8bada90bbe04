/*
 * Level exit that stays closed until the level's goal flags are met. Disable reads Level.Goal as a
 * set of bits and checks which figures remain. While the exit is closed, Draw shows the
 * unavailable sprite and Touch only knocks. Once it is open, a touch calls player.Win and clears
 * the sprite, so nothing more is drawn.
 */
namespace OrboxC.Core.Entities.GameModels
{
	using System;
	using System.Linq;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	using OrboxC.Core.Entities.Attributes;
	using OrboxC.Core.Components.Wrappers;

	[FigureType(@"\[\]", @"exits\out")]
	public class Exit : Figure
	{
		#region Fields
		#endregion

		private ITexture disableSprite;

		#region Ctors

		public Exit(
			Game game, 
			ILevel level,
			ITexture sprite) : base(game, level, sprite)
		{
            Offset = new Vector2(-3, -3);
		}
		#endregion

		#region Properties

		public override FigureTypes Type
		{
			get { return FigureTypes.Exit; }
		}

		private Vector2 Offset{get;set;}

		#endregion

		#region Methods

		public override void Load()
		{
            this.Offset = new Vector2(-3, -3);

            this.disableSprite = TextureFactory.Create<StaticTexture>(this.Game.Content, @"exits\outNA", 1);

            this.Effect = new EffectWrapper(this.Game.Content, "knock");

			base.Load();
		}

        /// <summary>
        /// A goal equal to GoToExit alone never closes the exit, and neither does a goal without
        /// the GoToExit bit. With GoToExit plus other flags, each flag keeps the exit closed while
        /// matching figures remain: for GoToExit | CollectAllCoins, one Coin left keeps it closed.
        /// </summary>
        protected bool Disable
        {
            get 
            {
                if (this.Level.Goal == (int)LevelGoals.GoToExit) { return false; }

                if((this.Level.Goal & (int)LevelGoals.GoToExit) != 0)
                {
                    if ((this.Level.Goal & (int)LevelGoals.BlowAllBombs) != 0 && 
                        this.Level.GetFiguresByType(FigureTypes.Bomb).Any())
                    { return true; }

                    if ((this.Level.Goal & (int)LevelGoals.CollectAllCoins) != 0 &&
                        this.Level.GetFiguresByType(FigureTypes.Coin).Any())
                    { return true; }

                    if ((this.Level.Goal & (int)LevelGoals.BlowAllIce) != 0 &&
                        this.Level.GetFiguresByType(FigureTypes.Ice).Any())
                    { return true; }

                    // For the sensor goal, the exit stays closed while any Sensor still reports
                    // Active.
                    if ((this.Level.Goal & (int)LevelGoals.ActivateSensors) != 0 &&
                        (from Sensor item in
                             this.Level.GetFiguresByType(FigureTypes.Sensor)
                         where item.Active
                         select item).Count() > 0)
                    { return true; }
                }

                return false;
            }
        }

		public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
		{
            if (this.Disable)
			{
                this.disableSprite.DrawFrame(spriteBatch, this.Position + this.Offset);
				return;
			}
            if (this.Sprite != null)
            {
                this.Sprite.DrawFrame(spriteBatch, this.Position + this.Offset);
            }
		}

		public override bool Touch(IPlayer player, int x, int y, bool moved)
		{
            if (this.Disable)
			{
                this.Effect.Play();
				return false;
			}

			// game win
			player.Win();
            // With Sprite null, Draw skips the normal sprite on later frames.
            this.Sprite = null;

			return true;
		}

		public override bool CanMove(IPlayer player, int x, int y, bool moved)
		{
			// Returns false while the player stands on the exit cell; for any other position the
			// base decides.
			if (player.ClientX == this.ClientX && player.ClientY == this.ClientY)
			{
				return false;
			}

			return base.CanMove(player, x, y, moved);
		}
		#endregion
	}
}
