/*
 * Plays looping background songs through the XNA MediaPlayer and fires one-shot sound effects. The
 * static helpers read songs from LoadHelper, so LoadHelper.Load must have run before any of them
 * is called.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace WildTrain
{
    class AudioManager
    {
        Song backgroundMusic;
        SoundEffect soundEffect;

        bool songstart = false;

        public AudioManager()
        {
            // This is a global MediaPlayer setting, so every song started later loops until
            // StopBackground or another Play call replaces it.
            MediaPlayer.IsRepeating = true;
        }

        public void Update()
        {
            if (!songstart)
            {
                if (backgroundMusic != null)
                {
                    MediaPlayer.Play(backgroundMusic);
                    // Setting the flag stops Update from restarting the song on every later frame.
                    songstart = true;
                }

            }
        }

        public static void PlayBackground()
        {
            MediaPlayer.Play(LoadHelper.Songs[SongEnum.song]);
        }

        public static void StopBackground()
        {
            MediaPlayer.Stop();
        }

        public static void PlayTracks()
        {
            MediaPlayer.Play(LoadHelper.Songs[SongEnum.track]);
        }

        public static void PlaySound(SoundEffect sound)
        {
            sound.Play();
        } 
    }
}
