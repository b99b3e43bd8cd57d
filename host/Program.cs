/*
 * The host example: it plays Unity's part for the game's scripts on the engine stand-in. It says
 * what the first scene, "Trunk", holds (GameObject "Trunk" with child "Canvas" and the Game.Trunk
 * component), starts the server stand-ins that the settings point at, loads "Trunk", runs its first
 * frame and then runs the commands read from standard input, one a line, until the input ends or
 * `quit` (wait SECONDS, tap Type.Method [ARG], tap PATH, screen; see UnityEngine.StandIn.Commands),
 * and then quits the app as a player does (OnApplicationQuit). Frames run only inside the commands.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Commands.Execute(line, Console.Out))
                {
                    break;
                }
            }
            Engine.Quit();
        }

        // Registers the scene "Trunk", starts the server stand-ins and loads it (the tests start the same way).
        public static void Start(string repoFolder = null)
        {
            Engine.RegisterScene("Trunk", () =>
            {
                GameObject trunk = new GameObject("Trunk");
                GameObject canvas = new GameObject("Canvas");
                canvas.AddComponent<RectTransform>();
                canvas.transform.SetParent(trunk.transform);
                trunk.AddComponent<Game.Trunk>();
            });
            StandIn.Servers.StandInServers.StartFromEnvironment(Path.Combine(repoFolder ?? RepoFolder(), "Configs"));
            Engine.LoadScene("Trunk");
            Engine.Step();
        }

        // The checkout that holds Configs/, found upward from the program or the working folder.
        static string RepoFolder()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (Directory.Exists(Path.Combine(d.FullName, "Configs")) && Directory.Exists(Path.Combine(d.FullName, "host")))
                    {
                        return d.FullName;
                    }
                }
            }
            return Directory.GetCurrentDirectory();
        }
    }
}
