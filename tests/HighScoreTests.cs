/*
 * Checks the five rows of MyScore.txt as HighScore reads them. A won level's score and time show
 * in the menu's high-score view, and each level keeps its score and time on two lines of its own.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace WildTrain.Tests
{
    [Collection("Game")]
    public class HighScoreTests
    {
        readonly GameFixture fixture;

        public HighScoreTests(GameFixture fixture)
        {
            this.fixture = fixture;
            fixture.Restart();
        }

        [Fact]
        public void WonLevelsScoreAndTimeShowInTheHighScoreView()
        {
            // Ten zeros start every row at 0 before the win.
            File.WriteAllLines("MyScore.txt", Enumerable.Repeat("0", 10));
            Level level = fixture.WinLevel(1);
            // These are the victory screen's menu button and then the high-score button; the view
            // opens half a second after the tap.
            fixture.Tap(150, 550);
            fixture.Tap(165, 400);
            fixture.Frames(0.5);

            object menu = GameFixture.Field<object>(fixture.Game, "_Menu");
            Assert.Equal("Highscore", GameFixture.Field<object>(menu, "View").ToString());
            HighScore shown = GameFixture.Field<HighScore>(menu, "highScore");
            Assert.Equal((int)float.Parse(level.returnScore()), shown.GetScore(1));
            Assert.Equal(GameFixture.Field<int>(level, "level_time"), shown.GetTime(1));
            Assert.True(shown.GetTime(1) > 10);
        }

        [Fact]
        public void RowsAreReadInOrderAndSavingOneKeepsTheOthers()
        {
            File.WriteAllLines("MyScore.txt", Enumerable.Range(1, 10).Select(n => n.ToString()));
            HighScore highScore = new HighScore();
            Assert.Equal(new[] { 1, 3, 5, 7, 9 }, Enumerable.Range(1, 5).Select(highScore.GetScore));
            Assert.Equal(new[] { 2, 4, 6, 8, 10 }, Enumerable.Range(1, 5).Select(highScore.GetTime));

            highScore.SaveScore(2, 99);
            highScore.SaveTime(2, 77);
            Assert.Equal(new[] { "1", "2", "99", "77", "5", "6", "7", "8", "9", "10" }, File.ReadAllLines("MyScore.txt"));
        }

        [Fact]
        public void IndexOutsideOneToFiveGivesZeroAndChangesNoRow()
        {
            File.WriteAllLines("MyScore.txt", Enumerable.Range(1, 10).Select(n => n.ToString()));
            HighScore highScore = new HighScore();
            // Levels 0 and 6 fall outside the five rows.
            Assert.Equal(0, highScore.GetScore(6));
            Assert.Equal(0, highScore.GetTime(0));
            highScore.SaveScore(6, 99);
            highScore.SaveTime(0, 77);
            Assert.Equal(Enumerable.Range(1, 10).Select(n => n.ToString()), File.ReadAllLines("MyScore.txt"));
        }
    }
}
