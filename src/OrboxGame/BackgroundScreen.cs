/*
 * Draws the shared menu backdrop: a fixed background image, a scrolling parallax layer, the title
 * and a small bottom caption. It appears at once and fades its base image out over half a second
 * when exiting.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using OrboxC.Core.ScreenManager;
namespace OrboxGame
{
    class BackgroundScreen : GameScreen
    {

        private Texture2D title;
        private Texture2D calroto;
        private Texture2D background;
        ParallaxingBackground bgLayer1;


        public BackgroundScreen()
        {

            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

        }

        protected override void Initialize()
        {

            base.Initialize();
        }



        public override void LoadContent()
        {
            bgLayer1 = new ParallaxingBackground();
            title = ScreenManager.Game.Content.Load<Texture2D>("title");
            calroto = ScreenManager.Game.Content.Load<Texture2D>("images\\mainMenu\\calroto");
            background = ScreenManager.Game.Content.Load<Texture2D>("images\\background1");
            bgLayer1.Initialize(ScreenManager.Game.Content, "images\\background2", ScreenManager.VirtualHeight, -0.7f);

        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen, so the base update and the parallax scrolling
            // continue while other screens are on top.
            base.Update(gameTime, otherScreenHasFocus, false);
            bgLayer1.Update();
        }
        public override void Draw(GameTime gameTime)
        {
            var batch = ScreenManager.SpriteBatch;
            // Only this base image uses TransitionAlpha, so it is the only layer that fades during
            // the transition.
            batch.Draw(background, (new Vector2(0f, 0f)), new Color((byte)255, (byte)255, (byte)255, TransitionAlpha));
            bgLayer1.Draw(batch);
            // Drawn at y = -20, so part of the title sits above the top edge.
            batch.Draw(title, new Rectangle(150, -20, 431, 191), Color.White);
            batch.Draw(calroto, new Rectangle(342, 455, 116, 18), Color.White);
        }

        public override void UnloadContent()
        {

            // Only the base background texture is disposed; the other textures are left as they
            // are.
            background.Dispose();
            base.UnloadContent();
        }


    }




}
