/*
 * Drives a lone Cowboy against a fresh Train in steps of 1/30 s, with no game loop, and checks its
 * shots through the train's health. None lands while it rides in, then one of 30 comes each
 * second, five in all, after which it leaves; a killed cowboy leaves without firing.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace WildTrain.Tests
{
    [Collection("Game")]
    public class CowboyTests
    {
        TimeSpan clock = TimeSpan.FromSeconds(10);

        public CowboyTests(GameFixture fixture) { }

        /// <summary>
        /// Advances the clock a frame at a time until the given seconds pass or the cowboy is gone,
        /// so each later call continues from where the one before stopped.
        /// </summary>
        void Run(Cowboy cowboy, Train train, double seconds)
        {
            TimeSpan end = clock + TimeSpan.FromSeconds(seconds);
            while (clock < end && cowboy.Alive())
            {
                clock += TimeSpan.FromTicks(333333);
                cowboy.Update(new GameTime(clock, TimeSpan.FromTicks(333333)), train);
            }
        }

        [Fact]
        public void RidesInShootsEverySecondAndFleesAfterFiveShots()
        {
            Cowboy cowboy = new Cowboy();
            Train train = new Train();
            Run(cowboy, train, 5.2);
            Assert.Equal(250, train.GetHP());
            Run(cowboy, train, 1.2);
            Assert.Equal(220, train.GetHP());
            Run(cowboy, train, 4);
            Assert.Equal(100, train.GetHP());
            Assert.True(cowboy.Alive());
            Run(cowboy, train, 5);
            Assert.Equal(100, train.GetHP());
            Assert.False(cowboy.Alive());
        }

        [Fact]
        public void KilledCowboyRollsBackWithoutShooting()
        {
            Cowboy cowboy = new Cowboy();
            Train train = new Train();
            Run(cowboy, train, 6.5);
            Assert.Equal(220, train.GetHP());
            cowboy.Kill();
            Run(cowboy, train, 3);
            Assert.True(cowboy.Alive());
            Run(cowboy, train, 1);
            Assert.False(cowboy.Alive());
            Assert.Equal(220, train.GetHP());
        }
    }
}
