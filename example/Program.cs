/*
 * Reads the options and the mode, builds the chosen table or the menu, and runs a frame loop that
 * keeps game time in step with the wall clock at the chosen speed. A background thread queues
 * lines from standard input, and the loop passes at most one line per frame to Host, only while
 * the host is not holding. The loop ends when a scene is loaded, on quit, or when input has ended
 * and nothing is held. The table is then sent OnApplicationQuit and PlayerPrefs are saved.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts.Networking;
using GooglePlayGames;
using UnityEngine;

/*
 * dotnet run --project example -- single [SEED] | tutorial N [SEED] | multiplayer SEAT [SEED] | menu
 *   options: --speed X (game time runs X times real time), --deck 0|1 (standard or Thunee League),
 *   --sound 0|1. PlayerPrefs are kept in the file named by THUNEE_PLAYER_PREFS (by default in the user's
 *   application data), so that a match left with Back is resumed at the next start.
 * Commands are read from standard input, one a line, while the frames run (see README).
 */
public static class Program
{
    /// <summary>
    /// Removes both the option and its value, so the remaining arguments are positional. An option
    /// with no value after it gives null and is left in place.
    /// </summary>
    private static string Option(List<string> args, string name)
    {
        int at = args.IndexOf(name);
        if (at < 0 || at + 1 >= args.Count) return null;
        string value = args[at + 1];
        args.RemoveRange(at, 2);
        return value;
    }

    public static int Main(string[] arguments)
    {
        List<string> args = new List<string>(arguments);
        // Parsed with the invariant culture, so "1.5" means the same in every locale.
        float speed = float.Parse(Option(args, "--speed") ?? "1", CultureInfo.InvariantCulture);
        string deck = Option(args, "--deck");
        string sound = Option(args, "--sound");
        // The default file is used only when the variable is not already set.
        if (Environment.GetEnvironmentVariable(PlayerPrefs.FILE_SETTING) == null)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Thunee");
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable(PlayerPrefs.FILE_SETTING, Path.Combine(folder, "PlayerPrefs.txt"));
        }
        // These preferences are applied before any table is built.
        if (deck != null) PlayerPreferencesUtility.setDeckPrefValue(int.Parse(deck));
        if (sound != null) PlayerPreferencesUtility.updateSoundPreference(int.Parse(sound));

        MonoBehaviour table;
        // The position of the optional seed: right after single, or after the number given to
        // tutorial or multiplayer.
        int seedAt = 1;
        if (args.Count > 0 && args[0] == "single")
        {
            table = Tables.BuildSingle(0);
        }
        else if (args.Count > 1 && args[0] == "tutorial" && int.TryParse(args[1], out int tutorial) && tutorial >= 1 && tutorial <= 3)
        {
            table = Tables.BuildSingle(tutorial);
            seedAt = 2;
        }
        else if (args.Count > 1 && args[0] == "multiplayer" && int.TryParse(args[1], out int seat) && seat >= 0 && seat < RealTimeMultiplayerClient.SEATS)
        {
            // The seat number is passed on through an environment variable.
            Environment.SetEnvironmentVariable(RealTimeMultiplayerClient.SEAT_SETTING, args[1]);
            PlayGamesPlatform.Instance.RegisterInvitationDelegate(InvitationManager.Instance.OnInvitationReceived);
            table = Tables.BuildMultiplayer();
            seedAt = 2;
        }
        else if (args.Count > 0 && args[0] == "menu")
        {
            table = null;
            Tables.BuildMenu();
        }
        else
        {
            Console.Error.WriteLine("usage: single [SEED] | tutorial 1|2|3 [SEED] | multiplayer 0|1|2|3 [SEED] | menu  [--speed X] [--deck 0|1] [--sound 0|1]");
            return 2;
        }
        // A seed makes the card deals repeatable from run to run.
        if (args.Count > seedAt) UnityEngine.Random.InitState(int.Parse(args[seedAt]));

        Host host = new Host(table, Console.Out);
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // Reading on its own thread lets frames keep running while no input arrives. As a
        // background thread it does not keep the process alive at exit.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        for (long frame = 0; host.LoadedScene == null; frame++)
        {
            host.RunFrame();
            if (!host.IsHolding)
            {
                if (lines.TryTake(out string line))
                {
                    // A command that loads a scene ends the run at once, without another frame.
                    if (!host.Execute(line) || host.LoadedScene != null) break;
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
            }
            // Example: at speed 2, frame 100 is due 0.5 s after start; if 0.3 s have passed, the
            // loop sleeps 0.2 s. When the loop is behind, it runs without sleeping.
            double ahead = frame * Host.FRAME_SECONDS / speed - clock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
        // The menu has no table script to notify.
        if (table != null) Engine.SendMessage(table, "OnApplicationQuit");
        PlayerPrefs.Save();
        return 0;
    }
}
