/*
 * Pops up over a won level. It slides a "level" image in from the left and a "completed" image in
 * from the right, runs sun and word animations, and shows the level score and the new total.
 * Update moves the images and advances the animations, and DrawScoreBoard draws them. The Next
 * button and Back both close the popup through ExitScreen, which saves settings. Back then records
 * the score, closes the level and opens level select. Next opens the level's instruction screen
 * when one exists and otherwise advances to the next level.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using OrboxB.Core.Components;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities;

namespace OrboxC.Core.ScreenManager
{
    public class LevelCompleteScreen :LevelGameScreen
    {
        private SpriteFont alienFont;
        private Texture2D imgLevel;
        
        private Texture2D imgComplete;
        private Texture2D imgComplete1;
        private Texture2D imgComplete2;
        private Texture2D imgComplete3;
        private Texture2D imgComplete4;
        private Texture2D imgComplete5;
        private Texture2D imgComplete6;

        private ITexture sunSprite;
        private ITexture wordsAnim;
        private Texture2D backGround;
        private float levelX;
        private float completeX;
        /// <summary>
        /// Kept between 0 and 255 by Update.
        /// </summary>
        private int transparency;
        private EffectWrapper levWin;
       

        public LevelCompleteScreen()
        {
            IsPopup = true;
        }

        public override void LoadContent()
        {
            // Picks sound effect "win1" for levels whose IsEven is true and "win2" otherwise.
            levWin = new EffectWrapper(ScreenManager.Game.Content, string.Format("win{0}", (LevelCollection.Current.IsEven ? 1 : 2)));
            alienFont = ScreenManager.Game.Content.Load<SpriteFont>(@"fonts\alien");

            var btnNext = new ImageButton(ScreenManager.Game.Content.Load<Texture2D>(@"images\levelCompleted\next-level"), 400, 400);
            Links.Add(btnNext);
            btnNext.Selected += NextSelected;

            imgLevel = ScreenManager.Game.Content.Load<Texture2D>(@"images\levelCompleted\level");
            // Both animations are created paused, and Update starts them once the level image has
            // slid in.
            sunSprite = TextureFactory.Create<AnimatedTexture>(ScreenManager.Game.Content, @"levelCompleted\sun",10,5);
            sunSprite.Pause();
            sunSprite.AnimationComplete += SunSpriteAnimationComplete;

            wordsAnim = TextureFactory.Create<AnimatedTexture>(ScreenManager.Game.Content, @"levelCompleted\wordsAmin", 4, 3);
            wordsAnim.Pause();
            wordsAnim.AnimationComplete += wordsAnim_AnimationComplete;
            imgComplete = ScreenManager.Game.Content.Load<Texture2D>(@"images\levelCompleted\completed");
            imgComplete1 = ScreenManager.Game.Content.Load<Texture2D>(@"images\levelCompleted\level-complete1");
            imgComplete2 = ScreenManager.Game.Content.Load<Texture2D>(@"images\levelCompleted\level-complete3");
            backGround = ScreenManager.Game.Content.Load<Texture2D>(@"images\background1");
            // Starting positions just off screen, so the images slide in.
            levelX = -100; completeX = 700;
            transparency = 255;
        }

        /// <summary>
        /// Nulls sunSprite when the sun finishes. Update and DrawScoreBoard require both animations
        /// to be non-null, so this also stops updating and drawing the words.
        /// </summary>
        private void SunSpriteAnimationComplete(object sender, EventArgs e)
        {
            sunSprite.Stop();
            sunSprite.AnimationComplete -= SunSpriteAnimationComplete;
            sunSprite = null;
        }

        private void wordsAnim_AnimationComplete(object sender, EventArgs e)
        {
            wordsAnim.Stop();
        }
        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (transparency < 255)
                transparency += 5;
            else
                transparency = 255;

            // From -100 in steps of 20, levelX reaches 100, then 120, then snaps to 105 and stays
            // there.
            if (levelX < 105)
                levelX += 20;
            else
                levelX = 105;

            // Only true on the single frame when levelX is 120, so the animations and sound are
            // started once.
            if (sunSprite != null && wordsAnim != null && levelX > 105)
            {
                sunSprite.Play();
                wordsAnim.Play();
                levWin.Play();
            }
            // From 700 in steps of 40, completeX reaches 300, then 260, then snaps to 265.
            if (completeX > 265)
                completeX -= 40;
            else
                completeX = 265;
            // Frame advance uses elapsed seconds, so animation speed follows real time.
            if (sunSprite != null && wordsAnim != null)
            {
                sunSprite.UpdateFrame((float)gameTime.ElapsedGameTime.TotalSeconds);
                wordsAnim.UpdateFrame((float)gameTime.ElapsedGameTime.TotalSeconds);
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsNewButtonPress(Buttons.Back))
            {
               
                // ExitScreen removes only this popup, so the active level is closed separately
                // before level select opens.
                ExitScreen();
                Levels.SetScore();
                Levels.ActiveLevel.ExitScreen();
                ScreenManager.AddScreen(new SelectLevelScreen());
            }

            base.HandleInput(input);
        }

        /// <summary>
        /// Saves settings on every exit, whether from Back or from the Next button.
        /// </summary>
        public override void ExitScreen()
        {
            Levels.SaveSettings();

            ScreenManager.RemoveScreen(this);
        }

        private void NextSelected(object sender, EventArgs e) {

            ExitScreen();
            
            PlayMusicResume();
            // Instruction screens are looked up by the current level index. When none exists,
            // Levels.Next moves straight on.
            if(InstructionLevelScreen.Screens.ContainsKey(Levels.Index))
            {
                
                ScreenManager.AddScreen(new InstructionLevelScreen(Levels.Index, null));

            }
            else
                Levels.Next();
            
 
        }

        private void DrawScoreBoard()
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Draw(imgLevel, new Vector2(levelX, 60), Color.White);
            spriteBatch.Draw(imgComplete, new Vector2(completeX, 60), Color.White);
            if (sunSprite != null && wordsAnim != null)
            {
                sunSprite.DrawFrame(spriteBatch, new Vector2(165, -5));
                // The words animation is drawn with a white tint whose alpha is 10.
                wordsAnim.DrawFrame(spriteBatch, new Vector2(80, 55), new Color(255, 255, 255, 10));
            }
            spriteBatch.Draw(imgComplete1, new Vector2(130, 180), Color.White);
            spriteBatch.Draw(imgComplete2, new Vector2(130, 210), Color.White);
            spriteBatch.DrawString(alienFont, string.Format("{0}", Levels.ActiveLevel.Score), new Vector2(450, 184), Color.White, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0);
            // Adds this level's score to TotalScore, so the second line shows the total including
            // this level.
            spriteBatch.DrawString(alienFont, string.Format("{0}", Levels.TotalScore + Levels.ActiveLevel.Score), new Vector2(450, 214), Color.White, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0);

            

        }

       

        public override void Draw(GameTime gameTime)
        {
            this.DrawScoreBoard();

            base.Draw(gameTime);
        }


        
    }
}
