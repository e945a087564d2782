using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;

namespace Game.Tests
{
    /// <summary>
    /// A second start of the game: a child process `dotnet Start.dll DATA` that joins this test's start (which hosts the
    /// Photon and chat server stand-ins in-process) at the same ports. Usage in a GameHost test class:
    ///   private readonly int _port = SecondStart.UseFreePorts();   // a field: it runs before GameHost boots this start
    ///   using var other = new SecondStart();
    ///   other.Run("frames 60", "click Canvas/PlayerBar/Play");     // its host commands; gives what it printed
    ///   other.Until(o => o.Contains("Online: <color=white>2"), () => Run("frames 3"), "frames 3", "show Canvas/PlayGame");
    ///   other.End();                                                // its stdin closes and it ends (Dispose does it too)
    /// </summary>
    public sealed class SecondStart : IDisposable
    {
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        private readonly Process _process;
        private readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
        private int _sync;

        /// <summary>The whole test run uses ports of its own, so that no other start on this machine answers there.</summary>
        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("CHAT_PORT", FreePort().ToString());
            UseFreePorts();
        }

        /// <summary>Points the Photon setting at a free port: the next boot hosts a new, empty Photon server there. (The
        /// chat port stays the run's: the chat server stand-in starts once a process.)</summary>
        public static int UseFreePorts()
        {
            int port = FreePort();
            Environment.SetEnvironmentVariable("PHOTON_PORT", port.ToString());
            return port;
        }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public SecondStart()
        {
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory, StandardOutputEncoding = Encoding.UTF8
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Start.dll"));
            info.ArgumentList.Add(_dataPath);
            _process = Process.Start(info);
            _process.OutputDataReceived += (s, e) => _lines.Add(e.Data ?? "");
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        /// <summary>Runs the host commands in the second start; gives what it printed meanwhile.</summary>
        public string Run(params string[] commands)
        {
            // An unknown command is echoed at once: it marks the end of what these commands printed.
            string marker = "unknown command: #sync" + ++_sync;
            foreach (string command in commands)
            {
                _process.StandardInput.WriteLine(command);
            }
            _process.StandardInput.WriteLine("#sync" + _sync);
            _process.StandardInput.Flush();
            var output = new StringBuilder();
            while (_lines.TryTake(out string line, TimeSpan.FromSeconds(60)))
            {
                if (line == marker)
                {
                    return output.ToString();
                }
                output.AppendLine(line);
            }
            throw new TimeoutException("The second start did not answer; it printed:\n" + output);
        }

        /// <summary>Runs the commands here, then between(), in turns until test holds for what they printed; fails after 300 turns.</summary>
        public string Until(Func<string, bool> test, Action between, params string[] commands)
        {
            string output = "";
            for (int turn = 0; turn < 300; turn++)
            {
                output = Run(commands);
                if (test(output))
                {
                    return output;
                }
                between();
            }
            throw new TimeoutException("Not seen in the second start; it last printed:\n" + output);
        }

        /// <summary>Ends the second start as a player ends it: its input closes and it exits.</summary>
        public void End()
        {
            if (!_process.HasExited)
            {
                _process.StandardInput.Close();
                if (!_process.WaitForExit(20000))
                {
                    _process.Kill(true);
                }
            }
        }

        public void Dispose()
        {
            End();
            _process.Dispose();
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
        }
    }
}
