/*
 * Controls the player orb. Touch drags queue one-cell moves on the level's waypoint list, and
 * PlayerUpdate moves the orb along the current waypoint. When a step finishes, it is tried again
 * in the same direction, so the orb keeps sliding until the level refuses. Teleporting, winning
 * and leaving the map each run chains of animations whose completion handlers swap sprites and
 * move state on, while teleporting and boomPosition block input. Load must run before Update,
 * because it sets the area that IsMapLeave checks.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.GameModels.Redirects;

namespace OrboxC.Core.Entities.GameModels
{
  public class Player : Figure, IPlayer
  {
    public const float PlayerSpeed = 0.025f;
    private ITeleport destTeleport;
    private ITexture teleportPlayer;
    private ITexture playerIn;
    private ITexture playerOut;
    private ITexture player;
    private EffectWrapper teleportIn;
    private Vector2 velocity;
    private Vector2? boomPosition;
    private ITexture playerBoom;
    private EffectWrapper end;
    private EffectWrapper startLevelSound;
    private EffectWrapper restartLevelSound;

    private bool teleporting;
    private Vector2 offset;
    private Vector2 offset2;

    private float deltaX;
    private float deltaY;
    private bool isDrag;
    
    private float _width;
    private float _height;

    /// <summary>
    /// The sprite passed in plays first. When it completes, playerStartComplete swaps in the
    /// regular player animation and clears the -24 draw offset used until then.
    /// </summary>
    public Player(Game game, ILevel level, ITexture sprite)
      : base(game, level, sprite)
    {
      sprite.AnimationComplete += playerStartComplete;
      teleporting = false;
      destTeleport = null;
      player = sprite;
      velocity = Vector2.Zero;
      offset2 = new Vector2(-24, -24);
    }

    public override FigureTypes Type
    {
      get { return FigureTypes.Player;}}

    private ITexture Sprite2 { get; set; }
    
    public bool IsStopped
    {
      // The player counts as stopped when the level's waypoint list has no current entry.
      get { return Level.WayPoints.Current == null; }
    }

    public ILevel Level
    {
      get { return base.Level; }
    }

    public override bool Touch(IPlayer player, int x, int y, bool moved)
    {
      // Always reports true, whatever the caller and position.
      return true;
    }

    /// <summary>
    /// Queues travel from the current cell into the entry teleport and sets teleporting. The
    /// velocity holds the incoming step and is used after arrival to try to continue.
    /// </summary>
    public void Teleport(ITeleport from, ITeleport to, Vector2 velocity)
    {
      destTeleport = to;
      teleportPlayer = TextureFactory.Create<AnimatedTexture>(Game.Content, "teleports\\orbIn", 8, 14);
      teleportPlayer.AnimationComplete += inAnimationComplete;
      Level.WayPoints.Add(this, (int)(from.ClientX - ClientX), (int)(from.ClientY - ClientY));
      offset = new Vector2(0, 0);
      teleporting = true;
      this.velocity = velocity;
      teleportIn.Play();
    }

    /// <summary>
    /// Runs when orbIn ends: ClientX and ClientY jump straight to the exit teleport, and orbOut
    /// starts there.
    /// </summary>
    private void inAnimationComplete(object sender, EventArgs e)
    {
      teleportPlayer = TextureFactory.Create<AnimatedTexture>(Game.Content, "teleports\\orbOut", 8, 14);
      teleportPlayer.AnimationComplete += outAnimationComplete;
      ClientX = destTeleport.ClientX;
      ClientY = destTeleport.ClientY;
      offset = new Vector2(0, 0);
      destTeleport.Animate();
    }

    /// <summary>
    /// After orbOut ends, tries one step past the exit teleport along the saved velocity and queues
    /// it from that teleport if CheckMove allows. It then clears the teleport state, so input and
    /// normal drawing resume.
    /// </summary>
    void outAnimationComplete(object sender, EventArgs e)
    {
      teleportPlayer = null;
      if (Level.CheckMove(this, (int)(destTeleport.ClientX + velocity.X), (int)(destTeleport.ClientY + velocity.Y), false))
        Level.WayPoints.Add(destTeleport, (int)velocity.X, (int)velocity.Y);
      velocity = Vector2.Zero;
      offset = Vector2.Zero;
      teleporting = false;
    }

    /// <summary>
    /// Win clears Sprite when its first animation ends, but only the end of Sprite2's animation
    /// calls Level.Win.
    /// </summary>
    void playerWin1Complete(object sender, EventArgs e)
    {
      Sprite.Stop();
      Sprite = null;
    }

    void playerWinComplete(object sender, EventArgs e)
    {
      Level.Win();
      Sprite2.Stop();
      Sprite2 = null;
    }


    void playerWinByGoalsComplete(object sender, EventArgs e)
    {
      Level.Win();
      Sprite.Stop();
      Sprite = null;
    }

    void playerStartComplete(object sender, EventArgs e)
    {
      Sprite = TextureFactory.Create<AnimatedTexture>(Game.Content, "players\\player", 26);
      offset2 = Vector2.Zero;
    }

    public override void Load()
    {
      base.Load();
      playerIn = TextureFactory.Create<AnimatedTexture>(Game.Content, "players\\playerIn", 11, 7);
      playerOut = TextureFactory.Create<AnimatedTexture>(Game.Content, "players\\playerOut", 17, 9);
      Effect = new EffectWrapper(Game.Content, "fooh");
      teleportIn = new EffectWrapper(Game.Content, "telein");
      restartLevelSound = new EffectWrapper(Game.Content, "restart");
      startLevelSound = new EffectWrapper(Game.Content, "level-start");
      startLevelSound.Play();

      // The playable area is the viewport minus the score board width and 32 pixels of height,
      // scaled by the camera zoom. For example, a viewport 800 wide, a board of 160 and zoom 2
      // give 320.
      _width = (Game.GraphicsDevice.Viewport.Width - OrboxC.Core.Entities.Level.ScoreBoardWidthValue) / Level.Camera.Zoom;
      _height = (Game.GraphicsDevice.Viewport.Height - 32) / Level.Camera.Zoom;
    }

    public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
    {
      // Teleport and boom animations replace normal drawing entirely, and teleporting takes
      // priority.
      if (teleporting)
      {
        teleportPlayer.DrawFrame(spriteBatch, Position + offset);
        return;
      }

      if (playerBoom != null && boomPosition.HasValue)
      {
        playerBoom.DrawFrame(spriteBatch, boomPosition.Value);
        return;
      }

      if (Sprite2 != null)
        Sprite2.DrawFrame(spriteBatch, Position + offset);
      if(Sprite != null)
        Sprite.DrawFrame(spriteBatch, Position + offset2);

    }

    public void PlayerUpdate(float elapsedSecs)
    {
      if (!IsStopped)
      {
        WayPoint Waypoint = Level.WayPoints.Current;
        // TravelLeft equal to TravelTime marks a fresh waypoint, so the orb snaps to its start
        // cell first.
        if (Waypoint.TravelLeft == Waypoint.TravelTime)
        {
          ClientX = Waypoint.FromX;
          ClientY = Waypoint.FromY;
        }
        // Moves a fraction of the full step each frame: going from 2 to 3 with TravelTime 0.5 and
        // 0.1 seconds elapsed adds 0.2.
        ClientX += (Waypoint.ToX - Waypoint.FromX) * (elapsedSecs / Waypoint.TravelTime);
        ClientY += (Waypoint.ToY - Waypoint.FromY) * (elapsedSecs / Waypoint.TravelTime);
        Waypoint.TravelLeft -= elapsedSecs;

        // On arrival the position snaps to the target, dropping accumulated rounding.
        if (Waypoint.TravelLeft <= 0)
        {
          ClientX = Waypoint.ToX;
          ClientY = Waypoint.ToY;
          Waypoint.TravelLeft = 0;
          // If no waypoint remains, the same step is tried again with moved true; this is how the
          // orb keeps sliding. Level.CanMove or a figure such as a magnet side can refuse it.
          if (IsStopped && !teleporting)
          {
            Move((int)(Waypoint.ToX - Waypoint.FromX), (int)(Waypoint.ToY - Waypoint.FromY), true);
          }
        }
      }
    }

    private bool IsMapLeave
    {
      get
      {
        // Compares Position plus the level offset with the area computed in Load.
        Vector2 tp = Position + Level.Offset;
        if (tp.X < 0 || tp.X > _width || tp.Y < 0 || tp.Y > _height)
          return true;
        else
          return false;
      }
    }

    public override void Update(float elapsedTime)
    {
      // The boom is created once, but Level.Reload runs on every update while the position lies
      // outside.
      if (IsMapLeave)
      {
        if (playerBoom == null)
        {
          playerBoom = TextureFactory.Create<AnimatedTexture>(Game.Content, "players\\playerIn", 11, 7);
          playerBoom.AnimationComplete += PlayerBoomAnimationComplete;
          if (!boomPosition.HasValue)
          {
            boomPosition = new Vector2(Position.X - 82, Position.Y - 74);
          }
        }
        Level.Reload();
      }
      else
      {
        if (IsStopped && elapsedTime > 0 && !teleporting)
          HandleInputs();
        PlayerUpdate(elapsedTime);
        if (teleportPlayer != null)
          teleportPlayer.UpdateFrame(elapsedTime);
      }
      if (Sprite2 != null)
        Sprite2.UpdateFrame(elapsedTime);
      if (playerBoom != null)
        playerBoom.UpdateFrame(elapsedTime);
      base.Update(elapsedTime);
    }

    /// <summary>
    /// Second stage of the boom: the playerOut animation moves to the Start figure's cell,
    /// converted to pixels with CellSize, and the restart sound plays. First() throws if the level
    /// has no Start figure.
    /// </summary>
    void PlayerBoomAnimationComplete(object sender, EventArgs e)
    {
      playerBoom.Stop();
      var startFigure = Level.GetFiguresByType(FigureTypes.Start).First();
      boomPosition = new Vector2(startFigure.ClientX * CellSize - 30, startFigure.ClientY * CellSize - 30);
      playerBoom = TextureFactory.Create<AnimatedTexture>(Game.Content, "players\\playerOut", 20, 13);
      playerBoom.AnimationComplete += playerBoom_AnimationComplete;
      restartLevelSound.Play();
    }

    /// <summary>
    /// Clearing boomPosition lets HandleInputs accept gestures again.
    /// </summary>
    void playerBoom_AnimationComplete(object sender, EventArgs e)
    {
      playerBoom.Stop();
      boomPosition = null;
      playerBoom = null;
    }

    /// <summary>
    /// Drag deltas add up across frames. The first nonzero total triggers one move and sets isDrag,
    /// and no further move happens until DragComplete resets both.
    /// </summary>
    private void HandleInputs()
    {
      if(Level.IsLose || boomPosition.HasValue)
        return;
      while (TouchPanel.IsGestureAvailable)
      {
        GestureSample gesture = TouchPanel.ReadGesture();
        switch (gesture.GestureType)
        {
          case GestureType.HorizontalDrag:
            deltaX += gesture.Delta.X;

            break;
          case GestureType.VerticalDrag:
            deltaY += gesture.Delta.Y;
            break;
          case GestureType.DragComplete:
            isDrag = false;
            deltaX = deltaY = 0;
            break;
        }
      }
      if (isDrag)
        return;
      if (Math.Abs(deltaX) > 0 || Math.Abs(deltaY) > 0)
      {
        isDrag = true;
        // The larger axis wins, and ties go vertical: deltaX -30 with deltaY 10 gives Left, and 20
        // with -20 gives Up.
        if (Math.Abs(deltaX) > Math.Abs(deltaY))
        {
          if (deltaX < 0 )
            Move(Direction.Left);
          else
            Move(Direction.Right);
        }
        else
        {
          if (deltaY < 0)
            Move(Direction.Up);
          else
            Move(Direction.Down);
        }

      }
    }

    public void Win()
    {
      Sprite = TextureFactory.Create<AnimatedTexture>(Game.Content, "win", 10, 5);
      Sprite.AnimationComplete += playerWin1Complete;

      Sprite2 = TextureFactory.Create<AnimatedTexture>(Game.Content, "win2", 26, 10);
      Sprite2.AnimationComplete += playerWinComplete;

      offset = new Vector2(-23, -23);
      offset2 = new Vector2(-86, -86);

      end = new EffectWrapper(Game.Content, "exit1");
      end.Play();
    }

    public void WinByGoals()
    {
      Sprite = TextureFactory.Create<AnimatedTexture>(Game.Content, "win3", 8, 5);
      Sprite.AnimationComplete += playerWinByGoalsComplete;

      offset2 = new Vector2(-112, -112);

      end = new EffectWrapper(Game.Content, "exit2");
      end.Play();
    }

    /// <summary>
    /// A step is queued only when both Level.CanMove and Level.CheckMove accept it. The result
    /// decides whether Move(Direction) plays the move sound.
    /// </summary>
    private bool Move(int x, int y, bool moved)
    {
      if (Level.CanMove(this, (int)ClientX + x, (int)ClientY + y, moved))
      {
        bool retVal = Level.CheckMove(this, (int)ClientX + x, (int)ClientY + y, moved);
        if (retVal)
          Level.WayPoints.Add(this, x, y);
        return retVal;
      }
      return false;
    }
    private bool Move(int x, int y)
    {
      return Move(x, y, false);
    }

    public void Move(Direction direction)
    {
      bool isMove = false;

      switch (direction)
      {
        case Direction.Left:
        isMove = Move(-1, 0);
        break;
        case Direction.Right:
        isMove = Move(1, 0);
        break;
        case Direction.Up:
        isMove = Move(0, -1);
        break;
        case Direction.Down:
        isMove = Move(0, 1);
        break;
        default:
        // Any other direction tries a zero-length step.
        isMove = Move(0, 0);
        break;
      }
      if (isMove)
      {
        Effect.Play();
      }
    }
  }
}
