/*
 * Checks Scrollground and ParticleSystem on their own, feeding Update with chosen game times.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace WildTrain.Tests
{
    [Collection("Game")]
    public class ScrollgroundTests
    {
        public ScrollgroundTests(GameFixture fixture) { }

        /// <summary>
        /// Builds a GameTime whose total time is the given milliseconds; the elapsed part is one
        /// 1/30 s frame.
        /// </summary>
        static GameTime At(double milliseconds) => new GameTime(TimeSpan.FromMilliseconds(milliseconds), TimeSpan.FromTicks(333333));

        [Fact]
        public void LoopingLayerJumpsBehindItsCopyOnceOffScreen()
        {
            Scrollground looping = new Scrollground(LoadHelper.Textures[TextureEnum.background1], true, 1f, 0, 0);
            Scrollground single = new Scrollground(LoadHelper.Textures[TextureEnum.background1], false, 1f, 0, 0);
            // 81 updates at 10 each take the single layer to -810; the looping one has wrapped
            // behind its copy and reads 790.
            for (int i = 0; i < 81; i++)
            {
                looping.Update(At(0), 10);
                single.Update(At(0), 10);
            }
            Assert.Equal("790", looping.returnPosition());
            Assert.Equal("-810", single.returnPosition());
        }

        [Fact]
        public void ParticlesSpawnEveryFrequencyAndExpireAfterTheirEnergy()
        {
            ParticleSystem system = new ParticleSystem(LoadHelper.Textures[TextureEnum.smoke], 500, 50);
            List<Particle> particles = GameFixture.Field<List<Particle>>(system, "Particles");
            // With 500 and 50, a step of 40 ms adds nothing, and a step of 60 ms adds a second
            // particle.
            system.Update(At(1000), Vector2.One, Color.White, Vector2.Zero);
            Assert.Single(particles);
            system.Update(At(1040), Vector2.One, Color.White, Vector2.Zero);
            Assert.Single(particles);
            system.Update(At(1060), Vector2.One, Color.White, Vector2.Zero);
            Assert.Equal(2, particles.Count);
            // At 1510 the particle from 1000 is over 500 ms old and goes as a new one comes. At
            // 1570 the one from 1060 goes the same way, leaving the one from 1510 first.
            system.Update(At(1510), Vector2.One, Color.White, Vector2.Zero);
            Assert.Equal(2, particles.Count);
            system.Update(At(1570), Vector2.One, Color.White, Vector2.Zero);
            Assert.Equal(2, particles.Count);
            Assert.Equal(1510, particles[0].created);
        }
    }
}
