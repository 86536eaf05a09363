/*
 * Emits particles from a movable point at a fixed interval and removes each one once it is older
 * than the lifetime. The owner calls Update with the emitter position every frame, then Draw. With
 * Cowboy's 50 ms lifetime and 20 ms spacing, two or three particles are alive at once.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace WildTrain
{
    class ParticleSystem
    {
        Texture2D texture;
        Vector2 position;
        Vector2 direction;
        /// <summary>
        /// Lifetime in milliseconds, compared against each particle's creation time.
        /// </summary>
        float energy;
        List<Particle> Particles;
        /// <summary>
        /// Minimum milliseconds between emissions.
        /// </summary>
        float frequency;
        double last_particle_created;
        int amount = 0;

        public ParticleSystem(Texture2D temp_texture, float temp_energy, float temp_frequency)
        {
            Particles = new List<Particle>();
            texture = temp_texture;
            frequency = temp_frequency;
            energy = temp_energy;
        }

        private void CreateParticle(GameTime gameTime, Vector2 temp_direction, Color color)
        {
            last_particle_created = gameTime.TotalGameTime.TotalMilliseconds;
            Particles.Add(new Particle(texture, position, temp_direction, energy, last_particle_created, color));
            amount++;
        }

        public void Update(GameTime gameTime, Vector2 temp_direction, Color color, Vector2 temp_position)
        {
            position = temp_position;
            // The very first Update always emits, since amount only ever grows from zero.
            if (amount == 0) CreateParticle(gameTime, temp_direction, color);
            if (frequency < gameTime.TotalGameTime.TotalMilliseconds - last_particle_created) CreateParticle(gameTime, temp_direction, color);
            // Culling runs before updating, so each surviving particle, including one just
            // created, moves on this frame.
            Particles.RemoveAll(part => energy < gameTime.TotalGameTime.TotalMilliseconds - part.created);
            Particles.ForEach(part => { part.Update(gameTime); });
            
        }

        public void Draw(SpriteBatch spritebatch)
        {
            foreach (Particle part in Particles)
            {
                part.Draw(spritebatch);
            }
        }

        private struct item
        {
            float time;
            Vector2 position;
        }
    }
}
