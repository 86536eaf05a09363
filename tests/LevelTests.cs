/*
 * Plays levels through the shared game with taps and stepped frames, reading Level and Train by
 * reflection. It covers the instruction screen and countdown, scrolling and score, the buttons
 * along the bottom at y 740, cowboys, the song, and how a level is lost or won and what the end
 * screens' buttons do. Each test restarts the game first, and PlayLevel hands back a level that is
 * already running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace WildTrain.Tests
{
    [Collection("Game")]
    public class LevelTests
    {
        readonly GameFixture fixture;

        public LevelTests(GameFixture fixture)
        {
            this.fixture = fixture;
            fixture.Restart();
        }

        /// <summary>
        /// Gives the level's private State enum as its name, such as "Counting" or "Finnished".
        /// </summary>
        static string StateOf(object level) => GameFixture.Field<object>(level, "State").ToString();

        /// <summary>
        /// returnScore gives the score as text, so it is parsed back before comparing.
        /// </summary>
        static float Score(Level level) => float.Parse(level.returnScore());

        /// <summary>How many plays of a sound MonoGame's pool of playing sounds holds.</summary>
        static int Plays(SoundEnum sound)
        {
            // The pool is internal to MonoGame, so its type and its list of playing instances are
            // reached by reflection. Each play is matched by the SoundEffect its instance was made
            // from.
            Type pool = typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool");
            var playing = (List<SoundEffectInstance>)pool.GetField("_playingInstances", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return playing.Count(instance => GameFixture.Field<SoundEffect>(instance, "_effect") == LoadHelper.Sounds[sound]);
        }

        /// <summary>
        /// Reads one pixel of the back buffer, which holds what the last Frame drew.
        /// </summary>
        Color Pixel(int x, int y)
        {
            Color[] pixel = new Color[1];
            fixture.Game.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        [Fact]
        public void InstructionScreenWaitsForATapThenCountsDownASecondApart()
        {
            // Starts level 1 as PlayLevel does but with no tap, so the instruction screen stays up
            // through the two seconds.
            Game1.StartLevel(1);
            Game1.State = Game1.GameState.Game;
            fixture.Frames(2);
            Assert.Equal("Beggining", StateOf(fixture.Level));

            fixture.Tap(240, 400);
            // Keeps the first texture after the tap; each later change is recorded with the game
            // time it happened at.
            var shown = new List<Texture2D> { GameFixture.Field<Texture2D>(fixture.Level, "count_texture") };
            var changed = new List<double>();
            while (StateOf(fixture.Level) == "Counting")
            {
                fixture.Game.Frame();
                Texture2D texture = GameFixture.Field<Texture2D>(fixture.Level, "count_texture");
                if (texture != shown[shown.Count - 1])
                {
                    shown.Add(texture);
                    changed.Add(fixture.Game.Clock.TotalSeconds);
                }
            }
            // Any texture that is not one of the three numbers is named count_go here.
            Assert.Equal(new[] { TextureEnum.count_3, TextureEnum.count_2, TextureEnum.count_1, TextureEnum.count_go },
                shown.ConvertAll(texture => texture == LoadHelper.Textures[TextureEnum.count_3] ? TextureEnum.count_3
                    : texture == LoadHelper.Textures[TextureEnum.count_2] ? TextureEnum.count_2
                    : texture == LoadHelper.Textures[TextureEnum.count_1] ? TextureEnum.count_1 : TextureEnum.count_go));
            // Precision 1 compares to one decimal place, so changes on 1/30 s frames still count
            // as 1.0 apart.
            Assert.Equal(1, changed[1] - changed[0], 1);
            Assert.Equal(1, changed[2] - changed[1], 1);
            Assert.Equal("Running", StateOf(fixture.Level));
        }

        [Fact]
        public void RunningLevelScrollsAndGrowsScoreAndDistanceWithTheSpeed()
        {
            Level level = fixture.PlayLevel(1);
            float score = Score(level), distance = float.Parse(level.returnDistance());
            // Positions come back as text, so they are only checked for a change.
            string background = GameFixture.Field<Scrollground>(level, "_background").returnPosition();
            fixture.Frames(1);
            Assert.True(Score(level) > score);
            Assert.True(float.Parse(level.returnDistance()) > distance);
            Assert.NotEqual(background, GameFixture.Field<Scrollground>(level, "_background").returnPosition());
            Assert.NotEmpty(GameFixture.Field<List<Particle>>(GameFixture.Field<ParticleSystem>(level, "_smoke"), "Particles"));
        }

        [Fact]
        public void HelpAsksForWaterAbove200AndForCoalBelow60()
        {
            fixture.PlayLevel(1);
            // Each temperature is drawn for one frame and the pixel at (240, 180) is checked. One
            // colour shows above 200, another below 60, and a third at 150 in between.
            fixture.Train.SetTemperature(210);
            fixture.Game.Frame();
            Assert.Equal(new Color(0xcc, 0xe6, 0xff), Pixel(240, 180));
            fixture.Train.SetTemperature(50);
            fixture.Game.Frame();
            Assert.Equal(new Color(0xf0, 0xf0, 0xc8), Pixel(240, 180));
            fixture.Train.SetTemperature(150);
            fixture.Game.Frame();
            Assert.Equal(new Color(0xe8, 0xe8, 0xe8), Pixel(240, 180));
        }

        [Fact]
        public void ShopSellsCoalAndWaterOnlyAboveTheirPrice()
        {
            // On level 2 neither tap buys: the score only grows with the frames and the train
            // stays "ok".
            Level level = fixture.PlayLevel(2);
            float score = Score(level);
            fixture.Tap(290, 740);
            fixture.Tap(410, 740);
            Assert.True(Score(level) > score);
            Assert.Equal("ok", fixture.Train.GetState());

            level = fixture.PlayLevel(1);
            score = Score(level);
            // On level 1 coal costs 100 and sets the train to "adding_coal"; on level 3 water
            // costs 150. Precision 0 compares whole units.
            fixture.Tap(290, 740);
            Assert.Equal(score - 100, Score(level), 0);
            Assert.Equal("adding_coal", fixture.Train.GetState());

            level = fixture.PlayLevel(3);
            score = Score(level);
            fixture.Tap(410, 740);
            Assert.Equal(score - 150, Score(level), 0);
            Assert.Equal("Adding water", fixture.Train.GetState());
        }

        [Fact]
        public void ToolRepairsForItsPriceOnlyFromLevel3()
        {
            Level level = fixture.PlayLevel(1);
            // From 250, a hit of 100 leaves 150; on level 1 the tool tap repairs nothing and the
            // score keeps growing.
            fixture.Train.Hit(100);
            float score = Score(level);
            fixture.Tap(60, 740);
            fixture.Frames(1);
            Assert.Equal(150, fixture.Train.GetHP());
            Assert.True(Score(level) > score);

            level = fixture.PlayLevel(3);
            fixture.Train.Hit(100);
            score = Score(level);
            fixture.Tap(60, 740);
            // On level 3 the tool costs 300, and the health climbs back past 150 within a second.
            Assert.Equal(score - 300, Score(level), 0);
            fixture.Frames(1);
            Assert.True(fixture.Train.GetHP() > 150);
        }

        [Fact]
        public void CowboysRideInFromLevel3ShootEverySecondAndRollBackWhenBombed()
        {
            fixture.PlayLevel(1);
            Assert.Null(GameFixture.Field<Cowboy>(fixture.Level, "_cowboy"));

            Level level = fixture.PlayLevel(4);
            fixture.Train.SetTemperature(130);
            Cowboy cowboy = GameFixture.Field<Cowboy>(level, "_cowboy");
            Assert.NotNull(cowboy);
            // Steps frames until the first shot lands: 250 falls to 220, and one second later it
            // falls to 190.
            while (fixture.Train.GetHP() == 250)
                fixture.Game.Frame();
            Assert.Equal(220, fixture.Train.GetHP());
            fixture.Frames(1.05);
            Assert.Equal(190, fixture.Train.GetHP());

            float score = Score(level);
            // The tap at (170, 740) costs 200. Afterwards the health holds at 190 through four
            // seconds, and the level holds a new Cowboy object.
            fixture.Tap(170, 740);
            Assert.Equal(score - 200, Score(level), 0);
            fixture.Frames(4);
            Assert.Equal(190, fixture.Train.GetHP());
            Assert.NotSame(cowboy, GameFixture.Field<Cowboy>(level, "_cowboy"));
        }

        [Fact]
        public void BackgroundSongStopsInALevelAndPlaysAgainBackInTheMenu()
        {
            Level level = fixture.PlayLevel(1);
            Assert.Equal(LoadHelper.Songs[SongEnum.track], MediaPlayer.Queue.ActiveSong);
            Assert.True(MediaPlayer.IsRepeating);
            // 250 less 246 leaves 4, which is under 5, so the next frame loses the level and the
            // song stops.
            fixture.Train.Hit(246);
            fixture.Game.Frame();
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            // The loss screen's menu button starts the menu song again; starting a level stops it.
            fixture.Tap(150, 530);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Equal(LoadHelper.Songs[SongEnum.song], MediaPlayer.Queue.ActiveSong);
            Game1.StartLevel(2);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
        }

        [Fact]
        public void LevelIsLostWhenTheTrainStopsOrItsHealthFallsUnder5()
        {
            Level level = fixture.PlayLevel(1);
            // At temperature 0 the train stops within four seconds, which loses the level and
            // plays the loose sound once.
            fixture.Train.SetTemperature(0);
            int plays = Plays(SoundEnum.loose);
            fixture.Frames(4);
            Assert.Equal("Finnished", StateOf(level));
            Assert.False(GameFixture.Field<bool>(level, "victory"));
            Assert.Equal(plays + 1, Plays(SoundEnum.loose));
            // The loss screen's top button makes a new Level object for the same level.
            fixture.Tap(150, 270);
            Assert.NotSame(level, fixture.Level);
            Assert.Equal("1", fixture.Level.returnLevel());

            level = fixture.PlayLevel(1);
            fixture.Train.Hit(246);
            fixture.Game.Frame();
            Assert.Equal("Finnished", StateOf(level));
            fixture.Tap(150, 530);
            Assert.Equal(Game1.GameState.Menu, Game1.State);
        }

        [Fact]
        public void LevelIsWonPastItsLengthAndTheVictoryScreenOffersRetryNextAndMenu()
        {
            Level level = fixture.WinLevel(1);
            Assert.True(GameFixture.Field<bool>(level, "victory"));
            // The distance at the win is over 147.
            Assert.True(float.Parse(level.returnDistance()) > 147);

            fixture.Tap(150, 200);
            Assert.Equal("1", fixture.Level.returnLevel());
            Assert.NotSame(level, fixture.Level);
            // Putting the won level back makes the next tap land on its victory screen again.
            fixture.Level = level;
            // Retry sits at y 200, next level at 400 and the menu at 550.
            fixture.Tap(150, 400);
            Assert.Equal("2", fixture.Level.returnLevel());
            fixture.Level = level;
            fixture.Tap(150, 550);
            Assert.Equal(Game1.GameState.Menu, Game1.State);
        }
    }
}
