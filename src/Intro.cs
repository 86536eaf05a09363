/*
 * Shows the logo as a full-screen splash: Draw stretches it over the 480 by 800 screen, and Update
 * does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WildTrain
{
    class Intro
    {
        public void Update(GameTime gameTime)
        {

        }

        public void Draw(SpriteBatch spritebatch)
        {
            spritebatch.Draw(LoadHelper.Textures[TextureEnum.logo], new Rectangle(0, 0, 480, 800), Color.White);
        }
    }
}
