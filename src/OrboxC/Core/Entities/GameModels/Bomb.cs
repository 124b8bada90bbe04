/*
 * Bomb that arms on its first touch, counts down in Update, and explodes through Delete. It
 * explodes either when the countdown drops below 1 or when it is touched again with moved false.
 * The explosion swaps in a blast animation whose completion flags the figure deleted, and Draw
 * shows the remaining count until the explosion starts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.Attributes;
using OrboxC.Core.Entities.GameModels.Bricks;
using System;

namespace OrboxC.Core.Entities.GameModels
{
    [FigureType(@"bb", @"bombs\bomb")]
    public class Bomb : Brick
    {
        private EffectWrapper bomb;
        private EffectWrapper tick;

        /// <summary>
        /// Null while unarmed; once armed, it holds the remaining countdown, which Draw shows
        /// rounded.
        /// </summary>
        private float? bombTicks = null;
        private SpriteFont font;

        /// <summary>
        /// Set by Delete, so later touches and updates leave the running explosion alone.
        /// </summary>
        private bool deleting = false;

        public Bomb(Game game, ILevel level, ITexture sprite)
            : base(game, level, sprite)
        {
            this.Offset = new Vector2(-2, -2);
        }

        public override FigureTypes Type
        {
            get { return FigureTypes.Bomb; }
        }

        public override void Load()
        {
            this.font = this.Game.Content.Load<SpriteFont>(@"fonts\asrock");
            this.bomb = new EffectWrapper(Game.Content, "bomb");
            this.tick = new EffectWrapper(Game.Content, "tick");
            base.Load();
        }

        public override bool Touch(IPlayer player, int x, int y, bool moved)
        {
            if (deleting) { return true; }

            // Already armed and touched with moved false: the bomb detonates now. A touch with
            // moved true on an armed bomb changes nothing here.
            if (!moved && bombTicks != null)
            {
                bombTicks = 0;
                Delete();
            }
            else if (bombTicks == null)
            {
                this.Sprite = TextureFactory.Create<AnimatedTexture>(this.Game.Content,
                    @"bombs\bombActive", 10, 5);
                this.Offset = new Vector2(-8, -8);

                // The countdown starts at 9 and Update subtracts elapsedTime each frame. Once more
                // than 8 has been subtracted in total, the value falls below 1 and Delete runs.
                bombTicks = 9;
            }
            return base.Touch(player, x, y, moved);
        }

        public override void Delete()
        {
            this.deleting = true;
            this.Offset = new Vector2(-50, -50);
            this.Sprite = TextureFactory.Create<AnimatedTexture>(this.Game.Content,
                @"bombs\bombBlow", 15);
            this.bomb.Play();
            this.Sprite.AnimationComplete += new EventHandler(Sprite_AnimationComplete);
        }

        void Sprite_AnimationComplete(object sender, EventArgs e)
        {
            this.IsDeleted = true;
        }

        public override void Update(float elapsedTime)
        {
            if (bombTicks != null && !this.deleting)
            {
                bombTicks -= elapsedTime;
                if (bombTicks < 1) { Delete(); }
            }

            base.Update(elapsedTime);
        }

        private Vector2 Offset { get; set; }

        public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            this.Sprite.DrawFrame(spriteBatch, this.Position + this.Offset);

            if (!this.deleting)
            {
                // An unarmed bomb shows 9; an armed count such as 8.4 shows as 8 through the "0"
                // format.
                spriteBatch.DrawString(font,
                    (bombTicks ?? 9).ToString("0"),
                    new Vector2(this.Position.X + 10, this.Position.Y + 3),
                    Color.White);
            }
        }
    }
}
