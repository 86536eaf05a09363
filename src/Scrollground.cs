/*
 * Scrolls a texture along the drawn y axis in proportion to train speed, at a fixed x given by
 * height. With loop set, two copies leapfrog so the strip repeats; without it, a single copy
 * scrolls away. Positions can be saved and restored as strings.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace WildTrain
{
    class Scrollground
    {
        private Texture2D Texture;
        private float scroll_rate;
        float position1 = 0;
        float position2 = 0;
        int height = 0;
        bool loop = false;

        public Scrollground(Texture2D temp_texture, bool temp_loop, float temp_scroll_rate, int temp_height, int temp_position)
        {
            Texture = temp_texture;
            loop = temp_loop;
            scroll_rate = temp_scroll_rate;
            height = temp_height;
            position1 = temp_position;
            // The second copy starts one texture length in, so it adjoins the first only when
            // temp_position is 0.
            if (loop) position2 = Texture.Height;
        }

        public String returnPosition()
        {
            return position1.ToString();
        }

        /// <summary>
        /// Parses with the current culture, the same one returnPosition formats with. Text that
        /// does not parse throws.
        /// </summary>
        public void setPosition(String position)
        {
            position1 = float.Parse(position);
        }

        private void SetHeight(int temp)
        {
            height = temp;
        }

        private void SetLoop(bool temp)
        {
            loop = temp;
            // Resets the second copy to Texture.Height regardless of where position1 is.
            if (loop) position2 = Texture.Height;
        }

        public void SetTexture(Texture2D temp)
        {
            Texture = temp;
        }

        public void SetScrollSpeed(float temp)
        {
            scroll_rate = temp;
        }

        public void SetPosition(float temp)
        {
            position1 = temp;
        }

        public void Update(GameTime gameTime, float train_speed)
        {

            // Moves train_speed × scroll_rate units per call; speed 10 and rate 0.5 move 5.
            position1 -= (train_speed * scroll_rate);
            if (loop)
            {
                position2 -= train_speed * scroll_rate;
                // A copy that has scrolled fully past -Texture.Height jumps to just behind the
                // other, so the pair keeps covering the strip.
                if (position1 < -Texture.Height) position1 = position2+Texture.Height;
                if (position2 < -Texture.Height) position2 = position1 + Texture.Height;
            }
            
        }

        public void Draw(SpriteBatch spritebatch)
        {
            spritebatch.Draw(Texture, new Rectangle(height, (int)position1, Texture.Width, Texture.Height), Color.White);
            if (loop) spritebatch.Draw(Texture, new Rectangle(height, (int)position2, Texture.Width, Texture.Height), Color.White);

        }

    }
}
