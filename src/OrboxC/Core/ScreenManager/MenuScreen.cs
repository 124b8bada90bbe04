#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using Microsoft.Xna.Framework.Input.Touch;
#endregion

namespace OrboxC.Core.ScreenManager
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to exit the screen.
    /// </summary>
    public abstract class MenuScreen : GameScreen
    {
         #region Fields

        private readonly List<MenuEntry> menuEntries = new List<MenuEntry>();
        int selectedEntry;
        string menuTitle;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }


        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
            
        {
            this.menuTitle = menuTitle;

            // Menus take one second to slide on and one second to slide off.
            TransitionOnTime = TimeSpan.FromSeconds(1);
            TransitionOffTime = TimeSpan.FromSeconds(1);

        }


        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
 
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Touches are read straight from the TouchPanel, not through InputState. Only Pressed
            // touches count, and if several fingers press in one frame, the last one in the
            // collection is used.
            TouchCollection touches = TouchPanel.GetState();
            bool isJustTouched=false;
            Vector2 touchLocation = new Vector2();
            
            foreach (TouchLocation touch in touches)
            {
                switch (touch.State)
                {
                    case TouchLocationState.Pressed:
                        
                        isJustTouched = true;
                        touchLocation = touch.Position;
                        break;
                    case TouchLocationState.Moved:
                        break;
                    case TouchLocationState.Released:
                        break;
                }
                
            }
            if (isJustTouched)
            {
                Rectangle r;
                foreach (MenuEntry entry in menuEntries)
                {
                    // A 10×10 box centred on the touch, so a press up to 5 pixels outside an entry
                    // still hits it. Every entry it intersects is selected, not just the first.
                    r = new Rectangle((int) touchLocation.X-5, (int) touchLocation.Y-5, 10, 10);
                    if (entry.EntryPosition.Intersects(r))
                    {
                        entry.OnSelectEntry ();
                    }
                }
            }

            // Move to the previous menu entry?
            if (input.MenuUp)
            {
                // Wraps around in both directions. With no entries, MenuUp sets the index to -1.
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            // Move to the next menu entry?
            if (input.MenuDown)
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            // Accept or cancel the menu?
            if (input.MenuSelect)
            {
                OnSelectEntry(selectedEntry);
            }
            else if (input.MenuCancel)
            {
                OnCancel();
            }
        }


        /// <summary>
        /// Notifies derived classes that some menu entry is selected
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
           
            
            // Selects the entry at selectedEntry; the entryIndex argument is not read here.
            menuEntries[selectedEntry].OnSelectEntry();

               
        }


        /// <summary>
        /// Notifies derived classes that the user has selected back to this screen
        /// </summary>
        protected virtual void OnCancel()
        {
            ExitScreen();
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, EventArgs e)
        {
            OnCancel();
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Entries are highlighted only while this screen is active.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }



        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Make sure our entries are in the right place before we draw them.
            if (menuEntries.Count > 0)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;

                // Entries are laid out from the last one up to the first. The start is 404 minus
                // the first entry's height, and each step rises by the drawn entry's height plus
                // 185. With heights of 40, the last entry sits at 364 and the one before it at
                // 139.
                Vector2 position = new Vector2(60,
                    404 - menuEntries[0].GetHeight(this));


                // update the position of each entry in turn
                float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

                position.Y += transitionOffset*512;

                for (int i = menuEntries.Count - 1; i >= 0; i--)
                {
                    MenuEntry entry = menuEntries[i];

                    bool isSelected = IsActive && (i == selectedEntry);

                    // Right-aligns each entry's text to x = 401.
                    position.X = 401 - font.MeasureString(entry.Text).X;

                    entry.Draw(this, position, isSelected, gameTime);

                    position.Y -= entry.GetHeight(this) + 185;
                }

                // The base draw happens only when the menu has entries.
                base.Draw(gameTime);
            }
        }


        #endregion
    }
}
