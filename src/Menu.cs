/*
 * Drives the menu screens from tap gestures: a main view with two rotated labels and an exit
 * corner, a level-select view whose six rectangles each start a level, and a high-score view.
 * Picking a main-menu label does not switch views at once. Update records the tap time and the
 * pending view, Draw animates the chosen label in the meantime, and Update switches the view half
 * a second later. Starting a level builds it through Game1.StartLevel and then sets Game1.State,
 * which hands control to the level on the next Game1.Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace WildTrain
{
    class Menu
    {
        /// <summary>
        /// None marks that no view change is pending in tmpView.
        /// </summary>
        private enum Views { Main, Level, Highscore, None };

        List<string> mainMenuButtons = new List<string>();
        HighScore highScore;

        /// <summary>
        /// The view whose taps are handled and whose screen is drawn. tmpView holds the view that
        /// takes over once the half-second delay has passed.
        /// </summary>
        Views View = Views.Main;
        Views tmpView = Views.None;
        /// <summary>
        /// effect, movement and movementBool drive the label animation in Draw. movement is the
        /// label's offset along its line, and movementBool is false while it moves back and true
        /// while it moves forward.
        /// </summary>
        private bool effect = false;
        private float movement = 0;
        private bool movementBool = false;
        /// <summary>
        /// The tick count of the tap that started a pending switch. It is set to -1 after the
        /// switch, and the waitCount &gt; 0 test in Update then blocks a second switch.
        /// </summary>
        long waitCount;
        /// <summary>
        /// The drawing column of the label being animated: 300 for New Game and 200 for High Score,
        /// matching DrawText's offsets for list items 0 and 1.
        /// </summary>
        float activeButtonOffset = 0;
        string movementStr;

        /// <summary>
        /// The order matters: item i is drawn at column 300 - 100 * i, and Update's tap ranges and
        /// activeButtonOffset values assume New Game at 300 and High Score at 200.
        /// </summary>
        public Menu()
        {
            mainMenuButtons.Add("New Game");
            mainMenuButtons.Add("High Score");
        }

        public void Update(GameTime gameTime)
        {

            if (TouchPanel.IsGestureAvailable)
            {
                GestureSample gesture = TouchPanel.ReadGesture();
                if (gesture.GestureType == GestureType.Tap)
                {
                    switch (View)
                    {
                        case Views.Highscore:
                            // The square of 115 pixels in the top-left corner acts as the back
                            // button in every view; from the main view it exits the game.
                            if (gesture.Position.X < 115 && gesture.Position.Y < 115)
                            {
                                AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.click]);
                                View = Views.Main;
                            }
                            break;
                        case Views.Level:
                            if (gesture.Position.X < 115 && gesture.Position.Y < 115)
                            {
                                AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.click]);
                                View = Views.Main;
                                // Leaves the switch, so a back tap cannot also hit a level
                                // rectangle.
                                break;
                            }

                            // Each rectangle starts one level. The level is built before State
                            // changes, so Game1.Update finds _Level set and does not fall back to
                            // level 1.
                            if (gesture.Position.X > 234 && gesture.Position.X < 349 && gesture.Position.Y > 47 && gesture.Position.Y < 162){
                                AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.click]);
                                Game1.StartLevel(1);
                                Game1.State = Game1.GameState.Game;
                            }
                            if (gesture.Position.X > 187 && gesture.Position.X < 303 && gesture.Position.Y > 260 && gesture.Position.Y < 375){ 
                                AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.click]);
                                Game1.StartLevel(2);
                                Game1.State = Game1.GameState.Game;
                            }
                            if (gesture.Position.X > 253 && gesture.Position.X < 369 && gesture.Position.Y > 496 && gesture.Position.Y < 602) {
                                AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.click]);
                                Game1.StartLevel(3);
                                Game1.State = Game1.GameState.Game;
                            }
                            if (gesture.Position.X > 87 && gesture.Position.X < 203 && gesture.Position.Y > 620 && gesture.Position.Y < 737){
                                AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.click]);
                                Game1.StartLevel(4);
                                Game1.State = Game1.GameState.Game;
                            }
                            if (gesture.Position.X > 37 && gesture.Position.X < 152 && gesture.Position.Y > 390 && gesture.Position.Y < 506){
                                AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.click]);
                                Game1.StartLevel(5);
                                Game1.State = Game1.GameState.Game;
                            }
                            if (gesture.Position.X > 39 && gesture.Position.X < 157 && gesture.Position.Y > 80 && gesture.Position.Y < 197){
                                AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.click]);
                                Game1.StartLevel(6);
                                Game1.State = Game1.GameState.Game;
                            } 
                            break;
                        case Views.Main:
                            // Only X is tested because the labels are drawn turned a quarter turn,
                            // so each one covers a vertical band: 130 to 200 for High Score, drawn
                            // at column 200, and 245 to 310 for New Game, drawn at column 300.
                            if (gesture.Position.X > 130 & gesture.Position.X < 200)
                            {
                                tmpView = Views.Highscore;
                                // A new HighScore object is created on each visit, so the scores
                                // shown are read again every time.
                                highScore = new HighScore();
                                movementStr = mainMenuButtons[1];
                                activeButtonOffset = 200;
                                // Together with tmpView this starts the delay; the click sound and
                                // the view change come later, in the check at the end of Update.
                                waitCount = gameTime.TotalGameTime.Ticks;
                                effect = true;
                            }
                            if (gesture.Position.X > 245 & gesture.Position.X < 310)
                            {
                                tmpView = Views.Level;
                                movementStr = mainMenuButtons[0];
                                activeButtonOffset = 300;
                                waitCount = gameTime.TotalGameTime.Ticks;
                                effect = true;
                            }
                            if (gesture.Position.X < 115 && gesture.Position.Y < 115)
                            {
                                AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.click]);
                                Game1.State = Game1.GameState.Exit;
                            }
                            break;
                    }
                }
            }
            // TimeSpan ticks are 100 nanoseconds long, so 5,000,000 ticks is half a second. The
            // switch also resets the animation fields, so the next view starts clean.
            if (gameTime.TotalGameTime.Ticks - waitCount >= 5000000 && (tmpView != Views.None) && (waitCount > 0))
            {
                View = tmpView;
                tmpView = Views.None;
                waitCount = -1;
                effect = false;
                movement = 0;
                movementStr = "";
                movementBool = false;
            }
        }

        public void Draw(SpriteBatch spritebatch)
        {
            switch (View)
            {
                case Views.Main:
                    spritebatch.Draw(LoadHelper.Textures[TextureEnum.mainmenu], new Rectangle(0, 0, 480, 800), Color.White);
                    // With no animation running, both labels are drawn at their resting columns,
                    // 300 and 200.
                    if (effect == false)
                    {
                        int i = 0;
                        foreach (string item in mainMenuButtons)
                        {
                            DrawText(LoadHelper.Fonts[FontEnum.Arial42], item, 300 - (100 * i), spritebatch, 0f);
                            i++;
                        }
                    }
                    else 
                    {
                        // The label first moves back 5 per frame until movement is below -15, then
                        // forward 8 per frame. From 0 it goes 0, -5, -10, -15, -20, and then needs
                        // 15 more frames to reach 100, about 19 draws in all, unless Update
                        // switches the view first.
                        if (!movementBool)
                        {
                            movement -= 5;
                            if (movement < -15) movementBool = true;
                        }
                        else movement += 8;
                        int i = 0;
                        foreach (string item in mainMenuButtons)
                        {
                            if (item != movementStr)
                                DrawText(LoadHelper.Fonts[FontEnum.Arial42], item, 300 - (100 * i), spritebatch, 0f);
                                else DrawText(LoadHelper.Fonts[FontEnum.Arial42], movementStr, activeButtonOffset, spritebatch, movement);
                            i++;
                        }
                        // Ends the animation once the label has moved 100 along its line.
                        if (movement >= 100) 
                        {
                            effect = false;
                            movement = 0;
                            movementStr = "";
                            movementBool = false;
                        }
                    }
                    break;
                case Views.Level:
                    spritebatch.Draw(LoadHelper.Textures[TextureEnum.selectlevel], new Rectangle(0, 0, 480, 800), Color.White);
                    break;
                case Views.Highscore:
                    spritebatch.Draw(LoadHelper.Textures[TextureEnum.highscore], new Rectangle(0, 0, 480, 800), Color.White);
                    // One row per level, 1 to 5: the score and the time as m:s.
                    for (int i = 1; i <= 5; i++)
                        spritebatch.DrawString(LoadHelper.Fonts[FontEnum.Arial42], i + ".  " + highScore.GetScore(i) + "   " + highScore.GetTime(i) / 60 + ":" + highScore.GetTime(i) % 60,
                                               new Vector2(400 - 60 * i, 150), Color.Black, (float)(Math.PI / 2), Vector2.Zero, 1f, SpriteEffects.None, 0);
                    break;

            }
        }

        /// <summary>
        /// Turning the text a quarter turn makes it run down the screen. With this origin its start
        /// lands at x = offset and y = 400 - width / 2 + movement, so the label is centred on the
        /// 800-pixel height, and movement slides it along its own line. For example, a label 200
        /// pixels wide at rest starts at y = 300 and ends at y = 500.
        /// </summary>
        private void DrawText(SpriteFont font, string text, float offset, SpriteBatch spritebatch, float movement)
        {
            Vector2 size = font.MeasureString(text);
            spritebatch.DrawString(font,
                                   text,
                                   new Vector2(0, movement),
                                   Color.Black,
                                   (float)(Math.PI / 2),
                                   new Vector2(-400 + (size.X / 2), offset),
                                   1f,
                                   SpriteEffects.None, 0);
        }
    }
}
