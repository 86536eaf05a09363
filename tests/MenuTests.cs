/*
 * Checks the menu from its main view. New game and high score each animate and open their view
 * half a second after the tap, the top-left corner goes back or exits, and each of the six
 * level-select rectangles starts its own level.
 */
using Xunit;

namespace WildTrain.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture fixture;

        public MenuTests(GameFixture fixture)
        {
            this.fixture = fixture;
            fixture.Restart();
            Game1.State = Game1.GameState.Menu;
            // One frame lets the game make its menu before the tests read _Menu.
            fixture.Game.Frame();
        }

        string View => GameFixture.Field<object>(Menu, "View").ToString();

        object Menu => GameFixture.Field<object>(fixture.Game, "_Menu");

        [Fact]
        public void NewGameAnimatesThenOpensTheLevelSelectHalfASecondLater()
        {
            fixture.Tap(280, 400);
            // The tap only starts the effect; the view is still Main at 0.4 s and is Level by 0.5
            // s.
            Assert.True(GameFixture.Field<bool>(Menu, "effect"));
            fixture.Frames(0.4);
            Assert.Equal("Main", View);
            fixture.Frames(0.1);
            Assert.Equal("Level", View);
        }

        [Fact]
        public void HighScoreOpensItsViewAndTheTopLeftCornerGoesBackFromBothViews()
        {
            fixture.Tap(165, 400);
            fixture.Frames(0.5);
            Assert.Equal("Highscore", View);
            fixture.Tap(50, 50);
            Assert.Equal("Main", View);

            fixture.Tap(280, 400);
            fixture.Frames(0.5);
            fixture.Tap(50, 50);
            Assert.Equal("Main", View);
            Assert.Equal(Game1.GameState.Menu, Game1.State);
        }

        [Fact]
        public void TopLeftCornerOfTheMainViewExits()
        {
            // In the main view the same corner sets the game to Exit.
            fixture.Tap(50, 50);
            Assert.Equal(Game1.GameState.Exit, Game1.State);
        }

        [Theory]
        [InlineData(290, 100, 1)]
        [InlineData(245, 317, 2)]
        [InlineData(311, 549, 3)]
        [InlineData(145, 678, 4)]
        [InlineData(95, 448, 5)]
        [InlineData(98, 138, 6)]
        public void EachRectangleOfTheLevelSelectStartsItsLevel(float x, float y, int level)
        {
            fixture.Tap(280, 400);
            fixture.Frames(0.5);
            // Each point lies inside the rectangle of its level.
            fixture.Tap(x, y);
            Assert.Equal(Game1.GameState.Game, Game1.State);
            Assert.Equal(level.ToString(), fixture.Level.returnLevel());
        }
    }
}
