/*
 * Simulates the locomotive: fire temperature, speed, hit points and timed crew actions. Callers
 * start water, coal or repair with the current game time. Update, called once per frame, applies
 * the running action, cools the fire, picks an engine state from the temperature and adjusts
 * speed, with lost hit points adding drag. A new action is refused while a different one is
 * active. All changes are per frame, not per elapsed time.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace WildTrain
{
    class Train
    {
        #region Speed
        private int hit_points = 250;
        private int max_hit_points = 250;
        private int engine_state = 0;
        private float Speed = 5f;
        private float Temperature = 145f;
        private float acceleration_rate = 0.05f;
        private float air_drag = 0.05f;
        private float max_speed = 50f;
        private float water_ttl = 500f;
        private float coal_ttl = 1800f;
        private float repair_ttl = 3000f;
        private float water_effect = -0.7f;
        private float coal_effect = 0.5f;
        private float repair_effect = 1f;
        private float time_cooling_effect = 0.1f;
        private float max_heat = 250f;
        private float min_heat = 0f;
        /// <summary>
        /// Milliseconds since the last action started, recomputed on every Update and exposed by
        /// Delay.
        /// </summary>
        private float delay;

        private bool adding_water;
        private bool adding_coal;
        private bool repairing;
        /// <summary>
        /// Start time of whichever action is running. Calling the same action again restarts its
        /// timer.
        /// </summary>
        private float started_adding;

        public void AddWater(float time)
        {
            if (!adding_coal && !repairing)
            {
                AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.water]);
                started_adding = time;
                adding_water = true;
            }
        }

        public void AddCoal(float time)
        {
            if (!adding_water && !repairing)
            {
                AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.coal]);
                started_adding = time;
                adding_coal = true;
            }
        }

        public int GetHP()
        {
            return hit_points;
        }

        public void SetHP(int health)
        {
            hit_points = health;
        }
        
        /// <summary>
        /// Has no lower limit, so hit points can go below zero, which raises the damage drag in
        /// Update.
        /// </summary>
        public void Hit(int damage)
        {
            hit_points -= damage;
        }

        public void Repair(float time)
        {
            if (!adding_water && !adding_coal)
            {
                AudioManager.PlaySound(LoadHelper.Sounds[SoundEnum.tool]);
                started_adding = time;
                repairing = true;
            }
        }

        public void Update(GameTime gameTime)
        {
            // Cools 0.1 per frame while above zero, so the temperature can end slightly negative.
            if (Temperature > 0) Temperature -= time_cooling_effect;
            delay =  (float)gameTime.TotalGameTime.TotalMilliseconds - started_adding;
            if (adding_coal)
            {
                // Coal adds 0.5 per frame below max_heat for 1800 ms. After cooling, the net rise
                // is 0.4 per frame.
                if (Temperature < max_heat) Temperature += coal_effect;
                if  (delay > coal_ttl) adding_coal = false;
            }

            if (adding_water)
            {
                // Water lowers the temperature 0.7 per frame for 500 ms while it is above
                // min_heat, so it can overshoot below zero by one step.
                if (Temperature > min_heat) Temperature += water_effect;
                if (delay > water_ttl) adding_water = false;
            }
            if (repairing)
            {
                // Repair adds 1 hit point per frame and ends early when full, or after 3000 ms.
                if (hit_points < max_hit_points) hit_points += (int)repair_effect;
                else repairing = false;
                if (delay > repair_ttl) repairing = false;
            }
            // Between 100 and 160 the engine accelerates by 0.05 up to max_speed (state 2).
            // Elsewhere between 60 and 200 it slows by drag (state 1). Outside that range it slows
            // by 0.05 (state 0). All bounds are exclusive.
            if (Temperature > 60 & Temperature < 200)
            {
                if (Temperature >100 & Temperature < 160)
                {
                    engine_state = 2;
                    if (Speed < max_speed) Speed += acceleration_rate;
                }
                else
                {
                    Speed -= air_drag;
                    engine_state = 1;
                }
                
                
            }
            else
            {
                Speed -= acceleration_rate;
                engine_state = 0;
            }

            // Damage drag: at 150 of 250 hit points, 100 / 250 × 0.25 = 0.1 per frame, twice the
            // full acceleration.
            Speed -= ((float)(max_hit_points - hit_points) / max_hit_points * air_drag*5);
            if (Speed < 0) Speed = 0;
        }

        public int Engine_State()
        {
            return engine_state;
        }

        public void Stop()
        {
            Speed = 0;
        }

        public string Time()
        {
            return started_adding.ToString();
        }

        public string Delay()
        {
            return delay.ToString();
        }
        
        public int GetSpeed()
        {
            // Truncates, so a speed of 4.9 reads as 4.
            return (int)Speed;
        }

        public int GetTemperature()
        {
            return (int)Temperature;
        }

        public void SetTemperature(float temp)
        {
            Temperature = temp;
        }

        public int GetMaxTemperature()
        {
            return (int)max_heat;
        }

        /// <summary>
        /// Repair has no text of its own and reports ok.
        /// </summary>
        public string GetState()
        {
            if (adding_water) return "Adding water";
            else if (adding_coal) return "adding_coal";
            else return "ok";
        }
        #endregion
    }
}
