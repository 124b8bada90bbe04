using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace OrboxC.Core.ScreenManager
{
	/// <summary>
	/// Keeps the stack of game screens, routes input to the topmost active one and draws all
	/// visible screens through one scale matrix from the 800x480 virtual resolution to the back
	/// buffer.
	/// </summary>
	public class ScreenManager : DrawableGameComponent
	{
		#region Properties

		SpriteBatch spriteBatch;
		SpriteFont font;
		Texture2D blankTexture;
		bool isInitialized;
		bool traceEnabled;

		public SpriteBatch SpriteBatch { get { return spriteBatch; } }
		SpriteBatch _spriteBatch2;
		public SpriteBatch SpriteBatch2 { get { return _spriteBatch2; } }

		public SpriteFont Font { get { return font; } }

		public bool TraceEnabled { get { return traceEnabled; } set { traceEnabled = value; } }

		List<GameScreen> screens = new List<GameScreen>();
		List<GameScreen> screensToUpdate = new List<GameScreen>();

		InputState input = new InputState();

		public int VirtualWidth = 800;
		public int VirtualHeight = 480;

		private bool updateMatrix = true;
		private Matrix scaleMatrix = Matrix.Identity;
		#endregion

		#region Initialization

		public ScreenManager(Game game, GraphicsDeviceManager deviceManager)
			: base(game)
		{
			DeviceManager = deviceManager;
		}
		public override void Initialize()
		{
			base.Initialize();
			isInitialized = true;
		}

		protected override void LoadContent()
		{
			ContentManager content = Game.Content;

			spriteBatch = new SpriteBatch(GraphicsDevice);
			_spriteBatch2 = new SpriteBatch(GraphicsDevice);
			font = content.Load<SpriteFont>("fonts\\mobileGraphicsBig");
			font.Spacing = -4;
			blankTexture = new Texture2D(GraphicsDevice, 1, 1);
			blankTexture.SetData(new[] { Color.White });
			foreach (GameScreen screen in screens)
				screen.LoadContent();
		}

		/// <summary>
		/// Unload your graphics content.
		/// </summary>
		protected override void UnloadContent()
		{
			foreach (GameScreen screen in screens)
			{
				screen.UnloadContent();
			}
		}
		#endregion
		#region Update and Draw

		/// <summary>
		/// Allows each game screen to run logic.
		/// </summary>
		public override void Update(GameTime gameTime)
		{
			input.Update();
			// Make a copy of the master screen list, to avoid confusion if
			// the process of updating one screen adds or removes others.
			screensToUpdate.Clear();

			foreach (GameScreen screen in screens)
				screensToUpdate.Add(screen);

			// When the game window is not active, no screen gets input this frame.
			bool otherScreenHasFocus = !Game.IsActive;
			bool coveredByOtherScreen = false;

			// Loop as long as there are screens waiting to be updated.
			while (screensToUpdate.Count > 0)
			{
				// Pop the topmost screen off the waiting list.
				GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

				// Screens are walked from the top of the stack down, so the last added screen is
				// the first to get input and to mark the ones below it as covered.
				screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

				// Update the screen.
				screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

				if (screen.ScreenState == ScreenState.TransitionOn ||
					screen.ScreenState == ScreenState.Active)
				{
					// If this is the first active screen we came across,
					// give it a chance to handle input.
					if (!otherScreenHasFocus)
					{
						screen.HandleInput(input);

						// Only the first screen that is transitioning on or active gets input;
						// every screen below it is told another screen has focus.
						otherScreenHasFocus = true;
					}

					// If this is an active non-popup, inform any subsequent
					// screens that they are covered by it.
					if (!screen.IsPopup)
						coveredByOtherScreen = true;
				}
			}

			// Print debug trace?
			if (traceEnabled)
				TraceScreens();
		}

		/// <summary>
		/// Prints a list of all the screens, for debugging.
		/// </summary>
		void TraceScreens()
		{
			List<string> screenNames = new List<string>();

			foreach (GameScreen screen in screens)
				screenNames.Add(screen.GetType().Name);


		}
		/// <summary>
		/// Tells each screen to draw itself.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			BeginDraw();
			// Both batches use the same scale matrix, so screens can draw in virtual coordinates
			// on either one.
			this.spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Scale);
			this._spriteBatch2.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Scale);
			foreach (GameScreen screen in screens)
			{
				if (screen.ScreenState == ScreenState.Hidden)
					continue;
				screen.Draw(gameTime);
			}

			spriteBatch.End();
			// SpriteBatch is ended before SpriteBatch2, so anything drawn on SpriteBatch2 appears
			// on top of SpriteBatch output.
			this._spriteBatch2.End();
		}

		#endregion
		#region Operations

		/// <summary>
		/// Adds a new screen to the screen manager.
		/// </summary>
		public void AddScreen(GameScreen screen)
		{
			screen.ScreenManager = this;
			screen.IsExiting = false;

			// If we have a graphics device, tell the screen to load content.
			if (isInitialized)
			{
				screen.LoadContent();
			}

			// A screen added before Initialize has its content loaded later by LoadContent, which
			// walks this list.
			screens.Add(screen);
		}


		/// <summary>
		/// Removes a screen from the screen manager. You should normally
		/// use GameScreen.ExitScreen instead of calling this directly, so
		/// the screen can gradually transition off rather than just being
		/// instantly removed.
		/// </summary>
		public void RemoveScreen(GameScreen screen)
		{
			if (isInitialized)
			{
				screen.UnloadContent();
			}

			screens.Remove(screen);
			// Also drops the screen from this frame's pending list, so a screen removed during
			// Update is not updated afterwards.
			screensToUpdate.Remove(screen);
		}

		public GameScreen[] GetScreens()
		{
			return screens.ToArray();
		}

		/// <summary>
		/// Helper draws a translucent black fullscreen sprite, used for fading
		/// screens in and out, and for darkening the background behind popups.
		/// </summary>
		public void FadeBackBufferToBlack(float alpha)
		{
			// The rectangle is in device viewport pixels but passes through the scale matrix; it
			// covers the screen only when the back buffer matches the virtual size.
			spriteBatch.Draw(blankTexture, GraphicsDevice.Viewport.Bounds, Color.Black * alpha);
		}


		public Viewport Viewport
		{
			get
			{
				// Screens lay out against the virtual 800x480 area, not the device size.
				return new Viewport(0, 0, VirtualWidth, VirtualHeight);
			}
		}

		public Matrix Scale
		{
			get
			{
				// The matrix is built once and cached; later changes to the preferred back buffer
				// size are used only if updateMatrix is set to true again.
				if (updateMatrix)
				{
					CreateScaleMatrix();
					updateMatrix = false;
				}
				return scaleMatrix;
			}
		}
		/// <summary>
		/// The inverse scale maps touch positions in device pixels back to virtual coordinates.
		/// </summary>
		public Matrix InputScale { get { return Matrix.Invert(Scale); } }
		public Vector2 InputTranslate
		{
			get
			{
				Viewport port = GraphicsDevice.Viewport;
				return new Vector2(port.X, GraphicsDevice.Viewport.Y);
			}
		}

		#region View Scaling methods
		protected void CreateScaleMatrix()
		{
			// Calc scale matrix according to current Virtual <-> preferred backbuffer
			scaleMatrix = Matrix.CreateScale(
						   (float)DeviceManager.PreferredBackBufferWidth / VirtualWidth,
						   (float)DeviceManager.PreferredBackBufferHeight / VirtualHeight,
						   1);
		}

		protected void FullViewport()
		{
			Viewport viewport = new Viewport();
			viewport.X = viewport.Y = 0;
			viewport.Width = DeviceManager.PreferredBackBufferWidth;
			viewport.Height = DeviceManager.PreferredBackBufferHeight;
			GraphicsDevice.Viewport = viewport;
		}

		protected float GetVirtualAspectRatio()
		{
			return (float)VirtualWidth / VirtualHeight;
		}

		protected void ResetViewport()
		{
			float targetAspectRatio = GetVirtualAspectRatio();

			int width = DeviceManager.PreferredBackBufferWidth;
			int height = DeviceManager.PreferredBackBufferHeight;
			bool matrixUpdated = false;

			Viewport viewport = new Viewport();
			// Width and height equal the full back buffer, so X and Y always come out as 0 and the
			// viewport covers the whole buffer.
			viewport.X = DeviceManager.PreferredBackBufferWidth / 2 - width / 2;
			viewport.Y = DeviceManager.PreferredBackBufferHeight / 2 - height / 2;

			// set the width and height from the values we calculated earlier.
			viewport.Width = width;
			viewport.Height = height;

			viewport.MinDepth = 0;

			viewport.MaxDepth = 1;

			// matrixUpdated is never set to true here, so this call never marks the scale matrix
			// as stale.
			if (matrixUpdated)
				updateMatrix = true;

			// set the new viewport
			DeviceManager.GraphicsDevice.Viewport = viewport;
		}
		protected GraphicsDeviceManager DeviceManager { get; private set; }
		/// <summary>
		/// Sets the viewport and clears to black before any screen draws; Draw calls it before the
		/// sprite batches begin.
		/// </summary>
		protected void BeginDraw()
		{
			// Start by reseting viewport to (0,0,1,1)
			FullViewport();
			// Clear to Black
			GraphicsDevice.Clear(Color.Black);
			// Calculate Proper Viewport according to Aspect Ratio
			ResetViewport();
			// and clear that
			// This way we are gonna have "black bars" if aspect ratio requires it and
			// the clear color on the rest
			GraphicsDevice.Clear(Color.Black);
		}
		#endregion
		#endregion
	}
}
