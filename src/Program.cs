using System;
using System.IO;
using Microsoft.Phone.Shell;

namespace WildTrain
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the game. The phone's part is played by the stand-ins in
        /// stubs/: the mouse is the touchscreen, and closing the window leaves the game.
        /// </summary>
        static void Main(string[] args)
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            using (Game1 game = new Game1())
            {
                game.Components.Add(new MouseTouchScreen(game));
                PhoneApplicationService.Current.Start();
                game.Run();
                PhoneApplicationService.Current.Leave();
            }
        }
    }

    public enum SongEnum { track, song }
    public enum SoundEnum { click, coal, guitar, horn, horse, level1, level2, level3, level4, level5, level6, loose, shot, tick, track, victory, water, repair, bomb, tool }
    public enum TextureEnum { 
        // Menue
        logo, highscore, mainmenu, selectlevel, 
        // Background
        background1, background2, background3, background4, background5, background6, foreground1, foreground2, foreground3, foreground4, foreground5, foreground6,
        // Gameelemnts
        train, tracks, coal, water, bomb, tool, icon_score, cactus,
        dust, smoke, temp_bar, mine,
        // Goals
        town1a, town1b, town2a, town2b, town3a, town3b, town4a, town4b, town5a, town5b, goal1, goal2, goal3, goal4, goal5, goal6, bar,
        // Endscreen
        game_over, victory,
        // Infoscreen
        more_coal, more_water, count_1, count_2, count_3, count_go,
        // NPC
        cowboy, puff,
        // Instructions
        instruction1, instruction2, instruction3, instruction4, instruction5, instruction6
    }
    public enum FontEnum { Arial22, Arial42 }
}
