// The start: dotnet run --project example -- [--prefs FILE] [SCRIPT]
// Loads the main scene, then reads commands from SCRIPT or standard input, one a line, echoing each
// ("> click ...") before running it, until "quit" or the end of the input.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefsPath = "playerprefs.txt";
            string scriptPath = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs" && i + 1 < args.Length)
                {
                    prefsPath = args[++i];
                }
                else if (scriptPath == null && !args[i].StartsWith("--"))
                {
                    scriptPath = args[i];
                }
                else
                {
                    Console.Error.WriteLine("usage: dotnet run --project example -- [--prefs FILE] [SCRIPT]");
                    return 2;
                }
            }

            TextReader input;
            try
            {
                input = scriptPath == null ? Console.In : new StreamReader(scriptPath);
            }
            catch (IOException e)
            {
                Console.Error.WriteLine("cannot read " + scriptPath + ": " + e.Message);
                return 2;
            }

            EngineHost.Out = Console.Out;
            GameScene.Load(prefsPath);

            Session session = new Session();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                EngineHost.Out.WriteLine("> " + line.Trim());
                if (!session.Execute(line))
                {
                    break;
                }
            }
            EngineHost.Out.Flush();
            return 0;
        }
    }
}
