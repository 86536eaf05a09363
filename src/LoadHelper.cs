/*
 * Loads every texture, sound effect, song and font once through the XNA ContentManager into static
 * dictionaries keyed by enum. The rest of the game indexes these dictionaries directly; for
 * example, Cowboy reads the cowboy, puff and dust textures, and AudioManager reads the two songs.
 * Load must run before any of those lookups, or the dictionaries are still null. Assets are
 * referenced by path relative to the content root, and the asset name does not always match its
 * key.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace WildTrain
{
    static class LoadHelper
    {
        /// <summary>
        /// Null until Load runs. Looking up a key that was never added throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<TextureEnum, Texture2D> Textures;
        /// <summary>
        /// Sound effects are looked up by key at the moment they play, so a missing key fails at
        /// the first play, not at load.
        /// </summary>
        public static Dictionary<SoundEnum, SoundEffect> Sounds;
        public static Dictionary<FontEnum, SpriteFont> Fonts;
        public static Dictionary<SongEnum, Song> Songs;

        /// <summary>
        /// Each call replaces all four dictionaries with new ones, so a repeated call cannot hit
        /// duplicate keys. ContentManager caches by asset name, so it hands back the same loaded
        /// instances. A missing or unreadable asset throws from content.Load and stops loading
        /// there, leaving the dictionaries partly filled.
        /// </summary>
        public static void Load(ContentManager content)
        {
            Textures = new Dictionary<TextureEnum, Texture2D>();
            Sounds = new Dictionary<SoundEnum, SoundEffect>();
            Fonts = new Dictionary<FontEnum, SpriteFont>();
            Songs = new Dictionary<SongEnum,Song>();

            // Songs are played through MediaPlayer: AudioManager.PlayBackground plays song and
            // PlayTracks plays track.
            Songs.Add(SongEnum.song, content.Load<Song>("Sounds\\song"));
            Songs.Add(SongEnum.track, content.Load<Song>("Sounds\\track"));

            //Load Sounds
            Sounds.Add(SoundEnum.click, content.Load<SoundEffect>("Sounds\\click"));
            // These are short effects played through AudioManager.PlaySound. Cowboy uses shot, and
            // Train uses water, coal and tool.
            Sounds.Add(SoundEnum.coal, content.Load<SoundEffect>("Sounds\\coal"));
            Sounds.Add(SoundEnum.guitar, content.Load<SoundEffect>("Sounds\\guitar"));
            Sounds.Add(SoundEnum.horn, content.Load<SoundEffect>("Sounds\\horn"));
            Sounds.Add(SoundEnum.horse, content.Load<SoundEffect>("Sounds\\horse"));
            Sounds.Add(SoundEnum.loose, content.Load<SoundEffect>("Sounds\\loose"));
            Sounds.Add(SoundEnum.shot, content.Load<SoundEffect>("Sounds\\shot"));
            Sounds.Add(SoundEnum.tick, content.Load<SoundEffect>("Sounds\\tick"));
            Sounds.Add(SoundEnum.victory, content.Load<SoundEffect>("Sounds\\victory"));
            Sounds.Add(SoundEnum.water, content.Load<SoundEffect>("Sounds\\water"));
            Sounds.Add(SoundEnum.repair, content.Load<SoundEffect>("Sounds\\repair"));
            Sounds.Add(SoundEnum.bomb, content.Load<SoundEffect>("Sounds\\bomb"));
            Sounds.Add(SoundEnum.tool, content.Load<SoundEffect>("Sounds\\tool"));

            //Load images
            Textures.Add(TextureEnum.logo, content.Load<Texture2D>("Pictures\\Logo"));
            Textures.Add(TextureEnum.highscore, content.Load<Texture2D>("Pictures\\Highscore"));
            Textures.Add(TextureEnum.mainmenu, content.Load<Texture2D>("Pictures\\MainMenu"));
            Textures.Add(TextureEnum.selectlevel, content.Load<Texture2D>("Pictures\\SelectLevel"));

            // Six numbered background textures, each with a matching numbered foreground loaded
            // below.
            Textures.Add(TextureEnum.background1, content.Load<Texture2D>("Pictures\\Background1"));
            Textures.Add(TextureEnum.background2, content.Load<Texture2D>("Pictures\\Background2"));
            Textures.Add(TextureEnum.background3, content.Load<Texture2D>("Pictures\\Background3"));
            Textures.Add(TextureEnum.background4, content.Load<Texture2D>("Pictures\\Background4"));
            Textures.Add(TextureEnum.background5, content.Load<Texture2D>("Pictures\\Background5"));
            Textures.Add(TextureEnum.background6, content.Load<Texture2D>("Pictures\\Background6"));
            //Foregound
            Textures.Add(TextureEnum.foreground1, content.Load<Texture2D>("Pictures\\foreground1"));
            Textures.Add(TextureEnum.foreground2, content.Load<Texture2D>("Pictures\\foreground2"));
            Textures.Add(TextureEnum.foreground3, content.Load<Texture2D>("Pictures\\foreground3"));
            Textures.Add(TextureEnum.foreground4, content.Load<Texture2D>("Pictures\\foreground4"));
            Textures.Add(TextureEnum.foreground5, content.Load<Texture2D>("Pictures\\foreground5"));
            Textures.Add(TextureEnum.foreground6, content.Load<Texture2D>("Pictures\\foreground6"));

            // Keys and file names differ here: tracks loads Track, coal loads coal1, water loads
            // wdrop2, bomb loads bomb1 and tool loads tools1. Renaming a file therefore means
            // editing the path, not the key.
            Textures.Add(TextureEnum.train, content.Load<Texture2D>("Pictures\\train"));
            Textures.Add(TextureEnum.tracks, content.Load<Texture2D>("Pictures\\Track"));
            Textures.Add(TextureEnum.coal, content.Load<Texture2D>("Pictures\\coal1"));
            Textures.Add(TextureEnum.water, content.Load<Texture2D>("Pictures\\wdrop2"));
            Textures.Add(TextureEnum.bomb, content.Load<Texture2D>("Pictures\\bomb1"));
            Textures.Add(TextureEnum.tool, content.Load<Texture2D>("Pictures\\tools1"));
            Textures.Add(TextureEnum.icon_score, content.Load<Texture2D>("Pictures\\icon_score"));
            Textures.Add(TextureEnum.cactus, content.Load<Texture2D>("Pictures\\cactus"));
            // dust is the particle texture Cowboy passes to its ParticleSystem.
            Textures.Add(TextureEnum.dust, content.Load<Texture2D>("Pictures\\dust"));
            Textures.Add(TextureEnum.smoke, content.Load<Texture2D>("Pictures\\smoke"));
            Textures.Add(TextureEnum.temp_bar, content.Load<Texture2D>("Pictures\\temp_bar"));
            Textures.Add(TextureEnum.mine, content.Load<Texture2D>("Pictures\\mine"));
            // Town textures come in a and b pairs for numbers one to five, while goal runs to six.
            Textures.Add(TextureEnum.town1a, content.Load<Texture2D>("Pictures\\town1a"));
            Textures.Add(TextureEnum.town1b, content.Load<Texture2D>("Pictures\\town1b"));
            Textures.Add(TextureEnum.town2a, content.Load<Texture2D>("Pictures\\town2a"));
            Textures.Add(TextureEnum.town2b, content.Load<Texture2D>("Pictures\\town2b"));
            Textures.Add(TextureEnum.town3a, content.Load<Texture2D>("Pictures\\town3a"));
            Textures.Add(TextureEnum.town3b, content.Load<Texture2D>("Pictures\\town3b"));
            Textures.Add(TextureEnum.town4a, content.Load<Texture2D>("Pictures\\town4a"));
            Textures.Add(TextureEnum.town4b, content.Load<Texture2D>("Pictures\\town4b"));
            Textures.Add(TextureEnum.town5a, content.Load<Texture2D>("Pictures\\town5a"));
            Textures.Add(TextureEnum.town5b, content.Load<Texture2D>("Pictures\\town5b"));
            Textures.Add(TextureEnum.goal1, content.Load<Texture2D>("Pictures\\goal1"));
            Textures.Add(TextureEnum.goal2, content.Load<Texture2D>("Pictures\\goal2"));
            Textures.Add(TextureEnum.goal3, content.Load<Texture2D>("Pictures\\goal3"));
            Textures.Add(TextureEnum.goal4, content.Load<Texture2D>("Pictures\\goal4"));
            Textures.Add(TextureEnum.goal5, content.Load<Texture2D>("Pictures\\goal5"));
            Textures.Add(TextureEnum.goal6, content.Load<Texture2D>("Pictures\\goal6"));

            Textures.Add(TextureEnum.instruction1, content.Load<Texture2D>("Pictures\\instruction1"));
            Textures.Add(TextureEnum.instruction2, content.Load<Texture2D>("Pictures\\instruction2"));
            Textures.Add(TextureEnum.instruction3, content.Load<Texture2D>("Pictures\\instruction3"));
            Textures.Add(TextureEnum.instruction4, content.Load<Texture2D>("Pictures\\instruction4"));
            Textures.Add(TextureEnum.instruction5, content.Load<Texture2D>("Pictures\\instruction5"));
            Textures.Add(TextureEnum.instruction6, content.Load<Texture2D>("Pictures\\instruction6"));
            Textures.Add(TextureEnum.bar, content.Load<Texture2D>("Pictures\\bar"));

            // The victory texture key and the victory sound key live in separate dictionaries, so
            // the shared name does not clash.
            Textures.Add(TextureEnum.game_over, content.Load<Texture2D>("Pictures\\game_over"));
            Textures.Add(TextureEnum.victory, content.Load<Texture2D>("Pictures\\victory"));
            Textures.Add(TextureEnum.more_coal, content.Load<Texture2D>("Pictures\\more_coal"));
            Textures.Add(TextureEnum.more_water, content.Load<Texture2D>("Pictures\\more_water"));

            // count_1 to count_3 load assets named by bare digits, and count_go loads go.
            Textures.Add(TextureEnum.count_1, content.Load<Texture2D>("Pictures\\1"));
            Textures.Add(TextureEnum.count_2, content.Load<Texture2D>("Pictures\\2"));
            Textures.Add(TextureEnum.count_3, content.Load<Texture2D>("Pictures\\3"));
            Textures.Add(TextureEnum.count_go, content.Load<Texture2D>("Pictures\\go"));

            // cowboy loads cowboy1. The Cowboy constructor reads both this sprite and puff, so
            // Load must run before any cowboy is created.
            Textures.Add(TextureEnum.cowboy, content.Load<Texture2D>("Pictures\\cowboy1"));
            Textures.Add(TextureEnum.puff, content.Load<Texture2D>("Pictures\\puff"));

            //Load Fonts
            Fonts.Add(FontEnum.Arial22, content.Load<SpriteFont>("Fonts\\Arial22"));
            // Arial22 is the font Cowboy uses for its position readout.
            Fonts.Add(FontEnum.Arial42, content.Load<SpriteFont>("Fonts\\Arial42"));
        }
    }
}
