/*
 * A brick that carries magnets on chosen sides, set by a bit mask taken from the level's figure
 * code: 1 left, 2 right, 4 top, 8 bottom. Load builds eight paused side animations, an in and an
 * out for each side, and points each side whose bit is set at its in animation. Touch and CanMove
 * play the side that GetPlayerSide reports. CanMove also refuses a player that is already sliding
 * into a magnetic side. When an animation completes, its handler stops the side and swaps it to
 * the opposite animation, so successive contacts alternate between in and out. Update advances all
 * eight animations, and Draw layers the active sides after the base brick.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities;
using OrboxC.Core.Entities.Attributes;
using OrboxC.Core.Entities.GameModels;
using OrboxC.Core.Entities.GameModels.Bricks;
using OrboxC.Core.Entities.GameModels.Redirects;

namespace OrboxB.Core.Entities.GameModels.Magnets
{
  /// <summary>
  /// The num group matches codes 20 to 39, which MagnetType turns into masks 0 to 19.
  /// </summary>
  [FigureType("(?<num>[2-3][0-9])", "brick")]
  public class Magnet : Brick
  {

    /// <summary>
    /// Sprites currently shown on each side. A side stays null when the mask leaves its bit off,
    /// and Draw skips null sides.
    /// </summary>
    ITexture LeftSprite;
    ITexture RigthSprite;
    ITexture TopSprite;
    ITexture BottomSprite;

    ITexture BISprite;
    ITexture BOSprite;
    ITexture TISprite;
    ITexture TOSprite;
    ITexture LISprite;
    ITexture LOSprite;
    ITexture RISprite;
    ITexture ROSprite;
    /// <summary>
    /// Cached mask; 0 means not yet parsed, so a code of 20 is parsed again on every read.
    /// </summary>
    private int type;

    public Magnet(Game game, ILevel level, ITexture sprite)
      : base(game, level, sprite)
    {}
    /// <summary>
    /// Completion handlers work in pairs for each side: when the out animation ends the side
    /// switches to in, and when in ends it switches back to out, so the next Play runs the opposite
    /// motion.
    /// </summary>
    void ROSprite_AnimationComplete(object sender, EventArgs e)
    {
      RigthSprite.Stop();
      RigthSprite = RISprite;
    }

    void RISprite_AnimationComplete(object sender, EventArgs e)
    {
      RigthSprite.Stop();
      RigthSprite = ROSprite;
    }
    void LOSprite_AnimationComplete(object sender, EventArgs e)
    {
      LeftSprite.Stop();
      LeftSprite = LISprite;
    }
    void LISprite_AnimationComplete(object sender, EventArgs e)
    {
      LeftSprite.Stop();
      LeftSprite = LOSprite;
    }
    void TOSprite_AnimationComplete(object sender, EventArgs e)
    {
      TopSprite.Stop();
      TopSprite = TISprite;
    }
    void TISprite_AnimationComplete(object sender, EventArgs e)
    {
      TopSprite.Stop();
      TopSprite = TOSprite;
    }

    void BOSprite_AnimationComplete(object sender, EventArgs e)
    {
      BottomSprite.Stop();
      BottomSprite = BISprite;
    }

    void BISprite_AnimationComplete(object sender, EventArgs e)
    {
      BottomSprite.Stop();
      BottomSprite = BOSprite;
    }

    /// <summary>
    /// Parses the num option and subtracts 20, so code 25 gives 5, which is left plus top. If
    /// parsing fails the value stays 0 and no side is magnetic.
    /// </summary>
    public int MagnetType
    {
      get
      {
        int num;
        if (type == 0 && int.TryParse(GetOption("num"), out num))
        {
          type = num - 20;
        }

        return type;
      }
    }

    public override void Load()
    {
      // Each animation starts paused with its completion handler attached, so nothing moves until
      // Touch or CanMove calls Play. All eight are created whatever the mask, because Update
      // advances every one of them.
      BISprite = TextureFactory.Create<AnimatedTexture>(Game.Content, "magnet\\BI", 11);
      BISprite.AnimationComplete += BISprite_AnimationComplete;
      BISprite.Pause();
      BOSprite = TextureFactory.Create<AnimatedTexture>(Game.Content, "magnet\\BO", 11);
      BOSprite.AnimationComplete += BOSprite_AnimationComplete;
      BOSprite.Pause();
      TISprite = TextureFactory.Create<AnimatedTexture>(Game.Content, "magnet\\TI", 11);
      TISprite.AnimationComplete += TISprite_AnimationComplete;
      TISprite.Pause();
      TOSprite = TextureFactory.Create<AnimatedTexture>(Game.Content, "magnet\\TO", 11);
      TOSprite.AnimationComplete += TOSprite_AnimationComplete;
      TOSprite.Pause();
      LISprite = TextureFactory.Create<AnimatedTexture>(Game.Content, "magnet\\LI", 11);
      LISprite.AnimationComplete += LISprite_AnimationComplete;
      LISprite.Pause();
      LOSprite = TextureFactory.Create<AnimatedTexture>(Game.Content, "magnet\\LO", 11);
      LOSprite.AnimationComplete += LOSprite_AnimationComplete;
      LOSprite.Pause();
      RISprite = TextureFactory.Create<AnimatedTexture>(Game.Content, "magnet\\RI", 11);
      RISprite.AnimationComplete += RISprite_AnimationComplete;
      RISprite.Pause();
      ROSprite = TextureFactory.Create<AnimatedTexture>(Game.Content, "magnet\\RO", 11);
      ROSprite.AnimationComplete += ROSprite_AnimationComplete;
      ROSprite.Pause();
      // Each set bit points its side at the in animation. Masks 0 and 16 to 19 match no case and
      // leave every side null, so only the base brick draws.
      switch (MagnetType)
      {
          case 1: LeftSprite = LISprite;
          break;
          case 2: RigthSprite = RISprite;
          break;
          case 4: TopSprite = TISprite;
          break;
          case 8: BottomSprite = BISprite;
          break;
          case 3:
          LeftSprite = LISprite;
          RigthSprite = RISprite;
          break;
          case 5: 
          LeftSprite = LISprite;
          TopSprite = TISprite;
          break;
          case 9: 
          LeftSprite = LISprite;
          BottomSprite = BISprite;
          break;
          case 6: 
          RigthSprite = RISprite;
          TopSprite = TISprite;
          break;
          case 10: 
          RigthSprite = RISprite;
          BottomSprite = BISprite;
          break;
          case 12: 
          BottomSprite = BISprite;
          TopSprite = TISprite;
          break;
          case 14: 
          BottomSprite = BISprite;
          RigthSprite = RISprite;
          TopSprite = TISprite;
          break;
          case 11: 
          RigthSprite = RISprite;
          BottomSprite = BISprite;
          LeftSprite = LISprite;
          break;
          case 13: 
          BottomSprite = BISprite;
          TopSprite = TISprite;
          LeftSprite = LISprite;
          break;
          case 7: 
          RigthSprite = RISprite;
          TopSprite = TISprite;
          LeftSprite = LISprite;
          break;
          case 15:
          RigthSprite = RISprite;
          BottomSprite = BISprite;
          TopSprite = TISprite;
          LeftSprite = LISprite;
          break;
      }
      base.Load();
    }



    /// <summary>
    /// Plays the reported side only while the player is moving (moved true). The result comes from
    /// Brick.Touch unchanged.
    /// </summary>
    public override bool Touch(IPlayer player, int x, int y, bool moved)
    {
      if (moved)
      {
        var side = GetPlayerSide(player);
        switch (side)
        {
            case Direction.Left:
            // Each list holds exactly the masks with that side's bit set; for example, Left is
            // every odd mask.
            if (MagnetType == 1 || MagnetType == 3 || MagnetType == 5 || MagnetType == 9 || MagnetType == 11 || MagnetType == 7 || MagnetType == 13 || MagnetType == 15) LeftSprite.Play();
            break;
            case Direction.Right:
            if (MagnetType == 2 || MagnetType == 3 || MagnetType == 6 || MagnetType == 10 || MagnetType == 14 || MagnetType == 11 || MagnetType == 7 || MagnetType == 15) RigthSprite.Play();
            break;
            case Direction.Up:
            if (MagnetType == 4 || MagnetType == 5 || MagnetType == 6 || MagnetType == 12 || MagnetType == 7 || MagnetType == 14 || MagnetType == 13 || MagnetType == 15) TopSprite.Play();
            break;
            case Direction.Down:
            if (MagnetType == 8 || MagnetType == 9 || MagnetType == 10 || MagnetType == 12 || MagnetType == 11 || MagnetType == 13 || MagnetType == 14 || MagnetType == 15) BottomSprite.Play();
            break;
        }
      }
      return base.Touch(player, x, y, moved);
    }

    /// <summary>
    /// Unlike Touch, this plays the side animation whether or not the player is moving. It returns
    /// false only when moved is true, so a magnetic side stops a sliding player, and every other
    /// case defers to Brick.CanMove.
    /// </summary>
    public override bool CanMove(IPlayer player, int x, int y, bool moved)
    {
      var side = GetPlayerSide(player);
      switch (side)
      {
        case Direction.Left:
          if (MagnetType == 1 || MagnetType == 3 || MagnetType == 5 || MagnetType == 9 || MagnetType == 11 || MagnetType == 7 || MagnetType == 13 || MagnetType == 15)
          {
            LeftSprite.Play();
            if (moved) return false;
          }
          break;
        case Direction.Right:
          if (MagnetType == 2 || MagnetType == 3 || MagnetType == 6 || MagnetType == 10 || MagnetType == 14 || MagnetType == 11 || MagnetType == 7 || MagnetType == 15)
          {
            RigthSprite.Play();
            if (moved) return false;
          }
          break;
        case Direction.Up:
          if (MagnetType == 4 || MagnetType == 5 || MagnetType == 6 || MagnetType == 12 || MagnetType == 7 || MagnetType == 14 || MagnetType == 13 || MagnetType == 15)
          {
            TopSprite.Play();
            if (moved) return false;
          }
          break;
        case Direction.Down:
          if (MagnetType == 8 || MagnetType == 9 || MagnetType == 10 || MagnetType == 12 || MagnetType == 11 || MagnetType == 13 || MagnetType == 14 || MagnetType == 15)
          {
            BottomSprite.Play();
            if (moved) return false;
          }
          break;
      }

      return base.CanMove(player,x,y,moved);
    }

    /// <summary>
    /// All eight animations advance every frame, including those not currently assigned to a side.
    /// </summary>
    public override void Update(float elapsedTime)
    {
      BISprite.UpdateFrame(elapsedTime);
      BOSprite.UpdateFrame(elapsedTime);
      TISprite.UpdateFrame(elapsedTime);
      TOSprite.UpdateFrame(elapsedTime);
      LISprite.UpdateFrame(elapsedTime);
      LOSprite.UpdateFrame(elapsedTime);
      RISprite.UpdateFrame(elapsedTime);
      ROSprite.UpdateFrame(elapsedTime);
      base.Update(elapsedTime);
    }

    public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
    {
      // Side overlays are drawn 16 pixels up and left of Position, after the base brick.
      Vector2 p = new Vector2(-16,-16);
      base.Draw(elapsedTime, spriteBatch);
      if (LeftSprite != null)
        LeftSprite.DrawFrame(spriteBatch, Position + p);
      if (RigthSprite != null)
        RigthSprite.DrawFrame(spriteBatch, Position + p);
      if (TopSprite != null)
        TopSprite.DrawFrame(spriteBatch, Position + p);
      if (BottomSprite != null)
        BottomSprite.DrawFrame(spriteBatch, Position + p);
    }
  }
}
