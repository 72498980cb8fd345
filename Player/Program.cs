// The example host's start: runs the program, reads a user's commands from standard input, one a
// line, and prints the log. Options: --data DIR keeps PlayerPrefs and downloads in DIR.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--data") Application.persistentDataPath = args[i + 1];
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            Host.RealTime = true;
            Host.Start();
            while (!Engine.QuitRequested)
            {
                if (lines.TryTake(out var line, 0))
                {
                    Console.WriteLine("> " + line);
                    try { Console.Write(Host.Execute(line)); }
                    catch (Exception e) { Console.WriteLine("! " + e.Message); }
                }
                else if (lines.IsCompleted) Engine.Quit();
                else
                {
                    Engine.Step();
                    Thread.Sleep((int)(Engine.FrameTime * 1000));
                }
            }
            return 0;
        }
    }
}
