/*
 * Runs one playable grid level as a screen. A two-dimensional Figures array holds the board, a
 * Player moves over it, and a WayPointCollection records the trail from which the score is read.
 * The constructor fixes the camera transform. Initialize wires the right-hand menu buttons and
 * records the starting count of each figure type. LoadContent places the player on the Start
 * figure and builds one Mission per goal bit. Each active Update drops deleted figures, refreshes
 * mission progress and the win latch, then advances the figures and the player; Draw paints the
 * board through the camera matrix and the scoreboard through the screen scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Components;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.GameModels;
using OrboxC.Core.Entities.GameModels.Redirects;
using OrboxC.Core.Helpers;
using OrboxC.Core.ScreenManager;
using OrboxC.Level;
using OrboxB.Core.Components;

namespace OrboxC.Core.Entities
{
    /// <summary>
    /// Serves as both the screen and the ILevel the player and figures work against: they test
    /// cells through CanMove and CheckMove, read the grid and trail, and raise the lose flag
    /// through Lose.
    /// </summary>
    public class Level : LevelGameScreen, ILevel
    {
        #region Embedded data

        /// <summary>
        /// Handed to the WayPointCollection as its per-waypoint score; Reload carries it over
        /// through ScorePerWayPoint when it copies the trail.
        /// </summary>
        private const int ScorePerWP = 10;
        /// <summary>
        /// Content paths for the vertical and horizontal trail sprites that DrawOutboundWaypoints
        /// chooses between.
        /// </summary>
        private const string sledAVName = "ways\\sledAV";
        private const string sledAHName = "ways\\sledA";

        /// <summary>
        /// Fixed vertical positions, in virtual pixels, of the level title and the score text
        /// inside the scoreboard column; only their X coordinate is computed, by centring.
        /// </summary>
        private const int LevelNumberPosY = 58;
        private const int LevelScorePosY = 110;

        private int _lvlNumberPosY = LevelNumberPosY;
        private int _lvlScorePosY = LevelScorePosY;


        #endregion

       
        #region Fields

        private ITexture sledASprite;
        private ITexture sledAVSprite;

        /// <summary>
        /// Four bars of 120 by 25; DrawProgress reassigns each Position before drawing, so the
        /// initial Vector2.Zero is always overwritten first.
        /// </summary>
        private ProgressBar bombProgress = new ProgressBar(120, 25, Vector2.Zero);
        private ProgressBar sensorsProgress = new ProgressBar(120, 25, Vector2.Zero);
        private ProgressBar coinsProgress = new ProgressBar(120, 25, Vector2.Zero);
        private ProgressBar iceProgress = new ProgressBar(120, 25, Vector2.Zero);
        protected ITexture coin { get; set; }
        bool _playerWin = false;

        /// <summary>
        /// Starting totals for the progress bars; DrawProgress draws a bar only when its total is
        /// non-zero and uses it as the divisor.
        /// </summary>
        private int _bombCount = 0;
        private int _sensorsCount = 0;
        private int _iceCount = 0;
        private int _coinCount = 0;

        private Texture2D bomb;
        private Texture2D sensor;
        private Texture2D ice;

        private EffectWrapper restartSound;

        private Rectangle _scoreBoard;
        private Vector2 _levelNumPosition;
        private string _levelNum;

        private SpriteBatch spriteBatch;
        private Camera2D camera;
        private Map schema;
        private List<Mission> _missions = new List<Mission>();
        private int goal;
        /// <summary>
        /// Starting count per figure type, indexed by the FigureTypes value cast to int, so any
        /// type stored here must have a value below 20. Filled in Initialize and used by CheckGoals
        /// as the 100 percent mark.
        /// </summary>
        private int[] _counts = new int[20];
        private Vector2 offset;
        private MouseState lastMouseState = new MouseState();
        private ImageButton sound;
        /// <summary>
        /// Darkening amount from 0 to 1 while another screen covers this one, moved by 1/32 on each
        /// Update.
        /// </summary>
        private float pauseAlpha;
        private float zoom;

        private Player player;

        private SpriteFont mobileGraphics;
        private SpriteFont alienFont;
        private Texture2D scoreSprite;
        /// <summary>
        /// Static, so the scaled width set by the most recently loaded level is what every reader
        /// sees.
        /// </summary>
        public static int ScoreBoardWidthValue = ScoreBoardWidth;
        bool lose;
        /// <summary>
        /// Goes through ScreenManager, which the constructor never touches; all content loading
        /// happens later, in Initialize and LoadContent.
        /// </summary>
        protected Game Game
        {
            get { return ScreenManager.Game; }
            
        }
        #endregion
        #region Initialization

        /// <summary>
        /// The camera matrix is computed once here from zoom and offset and reused for every board
        /// draw, so changing the zoom later would not affect drawing unless _scaleMatrix is
        /// rebuilt.
        /// </summary>
        public Level(Map levelSchema,Vector2 levelOffset, float levelZoom)
        {
            zoom = levelZoom;
            schema = levelSchema;
            goal = levelSchema.Goal;
            offset = levelOffset;
            WayPoints =  new WayPointCollection(ScorePerWP);
            camera = new Camera2D(zoom);
            _scaleMatrix = camera.GetTransformation(offset);
        }
        
        /// <summary>
        /// Needs alienFont, so it runs at the end of LoadContent. The text is drawn at scale 0.7,
        /// so its measured width is scaled by 0.7 before halving: with a column starting at 600 and
        /// 200 wide and a string measuring 100, X = 600 + 100 - 35 = 665.
        /// </summary>
        private void InitPositions()
        {
            _scoreBoard = new Rectangle(ScreenManager.VirtualWidth - ScoreBoardWidth, 0, ScoreBoardWidth, ScreenManager.VirtualHeight);

            _levelNum = string.Format("Level {0}", Levels.Number);
            Vector2 size = alienFont.MeasureString(_levelNum);
            _levelNumPosition = new Vector2(_scoreBoard.X + _scoreBoard.Width / 2 - size.X * 0.7f/ 2, LevelNumberPosY);
        }

        private void DrawScoreBoard()
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Draw(scoreSprite, _scoreBoard, Color.White);

            DrawLevel(_levelNum, _levelNumPosition);

            // The score is re-measured every frame because its width changes with the number of
            // digits, and it is read from Levels.ActiveLevel rather than from this instance's
            // Score.
            string score = string.Format("{0}", Levels.ActiveLevel.Score);

            Vector2 sizeScore = alienFont.MeasureString(score);

            Vector2 scorePosition = new Vector2(_scoreBoard.X + _scoreBoard.Width / 2 - sizeScore.X * 0.7f / 2, LevelScorePosY);

            DrawScore(score, scorePosition);
        }

        /// <summary>
        /// Each bar shows the finished share of its type as (initial - remaining) / initial,
        /// computed in float because the remaining counts are floats: with 4 bombs at start and 1
        /// left the bar reads 0.75. Rows stack 30 pixels apart, a row with a zero initial total is
        /// skipped along with its division, and for sensors only those still Active count as
        /// remaining.
        /// </summary>
        private void DrawProgress(Vector2 position)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            float y = 0;
            float bombCount = GetFiguresByType(FigureTypes.Bomb).Count();
            float sensorCount = GetFiguresByType(FigureTypes.Sensor).Cast<Sensor>().Count(item => item.Active);
            float coinCount =GetFiguresByType(FigureTypes.Coin).Count();
            float iceCount =GetFiguresByType(FigureTypes.Ice).Count();
            bombProgress.Position = new Vector2(position.X+36, position.Y + y);
            if (_bombCount != 0)
            {
                bombProgress.Value = (_bombCount- bombCount) / _bombCount;
                bombProgress.Draw(spriteBatch);
                // The icon is drawn after y has advanced, so it sits at the next row's offset; the
                // next bar's position also uses this advanced y.
                y += 30;
                bomb = Game.Content.Load<Texture2D>("images\\bombs\\bomb");
                ScreenManager.SpriteBatch.Draw(bomb, new Rectangle((int)position.X + 5, (int)position.Y + (int)y, 30, 30), Color.White);
            }

            sensorsProgress.Position = new Vector2(position.X + 36, position.Y + y);
            if (_sensorsCount != 0)
            {
                
                sensorsProgress.Value = (_sensorsCount - sensorCount) / _sensorsCount;
                sensorsProgress.Draw(spriteBatch);
                y += 30;
                sensor = Game.Content.Load<Texture2D>("images\\sensors\\sensor");
                ScreenManager.SpriteBatch.Draw(sensor, new Rectangle((int)position.X + 5, (int)position.Y + (int)y, 30, 30), Color.White);
            }

            coinsProgress.Position = new Vector2(position.X + 36, position.Y + y);
            if (_coinCount != 0)
            {
                coinsProgress.Value = (_coinCount-coinCount) / _coinCount;
                coinsProgress.Draw(spriteBatch);
                y += 30;
                // A new animated coin texture is built on each call and drawn 10 pixels up and
                // left of the other icons' anchor.
                coin = TextureFactory.Create<AnimatedTexture>(Game.Content, "coin\\coin",18, 15);
                coin.DrawFrame(spriteBatch, new Vector2((int)position.X+5-10, (int)position.Y + (int)y-10));
            }

            iceProgress.Position = new Vector2(position.X + 36, position.Y + y);
            if (_iceCount != 0)
            {
                iceProgress.Value = (_iceCount-iceCount) / _iceCount;
                iceProgress.Draw(spriteBatch);
                ice = Game.Content.Load<Texture2D>("images\\ice\\ice");
                ScreenManager.SpriteBatch.Draw(ice, new Rectangle((int)position.X + 5, (int)position.Y + (int)y, 25, 25), Color.White);
            }
        }

        /// <summary>
        /// DrawLevel and DrawScore draw alike at scale 0.7, the same factor InitPositions and
        /// DrawScoreBoard use for centring; changing one scale without the other shifts the text
        /// off centre.
        /// </summary>
        private void DrawLevel(string message, Vector2 position)
        {
            ScreenManager.SpriteBatch.DrawString(alienFont, message, position, Color.White, 0.0f,
                                            Vector2.Zero, 0.7f, SpriteEffects.None, 0.0f);
        }

        private void DrawScore(string message, Vector2 position)
        {
            ScreenManager.SpriteBatch.DrawString(alienFont, message, position, Color.White, 0.0f,
                                            Vector2.Zero, 0.7f, SpriteEffects.None, 0.0f);
        }

        /// <summary>
        /// Draws at scale 0.3, a smaller size than the title and score.
        /// </summary>
        private void DrawScoreBoardMessage(string message, Vector2 position)
        {
            ScreenManager.SpriteBatch.DrawString(alienFont, message, position, Color.White, 0.0f, Vector2.Zero, 0.3f, SpriteEffects.None, 0.0f);
        }

        #endregion
        #region Loading
        /// <summary>
        /// Buttons are added to Links here rather than in LoadContent, so Restart, which runs
        /// LoadContent again, does not stack duplicate buttons. The figure counts read Figures, so
        /// the grid must already be filled when this runs.
        /// </summary>
        protected override void Initialize()
        {
            spriteBatch = ScreenManager.SpriteBatch;
            
            ImageButton restart = new ImageButton(Game.Content.Load<Texture2D>("images\\rightMenu\\restart"), 635, 300);
            Links.Add(restart);
            restart.Selected += RestartSelected;

            ImageButton selectLevel = new ImageButton(Game.Content.Load<Texture2D>("images\\rightMenu\\selectLevel"), 638, 348);
            Links.Add(selectLevel);
            selectLevel.Selected += SelectLevelSelected;

            sound = new ImageButton(Game.Content.Load<Texture2D>("images\\rightMenu\\soundOn"), 635, 396);
            Links.Add(sound);
            sound.Selected += SoundSelected;

            ImageButton mainMenu = new ImageButton(Game.Content.Load<Texture2D>("images\\rightMenu\\mainMenu"), 635, 444);
            Links.Add(mainMenu);
            mainMenu.Selected += MainMenuSelected;

            pauseAlpha = 0;

            _counts[(int)FigureTypes.Bomb] = GetFiguresByType(FigureTypes.Bomb).Count();
            // Each sensor counts four times because CheckGoals measures sensor progress in touches
            // rather than in sensors.
            _counts[(int)FigureTypes.Sensor] = GetFiguresByType(FigureTypes.Sensor).Count()*4;
            _counts[(int)FigureTypes.Coin] = GetFiguresByType(FigureTypes.Coin).Count();
            _counts[(int)FigureTypes.Ice] = GetFiguresByType(FigureTypes.Ice).Count();
            _counts[(int)FigureTypes.Exit] = GetFiguresByType(FigureTypes.Exit).Count();

            bombProgress.Load(Game);
            sensorsProgress.Load(Game);
            coinsProgress.Load(Game);
            iceProgress.Load(Game);
            
            base.Initialize();
        }
        /// <summary>
        /// Also called by Restart, so it recreates the Player and the missions from scratch each
        /// time. First() throws InvalidOperationException when the board holds no Start figure.
        /// </summary>
        public override void LoadContent()
        {
            // M11 is the horizontal scale factor of the screen matrix, so the scoreboard width
            // follows the current screen width scale.
            ScoreBoardWidthValue = (int)(ScreenManager.Scale.M11 * ScoreBoardWidth);
            LastKey = Keyboard.GetState();
            mobileGraphics = Game.Content.Load<SpriteFont>("fonts\\mobileGraphics");
            alienFont = Game.Content.Load<SpriteFont>("fonts\\alien");
            scoreSprite = Game.Content.Load<Texture2D>("images\\rightMenu\\menu");
            sledASprite = TextureFactory.Create<StaticTexture>(Game.Content, sledAHName, 1);
            sledAVSprite = TextureFactory.Create<StaticTexture>(Game.Content, sledAVName, 1);

            ITexture startGame = TextureFactory.Create<AnimatedTexture>(Game.Content, "players\\startGame",25, 13);
            restartSound = new EffectWrapper(Game.Content, "out");
            player = new Player(Game, this, startGame);

            IFigure pt = GetFiguresByType(FigureTypes.Start).First();
            player.ClientX = pt.ClientX;
            player.ClientY = pt.ClientY;

            player.Load();

            ArrayHelpers.ForEach(Figures, item => { item.Load();});
            // A zero-time update runs once after the player and every figure are loaded, before
            // any frame is drawn.
            player.Update(0f);
            base.LoadContent();

            if (!Levels.Setting.Sound)
            {
                sound.Texture = Game.Content.Load<Texture2D>("images\\rightMenu\\soundOff");
            }

            // Clearing first keeps repeated LoadContent calls from stacking duplicate missions.
            _missions.Clear();

            int lvlIndex = 0;
            const int goalPosX = 600+36;
            const int goalPosY = 180;
            const int goalStep = 26;

            // Missions are added in a fixed order of sensors, bombs, ice, coins and exit, each 26
            // pixels below the previous one starting at (636, 180); a goal with ActivateSensors
            // and CollectAllCoins puts sensors at Y 180 and coins at Y 206.
            if ((Goal & (int)LevelGoals.ActivateSensors) != 0)
            {
                _missions.Add(new Mission(this,new Vector2(goalPosX, goalPosY + goalStep * lvlIndex),
                    LevelGoals.ActivateSensors, FigureTypes.Sensor));
                lvlIndex++;
            }

            if ((Goal & (int)LevelGoals.BlowAllBombs) != 0)
            {
                _missions.Add(new Mission(this, new Vector2(goalPosX, goalPosY + goalStep * lvlIndex), 
                    LevelGoals.BlowAllBombs, FigureTypes.Bomb));
                lvlIndex++;
            }

            if ((Goal & (int)LevelGoals.BlowAllIce) != 0)
            {
                _missions.Add(new Mission(this, new Vector2(goalPosX, goalPosY + goalStep * lvlIndex), 
                    LevelGoals.BlowAllIce, FigureTypes.Ice));
                lvlIndex++;
            }

            if ((Goal & (int)LevelGoals.CollectAllCoins) != 0)
            {
                _missions.Add(new Mission(this, new Vector2(goalPosX, goalPosY + goalStep * lvlIndex),
                    LevelGoals.CollectAllCoins, FigureTypes.Coin));
                lvlIndex++;
            }

            if ((Goal & (int)LevelGoals.GoToExit) != 0)
            {
                _missions.Add(new Mission(this, new Vector2(goalPosX, goalPosY + goalStep * lvlIndex), 
                    LevelGoals.GoToExit, FigureTypes.Exit));
            }

            foreach (Mission mission in _missions)
            {
                mission.ContentLoad(Game.Content);
            }
	        _playerWin = false;
            InitPositions();
        }

        /// <summary>
        /// Flips the global sound setting, stops or restarts music to match, and swaps the icon;
        /// the icon swap is skipped when the sender is not an ImageButton.
        /// </summary>
        private void SoundSelected(object sender, EventArgs e)
        {
            ImageButton image = sender as ImageButton;
            Levels.Setting.Sound = !Levels.Setting.Sound;
            if (!Levels.Setting.Sound)
            {
                GameScreen.StopMusic();
            }
            else
            {
                GameScreen.PlayMusic();
            }
            if (image != null)
            {
                image.Texture = Levels.Setting.Sound
                                                     ? Game.Content.Load<Texture2D>("images\\rightMenu\\soundOn")
                                                     : Game.Content.Load<Texture2D>("images\\rightMenu\\soundOff");
            }
        }

        /// <summary>
        /// Asks for confirmation first; on yes the screen exits, Restart resets this level's board,
        /// trail and flags, and the level selection screen is pushed.
        /// </summary>
        private void SelectLevelSelected(object sender, EventArgs e)
        {
            var popup = new Popup(result =>
                                    {
                                        if (result.Result)
                                        {
                                            ExitScreen();
                                            Restart();
                                            ScreenManager.AddScreen(new SelectLevelScreen());
                                        }
                                    }, PopupState.Select);
            ScreenManager.AddScreen(popup);
        }

        /// <summary>
        /// Reload keeps the current trail as a grey ghost and returns the same player to the start,
        /// unlike Restart, which rebuilds everything.
        /// </summary>
        public void RestartSelected(object sender, EventArgs e)
        {
            var popup = new Popup(result =>
                                    {
                                        if (result.Result)
                                        {
                                            Reload();
                                        }
                                    }, PopupState.Restart);
            ScreenManager.AddScreen(popup);
        }

        /// <summary>
        /// Same confirmation and reset as SelectLevelSelected, with no new screen pushed after
        /// exiting.
        /// </summary>
        public void MainMenuSelected(object sender, EventArgs e)
        {
            var popup = new Popup(result =>
                                    {
                                        if (result.Result)
                                        {
                                            ExitScreen();
                                            Restart();
                                            
                                        }
                                    }, PopupState.Select);
            ScreenManager.AddScreen(popup);
        }

        #endregion
        #region Update and Draw

        /// <summary>
        /// Deleted figures are removed before CheckGoals so the counts exclude them. Goals are
        /// checked against the board as it stood before this frame's figure and player updates, so
        /// a figure removed during this update is first counted as gone on the next frame.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (IsActive)
            {
                
                ArrayHelpers.RemoveAll(Figures, item => item.IsDeleted);
                CheckGoals();
                ArrayHelpers.ForEach(Figures, item => { item.Update((float)gameTime.ElapsedGameTime.TotalSeconds); });
                player.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                Score = WayPoints.GetScore();
                foreach (Mission mission in _missions)
                {
                    mission.UpdateProgress((float)gameTime.ElapsedGameTime.TotalSeconds);
                }
            }
            if (coveredByOtherScreen)
            {
                
                // Full darkness is reached after 32 covered updates. ScreenState is set to Active
                // before base.Update runs.
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1.0f);
                ScreenState = ScreenState.Active;
            }
            else
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// The Back button asks for confirmation; on yes the level is reset with Restart and then
        /// the screen exits, which also saves the settings.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.IsNewButtonPress(Buttons.Back))
            {
                var popup = new Popup(result =>
                                        {
                                            if (result.Result)
                                            {
                                                Restart();
                                                ExitScreen();
                                            }
                                        }, PopupState.Select);
                ScreenManager.AddScreen(popup);
            }

            KeyboardState state = Keyboard.GetState();
            MouseState mouseState = Mouse.GetState();
            LastKey = state;
            lastMouseState = mouseState;
            base.HandleInput(input);
        }

        /// <summary>
        /// Draws only waypoints whose starting cell lies outside the Figures grid. The previous
        /// attempt's trail is drawn in dark grey and the current one in translucent blue. A cell
        /// index is multiplied by CellSize, so a FromX of -1 lands one cell left of the board
        /// origin.
        /// </summary>
        public void DrawOutboundWaypoints(SpriteBatch spriteBatch)
        {
            int maxX = Figures.GetLength(0);
            int maxY = Figures.GetLength(1);
            if (OldWayPoints != null)
            {
                var wayPointOld = OldWayPoints.Where(item => item.FromX >= maxX || item.FromY >= maxY || item.FromX < 0 || item.FromY < 0);
                ITexture spr = sledASprite;
                foreach (WayPoint wayPoint in wayPointOld)
                {
                    // A shared X picks the vertical sprite and a shared Y the horizontal one; when
                    // both match the horizontal sprite wins because it is checked second, and when
                    // neither matches the previous waypoint's sprite is reused.
                    if (wayPoint.FromX == wayPoint.ToX)
                    {
                        spr = sledAVSprite;
                    }

                    if (wayPoint.FromY == wayPoint.ToY)
                    {
                        spr = sledASprite;
                    }

                    spr.DrawFrame(spriteBatch,
                                 new Vector2(wayPoint.FromX * Figure.CellSize, wayPoint.FromY * Figure.CellSize),
                                 new Color(40, 40, 40));
                }
            }

            var wayPoints = WayPoints.Where(item => item.FromX >= maxX || item.FromY >= maxY || item.FromX < 0 || item.FromY < 0);

            ITexture spr2 = sledASprite;
            foreach (WayPoint wayPoint in wayPoints)
            {
                if (wayPoint.FromX == wayPoint.ToX)
                {
                    spr2 = sledAVSprite;
                }

                if (wayPoint.FromY == wayPoint.ToY)
                {
                    spr2 = sledASprite;
                }
                // Uses the same sprite rule as the old trail loop above, with a separate variable
                // so the two loops do not share the last choice.
                spr2.DrawFrame(spriteBatch, new Vector2(wayPoint.FromX * Figure.CellSize, wayPoint.FromY * Figure.CellSize), new Color(3, 111, 219, 100));
            }
        }
        /// <summary>
        /// Progress is (start - value) / start * 100, truncated. For most types value is the
        /// remaining count: 5 coins with 2 left gives 60. For sensors, value is four per sensor
        /// minus all recorded touches: 2 sensors with 3 touches gives (8 - 5) / 8 * 100 = 37.5,
        /// stored as 37.
        /// </summary>
        public void CheckGoals()
        {
            foreach (var mission in _missions)
            {
                int value = mission.Type==FigureTypes.Sensor?
                    _counts[(int)FigureTypes.Sensor] - 
                    GetFiguresByType(FigureTypes.Sensor).Cast<Sensor>().SelectMany(c=>c.Touches).Count(): 
                    GetFiguresByType(mission.Type).Count();

                mission.Progress = (int)((double)(_counts[(int)mission.Type] - value) / _counts[(int)mission.Type] * 100);
            }

            // WinByGoals fires at most once per attempt. _playerWin latches it, and only Restart,
            // Reload and LoadContent clear it.
            if (!_playerWin)
            {
                // Goal is compared for exact equality, so this method wins only for six goal
                // values: bombs, sensors, coins or ice alone, bombs with sensors, and coins with
                // ice. A goal that includes GoToExit, or any other combination, never wins here,
                // and at most one branch can match a given Goal.
                int bombCount = GetFiguresByType(FigureTypes.Bomb).Count();
                if (Goal == (int)LevelGoals.BlowAllBombs && bombCount == 0)
                {
                    _playerWin = true;
                    player.WinByGoals();
                }

                // The sensor condition counts sensors still reporting Active and is met when none
                // remain.
                int sensorCount = GetFiguresByType(FigureTypes.Sensor).Cast<Sensor>().Count(item => item.Active);
                if (Goal == (int)LevelGoals.ActivateSensors && sensorCount == 0)
                {
                    _playerWin = true;
                    player.WinByGoals();
                }

                if (Goal == (int)(LevelGoals.BlowAllBombs | LevelGoals.ActivateSensors) && bombCount == 0 && sensorCount == 0)
                {
                    _playerWin = true;
                    player.WinByGoals();
                }

                int coinCount = GetFiguresByType(FigureTypes.Coin).Count();
                if (Goal == (int)LevelGoals.CollectAllCoins && coinCount == 0)
                {
                    _playerWin = true;
                    player.WinByGoals();
                }

                int iceCount = GetFiguresByType(FigureTypes.Ice).Count();
                if (Goal == (int)LevelGoals.BlowAllIce && iceCount == 0)
                {
                    _playerWin = true;
                    player.WinByGoals();
                }

                if (Goal == (int)(LevelGoals.CollectAllCoins | LevelGoals.BlowAllIce) && iceCount == 0 && coinCount == 0)
                {
                    _playerWin = true;
                    player.WinByGoals();
                }
            }
        }

        public void DrawGoals()
        {
            foreach (Mission mission in _missions)
            {
                mission.Draw(ScreenManager.SpriteBatch);
            }

        }

        /// <summary>
        /// The batch is ended first, so it must already be begun on entry. The board pass uses the
        /// camera matrix, and figures are drawn in ascending Type order, so lower Type values end
        /// up underneath. The batch is left begun with ScreenManager.Scale for the scoreboard, the
        /// goals and base.Draw.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            DrawBackground();
            ArrayHelpers.RemoveAll(Figures, item => item.IsDeleted);
            
                
                SpriteBatch.End();
                SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, _scaleMatrix);
                DrawOutboundWaypoints(spriteBatch);
                IEnumerable<Figure> figurs = ArrayHelpers.OrderBy(Figures, item => item.Type);
                foreach (var fig in figurs)
                {
                    fig.Draw((float) gameTime.ElapsedGameTime.TotalSeconds, SpriteBatch);
                }
                player.Draw((float)gameTime.ElapsedGameTime.TotalSeconds, SpriteBatch);

                SpriteBatch.End();
                SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, ScreenManager.Scale);

                DrawScoreBoard();
                DrawGoals();
                base.Draw(gameTime);

                if (TransitionPosition > 0 || pauseAlpha > 0)
                {
                    // The fade goes from 1 - TransitionAlpha toward 1 by half of pauseAlpha: a
                    // fully covered screen (pauseAlpha 1) with TransitionAlpha 1 fades to 0.5.
                    float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);
                    ScreenManager.FadeBackBufferToBlack(alpha);
                }
            
        }
        #endregion
        #region Methods
        /// <summary>
        /// Full reset: OldWayPoints is set to null so no ghost trail is drawn, and LoadContent
        /// reloads content, creates a new Player and rebuilds the missions. The lose and win flags
        /// are cleared only after LoadContent has run.
        /// </summary>
        public void Restart()
        {
            ArrayHelpers.Clear(Figures);
            OldWayPoints = null;
            WayPoints.Clear();
            LevelFactory.BuildFigures(Game, schema, this);

            LoadContent();
            lose = false;
	        _playerWin = false;
        }

        /// <summary>
        /// The current trail is copied into a new collection before WayPoints is cleared, so
        /// DrawOutboundWaypoints shows the previous attempt in grey. The same Player object and
        /// missions are kept; only the board is rebuilt, through BuildFiguresWithoutReload, and the
        /// player is moved to the Start cell.
        /// </summary>
        public void Reload()
        {
            ArrayHelpers.Clear(Figures);
            OldWayPoints = new WayPointCollection(WayPoints.ScorePerWayPoint);
            foreach (WayPoint wayPoint in WayPoints)
            {
                OldWayPoints.Add(wayPoint);
            }
            
            WayPoints.Clear();
            LevelFactory.BuildFiguresWithoutReload(Game, schema, this);

            IFigure pt = GetFiguresByType(FigureTypes.Start).First();
            player.ClientX = pt.ClientX;
            player.ClientY = pt.ClientY;
            lose = false;
            restartSound.Play();

            _playerWin = false;
        }
        /// <summary>
        /// Pushes the completion screen and clears IsExiting on this screen.
        /// </summary>
        public void Win()
        {
            ScreenManager.AddScreen(new LevelCompleteScreen());
            IsExiting = false;
        }
        #endregion

        #region ILevel Members
        public WayPointCollection WayPoints { get; set; }
        public WayPointCollection OldWayPoints { get; set; }
        public Figure[,] Figures { get; set; }
        /// <summary>
        /// Hands the Figure[,] out as IFigure[,] through array covariance, so both views share one
        /// array; storing an IFigure that is not a Figure through this view throws
        /// ArrayTypeMismatchException.
        /// </summary>
        IFigure[,] ILevel.Figures
        {
            get { return Figures; }
        }
        #endregion
        public IPlayer Player
        {
            get { return player; }
        }

        public int Score { get; private set; }

        /// <summary>
        /// Settings, including the sound toggle, are saved on every exit from this screen.
        /// </summary>
        public override void ExitScreen()
        {
            Levels.SaveSettings();
            base.ExitScreen();
        }

        public KeyboardState LastKey { get; set; }
        public Vector2 Offset
        {
            get { return offset; }
        }
        public int Goal
        {
            get { return goal; }
        }
        protected SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        /// <summary>
        /// Scans the whole grid on each call; CheckGoals makes several such calls every active
        /// frame.
        /// </summary>
        public IEnumerable<IFigure> GetFiguresByType(FigureTypes type)
        {
            return ArrayHelpers.Where(Figures, item => item.Type == type).Cast<IFigure>();
        }

        /// <summary>
        /// A cell outside the grid or an empty cell never blocks; an occupied cell decides through
        /// its own CanMove. The test countX &lt; x + 1 is the same as x &gt;= countX.
        /// </summary>
        private bool CheckStop(IPlayer player, int x, int y, int wayX, int wayY, bool moved)
        {
            int countX = Figures.GetLength(0);
            int countY = Figures.GetLength(1);
            if ((countX < x + 1) || x < 0 || (countY < y + 1) || y < 0)
            {
                return true;
            }
            Figure fig = Figures[x, y];
            return fig == null || (fig != null && fig.CanMove(player, wayX, wayY, moved));
        }

        /// <summary>
        /// All four checks must pass: the player's own cell, the two neighbours across the
        /// direction of travel, and the cell behind. A player at (3, 5) heading for (3, 6) checks
        /// (3, 5), (2, 5), (4, 5) and (3, 4). Client coordinates are truncated by the int casts.
        /// </summary>
        public bool CanMove(IPlayer player, int wayX, int wayY, bool moved)
        {
            bool isVertical = player.ClientX - wayX == 0;
            if (isVertical)
            {
                return CheckStop(player, (int) player.ClientX, (int) player.ClientY, wayX, wayY, moved)
                       && CheckStop(player, (int) player.ClientX - 1, (int) player.ClientY, wayX, wayY, moved)
                       && CheckStop(player, (int) player.ClientX + 1, (int) player.ClientY, wayX, wayY, moved)
                       &&
                       CheckStop(player, (int) player.ClientX,
                                 (int) player.ClientY + 1 == wayY ? (int) player.ClientY - 1 : (int) player.ClientY + 1,
                                 wayX, wayY, moved);

            }
            return CheckStop(player, (int) player.ClientX, (int) player.ClientY, wayX, wayY, moved) &&
                   CheckStop(player, (int) player.ClientX, (int) player.ClientY - 1, wayX, wayY, moved) &&
                   CheckStop(player, (int) player.ClientX, (int) player.ClientY + 1, wayX, wayY, moved) &&
                   CheckStop(player,
                             (int) player.ClientX + 1 == wayX ? (int) player.ClientX - 1 : (int) player.ClientX + 1,
                             (int) player.ClientY, wayX, wayY, moved);
        }

        /// <summary>
        /// Only raises the flag read by IsLose; Restart and Reload clear it.
        /// </summary>
        public void Lose()
        {
            lose = true;
        }

        public bool IsLose
        {
            get { return lose; }
        }

        /// <summary>
        /// Unlike CheckStop, a target outside the grid raises the lose flag and still returns true.
        /// An empty cell returns true, and an occupied cell's Touch gives the answer.
        /// </summary>
        public bool CheckMove(IPlayer player, int x, int y, bool moved)
        {
            int countX = Figures.GetLength(0);
            int countY = Figures.GetLength(1);
            if ((countX < x + 1) || x < 0 || (countY < y + 1) || y < 0)
            {
                Lose();
                return true;
            }
            Figure fig = Figures[x, y];
            return fig == null || (fig != null && fig.Touch(player, x, y, moved));
        }

        public Camera2D Camera
        {
            get { return camera; }
        }

        #region Mobile 
        /// <summary>
        /// Set once in the constructor from the camera and used as the board transform in Draw.
        /// </summary>
        private Matrix _scaleMatrix;
        #endregion
    }
}
