using System;
using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Follower.Tests
{
    /// <summary>A start of the game in a fresh data folder with a fixed seed, driven by the player's commands.</summary>
    public sealed class Session : IDisposable
    {
        public readonly string DataPath;
        public Game Game { get; private set; }

        /// <param name="remote">Remote values this player gets instead of the shipped ones, as RemoteVars.json text.</param>
        public Session(int seed = 1, string dataPath = null, string remote = null)
        {
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "follower-tests", Guid.NewGuid().ToString("N"));
            if (remote != null)
            {
                Directory.CreateDirectory(DataPath);
                File.WriteAllText(Path.Combine(DataPath, "RemoteVars.json"), remote);
            }
            UnityEngine.EngineLoop.EchoLog = false;
            Game = new Game(DataPath, seed);
        }

        /// <summary>Runs one command as the start reads it and returns what it printed.</summary>
        public string Run(string command)
        {
            var output = new StringWriter();
            Game.Run(command, output);
            return output.ToString();
        }

        /// <summary>Quits and starts again on the same data folder.</summary>
        public void Restart(int seed = 1)
        {
            Game.Quit();
            Game = new Game(DataPath, seed);
        }

        public void Dispose()
        {
            Game.Quit();
            Directory.Delete(DataPath, true);
        }
    }
}
