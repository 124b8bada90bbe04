/*
 * Shows a paged grid of level buttons, a back button and the running total score, and starts the
 * chosen level. LoadContent builds one ImageButton per level, 15 per page, and hands them to a
 * LevelChoice. Update and Draw forward to that LevelChoice each frame, and HandleInput passes
 * touches to its buttons. A button's Selected event runs BtnSelected, which exits this screen and
 * adds either an instruction screen or the level itself to the ScreenManager.
 */
using System.Collections.Generic;
using OrboxB.Core.Components;
using OrboxC.Core.Components;
using OrboxC.Core.Entities;
using OrboxC.Core.ScreenManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Linq;

namespace OrboxC.Core.ScreenManager
{
	public class SelectLevelScreen : LevelGameScreen
	{
		#region Property

		Texture2D spriteLocked;
		Texture2D spriteOpen;
    Texture2D backTexture;
    Texture2D logo;
	Texture2D selectLevel;
	Texture2D totalScore;
    private ParallaxingBackground bgLayer1;

    private SpriteFont mobilGraphics;
    private SpriteFont alienFont;
    /// <summary>
    /// Filled in LoadContent for levels with a score above zero, and passed to levelChoice on every
    /// Draw.
    /// </summary>
    private List<ScoreLabel> ScoreLabels { get; set; }
    #endregion
    public SelectLevelScreen()
    {
      this.ScoreLabels = new List<ScoreLabel>();
      this.levelChoice = new LevelChoice();
      _simpleInput = false;
    }
    LevelChoice levelChoice;

    int _levelPages;

    /// <summary>
    /// Five columns by three rows; the column count of 5 is also hard-coded in the layout loop and
    /// in posX.
    /// </summary>
    const int _levelsPerPage = 15;

		public override void LoadContent()
		{
      this.spriteLocked = ScreenManager.Game.Content.Load<Texture2D>("images\\levelLock");
      this.spriteOpen = ScreenManager.Game.Content.Load<Texture2D>("images\\level");
      this.backTexture = ScreenManager.Game.Content.Load<Texture2D>("images\\background1");
      this.logo = ScreenManager.Game.Content.Load<Texture2D>("title");
	  this.selectLevel = ScreenManager.Game.Content.Load<Texture2D>("images\\selectLevel\\selectLev");
	  this.totalScore = ScreenManager.Game.Content.Load<Texture2D>("images\\selectLevel\\totalScore");
      this.bgLayer1 = new ParallaxingBackground();
      this.bgLayer1.Initialize(ScreenManager.Game.Content, "images\\background2", ScreenManager.VirtualHeight, -0.7f);
      this.mobilGraphics = ScreenManager.Game.Content.Load<SpriteFont>("fonts\\mobileGraphics");
      this.alienFont = ScreenManager.Game.Content.Load<SpriteFont>("fonts\\alien");
      var btnBack = new ImageButton(ScreenManager.Game.Content.Load<Texture2D>("images\\selectLevel\\backToMain"), 35, 420);
      this.Links.Add(btnBack);
      btnBack.Selected += new System.EventHandler(this.MainMenuSelected);

      // Cleared first so that reloading content does not add a second set of level buttons.
      this.levelChoice.Links.Clear();

      // Ceiling division: for 32 levels this gives 32 / 15 = 2 plus 1 for the remainder of 2, so 3
      // pages.
      this._levelPages = this.Levels.Count / _levelsPerPage + (this.Levels.Count % _levelsPerPage  == 0 ? 0 : 1);
      for (int page = 0; page < this._levelPages; page++)
      {
        var x = 0;
        var y = 0;

        foreach (var item in this.Levels.GetLevelState().Skip(page * _levelsPerPage).Take(_levelsPerPage))
        {
          // Each page starts 5 × 110 = 550 pixels to the right of the previous one. For example,
          // the 8th level on page 1 has x = 2 and y = 1, so posX = 130 + 550 + 220 = 900 and posY
          // = 110 + 90 = 200.
          var posX = 130 + 110 * page * 5 + 110 * x;
          var posY = 110 + 90 * y;

          ImageButton btnLevel;

          if (item.Locked)
          {
            // Locked buttons get no Data, so BtnSelected ignores a press on them.
            btnLevel = new ImageButton(spriteLocked, posX, posY);
          }
          else
          {
            btnLevel = new ImageButton(spriteOpen, item.Number.ToString(), posX, posY);
            btnLevel.Data = item.Number;
          }
          if (item.Score > 0)
          {
            var score = item.Score.ToString();
            var pos = this.mobilGraphics.MeasureString(score);
            // Centres the score text over the button: half the sprite width minus half the
            // measured text width.
            var x1 = (int)((this.spriteOpen.Width / 2) - (pos.X / 2));
            this.ScoreLabels.Add(new ScoreLabel(this.mobilGraphics, item.Score, posX + x1, (posY + this.spriteLocked.Height - 30)));
          }

          btnLevel.Selected += new System.EventHandler(this.BtnSelected);

          this.levelChoice.Links.Add(btnLevel);
          x++;
          if (x >= 5)
          {
            x = 0;
            y++;
          }
        }
      }

      this.levelChoice.LoadContent(this.ScreenManager, this._levelPages);
			base.LoadContent();
		}

		/// <summary>
		/// Passes false for coveredByOtherScreen, so the base update runs as if the screen were
		/// never covered.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, false);
			this.bgLayer1.Update();
			this.levelChoice.Update();
		}

		private void MainMenuSelected(object sender, System.EventArgs e)
		{
			this.ExitScreen();

		}

		private void MoreGamesSelected(object sender, System.EventArgs e)
		{

		}

		private void BtnSelected(object sender, System.EventArgs e)
		{
			var btn = sender as Button;
			if (btn != null && btn.Data != null)
			{
				this.ExitScreen();

				// The instruction-screen table is keyed by level number minus one, while
				// Levels.Switch takes the level number itself.
				if (Entities.InstructionLevelScreen.Screens.ContainsKey((int)btn.Data - 1))
				{
					// The level is switched and added only when the instruction screen invokes
					// this callback.
					ScreenManager.AddScreen(new Entities.InstructionLevelScreen((int)btn.Data - 1,
						() =>
						{
							this.Levels.Switch((int)btn.Data);
							this.ScreenManager.AddScreen(this.Levels.ActiveLevel);
						}));
				}
				else
				{
					this.Levels.Switch((int)btn.Data);
					this.ScreenManager.AddScreen(this.Levels.ActiveLevel);

				}
			}
		}


    public override void HandleInput(InputState input)
    {
      if (input.IsNewButtonPress(Buttons.Back))
      {
        this.ExitScreen();
      }
      base.HandleInput(input);

      if (TouchDetected)
      {
        foreach (ImageButton button in this.levelChoice.Links)
        {
          // The touch point is shifted by levelChoice.Position before each button tests it.
          button.HandleInput(ScreenManager, TouchPosition - this.levelChoice.Position);
        }
      }
    }

    private void DrawScore(string message, Vector2 position)
    {
      ScreenManager.SpriteBatch.DrawString(alienFont, message, position, Color.White, 0,
              Vector2.Zero, 0.7f, SpriteEffects.None, 0);



    }

    public override void Draw(GameTime gameTime)
    {
      var batch = this.ScreenManager.SpriteBatch;
      ScreenManager.GraphicsDevice.Clear(Color.Black);
      batch.Draw(this.backTexture, (new Vector2(0, 0)), Color.White);
      this.bgLayer1.Draw(batch);
      batch.Draw(this.logo, new Rectangle(150, -50, 431, 191), Color.White);
	  batch.Draw(this.totalScore, new Rectangle(600, 380, 136, 25), Color.White);
      batch.Draw(this.selectLevel, new Rectangle(300, 65, 181, 60), Color.White);

      // Adds the active level's score to the stored total.
      var score = Levels.TotalScore + Levels.ActiveLevel.Score;
      var scoreText = score.ToString();

      var pos = this.alienFont.MeasureString(scoreText);
      // Right-aligns the text at x = 730, scaling its measured width by 0.7 to match the scale
      // DrawScore uses.
      var pos1 = new Vector2(730 - pos.X *0.7f, 405);
      this.DrawScore(string.Format("{0}", score), pos1);

      this.levelChoice.ScoreLabels = this.ScoreLabels;
      this.levelChoice.Draw(gameTime);
      base.Draw(gameTime);
    }



	}

}
