// The host example: it plays the engine's part and no more. It creates a GameObject with LuaFramework.Main and runs frames
// until Application.Quit, Ctrl+C, or the number of frames given with --frames. --server also starts the game-server stand-in.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

class Program
{
    static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        int frames = -1;
        for (int i = 0; i < args.Length - 1; i++)
            if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
        if (args.Contains("--server")) GameServer.GameServerStandIn.Start();
        bool stop = false;
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };

        GameObject go = new GameObject("Main");
        go.AddComponent<LuaFramework.Main>();
        EngineLoop.Run(() => stop || (frames >= 0 && Time.frameCount >= frames));
        Console.WriteLine("stopped after " + Time.frameCount + " frames");
        GameServer.GameServerStandIn.Stop();
    }
}
