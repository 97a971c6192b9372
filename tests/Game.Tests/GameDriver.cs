// Test helper: starts the game through the example's own scene and typed input, as a player would.
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public sealed class GameDriver : IDisposable
    {
        public readonly StringWriter Log = new StringWriter();
        public readonly string PrefsPath;
        Session _session;

        // A fresh save file; with tutorialDone the first play goes straight to normal play.
        public GameDriver(bool tutorialDone = true)
        {
            PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");
            EngineHost.Reset();
            if (tutorialDone)
            {
                PlayerPrefs.FilePath = PrefsPath;
                PlayerPrefs.SetInt("dtuto", 1);
                PlayerPrefs.Save();
            }
            Boot();
        }

        // Loads the main scene on the current save file, as a new start of the app.
        public void Boot()
        {
            EngineHost.Out = Log;
            GameScene.Load(PrefsPath);
            _session = new Session();
        }

        public void Restart()
        {
            Do("quit");
            Boot();
        }

        // Runs typed lines; fails the test when one reports an error or an exception was printed.
        public void Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                int start = Log.GetStringBuilder().Length;
                _session.Execute(line);
                string said = Log.GetStringBuilder().ToString(start, Log.GetStringBuilder().Length - start);
                Assert.False(said.Contains("error:") || said.Contains("Exception"), line + "\n" + said);
            }
        }

        public void Wait(float seconds) { Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

        public void Click(string path) { Do("click " + path); }

        public void Press(string path) { Do("press " + path); }

        public static GameObject Find(string path)
        {
            string error;
            GameObject go = Session.FindPath(path, out error);
            Assert.True(go != null, error);
            return go;
        }

        public static T Get<T>(string path) where T : Component { return Find(path).GetComponent<T>(); }

        // The text of the label at path.
        public static string Text(string path) { return Get<UILabel>(path).text; }

        // Waits in steps of a tenth of a second until the condition holds, failing after maxSeconds.
        public void WaitUntil(Func<bool> condition, float maxSeconds, string what)
        {
            for (float t = 0f; !condition(); t += 0.1f)
            {
                Assert.True(t < maxSeconds, "timed out waiting for " + what + "\n" + Log);
                EngineHost.Run(0.1f);
            }
        }

        public string Output { get { return Log.ToString(); } }

        // The app has quit (the quit command or the game's own Application.Quit): the start stops reading input.
        public bool HasQuit { get { return _session.HasQuit; } }

        public void Dispose()
        {
            EngineHost.Out = Console.Out;
            try { File.Delete(PrefsPath); } catch (IOException) { }
        }
    }
}
