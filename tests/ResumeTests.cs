using System;
using System.IO;
using System.Linq;
using Microsoft.Phone.Shell;
using Xunit;

namespace WildTrain.Tests
{
    /// <summary>
    /// Leaving the game and starting it again, as the start drives the phone's application
    /// service: Leave when the window closes, Start at the next run.
    /// </summary>
    [Collection("Game")]
    public class ResumeTests
    {
        readonly GameFixture fixture;

        public ResumeTests(GameFixture fixture)
        {
            this.fixture = fixture;
            fixture.Restart();
        }

        void StartAgainAnswering(string answer)
        {
            // Restart puts the game as a new run finds it, so only the kept file carries the level
            // over.
            fixture.Restart();
            ComeBackAnswering(answer);
        }

        /// <summary>The phone brings the game back: Activated, the prompt answered, one frame.</summary>
        void ComeBackAnswering(string answer)
        {
            Console.SetIn(new StringReader(answer + "\n"));
            PhoneApplicationService.Current.Start();
            fixture.Game.Frame();
        }

        [Fact]
        public void LeftLevelComesBackWithItsValuesWhenTheAnswerIsOk()
        {
            Level left = fixture.PlayLevel(3);
            fixture.Frames(2);
            PhoneApplicationService.Current.Leave();

            StartAgainAnswering("OK");
            Level resumed = fixture.Level;
            Assert.Equal(Game1.GameState.Game, Game1.State);
            Assert.NotSame(left, resumed);
            Assert.Equal("3", resumed.returnLevel());
            Assert.Equal(left.returnScore(), resumed.returnScore());
            Assert.Equal(left.returnHealth(), resumed.returnHealth());
            Assert.Equal(left.returnTemperature(), resumed.returnTemperature());
            Assert.Equal(left.returnDistance(), resumed.returnDistance());
            Assert.Equal("400", GameFixture.Field<Scrollground>(resumed, "_foreground_item1").returnPosition());
            // Resuming leaves State empty.
            Assert.Empty(PhoneApplicationService.Current.State);
        }

        [Fact]
        public void LevelResumedWhileTheGameStillRunsCanBeLeftAgain()
        {
            Level left = fixture.PlayLevel(3);
            // There is no Restart here: the game keeps running, comes back through Activated, and
            // is left a second time.
            PhoneApplicationService.Current.Leave();
            ComeBackAnswering("ok");

            PhoneApplicationService.Current.Leave();
            // The second Leave stores the same score under playerscore.
            Assert.Equal(left.returnScore(), PhoneApplicationService.Current.State["playerscore"]);
        }

        [Fact]
        public void CancelDropsTheLeftLevelAndShowsTheIntro()
        {
            fixture.PlayLevel(2);
            PhoneApplicationService.Current.Leave();

            StartAgainAnswering("cancel");
            Assert.Equal(Game1.GameState.Intro, Game1.State);
            Assert.Null(GameFixture.Field<Level>(fixture.Game, "_Level"));
            Assert.Empty(PhoneApplicationService.Current.State);
        }

        [Fact]
        public void KeptStateWithoutAKeyAsksNothingAndShowsTheIntro()
        {
            fixture.PlayLevel(2);
            PhoneApplicationService.Current.Leave();
            // Removing the distance line leaves a State that is not empty but lacks a key.
            File.WriteAllLines("PhoneState.txt", File.ReadAllLines("PhoneState.txt").Where(line => !line.StartsWith("distance=")));

            StartAgainAnswering("ok");
            // The answer is still unread, so no message box was shown.
            Assert.Equal("ok", Console.In.ReadLine());
            Assert.Equal(Game1.GameState.Intro, Game1.State);
        }
    }
}
