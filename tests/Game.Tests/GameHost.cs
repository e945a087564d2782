using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Boots the game as the start does, in a fresh data folder, and runs host commands.</summary>
    public abstract class GameHost : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected GameHost()
        {
            Program.Boot(DataPath);
        }

        protected string Run(params string[] commands)
        {
            var output = new StringWriter();
            foreach (var command in commands)
            {
                Program.Execute(command, output);
            }
            return output.ToString();
        }

        protected static T Find<T>(string path) where T : Component
        {
            return Program.Find(path, TextWriter.Null).GetComponent<T>();
        }

        public void Dispose()
        {
            if (Directory.Exists(DataPath))
            {
                Directory.Delete(DataPath, true);
            }
        }
    }
}
