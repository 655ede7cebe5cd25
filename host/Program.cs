// The start: does Unity's part for the game's scripts, from the command line (GameHost does the work).
//   dotnet run --project host -- [--offline] [--server http://127.0.0.1:8090] [--account NAME] [--frames N]
//                                [--click <EmMainUIBtnFuncType name>]...
// Online (the default) the server list and the resource patches (under "/res/") are fetched from --server
// (stubs/GameServer); --offline runs the game's own GameManager.LocalTest start. The player's data (PlayerPrefs,
// saved files) lives in player/ beside the program.
// Exit code 0 when the town's main UI was shown.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static int Main(string[] args)
    {
        GameHost host = new GameHost();
        string server = "http://127.0.0.1:8090";
        int frames = 1800;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--offline":
                    host.Offline = true;
                    break;
                case "--server":
                    server = args[++i].TrimEnd('/');
                    break;
                case "--account":
                    host.Account = args[++i];
                    break;
                case "--frames":
                    frames = int.Parse(args[++i]);
                    break;
                case "--click":
                    host.Click((EmMainUIBtnFuncType)Enum.Parse(typeof(EmMainUIBtnFuncType), args[++i]));
                    break;
                default:
                    Console.Error.WriteLine("unknown argument: " + args[i]);
                    return 2;
            }
        }
        host.ServerListUrl = server + "/serverconf/?pf={0}&area={1}";
        host.ResHost = server + "/res/";

        string data = Path.Combine(AppContext.BaseDirectory, "player");
        Directory.CreateDirectory(data);
        Directory.SetCurrentDirectory(data);

        host.Start();
        bool town = false;
        int run = host.Run(frames, () => { town |= host.TownShown; return false; });
        List<string> panels = new List<string>();
        foreach (SUIPanel panel in Object.FindObjectsOfType<SUIPanel>())
        {
            panels.Add(panel.name);
        }
        UnityEngine.Debug.Log("[host] Panels open: " + string.Join(", ", panels));
        UnityEngine.Debug.Log(string.Format("[host] Stopped after {0} frames ({1}), scene {2}", run, EngineLoop.QuitRequested ? "quit" : "frame limit", Application.loadedLevelName));
        return town ? 0 : 1;
    }
}
