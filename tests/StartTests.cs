/*
 * From a restart at game time 0, the intro is still showing after 3 s and has given way to the
 * menu by 4.1 s.
 */
using Xunit;

namespace WildTrain.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture fixture;

        public StartTests(GameFixture fixture)
        {
            this.fixture = fixture;
            fixture.Restart();
        }

        [Fact]
        public void IntroGivesWayToTheMenuAfterThreeSeconds()
        {
            fixture.Frames(3);
            Assert.Equal(Game1.GameState.Intro, Game1.State);
            fixture.Frames(1.1);
            Assert.Equal(Game1.GameState.Menu, Game1.State);
        }
    }
}
