/*
 * Shows one level goal on screen as an icon chosen by goal. For every goal except reaching the
 * exit it also shows a status bar whose fill and percentage text follow Progress. The constructor
 * fixes the bar and text positions from the given position. ContentLoad loads the icon, the bar
 * textures and the font, and shifts the icon position by goal. Draw and UpdateProgress then run
 * every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Components.Wrappers;

namespace OrboxC.Core.Entities.GameModels
{
  public class Mission
  {
    private readonly ILevel _level;
    private ITexture _sprite;
    private Vector2 _position;
    private readonly LevelGoals _goal;
    private readonly Vector2 _positionProgress;
    private int _progress;
    private Texture2D _progressSprite;
    private Texture2D _progressLoadSprite;
    private int _width;
    private Vector2 _positionProgressText;
    private SpriteFont _font;
    private FigureTypes _type;
    private Vector2 _positionProgressFill;
    private int _progressWidth = 100;
    /// <summary>
    /// The bar, fill and text positions come from the unshifted position. ContentLoad later moves
    /// only _position, so calling it twice shifts the icon twice.
    /// </summary>
    public Mission(ILevel level, Vector2 position, LevelGoals goal, FigureTypes  type)
    {
      _level = level;
      _position = position;
      _positionProgress = new Vector2(_position.X + 40, _position.Y + 3);
      _positionProgressFill = new Vector2(_position.X + 46, _position.Y + 3);
      _positionProgressText = new Vector2(_position.X + 76, _position.Y + 7);
      _goal = goal;
      _type = type;
      // This only stores 0; _width stays 0 because the fill texture is not loaded yet.
      Progress = 0;
    }


    public int Progress
    {
      get { return _progress; }
      // The fill width is recomputed only once the fill texture is loaded, so a Progress set
      // before ContentLoad shows an empty bar until Progress is set again. With a width of 100, a
      // value of 45 gives 45 pixels; values are not clamped.
      set
      {

        _progress = value;
        if(_progressLoadSprite != null)
        _width = (int)((_progressWidth / 100.0) * _progress);
      }
    }

    public FigureTypes Type
    {
      get { return _type; }
    }

    public LevelGoals Goal
    {
      get { return _goal; }
    }

    public void ContentLoad(ContentManager content)
    {
      switch (_goal)
      {
        case LevelGoals.BlowAllBombs:
          _sprite = TextureFactory.Create<StaticTexture>(content, "bombs\\bomb");
          _position.X += 14;
          _position.Y += 6;
        break;
        case LevelGoals.ActivateSensors:
          _sprite = TextureFactory.Create<StaticTexture>(content, "sensors\\sensor");
          _position.X += 14;
          _position.Y += 6;
        break;
        case LevelGoals.BlowAllIce:
          _sprite = TextureFactory.Create<StaticTexture>(content, "ice\\ice");
          _position.X += 12;
          _position.Y += 6;
        break;
        case LevelGoals.CollectAllCoins:
          _sprite = TextureFactory.Create<AnimatedTexture>(content, "coin\\coin", 18, 15);
          _position.Y -= 8;
        break;
        case LevelGoals.GoToExit:
          _sprite = TextureFactory.Create<StaticTexture>(content, "rightMenu\\exit");
          _position.X += 48;
          _position.Y += 5;
        break;
      }
      _progressSprite = content.Load<Texture2D>("images\\rightMenu\\status");
      _progressLoadSprite = content.Load<Texture2D>("images\\rightMenu\\status-bar-fill");
      _font = content.Load<SpriteFont>("fonts\\alienSmall");
    }

    public void Draw(SpriteBatch spriteBatch)
    {
      if (_sprite != null)
        _sprite.DrawFrame(spriteBatch, _position, null,
        Color.White, 0f, new Vector2(0f, 0f), 0.7f, SpriteEffects.None, 1f);

      // GoToExit shows only its icon, with no bar or percentage.
      if (_progressSprite != null && _goal != LevelGoals.GoToExit)
      {
        spriteBatch.Draw(_progressSprite, _positionProgress, null,
        Color.White, 0f, new Vector2(0f, 0f), new Vector2(.74f, 1f), SpriteEffects.None, 1f);
        // The source rectangle starts at column 1 and takes _width pixels, so the fill grows from
        // the left as Progress rises.
        if (_progressLoadSprite != null)
          spriteBatch.Draw(_progressLoadSprite, _positionProgressFill, new Rectangle(1,0,_width, _progressLoadSprite.Height), 
            Color.White, 0f, new Vector2(0f, 0f), new Vector2(.95f, 1f), SpriteEffects.None, 1f);
        spriteBatch.DrawString(_font, string.Format("{0}%", _progress), _positionProgressText,
        Color.White);
      }
    }

    /// <summary>
    /// Only the coin goal uses an animated icon.
    /// </summary>
    public void UpdateProgress(float elapsed)
    {
      if (_sprite != null)
        _sprite.UpdateFrame(elapsed);
    }
  }
}
