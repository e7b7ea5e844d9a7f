// The headless host: dotnet run --project host -- [--lang zh|en] [--seed N] [--prefs FILE] [SCENE]
using System;
using UnityEngine;

namespace GameHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Defaults apply when a flag is absent: Chinese text, prefs in PlayerPrefs.txt in the
            // working directory, no fixed seed and no starting scene.
            string lang = "zh", prefs = "PlayerPrefs.txt", scene = null;
            int? seed = null;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    // Each flag takes the next argument as its value and steps past it, so "--seed
                    // 7" sets the seed and 7 is not taken as a scene.
                    case "--lang": lang = args[++i]; break;
                    case "--seed": seed = int.Parse(args[++i]); break;
                    case "--prefs": prefs = args[++i]; break;
                    // Any other argument names the scene to open; if several are given, the last
                    // one wins.
                    default: scene = args[i]; break;
                }
            }
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Game.Start(lang, seed, prefs);
            if (scene != null) { Game.Go(scene); }
            string line;
            // Commands are read one line at a time until input ends or a command makes the engine
            // request quit.
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Game.Command(line);
            }
            return 0;
        }
    }
}
