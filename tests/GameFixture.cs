using System;
using System.IO;
using System.Reflection;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace WildTrain.Tests
{
    /// <summary>
    /// One game for the whole run (a second Game in one process breaks OpenAL), started as
    /// Program.Main starts it. The tests step its clock: each Frame is one Update and Draw, 1/30 s
    /// of game time after the one before, as Run would make them.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public class SteppedGame : Game1
        {
            public TimeSpan Clock;

            public void Frame()
            {
                Clock += TargetElapsedTime;
                GameTime time = new GameTime(Clock, TargetElapsedTime);
                Update(time);
                Draw(time);
            }
        }

        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public readonly SteppedGame Game;

        public GameFixture()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            File.Delete("PhoneState.txt");
            Game = new SteppedGame();
            PhoneApplicationService.Current.Start();
            Game.RunOneFrame();
        }

        public void Dispose()
        {
            Game.Dispose();
        }

        /// <summary>
        /// Puts the game back as a new start finds it: on the intro at game time 0, with no menu,
        /// no level, no waiting tap and an empty State.
        /// </summary>
        public void Restart()
        {
            Game1.State = Game1.GameState.Intro;
            foreach (string name in new[] { "_Intro", "_Menu", "_Level" })
                typeof(Game1).GetField(name, Private).SetValue(Game, null);
            while (TouchPanel.IsGestureAvailable)
                TouchPanel.ReadGesture();
            PhoneApplicationService.Current.State.Clear();
            Game.Clock = TimeSpan.Zero;
        }

        public void Frames(double seconds)
        {
            TimeSpan end = Game.Clock + TimeSpan.FromSeconds(seconds);
            while (Game.Clock < end)
                Game.Frame();
        }

        /// <summary>
        /// Plays a level as a player would, buying coal whenever the boiler cools under 120,
        /// until it is won or lost.
        /// </summary>
        internal Level WinLevel(int index)
        {
            Level level = PlayLevel(index);
            while (Field<object>(level, "State").ToString() == "Running")
            {
                if (Train.GetTemperature() < 120 && Train.GetState() == "ok")
                    Tap(290, 740);
                else
                    Game.Frame();
            }
            return level;
        }

        /// <summary>A tap as the touchscreen stand-in puts it in, then one frame.</summary>
        public void Tap(float x, float y)
        {
            MouseTouchScreen.Touch(TouchLocationState.Pressed, new Vector2(x, y));
            MouseTouchScreen.Touch(TouchLocationState.Released, new Vector2(x, y));
            Game.Frame();
        }

        internal Level Level
        {
            get { return Field<Level>(Game, "_Level"); }
            set { typeof(Game1).GetField("_Level", Private).SetValue(null, value); }
        }

        internal Train Train => Field<Train>(Level, "_train");

        /// <summary>
        /// Starts a level as the level select does, taps its instruction screen and waits out the
        /// countdown, so that it is running.
        /// </summary>
        internal Level PlayLevel(int index)
        {
            Game1.StartLevel(index);
            Game1.State = Game1.GameState.Game;
            Tap(240, 400);
            Frames(4);
            return Level;
        }

        /// <summary>Reads a private field of the game's own classes.</summary>
        public static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            while (type.GetField(name, Private) == null)
                type = type.BaseType;
            return (T)type.GetField(name, Private).GetValue(owner);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
