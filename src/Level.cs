/*
 * Runs one train level as a four-state machine that Update advances and Draw renders. An
 * instruction screen waits for a tap, then a 3, 2, 1, go countdown runs. The running phase moves
 * the train, the scrolling layers, the smoke and at most one cowboy. The finished phase shows a
 * victory or game-over screen with tap zones. Score grows with speed and also pays for the bottom
 * power buttons. The constructor restores a tombstoned run from phone application state, and the
 * return methods give the same values as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Input.Touch;

namespace WildTrain
{
    class Level
    {

        /// <summary>
        /// Costs of the tool, bomb, coal and water buttons in score points; a purchase needs score
        /// strictly above the price, so with exactly 100 points coal cannot be bought.
        /// </summary>
        int price_water = 150;
        int price_coal = 100;
        int price_bomb = 200;
        int price_tool = 300;

        /// <summary>
        /// The constructor argument, returned by returnStartPosition; on reload the start item's
        /// own position comes from the startInfo key instead.
        /// </summary>
        int startPosition;
        int level_index;
        String time;
        Texture2D instruction;

        /// <summary>
        /// distance grows by one hundredth of the speed on each running update, and the level is
        /// won once it exceeds target_distance, which comes from temp_length.
        /// </summary>
        float distance, target_distance;
        /// <summary>
        /// Float so the small gains from each update add up; it is shown and saved as its truncated
        /// int.
        /// </summary>
        float score = 0;

        bool has_bomb, has_tool;

        Train _train;
        bool enemies_cowboy, enemies_cowboy_friendly, enemies_train;

        /* scrollgrounds */
        Scrollground _background, _foreground, _tracks, _foreground_item1, _foreground_item2, _foreground_item3, _foreground_item4;

        /* enemies */
        Cowboy _cowboy;

        /* particles */
        ParticleSystem _smoke;

        /* speeds */
        float track2_position = LoadHelper.Textures[TextureEnum.tracks].Height;
        /// <summary>
        /// Milliseconds the spawn check waits after the previous cowboy was created, shortened by
        /// 70 ms per unit of train speed.
        /// </summary>
        float enemy_cowboy_delay, enemy_train_delay;

        /* ticks */
        int last_cowboy_created;

        /* countdown */
        Texture2D count_texture;
        /// <summary>
        /// Whole second of total game time at which Counting began, or -1 before that; the
        /// countdown steps, the go banner and level_time are all measured from it.
        /// </summary>
        int seconds;

        /// <summary>
        /// Used as the train's x coordinate in Draw and as the offset of the tracks and the start
        /// and finish items, so changing it moves all of these together.
        /// </summary>
        int train_height = 90;

        /// <summary>
        /// Set when the level ends; it selects both the overlay Draw shows and the tap zones the
        /// Finnished state checks.
        /// </summary>
        bool victory = false;

        bool help;
        /// <summary>
        /// Keeps the go image on screen after Running begins, until Update clears it.
        /// </summary>
        bool count_go = false;

        int count_seconds;
        /// <summary>
        /// Seconds from countdown start to the end of the level, fixed once on entering Finnished.
        /// </summary>
        int level_time;

        /// <summary>
        /// Set by Draw from the engine state on every frame, including the instruction and
        /// countdown frames, and passed to the smoke by the running Update.
        /// </summary>
        Color smokeColor;

        /// <summary>
        /// Beggining shows instructions, Counting runs the countdown, Running plays and Finnished
        /// shows the result; within this class the state only moves forward in that order.
        /// </summary>
        enum States { Beggining, Counting, Running, Finnished };
        States State;

        /// <summary>
        /// Builds the train, the scrolling layers and the smoke, then replaces defaults with
        /// tombstoned values when IsReload is present. The two IsReload checks must stay in this
        /// order: the first restores only the start item, and the second removes IsReload, so
        /// swapping them would skip the start item. Each restored key is removed after it is read,
        /// so a later level built in the same session starts fresh.
        /// </summary>
        public Level(Texture2D temp_texture_background, Texture2D temp_texture_foreground, Texture2D temp_texture_tracks, Texture2D temp_start_item, int temp_start_position, Texture2D temp_finnish_item, int temp_finnish_position, Texture2D temp_goal1, int temp_goal1_position, Texture2D temp_goal2, int temp_goal2_position, int temp_length, int temp_score, bool temp_enemies_cowboys, bool temp_enemies_cowboy_friendly, bool temp_enemies_trains, float temp_enemy_cowboy_delay, float temp_enemy_train_delay, bool temp_help, int temp_index, Texture2D temp_instruction)
        {
            startPosition = temp_start_position;

            _train = new Train();
            instruction = temp_instruction;

            // The start and finish items sit at train_height with factor 0.2, while the two goal
            // items use factor 1.3, the same as the foreground.
            _foreground_item1 = new Scrollground(temp_start_item, false, 0.2f, train_height, temp_start_position);
            _foreground_item2 = new Scrollground(temp_finnish_item, false, 0.2f, train_height, temp_finnish_position);
            _foreground_item3 = new Scrollground(temp_goal1, false, 1.3f, 0, temp_goal1_position);
            _foreground_item4 = new Scrollground(temp_goal2, false, 1.3f, 0, temp_goal2_position);
            // The true flag goes only to the background, foreground and tracks layers; the
            // background moves at a tenth of the factor the tracks get.
            _background = new Scrollground(temp_texture_background, true, 0.1f, 0, 0);
            _foreground = new Scrollground(temp_texture_foreground, true, 1.3f, 0, 0);
            // Tracks are offset by train_height minus the track texture's width.
            _tracks = new Scrollground(temp_texture_tracks, true, 1f, train_height - temp_texture_tracks.Width, 0);

            if (PhoneApplicationService.Current.State.ContainsKey("IsReload"))
            {
                // The key must exist whenever IsReload is set, or the dictionary indexer throws.
                _foreground_item1.setPosition(PhoneApplicationService.Current.State["startInfo"].ToString());
                PhoneApplicationService.Current.State.Remove("startInfo");
            }


            if (_smoke == null)
                _smoke = new ParticleSystem(LoadHelper.Textures[TextureEnum.smoke], 50 * 10, 50);

            // Background audio stays stopped while the level runs; only the menu taps in the
            // Finnished state restart it.
            AudioManager.StopBackground();

            score = temp_score;
            target_distance = temp_length;
            // -1 marks that the countdown start has not been taken yet; Update fills it on the
            // first Counting frame.
            seconds = -1;
            level_index = temp_index;
            help = temp_help;
            count_seconds = -1;

            // A resumed level skips the instruction screen: the reload branch below sets Counting.
            State = States.Beggining;
            count_texture = LoadHelper.Textures[TextureEnum.count_3];
            
            enemy_cowboy_delay = temp_enemy_cowboy_delay;
            enemy_train_delay = temp_enemy_train_delay;

            enemies_cowboy = temp_enemies_cowboys;
            enemies_train = temp_enemies_trains;
            enemies_cowboy_friendly = temp_enemies_cowboy_friendly;

            // With -1 the first cowboy can appear as soon as total game time passes the delay less
            // the speed bonus.
            last_cowboy_created = -1;


            if (PhoneApplicationService.Current.State.ContainsKey("IsReload"))
            {
                // if tombstoned it must have been reloaded
                PhoneApplicationService.Current.State.Remove("IsReload");
                State = States.Counting;

                // retrieve level stats for when it was tombstoned. 
                score = float.Parse(PhoneApplicationService.Current.State["playerscore"].ToString());
                PhoneApplicationService.Current.State.Remove("playerscore");


                // HP and temperature are parsed back from the strings that returnHealth and
                // returnTemperature produce, replacing the new train's defaults.
                _train.SetHP(int.Parse(PhoneApplicationService.Current.State["health"].ToString()));
                PhoneApplicationService.Current.State.Remove("health");

                _train.SetTemperature(float.Parse(PhoneApplicationService.Current.State["temperature"].ToString()));
                PhoneApplicationService.Current.State.Remove("temperature");

                // Only the travelled distance is restored; target_distance still comes from the
                // constructor argument, so a resumed level keeps the goal it is built with.
                distance = float.Parse(PhoneApplicationService.Current.State["distance"].ToString());
                PhoneApplicationService.Current.State.Remove("distance");

                // fore_item_1 and fore_item_2 hold the goal items _foreground_item3 and
                // _foreground_item4, the same pairing that return_fore_item_1 and
                // return_fore_item_2 use.
                _foreground_item3.setPosition(PhoneApplicationService.Current.State["fore_item_1"].ToString());
                PhoneApplicationService.Current.State.Remove("fore_item_1");

                _foreground_item4.setPosition(PhoneApplicationService.Current.State["fore_item_2"].ToString());
                PhoneApplicationService.Current.State.Remove("fore_item_2");

            }

            // Unlocks power buttons by level: 1 and 2 get neither, 3 gets the tool only, and 4 to
            // 6 get both. Any other index leaves both false, the field default, and Update ignores
            // and Draw hides a locked button.
            switch (level_index)
            {
                case 1:
                    has_bomb = false;
                    has_tool = false;
                    break;
                case 2:
                    has_bomb = false;
                    has_tool = false;
                    break;
                case 3:
                    has_bomb = false;
                    has_tool = true;
                    break;
                case 4:
                    has_bomb = true;
                    has_tool = true;
                    break;
                case 5:
                    has_bomb = true;
                    has_tool = true;
                    break;
                case 6:
                    has_bomb = true;
                    has_tool = true;
                    break;
            }
        }

        /// <summary>
        /// These string forms are what the constructor parses back on reload; each one pairs with a
        /// single state key.
        /// </summary>
        public String return_fore_item_1()
        {
            return _foreground_item3.returnPosition().ToString();
        }

        public String return_fore_item_2()
        {
            return _foreground_item4.returnPosition().ToString();
        }

        public String returnDistance()
        {
            return distance.ToString();
        }

        public String returnStartPosition()
        {
            return startPosition.ToString();
        }

        public String returnScore()
        {
            return score.ToString();
        }

        public String returnTemperature()
        {
            return _train.GetTemperature().ToString();
        }

        public String returnHealth()
        {
            return _train.GetHP().ToString();
        }

        public String returnLevel()
        {
            return level_index.ToString();
        }

        /// <summary>
        /// Advances the state machine by one frame; each state that reads touch input reads at most
        /// one gesture per call.
        /// </summary>
        public void Update(GameTime gameTime)
        {

            switch (State)
            {
                /* displays instructions screen until player taps to continue */
                case States.Beggining:
                    // A tap leaves the instructions; a gesture of any other type is read and
                    // dropped.
                    if (TouchPanel.IsGestureAvailable)
                    {
                        GestureSample g = TouchPanel.ReadGesture();

                        if (g.GestureType == GestureType.Tap)
                        {
                            State = States.Counting;
                        }
                    }
                    break;

                /* count down from 3 to 1 to "go". Switches to running when the "go!" message appears */
                case States.Counting:
                    // The value is truncated to whole seconds, so the first step can come early:
                    // entering at 10.9 s stores 10, and count_2 appears at 11.0 s, a tenth of a
                    // second later.
                    if (seconds == -1) seconds = (int)gameTime.TotalGameTime.TotalSeconds;
                    if (count_seconds == -1)
                        if (count_texture != LoadHelper.Textures[TextureEnum.count_3])
                        {
                            AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.tick]);
                            count_seconds = (int)gameTime.TotalGameTime.TotalSeconds;
                            count_texture = LoadHelper.Textures[TextureEnum.count_3];
                        }
                    // Each step fires only once, because after the texture is swapped the
                    // inequality fails, so the tick plays once per number.
                    if ((int)gameTime.TotalGameTime.TotalSeconds - seconds == 1)
                        if (count_texture != LoadHelper.Textures[TextureEnum.count_2])
                        {
                            AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.tick]);
                            count_seconds = (int)gameTime.TotalGameTime.TotalSeconds;
                            count_texture = LoadHelper.Textures[TextureEnum.count_2];
                        }
                    if ((int)gameTime.TotalGameTime.TotalSeconds - seconds == 2)
                        if (count_texture != LoadHelper.Textures[TextureEnum.count_1])
                        {
                            AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.tick]);
                            count_seconds = (int)gameTime.TotalGameTime.TotalSeconds;
                            count_texture = LoadHelper.Textures[TextureEnum.count_1];
                        }
                    // At 3 elapsed seconds the level switches to Running in the same frame;
                    // count_go keeps the go image drawn, since otherwise Draw shows the countdown
                    // only in Counting.
                    if ((int)gameTime.TotalGameTime.TotalSeconds - seconds == 3)
                    {
                        count_texture = LoadHelper.Textures[TextureEnum.count_go];
                        AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.tick]);
                        State = States.Running;
                        AudioManager.PlayTracks();
                        AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.horn]);
                        count_go = true;
                    }
                    break;

                /* main game loop. running the train, power buttons and enemy cowboys */
                case States.Running:
                    // The train updates first so every layer, the score and the smoke use this
                    // frame's speed.
                    _train.Update(gameTime);

                    _foreground_item1.Update(gameTime, _train.GetSpeed());
                    _foreground_item2.Update(gameTime, _train.GetSpeed());
                    _foreground_item3.Update(gameTime, _train.GetSpeed());
                    _foreground_item4.Update(gameTime, _train.GetSpeed());

                    _background.Update(gameTime, _train.GetSpeed());
                    _foreground.Update(gameTime, _train.GetSpeed());
                    _tracks.Update(gameTime, _train.GetSpeed());

                    // These gains are per call and are not scaled by elapsed time: speed 10 adds
                    // 0.3 score and 0.1 distance on each update, so score grows three times as
                    // fast as distance.
                    score += _train.GetSpeed() * 0.03f;
                    distance += _train.GetSpeed() * 0.01f;

                    // Smoke drifts left faster as speed rises: speed 27 gives an x velocity of -2.
                    _smoke.Update(gameTime, new Vector2(-1 - (_train.GetSpeed() / 27), 1), smokeColor, new Vector2(480, 330));

                    // The go image stays while the elapsed whole seconds since countdown start are
                    // 3 or 4, about two seconds, and is cleared at 5.
                    if (count_go)
                        if ((int)gameTime.TotalGameTime.TotalSeconds - seconds > 4)
                            count_go = false;

                    /* if enemy cowboys are active */
                    if (enemies_cowboy)
                    {
                        // Rearranged, a cowboy spawns once the time since the last one was created
                        // is more than the delay minus 70 ms per unit of speed: a delay of 5000 at
                        // speed 20 gives 3600 ms. Only one cowboy exists at a time, and the wait
                        // counts from its creation, not its death.
                        if (_cowboy == null && (int)gameTime.TotalGameTime.TotalMilliseconds - enemy_cowboy_delay > last_cowboy_created - _train.GetSpeed() * 70)
                        {
                            _cowboy = new Cowboy();
                            last_cowboy_created = (int)gameTime.TotalGameTime.TotalMilliseconds;

                        }

                        if (_cowboy != null)
                        {
                            _cowboy.Update(gameTime, _train);
                            // A dead cowboy is dropped here so the spawn check can create the next
                            // one.
                            if (!_cowboy.Alive()) _cowboy = null;
                        }
                    }

                    /* get users touch commands and apply controls */
                    if (TouchPanel.IsGestureAvailable)
                    {
                        GestureSample g = TouchPanel.ReadGesture();

                        // Only taps in the strip below y 690, where the buttons are drawn, can buy
                        // anything; each x band matches one button.
                        if (g.GestureType == GestureType.Tap && g.Position.Y > 690)
                        {

                            // The tool charges and repairs only when it is unlocked and
                            // affordable; the current time in milliseconds is handed to the train.
                            if (g.Position.X > 10 && g.Position.X < 110 && has_tool)
                                if (score > price_tool)
                                {
                                    score -= price_tool;
                                    AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.tick]);
                                    _train.Repair((float)gameTime.TotalGameTime.TotalMilliseconds);
                                }

                            if (g.Position.X > 120 && g.Position.X < 220 && has_bomb)
                                if (score > price_bomb)
                                {
                                    // The bomb costs points only when a cowboy is present; with no
                                    // cowboy the tap does nothing.
                                    if (_cowboy != null)
                                    {
                                        _cowboy.Kill();
                                        score -= price_bomb;
                                        AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.bomb]);
                                    }
                                }

                            // Coal and water need no unlock and can be bought on every level.
                            if (g.Position.X > 240 && g.Position.X < 340)
                                if (score > price_coal)
                                {
                                    score -= price_coal;
                                    _train.AddCoal((float)gameTime.TotalGameTime.TotalMilliseconds);
                                }

                            if (g.Position.X > 360 && g.Position.X < 460)
                                if (score > price_water)
                                {
                                    score -= price_water;
                                    _train.AddWater((float)gameTime.TotalGameTime.TotalMilliseconds);
                                }


                        }

                    }
                    /* end of game when the train stops or its health runs out */
                    if (_train.GetSpeed() == 0 || _train.GetHP() < 5)
                    {
                        AudioManager.StopBackground();
                        victory = false;
                        State = States.Finnished;
                        AudioManager.StopBackground();
                        AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.loose]);
                        level_time = (int)gameTime.TotalGameTime.TotalSeconds - seconds;
                    }

                    /* end of game when goal is reached */
                    if (distance > target_distance)
                    {
                        AudioManager.StopBackground();
                        victory = true;
                        State = States.Finnished;
                        AudioManager.StopBackground();
                        AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.victory]);
                        // level_time counts from the countdown start, so it includes the three
                        // countdown seconds.
                        level_time = (int)gameTime.TotalGameTime.TotalSeconds - seconds;

                        // The high score and its time are saved together, and only when the
                        // truncated score beats the stored score for this level; a faster run with
                        // a lower score saves nothing.
                        HighScore highScore = new HighScore();
                        if ((int)score > highScore.GetScore(level_index))
                        {
                            highScore.SaveScore(level_index, (int)score);
                            highScore.SaveTime(level_index, level_time);
                        }
                    }

                    break;

                    /* procsesses logic in the victory / game over screen */
                case States.Finnished:
                    // The loss screen has two tap zones in the x band from 110 to 205: retry
                    // between y 186 and 360, and menu between 440 and 620. Taps elsewhere are
                    // ignored.
                    if (!victory)
                    {
                        if (TouchPanel.IsGestureAvailable)
                        {
                            GestureSample g = TouchPanel.ReadGesture();

                            if (g.GestureType == GestureType.Tap && g.Position.X > 110 && g.Position.X < 205)
                            {
                                if (g.Position.Y > 186 && g.Position.Y < 360)
                                {
                                    Game1.StartLevel(level_index);
                                }
                                if (g.Position.Y > 440 && g.Position.Y < 620)
                                {
                                    Game1.State = Game1.GameState.Menu;
                                    // Returning to the menu restarts the background audio that the
                                    // constructor stopped.
                                    AudioManager.PlayBackground();
                                }
                            }
                        }
                    }
                    else
                    {
                        if (victory)
                        {
                            if (TouchPanel.IsGestureAvailable)
                            {
                                GestureSample g = TouchPanel.ReadGesture();

                                if (g.GestureType == GestureType.Tap && g.Position.X > 110 && g.Position.X < 205)
                                {
                                    // The victory screen splits the same x band into three y
                                    // ranges: retry, the next level at level_index + 1, and the
                                    // menu.
                                    if (g.Position.Y > 127 && g.Position.Y < 304)
                                    {
                                        Game1.StartLevel(level_index);
                                    }
                                    if (g.Position.Y > 315 && g.Position.Y < 489)
                                    {
                                        Game1.StartLevel(level_index + 1);
                                    }
                                    if (g.Position.Y > 498 && g.Position.Y < 612)
                                    {
                                        Game1.State = Game1.GameState.Menu;
                                        AudioManager.PlayBackground();
                                    }
                                }
                            }
                        }
                    }
                    break;

            }


        }

        

        /// <summary>
        /// Draws from back to front: background, tracks, foreground, start and finish items, train,
        /// smoke, hints, cowboy and goal items. After these come the button bar, meters and score,
        /// and last the countdown, result and instruction overlays, which cover everything under
        /// them.
        /// </summary>
        public void Draw(SpriteBatch spritebatch)
        {
            _background.Draw(spritebatch);
            _tracks.Draw(spritebatch);
            _foreground.Draw(spritebatch);

            _foreground_item1.Draw(spritebatch);
            _foreground_item2.Draw(spritebatch);

            // The train is drawn at x train_height, so it moves together with the tracks and the
            // start and finish items that use the same value.
            spritebatch.Draw(LoadHelper.Textures[TextureEnum.train], new Rectangle(train_height, 20, 244, 577), Color.White);

            _smoke.Draw(spritebatch);

            // With help on, a hint asks for water when the temperature is above 200 and for coal
            // when it is below 60; both hints share one rectangle.
            if (help)
            {
                if (_train.GetTemperature() > 200)
                    spritebatch.Draw(LoadHelper.Textures[TextureEnum.more_water], new Rectangle(190, 130, LoadHelper.Textures[TextureEnum.more_coal].Width, LoadHelper.Textures[TextureEnum.more_coal].Height), Color.White);

                if (_train.GetTemperature() < 60)
                    spritebatch.Draw(LoadHelper.Textures[TextureEnum.more_coal], new Rectangle(190, 130, LoadHelper.Textures[TextureEnum.more_coal].Width, LoadHelper.Textures[TextureEnum.more_coal].Height), Color.White);
            }


            if (_cowboy != null)
                _cowboy.Draw(spritebatch);

            // Goal items are drawn after the cowboy, so they cover it.
            _foreground_item3.Draw(spritebatch);
            _foreground_item4.Draw(spritebatch);


            /* power button area, buttons and prices */

            if (has_tool)
                spritebatch.Draw(LoadHelper.Textures[TextureEnum.tool], new Rectangle(16, 690, 100, 100), Color.White);

            if (has_bomb)
                spritebatch.Draw(LoadHelper.Textures[TextureEnum.bomb], new Rectangle(132, 690, 100, 100), Color.White);

            spritebatch.Draw(LoadHelper.Textures[TextureEnum.coal], new Rectangle(248, 690, 100, 100), Color.White);
            spritebatch.Draw(LoadHelper.Textures[TextureEnum.water], new Rectangle(364, 690, 100, 100), Color.White);

            // Prices are drawn rotated by 90 degrees (pi/2 radians) so the text reads sideways,
            // like all text in this class.
            if (has_tool)
                spritebatch.DrawString(LoadHelper.Fonts[FontEnum.Arial22], price_tool.ToString(), new Vector2(26, 720), Color.Yellow, (90 * (float)Math.PI / 180), new Vector2(0, 0), 1f, SpriteEffects.None, 1f);

            if (has_bomb)
                spritebatch.DrawString(LoadHelper.Fonts[FontEnum.Arial22], price_bomb.ToString(), new Vector2(152, 720), Color.Yellow, (90 * (float)Math.PI / 180), new Vector2(0, 0), 1f, SpriteEffects.None, 1f);

            spritebatch.DrawString(LoadHelper.Fonts[FontEnum.Arial22], price_coal.ToString(), new Vector2(278, 720), Color.Yellow, (90 * (float)Math.PI / 180), new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
            spritebatch.DrawString(LoadHelper.Fonts[FontEnum.Arial22], price_water.ToString(), new Vector2(404, 720), Color.Yellow, (90 * (float)Math.PI / 180), new Vector2(0, 0), 1f, SpriteEffects.None, 1f);

            /* meters for status of the train, temperature and hp  */

            switch (_train.Engine_State())
            {
                // Engine states 0, 1 and 2 give white, gray and black smoke and a red, yellow and
                // green temperature bar. The bar width is half the temperature, so 300 draws 150
                // pixels. Any other state leaves smokeColor unchanged and draws no bar.
                case 0:
                    smokeColor = Color.White;
                    spritebatch.Draw(LoadHelper.Textures[TextureEnum.temp_bar], new Rectangle(284, 36, _train.GetTemperature()/2, 25), Color.Red);
                    break;
                case 1:
                    smokeColor = Color.Gray;
                    spritebatch.Draw(LoadHelper.Textures[TextureEnum.temp_bar], new Rectangle(284, 36, _train.GetTemperature()/2, 25), Color.Yellow);
                    break;
                case 2:
                    smokeColor = Color.Black;
                    spritebatch.Draw(LoadHelper.Textures[TextureEnum.temp_bar], new Rectangle(284, 36, _train.GetTemperature()/2, 25), Color.Green);
                    break;
            }

            // The HP bar is green above 165, yellow above 82.5 and red otherwise, and its width is
            // half the HP, so 200 HP draws a 100 pixel bar.
            if (_train.GetHP() > 165)
                    spritebatch.Draw(LoadHelper.Textures[TextureEnum.temp_bar], new Rectangle(284, 6, _train.GetHP() / 2, 25), Color.Green);
                else
                    if (_train.GetHP() > 82.5)
                        spritebatch.Draw(LoadHelper.Textures[TextureEnum.temp_bar], new Rectangle(284, 6, _train.GetHP() / 2, 25), Color.Yellow);
                    else
                        spritebatch.Draw(LoadHelper.Textures[TextureEnum.temp_bar], new Rectangle(284, 6, _train.GetHP() / 2, 25), Color.Red);

            spritebatch.Draw(LoadHelper.Textures[TextureEnum.bar], new Rectangle(240, 0, LoadHelper.Textures[TextureEnum.bar].Width / 2, LoadHelper.Textures[TextureEnum.bar].Height / 2), Color.White);
            spritebatch.Draw(LoadHelper.Textures[TextureEnum.icon_score], new Rectangle(480 - LoadHelper.Textures[TextureEnum.icon_score].Width, 0, LoadHelper.Textures[TextureEnum.icon_score].Width, LoadHelper.Textures[TextureEnum.icon_score].Height), Color.White);

            // The rotated score starts at x 480, so it runs down the right edge beside the score
            // icon.
            spritebatch.DrawString(LoadHelper.Fonts[FontEnum.Arial42], ((int)score).ToString(), new Vector2(480, 0), Color.Yellow, (90 * (float)Math.PI / 180), new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
            

            // The countdown image shows during Counting and, through count_go, for the first
            // seconds of Running.
            if (State == States.Counting || count_go)
            {
                spritebatch.Draw(count_texture, new Rectangle(240 - count_texture.Width / 2, 400 - count_texture.Height / 2, count_texture.Width, count_texture.Height), Color.White);
            }

            if (State == States.Finnished)
                if (!victory)
                {
                    spritebatch.Draw(LoadHelper.Textures[TextureEnum.game_over], new Rectangle(0, 0, 480, 800), Color.White);
                }
                else
                    if (victory)
                    {
                        // Splits level_time into minutes and seconds: 45 gives "0:45", and 125
                        // gives 2 minutes and 5 seconds, shown as "2:5" because seconds are not
                        // padded.
                        if (level_time < 60) time = "0:" + level_time.ToString();
                        else time = ((level_time - (level_time % 60)) / 60).ToString() + ":" + (level_time % 60).ToString();

                        spritebatch.Draw(LoadHelper.Textures[TextureEnum.victory], new Rectangle(0, 0, 480, 800), Color.White);
                        spritebatch.DrawString(LoadHelper.Fonts[FontEnum.Arial42], time, new Vector2(280, 222), Color.Yellow, (90 * (float)Math.PI / 180), new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                        spritebatch.DrawString(LoadHelper.Fonts[FontEnum.Arial42], ((int)score).ToString(), new Vector2(280, 481), Color.Yellow, (90 * (float)Math.PI / 180), new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    }


            if (State == States.Beggining)
            {
                spritebatch.Draw(instruction, new Rectangle(0, 0, 480, 800), Color.White);
                // Level 6 shows its instruction without the score; every other level prints the
                // carried-in score on it.
                if (level_index != 6)
                    spritebatch.DrawString(LoadHelper.Fonts[FontEnum.Arial42], ((int)score).ToString(), new Vector2(150, 370), Color.Yellow, (90 * (float)Math.PI / 180), new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
            }
        }
    }
}
