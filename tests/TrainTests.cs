/*
 * Drives a lone Train in 1/30 s steps from a clock starting at 10 s. It checks how temperature and
 * damage set the engine state and speed, and that water, coal and repair exclude one another.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace WildTrain.Tests
{
    [Collection("Game")]
    public class TrainTests
    {
        TimeSpan clock = TimeSpan.FromSeconds(10);

        public TrainTests(GameFixture fixture) { }

        void Run(Train train, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                clock += TimeSpan.FromTicks(333333);
                train.Update(new GameTime(clock, TimeSpan.FromTicks(333333)));
            }
        }

        [Theory]
        [InlineData(150, 2, 6)]
        [InlineData(80, 1, 3)]
        [InlineData(50, 0, 3)]
        [InlineData(230, 0, 3)]
        public void TemperatureBandsSetTheEngineStateAndTheSpeed(float temperature, int state, int speed)
        {
            // After 21 frames, about 0.7 s: 150 gives state 2 and speed 6, 80 gives 1 and 3, and
            // both 50 and 230 give 0 and 3.
            Train train = new Train();
            train.SetTemperature(temperature);
            Run(train, 21);
            Assert.Equal(state, train.Engine_State());
            Assert.Equal(speed, train.GetSpeed());
        }

        [Fact]
        public void OnlyOneOfWaterCoalAndRepairRunsAtATime()
        {
            Train train = new Train();
            // Water, asked first, is taken; coal and repair are dropped while it runs.
            train.AddWater((float)clock.TotalMilliseconds);
            train.AddCoal((float)clock.TotalMilliseconds);
            train.Repair((float)clock.TotalMilliseconds);
            Assert.Equal("Adding water", train.GetState());
            // 16 frames, about 0.53 s, bring the train back to "ok".
            Run(train, 16);
            Assert.Equal("ok", train.GetState());
            train.AddCoal((float)clock.TotalMilliseconds);
            Assert.Equal("adding_coal", train.GetState());
            train.AddWater((float)clock.TotalMilliseconds);
            Assert.Equal("adding_coal", train.GetState());
        }

        [Fact]
        public void SpeedStopsAtZero()
        {
            Train train = new Train();
            // At 0 the speed falls and stays at 0 rather than going under it, even over 200
            // frames.
            train.SetTemperature(0);
            Run(train, 200);
            Assert.Equal(0, train.GetSpeed());
        }

        [Fact]
        public void DamageSlowsTheTrain()
        {
            Train healthy = new Train(), damaged = new Train();
            // After 60 frames the healthy train reaches 8, while the one hit for 100 reaches only
            // 2.
            damaged.Hit(100);
            Run(healthy, 60);
            Run(damaged, 60);
            Assert.Equal(8, healthy.GetSpeed());
            Assert.Equal(2, damaged.GetSpeed());
        }
    }
}
