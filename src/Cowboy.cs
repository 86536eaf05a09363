/*
 * An enemy that moves in along the scroll axis, shoots the train at a fixed interval and then
 * either flees or is driven back. Update is called each frame with the train. It runs a small
 * state machine over position, damages the train through Train.Hit, and feeds a dust
 * ParticleSystem whose drift depends on the train's speed. Alive turns false once the cowboy
 * passes either position bound, so the owner can poll it and drop the cowboy. Draw renders the
 * sprite, a muzzle puff, a position readout and the dust.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WildTrain
{
    class Cowboy
    {
        private float speed = 2f;
        private float position = 0f;
        /// <summary>
        /// Counts shots fired in the current stand. Reaching 5 sends the cowboy fleeing, so one
        /// stand costs the train 5 × 30 = 150 hit points.
        /// </summary>
        private int count;
        /// <summary>
        /// Milliseconds that must pass between shots. The test is strict, so shots land just over
        /// 1000 ms apart.
        /// </summary>
        private int shoot_delay = 1000;
        /// <summary>
        /// Milliseconds the muzzle puff stays visible after a shot.
        /// </summary>
        private int puff_ttl = 200;
        private int target_position;
        private bool has_puff = false;
        private bool alive;
        private int damage = 30;
        /// <summary>
        /// Game time in whole milliseconds of the last shot, or -1 until the first Damaging frame
        /// sets it. Because of that, the first shot waits a full delay.
        /// </summary>
        private int last_shot;

        private Texture2D texture;
        private Texture2D puff;
        private enum States { Running, Blocking, Damaging, Rolling, Fleing };
        private States State;
        private ParticleSystem _dust;

        public Cowboy()
        {
            target_position = 200;
            _dust = new ParticleSystem(LoadHelper.Textures[TextureEnum.dust], 50, 20);
            count = 0;
            position = 0f;
            State = States.Running;
            texture = LoadHelper.Textures[TextureEnum.cowboy];
            puff = LoadHelper.Textures[TextureEnum.puff];
            last_shot = -1;
            alive = true;
            // Starts just off the drawing area. With a texture 100 pixels wide, position is -110,
            // still above the -200 bound at which Update marks it dead.
            position = -texture.Width - 10;
        }

        /// <summary>
        /// Switches to Rolling, which moves the cowboy back 4 units per frame until Update's lower
        /// bound marks it dead. A kill between the fifth shot and the next Update is overridden by
        /// the fleeing check.
        /// </summary>
        public void Kill()
        {
            State = States.Rolling;
        }

        public bool Alive()
        {
            return alive;
        }

        public void Update(GameTime gameTime, Train _train)
        {
            if (position < -texture.Width-100 || position > 900) alive = false;
            // This is checked before the state switch, so the fifth shot takes effect on the
            // following frame and replaces whatever state is current.
            if (count == 5)
            {
                count = 0;
                State = States.Fleing;
                target_position = 900;
            }
            // GetSpeed returns an int, so the division by 27 is integer division and speeds below
            // 27 add no drift. At speed 27 the step is (-1 - 1) × 0.1 = -0.2 per frame, emitted 30
            // units past the cowboy.
            if (_dust != null) _dust.Update(gameTime, new Vector2((-1 - _train.GetSpeed()/27) * 0.1f, 0), Color.White, new Vector2(position + 30, 0));
            switch (State)
            {
                case States.Running:
                    // Advances 2 units a frame. The first frame at or past target_position
                    // switches to shooting.
                    if (position < target_position) position += speed;
                    else State = States.Damaging;
                    break;

                case States.Blocking:
                    break;

                case States.Damaging:
                    if (last_shot == -1)
                    {
                        last_shot = (int)gameTime.TotalGameTime.TotalMilliseconds;
                    }
                    // Once the delay has passed, a shot plays the sound, damages the train and
                    // shows the puff.
                    if ((int)gameTime.TotalGameTime.TotalMilliseconds - last_shot > shoot_delay)
                    {
                        last_shot = (int)gameTime.TotalGameTime.TotalMilliseconds;
                        AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.shot]);
                        _train.Hit(damage);
                        count++;
                        has_puff = true;
                    }
                    if (has_puff && (int)gameTime.TotalGameTime.TotalMilliseconds - last_shot > puff_ttl) has_puff = false;

                    break;

                case States.Fleing:
                    // Flees at three times normal speed, 6 units per frame, and dies past 820,
                    // before the general 900 bound.
                    position += speed*3;
                    if (has_puff && (int)gameTime.TotalGameTime.TotalMilliseconds - last_shot > puff_ttl) has_puff = false;
                    if (position > 820) alive = false;
                    break;

                case States.Rolling:
                    if (has_puff && (int)gameTime.TotalGameTime.TotalMilliseconds - last_shot > puff_ttl) has_puff = false;
                    position -= speed*2;
                    break;
            }
        }

        public void Draw(SpriteBatch spritebatch)
        {
            // The puff sits at a fixed x of 90 and 50 units past position, which serves as the
            // drawn y coordinate.
            if (has_puff) spritebatch.Draw(puff, new Rectangle(90, (int)position+50, puff.Width, puff.Height), Color.White);
            spritebatch.Draw(texture, new Rectangle(0,(int)position,texture.Width,texture.Height), Color.White);
            // Prints the raw position as text at (30, 210) every frame.
            spritebatch.DrawString(LoadHelper.Fonts[FontEnum.Arial22], position.ToString(), new Vector2(30, 210), Color.White);
            _dust.Draw(spritebatch);
        }
    }
}
