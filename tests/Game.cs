// The tests' side of the host: each test gets a fresh engine, its own PlayerPrefs folder and the
// log, and starts the program as Player/ does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class Game : IDisposable
    {
        /// <summary>The servers' port on this machine (stubs/Servers), where every test points the code's addresses.</summary>
        public const int ServerPort = 18080;

        static Game()
        {
            Environment.SetEnvironmentVariable("PELVEVAN_SERVER", "127.0.0.1:" + ServerPort);
        }

        public readonly List<string> Log = new List<string>();
        public readonly List<string> Errors = new List<string>();
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "pelvevan-test-" + Guid.NewGuid().ToString("N"));

        public Game(bool start = true, string dataFolder = null)
        {
            if (dataFolder != null) DataFolder = dataFolder;
            Application.EchoLog = false;
            Engine.Reset();
            Application.persistentDataPath = DataFolder;
            Application.logMessageReceived += OnLog;
            if (start) Player.Host.Start();
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            Log.Add(condition);
            if (type == LogType.Exception) Errors.Add(condition + "\n" + stackTrace);
        }

        public string Do(string command) => Player.Host.Execute(command);

        public string Screen => Player.Host.Tree();

        public T Find<T>(string path) => Player.Host.Find(path).GetComponent<T>();

        public void Run(float seconds) => Engine.Run(seconds);

        public bool RunUntil(Func<bool> condition, float seconds = 30f) => Engine.RunUntil(condition, seconds);

        /// <summary>Quits and starts again on the same PlayerPrefs folder.</summary>
        public Game Restart()
        {
            Engine.Quit();
            Dispose(false);
            return new Game(true, DataFolder);
        }

        public void Dispose() => Dispose(true);

        void Dispose(bool deleteData)
        {
            Application.logMessageReceived -= OnLog;
            Engine.Reset();
            if (deleteData && Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
        }

        public void NoExceptions() => Assert.True(Errors.Count == 0, string.Join("\n", Errors.Take(3)));
    }
}
