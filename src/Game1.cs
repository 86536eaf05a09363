/*
 * Runs a portrait XNA phone game as a small state machine. The static State decides whether Update
 * and Draw drive the intro, the menu or the current level, and Menu changes it by calling the
 * static StartLevel and setting State. Phone lifecycle events save and restore a running level: on
 * deactivation the level's eight values go into PhoneApplicationService state, and on activation
 * they are read back, removed, confirmed with the player and written again under the same keys.
 * Update then finds State set to Game with no level, rebuilds the level from the saved index and
 * carries on. LoadHelper.Load in LoadContent must run before any screen or level is built or
 * drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Phone.Shell;
using MessageBox = System.Windows.MessageBox;

namespace WildTrain
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {


        /// <summary>
        /// Update and Draw switch on these values; setting Exit makes the next Update call
        /// Game.Exit.
        /// </summary>
        public enum GameState { Start, Intro, Menu, Game, Exit }
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Static and public so Menu can switch screens without a reference to the game; it starts
        /// at Intro, so the intro is the first screen after launch.
        /// </summary>
        public static GameState State = GameState.Intro;

        private Intro _Intro;
        private Menu _Menu;
        private AudioManager _AudioManager;
        /// <summary>
        /// Static because the static StartLevel assigns it. Update builds a level whenever this is
        /// null while State is Game.
        /// </summary>
        private static Level _Level;

        /// <summary>
        /// The isolated-storage save file holds a single line, the score, which
        /// LoadFromIsolatedStorage reads back and then deletes.
        /// </summary>
        string fileName = "WildTrain.dat";

        // MAIN///////////////////////////////////////////////////////
        public Game1()
        {
            // A portrait back buffer of 480 by 800; Menu's tap rectangles and the full-screen
            // Rectangle(0, 0, 480, 800) draws assume this size.
            graphics = new GraphicsDeviceManager(this)
            {
                PreferredBackBufferWidth = 480,
                PreferredBackBufferHeight = 800
            };
            TargetElapsedTime = TimeSpan.FromTicks(333333); // 30 FPS - more is not possible at all
            Content.RootDirectory = "Content";
            // The handlers are attached in the constructor so they are in place before Run starts
            // the game loop.
            InitializePhoneServices();
        }

        // STATES //////////////////////////////////////////////
        private void InitializePhoneServices()
        {
            // Event will be raised when the game is activated  
            PhoneApplicationService.Current.Activated += GameActivated;
            // Event will be raised when the game is deactivated  
            PhoneApplicationService.Current.Deactivated += GameDeactivated;
            // Event will be raised when the game is closing  
            PhoneApplicationService.Current.Closing += GameClosing;
            // Event will be raised when the game is launching  
            PhoneApplicationService.Current.Launching += GameLaunching;
        }
        /// <summary>
        /// Activation is always handled as a return from tombstoning, so the values come from the
        /// PhoneApplicationService state dictionary and not from the file.
        /// </summary>
        private void GameActivated(object sender, ActivatedEventArgs e)
        {
            ReloadLastGameState(true);
        }

        /// <summary>
        /// Saves into the state dictionary; SaveActiveGameState writes nothing unless a level is
        /// being played.
        /// </summary>
        private void GameDeactivated(object sender, DeactivatedEventArgs e)
        {
            SaveActiveGameState(true);
        }

        /// <summary>
        /// Closing writes nothing, so a game that is closed rather than deactivated keeps no state.
        /// </summary>
        private void GameClosing(object sender, ClosingEventArgs e)
        {
        }

        private void GameLaunching(object sender, LaunchingEventArgs e)
        {
        }

        /// <summary>
        /// Loads the saved values, asks the player whether to continue, and on OK stages them in
        /// State and switches to Game so Update rebuilds the level. On Cancel or a failed load,
        /// State is left as it was.
        /// </summary>
        private void ReloadLastGameState(bool isTombstoning)
        {
            // Defaults for the file path, which fills only the score; the other values stay zero
            // there.
            float playerscore = 0, health = 0, temperature = 0;
            int levelIndex = 0;
            int startInfo = 0;
            float distance = 0;
            float fore_item_1 = 0;
            float fore_item_2 = 0;
            bool loadFinished = false;

            if (isTombstoning)
            {
                // The keys are removed from the state dictionary while they are read, so if the
                // player cancels below, the suspended game is gone.
                loadFinished = LoadFromStateObject(out playerscore, out health, out temperature, out levelIndex, out startInfo, out distance, out fore_item_1, out fore_item_2);
            }
            else
            {
                loadFinished = LoadFromIsolatedStorage(ref playerscore);
            }
            if (loadFinished)
            {
                // The prompt shows only when the load succeeded; its answer alone decides whether
                // the game is resumed.
                if (MessageBox.Show("Old game available.\nDo you want to continue last game?", "Load Game", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    loadFinished = true;
                }
                else loadFinished = false;
            }
            if (loadFinished)
            {
                // The values go back under the same keys that LoadFromStateObject used. Update
                // looks for "IsReload" and reads "level" to choose which level to build.
                PhoneApplicationService.Current.State.Add("IsReload", true);
                PhoneApplicationService.Current.State.Add("playerscore", playerscore);
                PhoneApplicationService.Current.State.Add("health", health);
                PhoneApplicationService.Current.State.Add("temperature", temperature);
                PhoneApplicationService.Current.State.Add("level", levelIndex);
                PhoneApplicationService.Current.State.Add("startInfo", startInfo);
                PhoneApplicationService.Current.State.Add("distance", distance);
                PhoneApplicationService.Current.State.Add("fore_item_1", fore_item_1);
                PhoneApplicationService.Current.State.Add("fore_item_2", fore_item_2);
                // A level still held from before the suspension is dropped too, so Update builds
                // the level again from these keys and takes them out of State.
                _Level = null;
                // Takes effect on the next Update, which sees _Level null and the "IsReload" key.
                State = GameState.Game;
            }
        }
        /// <summary>
        /// Reads all eight keys independently. Each key that is present is parsed and removed, and
        /// each missing key makes the result false without stopping the rest. For example, if only
        /// "distance" is missing, the method returns false, distance stays -1, and the other seven
        /// keys are still taken out of the dictionary.
        /// </summary>
        private bool LoadFromStateObject(out float playerscore, out float health, out float temperature, out int levelIndex, out int startInfo, out float distance, out float fore_item_1, out float fore_item_2) 
        {
            // Outputs start at -1, so a value whose key was missing reads as -1.
            playerscore = -1;
            health = -1;
            temperature = -1;
            levelIndex = -1;
            startInfo = -1;
            distance = -1;
            fore_item_1 = -1;
            fore_item_2 = -1;
            bool loadFinished = true;

            if (PhoneApplicationService.Current.State.ContainsKey("playerscore"))
            {
                // Values are stored as boxed numbers, so they are turned into text and parsed
                // back.
                playerscore = float.Parse(PhoneApplicationService.Current.State["playerscore"].ToString());
                PhoneApplicationService.Current.State.Remove("playerscore");
            }
            else loadFinished = false;
            if (PhoneApplicationService.Current.State.ContainsKey("health"))
            {
                health = int.Parse(PhoneApplicationService.Current.State["health"].ToString());
                PhoneApplicationService.Current.State.Remove("health");
            }
            else loadFinished = false;
            if (PhoneApplicationService.Current.State.ContainsKey("temperature"))
            {
                temperature = float.Parse(PhoneApplicationService.Current.State["temperature"].ToString());
                PhoneApplicationService.Current.State.Remove("temperature");
            }
            else loadFinished = false;
            if (PhoneApplicationService.Current.State.ContainsKey("level"))
            {
                levelIndex = int.Parse(PhoneApplicationService.Current.State["level"].ToString());
                PhoneApplicationService.Current.State.Remove("level");
            }
            else loadFinished = false;
            if (PhoneApplicationService.Current.State.ContainsKey("startInfo"))
            {
                startInfo = int.Parse(PhoneApplicationService.Current.State["startInfo"].ToString());
                PhoneApplicationService.Current.State.Remove("startInfo");
            }
            else loadFinished = false;
            if (PhoneApplicationService.Current.State.ContainsKey("distance"))
            {
                distance = float.Parse(PhoneApplicationService.Current.State["distance"].ToString());
                PhoneApplicationService.Current.State.Remove("distance");
            }
            else loadFinished = false;
            if (PhoneApplicationService.Current.State.ContainsKey("fore_item_1"))
            {
                fore_item_1 = float.Parse(PhoneApplicationService.Current.State["fore_item_1"].ToString());
                PhoneApplicationService.Current.State.Remove("fore_item_1");
            }
            else loadFinished = false;
            if (PhoneApplicationService.Current.State.ContainsKey("fore_item_2"))
            {
                fore_item_2 = float.Parse(PhoneApplicationService.Current.State["fore_item_2"].ToString());
                PhoneApplicationService.Current.State.Remove("fore_item_2");
            }
            else loadFinished = false;
            return loadFinished;
        }
        /// <summary>
        /// Reads the score from the first line of the save file and then deletes the file, so a
        /// saved score is offered only once.
        /// </summary>
        private bool LoadFromIsolatedStorage(ref float playerscore)
        {
            bool loadFinished = true;
            using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (iso.FileExists(fileName))
                {
                    using (IsolatedStorageFileStream stream = iso.OpenFile(fileName, FileMode.Open))
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            // NumberStyles.Any accepts signs, thousands separators and exponents
                            // in the written score.
                            playerscore = float.Parse(reader.ReadLine(), System.Globalization.NumberStyles.Any);
                        }
                    }
                }
                loadFinished = true;
                iso.DeleteFile(fileName);
            }
            return loadFinished;
        }

        /// <summary>
        /// Saves only while a level is running; from the intro or menu nothing is saved, and the
        /// game comes back on the same screen it left.
        /// </summary>
        private void SaveActiveGameState(bool isTombstoning)
        {
            if (State == GameState.Game)
            {
                if (isTombstoning)
                    SaveToStateObject();
                else
                    SaveToIsolatedStorageFile(fileName);

            }
        }

        /// <summary>
        /// Writes the eight values that LoadFromStateObject reads, under the same key names. _Level
        /// must exist, which holds in Game state once Update has built it.
        /// </summary>
        private void SaveToStateObject()
        {
            PhoneApplicationService.Current.State.Add("playerscore", _Level.returnScore());
            PhoneApplicationService.Current.State.Add("health", _Level.returnHealth());
            PhoneApplicationService.Current.State.Add("temperature", _Level.returnTemperature());
            PhoneApplicationService.Current.State.Add("level", _Level.returnLevel());
            PhoneApplicationService.Current.State.Add("startInfo", _Level.returnStartPosition());
            PhoneApplicationService.Current.State.Add("distance", _Level.returnDistance());
            PhoneApplicationService.Current.State.Add("fore_item_1", _Level.return_fore_item_1());
            PhoneApplicationService.Current.State.Add("fore_item_2", _Level.return_fore_item_2());
        }
        /// <summary>
        /// Writes only the score, as one line, matching the single ReadLine in
        /// LoadFromIsolatedStorage; CreateFile replaces any earlier file.
        /// </summary>
        private void SaveToIsolatedStorageFile(string fileName)
        {
            using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (IsolatedStorageFileStream stream = iso.CreateFile(fileName))
                {
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        writer.WriteLine(_Level.returnScore());
                        writer.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Only taps are enabled, and Menu reads only Tap gestures.
            TouchPanel.EnabledGestures = GestureType.Tap;
            base.Initialize();
        }

        /// <summary>
        /// Replaces the current level with a new one for levels 1 to 6, built from LoadHelper
        /// textures; any other index matches no case and leaves _Level as it was. LoadHelper.Load
        /// must have run first. Each case passes its own index as the level number along with its
        /// matching instruction texture.
        /// </summary>
        public static void StartLevel(int index)
        {
            switch (index) 
            {
                case 1: _Level = new Level(LoadHelper.Textures[TextureEnum.background1], LoadHelper.Textures[TextureEnum.foreground1], LoadHelper.Textures[TextureEnum.tracks], LoadHelper.Textures[TextureEnum.mine], 400, LoadHelper.Textures[TextureEnum.town1a], 3300, LoadHelper.Textures[TextureEnum.goal1], 280, LoadHelper.Textures[TextureEnum.goal2], 19400, 147, 100, false, true, false, 3000, 9999.9f, true, 1, LoadHelper.Textures[TextureEnum.instruction1]);
                    break;
                case 2: _Level = new Level(LoadHelper.Textures[TextureEnum.background2], LoadHelper.Textures[TextureEnum.foreground2], LoadHelper.Textures[TextureEnum.tracks], LoadHelper.Textures[TextureEnum.town1b], 400, LoadHelper.Textures[TextureEnum.town2a], 6600, LoadHelper.Textures[TextureEnum.goal2], 280, LoadHelper.Textures[TextureEnum.goal3], 41800, 320, 10, false, true, false, 3000, 9999.9f, true, 2, LoadHelper.Textures[TextureEnum.instruction2]);
                    break;
                case 3: _Level = new Level(LoadHelper.Textures[TextureEnum.background3], LoadHelper.Textures[TextureEnum.foreground3], LoadHelper.Textures[TextureEnum.tracks], LoadHelper.Textures[TextureEnum.town2b], 400, LoadHelper.Textures[TextureEnum.town3a], 3300, LoadHelper.Textures[TextureEnum.goal3], 280, LoadHelper.Textures[TextureEnum.goal4], 19400, 147, 1000, true, true, false, 3000, 9999.9f, true, 3, LoadHelper.Textures[TextureEnum.instruction3]);
                    break;
                case 4: _Level = new Level(LoadHelper.Textures[TextureEnum.background4], LoadHelper.Textures[TextureEnum.foreground4], LoadHelper.Textures[TextureEnum.tracks], LoadHelper.Textures[TextureEnum.town3b], 400, LoadHelper.Textures[TextureEnum.town4a], 6600, LoadHelper.Textures[TextureEnum.goal3], 280, LoadHelper.Textures[TextureEnum.goal4], 41800, 320, 800, true, true, false, 3000, 9999.9f, true, 4, LoadHelper.Textures[TextureEnum.instruction4]);
                    break;
                case 5: _Level = new Level(LoadHelper.Textures[TextureEnum.background5], LoadHelper.Textures[TextureEnum.foreground5], LoadHelper.Textures[TextureEnum.tracks], LoadHelper.Textures[TextureEnum.town4b], 400, LoadHelper.Textures[TextureEnum.town5a], 9900, LoadHelper.Textures[TextureEnum.goal4], 280, LoadHelper.Textures[TextureEnum.goal6], 66425, 510, 500, true, true, false, 3000, 9999.9f, true, 5, LoadHelper.Textures[TextureEnum.instruction5]);
                    break;
                case 6: _Level = new Level(LoadHelper.Textures[TextureEnum.background6], LoadHelper.Textures[TextureEnum.foreground6], LoadHelper.Textures[TextureEnum.tracks], LoadHelper.Textures[TextureEnum.town5b], 400, LoadHelper.Textures[TextureEnum.town5a], 330000, LoadHelper.Textures[TextureEnum.goal6], 280, LoadHelper.Textures[TextureEnum.goal6], 1940000, 14700, 500, false, true, false, 3000, 9999.9f, true, 6, LoadHelper.Textures[TextureEnum.instruction6]);
                    break;
            }
        }

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Fills the texture, font and sound tables that Intro, Menu, StartLevel and
            // AudioManager read, so it must come before anything is drawn.
            LoadHelper.Load(Content);
            // Background playback is started through a static method on AudioManager.
            _AudioManager = new AudioManager();
            AudioManager.PlayBackground();
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            // All loading is done via LoadHelper
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Exit asks the game to stop, but the rest of this Update still runs.
            if (State == GameState.Exit)
                this.Exit();

            graphics.GraphicsDevice.Clear(Color.Black);

            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            // Each screen object is created on first use, and only the screen for the current
            // State is updated.
            switch (State)
            {
                case GameState.Intro:
                    if (_Intro == null)
                        _Intro = new Intro();
                    _Intro.Update(gameTime);
                    // TimeSpan.Seconds is the seconds part of the total time, so this fires once
                    // more than three whole seconds have passed since the start, moving to the
                    // menu in the fourth second.
                    if (gameTime.TotalGameTime.Seconds > 3)
                        State = GameState.Menu;
                    break;
                case GameState.Menu:
                    if (_Menu == null)
                        _Menu = new Menu();
                    _Menu.Update(gameTime);
                    break;
                case GameState.Game:
                    // Covers the case where State is Game with no level, which is the resume path
                    // set up by ReloadLastGameState. Otherwise level 1 is built.
                    if (_Level == null)
                    {
                        bool loaded = false;
                        if (PhoneApplicationService.Current.State.ContainsKey("IsReload")) 
                        {
                            // Builds the level whose index was staged under "level", then drops
                            // that key so the value is not used again.
                            StartLevel(int.Parse(PhoneApplicationService.Current.State["level"].ToString()));
                            PhoneApplicationService.Current.State.Remove("level");
                            loaded = true;
                        }
                        if(!loaded)
                            StartLevel(1);
                    }
                    _Level.Update(gameTime);
                    break;
            }
                
            base.Update(gameTime);
        }

        #region draw

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();
            // Intro and Menu are also created here, so Draw does not depend on Update having run
            // first. Every screen draws inside the single Begin and End pair around this switch.
            switch (State)
            {
                case GameState.Intro:
                    if (_Intro == null)
                        _Intro = new Intro();
                    _Intro.Draw(spriteBatch);
                    break;
                case GameState.Menu:
                    if (_Menu == null)
                        _Menu = new Menu();
                    _Menu.Draw(spriteBatch);
                    break;
                case GameState.Game:
                    _Level.Draw(spriteBatch);
                    break;

            }
            spriteBatch.End();
            base.Draw(gameTime);
        }

        #endregion
    }
}
