/*
 * A single sprite particle that moves by a fixed step per frame and pulls its X toward zero by a
 * random factor. The owning ParticleSystem decides its lifetime from created.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WildTrain
{
    class Particle
    {
        Vector2 direction;
        Vector2 init_position;
        Vector2 position;
        Texture2D texture;
        float energy;
        public double created;
        bool alive;
        double rand;
        Color color;

        public Particle(Texture2D temp_texture, Vector2 temp_init_position, Vector2 temp_direction, float temp_energy, double gameTime, Color temp_color)
        {
            alive = true;
            direction = temp_direction;
            texture = temp_texture;
            energy = temp_energy;
            init_position = temp_init_position;
            created = gameTime;
            position = init_position;
            // Random factor in [0.5, 1.0), applied to X every frame.
            rand = 0.5 * new Random().NextDouble() + 0.5;
            color = temp_color;
        }

        public void Update(GameTime gameTime)
        {
            position.X += direction.X;
            // Scaling after the step pulls X toward zero: X 100, step -0.1 and factor 0.75 give
            // 74.925.
            position.X *= (float)rand;
            position.Y += direction.Y;
        }

        public void Draw(SpriteBatch spritebatch)
        {
            // X becomes the drawn y coordinate and Y the drawn x.
            spritebatch.Draw(texture, new Rectangle((int)position.Y, (int)position.X, texture.Width, texture.Height), color);
        }
    }
}
