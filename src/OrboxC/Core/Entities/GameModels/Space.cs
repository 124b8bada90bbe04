/*
 * Floor cell that draws the path running through it plus short animations. Draw tints a sled
 * sprite for each WayPoint that starts or ends here, picking horizontal or vertical by the
 * segment's shape and the B variant once the cell has been touched twice. Touch plays a tail
 * animation chosen by the step's direction. An optional previous sprite, given by the
 * four-argument constructor and started in Load, plays once over the cell. Load must run before
 * Touch, because the tails are created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Entities.GameModels;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.Attributes;

namespace OrboxC.Core.Entities.GameModels
{
	[FigureType(@"\.\.", @"")]
	public class Space : Figure
	{
        #region Sprite names

        const string sledAHName = @"ways\sledA";
        const string sledBHName = @"ways\sledB";
        const string sledAVName = @"ways\sledAV";
        const string sledBVName = @"ways\sledBV";
        const string tailLRName = @"tail\tailLeft2Right";
        const string tailRLName = @"tail\tailRight2Left";
        const string tailUDName = @"tail\tailUp2Down";
        const string tailDUName = @"tail\tailDown2Up";
        #endregion

        #region Sprites

        /// <summary>
        /// One-shot animation left by a replaced figure; it is null when absent or finished, which
        /// Update and Draw both check.
        /// </summary>
        ITexture previousSprite;

        ITexture sledASprite;
        ITexture sledBSprite;

        ITexture sledAVSprite;
        ITexture sledBVSprite;

        ITexture tailLRSprite;
        ITexture tailRLSprite;
        ITexture tailUDSprite;
        ITexture tailDUSprite;

        /// <summary>
        /// The tail currently playing, or null; Touch sets it, and it is cleared when a tail
        /// animation completes.
        /// </summary>
        ITexture tailSprite;
        #endregion

        #region Ctors

		public Space(Game game, ILevel level, ITexture sprite) 
            : base(game, level, sprite)
		{
			this.TouchCounter = 0;
		}

		/// <summary>
		/// Takes Game and Level from another figure and has no sprite of its own; figure must be
		/// non-null.
		/// </summary>
		public Space(Figure figure)
            : this(figure.Game, figure.Level, null)
		{ }

		public Space(Figure figure, string spriteName, int frameCount, int fps) 
            : this(figure) 
		{
            this.previousSprite = TextureFactory.Create<AnimatedTexture>
                (this.Game.Content, spriteName, frameCount, fps);

            // Paused until Load plays it, so the animation starts only once the cell is loaded.
            this.previousSprite.Pause();
            this.previousSprite.AnimationComplete += new EventHandler(SpriteAnimationComplete);
		}

        private void SpriteAnimationComplete(object sender, EventArgs e)
        {
            this.previousSprite.Stop();
            this.previousSprite = null;
        }

		#endregion

		#region Properties
		public override FigureTypes Type
		{
			get { return FigureTypes.Space; }
		}

		#endregion

		#region Methods
		public override void Load()
		{
            this.sledASprite = TextureFactory.Create<StaticTexture>(this.Game.Content, Space.sledAHName, 1);
            this.sledBSprite = TextureFactory.Create<StaticTexture>(this.Game.Content, Space.sledBHName, 1);

            this.sledAVSprite = TextureFactory.Create<StaticTexture>(this.Game.Content, Space.sledAVName, 1);
            this.sledBVSprite = TextureFactory.Create<StaticTexture>(this.Game.Content, Space.sledBVName, 1);

            this.tailLRSprite = TextureFactory.Create<AnimatedTexture>(this.Game.Content, Space.tailLRName, 20, 10);
            this.tailRLSprite = TextureFactory.Create<AnimatedTexture>(this.Game.Content, Space.tailRLName, 20, 10);
            this.tailUDSprite = TextureFactory.Create<AnimatedTexture>(this.Game.Content, Space.tailUDName, 20, 10);
            this.tailDUSprite = TextureFactory.Create<AnimatedTexture>(this.Game.Content, Space.tailDUName, 20, 10);

            // All four tails start paused; Touch plays the one that matches the step direction.
            this.tailLRSprite.Pause();
            this.tailRLSprite.Pause();
            this.tailUDSprite.Pause();
            this.tailDUSprite.Pause();

            this.tailLRSprite.AnimationComplete += new EventHandler(tail_AnimationComplete);
            this.tailRLSprite.AnimationComplete += new EventHandler(tail_AnimationComplete);
            this.tailUDSprite.AnimationComplete += new EventHandler(tail_AnimationComplete);
            this.tailDUSprite.AnimationComplete += new EventHandler(tail_AnimationComplete);

            if (this.previousSprite != null)
            {
                this.previousSprite.Play();
            }
            
			base.Load();
		}

        void tail_AnimationComplete(object sender, EventArgs e)
        {
            // One handler serves all four tails and acts on the current tailSprite, not on the
            // sender.
            this.tailSprite.Stop();
            this.tailSprite = null;
        }

		/// <summary>
		/// Counts touches; Draw and Gate.Touch treat a count above 1 as a repeat visit.
		/// </summary>
		protected int TouchCounter { get; set; }

		public override void Update(float elapsedTime)
		{
			if (tailSprite != null) { tailSprite.UpdateFrame(elapsedTime); }
			if (this.previousSprite != null) { this.previousSprite.UpdateFrame(elapsedTime); }

			base.Update(elapsedTime);
		}

		private ITexture GetTail(int x, int y)
		{
			// The checks run in a fixed order, so a diagonal step such as (1, 1) gets the
			// left-to-right tail and (-1, 1) the up-to-down one; (0, 0) gives null.
			if (x > 0)
			{
				return this.tailLRSprite;
			}
			if (y > 0)
			{
				return this.tailUDSprite;
			}
			if (x < 0)
			{
				return this.tailRLSprite;
			}
			if (y < 0)
			{
				return this.tailDUSprite;
			}

			return null;
		}

		public override bool Touch(IPlayer player, int x, int y, bool moved)
		{
			TouchCounter++;

			// Step from the player's cell: a player at (2, 5) touching (3, 5) gives (1, 0) and the
			// left-to-right tail. The touched cell must differ from the player's cell, since Play
			// is called on whatever GetTail returns.
			tailSprite = GetTail(
                x - (int)player.ClientX,
                y - (int)player.ClientY);

			this.tailSprite.Play();

			return true;
		}

		public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
		{
			this.DrawOldWayPoint(spriteBatch);

            // Keeps the segments with either end on this cell, so a path passing through draws
            // both its incoming and outgoing segment here.
            List<WayPoint> wayPoints = (from WayPoint item in this.Level.WayPoints
                         where item.FromX == ClientX && item.FromY == ClientY ||
                            item.ToX == ClientX && item.ToY == ClientY
                         select item).ToList();

            foreach (WayPoint wayPoint in wayPoints)
            {
                // Same X marks a vertical segment and same Y a horizontal one. A zero-length
                // segment matches both and ends up horizontal, and a diagonal one keeps sledA.
                ITexture texture = sledASprite;
                if(wayPoint.FromX == wayPoint.ToX)
                {
                    texture = this.TouchCounter > 1 ? this.sledBVSprite : this.sledAVSprite;
                }
                if(wayPoint.FromY == wayPoint.ToY)
                {
                    texture = this.TouchCounter > 1 ? this.sledBSprite : this.sledASprite;
                }
                texture.DrawFrame(spriteBatch, this.Position, new Color(4, 150, 255));
            }

			const float half = 19;
            Vector2 offset = new Vector2(-half, -half);

            if (this.tailSprite != null)
			{
                this.tailSprite.DrawFrame(spriteBatch, this.Position + offset);
			}

            if (this.previousSprite != null)
			{
                // Drawn at (-39, -39), the same offset Coin switches to when touched.
                this.previousSprite.DrawFrame(spriteBatch, this.Position + new Vector2(-39, -39));
			}
		}

		#endregion
	}
}
