// Starts the game as the host does (scene "Trunk", server stand-ins) and runs host commands, for the tests.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Play
    {
        public static string DataPath { get; private set; }

        static Play()
        {
            Environment.SetEnvironmentVariable("GAME_CONFIG_URL", "http://127.0.0.1:" + FreePort() + "/");
            Environment.SetEnvironmentVariable("GAME_STATS_URL", "http://127.0.0.1:" + FreePort());
            Environment.SetEnvironmentVariable("GAME_RANDOM_SEED", "12345"); // the same draws at every run
        }

        static string RepoFolder([CallerFilePath] string file = "")
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(file));
        }

        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // A new player on a clean save, booted to the real-name check.
        public static void NewPlayer()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Restart();
        }

        // The player quits, and a new start of the game on the same save.
        public static void Restart()
        {
            Engine.Quit();
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
            Engine.Reset();
            Host.Program.Start(RepoFolder());
            Do("wait 3");
        }

        // A new player through the real-name check to the hall.
        public static void ToHall()
        {
            NewPlayer();
            Do("tap Trunk/Canvas/NormalLayer/UIRealName/Name 张三", "tap Trunk/Canvas/NormalLayer/UIRealName/Id 11010519491231002X",
                "tap UIRealName.OnClickSure", "wait 1", "tap UIRealName.OnClickSure", "wait 2");
        }

        public static string Do(params string[] lines)
        {
            StringWriter output = new StringWriter();
            foreach (string line in lines)
            {
                Commands.Execute(line, output);
            }
            return output.ToString();
        }

        public static string Screen()
        {
            return Do("screen");
        }
    }
}
