using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace OrboxC.Core.ScreenManager
{
    /// <summary>
    /// Vertically tiled background that scrolls by wrapping tiles from one end to the other.
    /// </summary>
    public class ParallaxingBackground
    {
        private Vector2[] positions;
        private Texture2D texture;
        private float speed;

        public void Initialize(ContentManager content, String texturePath, int screenHeight, float speed)
        {
            this.texture = content.Load<Texture2D>(texturePath);

            this.speed = speed;

            // Integer division plus one extra tile covers the screen. With a 480 screen and
            // 200-high texture, this makes 3 tiles at 0, 200 and 400.
            positions = new Vector2[screenHeight / texture.Height + 1];

            for (int i = 0; i < positions.Length; i++)
            {
                positions[i] = new Vector2(0, i * texture.Height);
            }
        }

        public void Update()
        {
            for (int i = 0; i < positions.Length; i++)
            {
                //Update the positions of the background
                positions[i].Y += speed;


                // This Script checks to see if the speed is less than zero
                // That means it is going up
                if (speed <= 0)
                {
                    // when the image reaches a point where it must loop back
                    if (positions[i].Y <= -texture.Height)
                    {
                        // send it back to the lower bound and allows the image to
                        // continuously scroll upwards
                        positions[i].Y = texture.Height * (positions.Length - 1);
                    }
                }

                else if (positions[i].Y >= texture.Height * (positions.Length - 1))
                {
                    // When scrolling down, a tile that reaches the last slot's Y jumps to one tile
                    // height above the top.
                    positions[i].Y = -texture.Height;
                }
            }
        }

        // adds the image to the SpriteBatch
        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                spriteBatch.Draw(texture, positions[i], Color.White);
            }
        }
    }
}
