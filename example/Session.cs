// The typed input: one command a line (wait, click, press, key escape, pause, resume, show, quit).
// Each command runs on the loaded scene and writes what it shows to EngineHost.Out. No time passes
// between commands except what a command runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Keeps no state of its own apart from HasQuit; each command finds its objects again from
    /// EngineHost.SceneRoots, so a path names whatever object has that place when the command runs.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Set by the quit command, or after any other command once Application.QuitRequested is
        /// true; from then on Execute refuses every line.
        /// </summary>
        public bool HasQuit { get; private set; }

        static System.IO.TextWriter Out { get { return EngineHost.Out; } }

        // Runs one line; returns false once the app has quit.
        public bool Execute(string line)
        {
            // A null line counts as empty, so it is skipped with true instead of throwing.
            line = (line ?? string.Empty).Trim();
            // This check comes before the blank and comment checks, so once the app has quit even
            // a blank line prints the error and returns false.
            if (HasQuit)
            {
                Out.WriteLine("error: the app has quit");
                return false;
            }
            // Lines starting with "//" are comments in a script; returning true lets the reading
            // loop go on.
            if (line.Length == 0 || line.StartsWith("//"))
            {
                return true;
            }

            // Only the first space splits, so "click UI Root/Camera/Continue Btn" gives command
            // "click" and arg "UI Root/Camera/Continue Btn"; paths may hold spaces. Only the
            // command is lower-cased, the arg keeps its case.
            int space = line.IndexOf(' ');
            string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            try
            {
                switch (command)
                {
                    case "wait": Wait(arg); break;
                    case "click": Click(arg); break;
                    case "press": Press(arg); break;
                    case "key": Key(arg); break;
                    // Pause and resume go straight to EngineHost.ApplicationPause; no frame is
                    // stepped here.
                    case "pause": EngineHost.ApplicationPause(true); break;
                    case "resume": EngineHost.ApplicationPause(false); break;
                    case "show": Show(); break;
                    // Returns at once, skipping the Application.QuitRequested check at the end.
                    case "quit":
                        EngineHost.ApplicationQuit();
                        HasQuit = true;
                        return false;
                    default:
                        Out.WriteLine("error: unknown command '" + command + "' (wait S, click PATH, press PATH, key escape, pause, resume, show, quit)");
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception from a command, including one thrown by game code during a stepped
                // frame, is printed in full and the session goes on; the quit check below still
                // runs.
                Out.WriteLine("error: " + command + " failed: " + e);
            }
            // The game itself quit (Application.Quit): the app has closed.
            HasQuit = Application.QuitRequested;
            return !HasQuit;
        }

        void Wait(string arg)
        {
            float seconds;
            // Invariant culture makes "2.5" parse the same under any locale; text that is not a
            // number, and negative values, print an error and run no frames.
            if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
            {
                Out.WriteLine("error: wait needs a number of seconds, e.g. 'wait 2.5'");
                return;
            }
            EngineHost.Run(seconds);
        }

        void Click(string path)
        {
            // Tappable has already printed why, so a null only ends the command.
            GameObject go = Tappable(path, "OnClick");
            if (go == null)
            {
                return;
            }
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            // If the click made the game call Application.Quit, no further frame is run; Execute
            // then sees QuitRequested and ends the session.
            if (!Application.QuitRequested)
            {
                EngineHost.Step();
            }
        }

        void Press(string path)
        {
            GameObject go = Tappable(path, "OnPress");
            if (go == null)
            {
                return;
            }
            // The down and up halves of a press are sent with one frame run between them.
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            EngineHost.Step();
            // The object may be gone after a frame; NGUI then sends no release.
            if (go)
            {
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            }
        }

        void Key(string arg)
        {
            // The argument is compared lower-cased, so "key Escape" is accepted too.
            if (arg.ToLowerInvariant() != "escape")
            {
                Out.WriteLine("error: only 'key escape' (the back key) is known");
                return;
            }
            // One frame is run after the key press so it takes effect before the next command.
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.Step();
        }

        // The object at PATH when a tap can reach it and it handles the event; otherwise an error line.
        GameObject Tappable(string path, string handler)
        {
            string error;
            GameObject go = FindPath(path, out error);
            if (go == null)
            {
                Out.WriteLine("error: " + error);
                return null;
            }
            // The checks run in this order and only the first one that fails is reported; the
            // alpha that Hidden reports is not checked here.
            if (!go.activeInHierarchy)
            {
                Out.WriteLine("error: '" + path + "' is not active, a tap cannot reach it");
                return null;
            }
            if (!HasEnabledCollider(go))
            {
                Out.WriteLine("error: '" + path + "' has no enabled collider, a tap cannot reach it");
                return null;
            }
            // Handlers only looks for a declared method of that name, whatever its parameters.
            if (!Handlers(go).Contains(handler))
            {
                Out.WriteLine("error: '" + path + "' has no " + handler + " handler");
                return null;
            }
            return go;
        }

        #region Paths
        // Names joined by "/" from a scene root; "Name#N" picks the Nth object of that name (from 0).
        public static GameObject FindPath(string path, out string error)
        {
            error = null;
            if (string.IsNullOrEmpty(path))
            {
                error = "a path is needed, e.g. 'UI Root/Camera/Result Container/Continue Btn'";
                return null;
            }
            // Each part is trimmed, so "UI Root / Camera" works; a name holding '/' cannot be
            // reached.
            string[] parts = path.Split('/');
            List<GameObject> candidates = new List<GameObject>(EngineHost.SceneRoots);
            GameObject current = null;
            for (int p = 0; p < parts.Length; p++)
            {
                string name = parts[p].Trim();
                int index = 0;
                // LastIndexOf lets a name contain '#' earlier on. If the text after the last '#'
                // is not an integer, the whole part, '#' included, is the name and the index is 0:
                // "Btn#2" gives name "Btn", index 2, while "A#b" gives name "A#b", index 0.
                int hash = name.LastIndexOf('#');
                if (hash >= 0 && int.TryParse(name.Substring(hash + 1), out index))
                {
                    name = name.Substring(0, hash);
                }
                else
                {
                    index = 0;
                }

                GameObject found = null;
                int seen = 0;
                foreach (GameObject go in candidates)
                {
                    // seen grows only for objects with a matching name, because && skips the
                    // increment otherwise. With children A, B, A, "A#1" is the third child. A
                    // negative index such as "#-1" never matches.
                    if (go.name == name && seen++ == index)
                    {
                        found = go;
                        break;
                    }
                }
                if (found == null)
                {
                    // The error names the deepest object found so far, written as PathOf gives it.
                    string where = current == null ? "among the scene roots" : "under '" + PathOf(current) + "'";
                    error = "no '" + parts[p] + "' " + where + " (path '" + path + "')";
                    return null;
                }
                current = found;
                // The next part is looked for only among the direct children of this match.
                candidates = Children(current);
            }
            return current;
        }

        static List<GameObject> Children(GameObject go)
        {
            Transform t = go.transform;
            // Children come in transform order; FindPath and PathOf both count "#N" over this
            // order, so their indexes agree.
            List<GameObject> list = new List<GameObject>(t.childCount);
            for (int i = 0; i < t.childCount; i++)
            {
                list.Add(t.GetChild(i).gameObject);
            }
            return list;
        }

        // The path FindPath takes back: "#N" is added where siblings share a name.
        public static string PathOf(GameObject go)
        {
            Transform parent = go.transform.parent;
            // Root objects are counted among EngineHost.SceneRoots, the same list FindPath starts
            // from.
            List<GameObject> siblings = parent == null ? new List<GameObject>(EngineHost.SceneRoots) : Children(parent.gameObject);
            string part = go.name;
            // index is the object's place among siblings of the same name. With siblings "Btn",
            // "Label", "Btn" and the second Btn as go, same ends at 2 and index at 1, giving
            // "Btn#1".
            int same = 0, index = 0;
            foreach (GameObject s in siblings)
            {
                if (s.name != go.name)
                {
                    continue;
                }
                if (s == go)
                {
                    index = same;
                }
                same++;
            }
            // A name no sibling shares gets no suffix; FindPath then reads it as index 0.
            if (same > 1)
            {
                part += "#" + index;
            }
            // Recurses up to the root, joining parts with "/".
            return parent == null ? part : PathOf(parent.gameObject) + "/" + part;
        }
        #endregion

        #region Show
        void Show()
        {
            // Both managers may be null; the state line and the data line are then written without
            // them.
            DMGameManager game = DMGameManager.Instance;
            Out.WriteLine("state: " + (game != null ? game.gameSceneState.ToString() : "(no DMGameManager)")
                + ", frame " + EngineHost.FrameCount + ", time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));

            DMDataManager data = DMDataManager.Instance;
            if (data != null)
            {
                Out.WriteLine("score " + data.GetCurrScoreNum() + ", best " + data.GetBestScoreNum()
                    + ", lives " + data.GetLifeOwnCount() + ", tutorial finished " + (data.IsTutorialFinished() ? "yes" : "no"));
            }

            // ShowPlayField reads DMPlayManager.Instance and DM3DContainer.Instance without null
            // checks; it runs only in these two states.
            if (game != null && (game.gameSceneState == DMGameSceneState.HomeToPlay || game.gameSceneState == DMGameSceneState.Play))
            {
                ShowPlayField();
            }

            // Collect lists parents before children, root by root, so labels and tappables print
            // in hierarchy order; inactive objects are collected too and filtered below.
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in EngineHost.SceneRoots)
            {
                Collect(root, all);
            }

            Out.WriteLine("labels:");
            foreach (GameObject go in all)
            {
                UILabel label = go.GetComponent<UILabel>();
                if (label != null && label.enabled && go.activeInHierarchy)
                {
                    // Newlines are written as "\n" so each label stays on one output line.
                    Out.WriteLine("  " + PathOf(go) + " = \"" + label.text.Replace("\n", "\\n") + "\"" + Hidden(go));
                }
            }

            Out.WriteLine("tappable:");
            foreach (GameObject go in all)
            {
                // The same reach tests as Tappable; an object with neither handler is left out.
                if (!go.activeInHierarchy || !HasEnabledCollider(go))
                {
                    continue;
                }
                List<string> handlers = Handlers(go);
                if (handlers.Count > 0)
                {
                    Out.WriteLine("  " + PathOf(go) + " [" + string.Join(", ", handlers) + "]" + Hidden(go));
                }
            }
        }

        // The 3D play screen the host would draw: each shape falling and not yet blocked, with the gate
        // it is over and its height above the gates, then the blocks raised in each gate.
        static void ShowPlayField()
        {
            PlayBlockContainer[] gates = DMPlayManager.Instance.arrBlockContainer;
            Out.WriteLine("play field:");
            // GetComponentsInChildren without an argument skips shapes on inactive objects.
            foreach (PlayFallingObject shape in DM3DContainer.Instance.playFallingObjContainer.GetComponentsInChildren<PlayFallingObject>())
            {
                if (!IsFalling(shape))
                {
                    continue;
                }
                int gate = GateOf(shape);
                // Height is measured from the gate's y, not from zero: a shape at y 7.5 over a
                // gate at y 2 prints "height 5.5".
                float height = shape.transform.position.y - gates[gate].transform.position.y;
                Out.WriteLine("  shape " + shape.abilityType + " over gate " + gate + ", height " + height.ToString("0.0", CultureInfo.InvariantCulture));
            }
            List<string> blocks = new List<string>();
            foreach (PlayBlockContainer container in gates)
            {
                // One count per gate, in the order of arrBlockContainer.
                blocks.Add(container.turnOnDoorCount.ToString(CultureInfo.InvariantCulture));
            }
            Out.WriteLine("  blocks raised in gates 0-4: " + string.Join(" ", blocks));
        }

        // A shape in play that is falling and not yet blocked: Shoot wakes its body, Blocked and Init
        // make it kinematic again.
        public static bool IsFalling(PlayFallingObject shape)
        {
            Rigidbody body = shape.GetComponent<Rigidbody>();
            // A shape without a Rigidbody counts as not falling.
            return !shape.isBlocked && body != null && !body.isKinematic;
        }

        // The gate a shape is over: the nearest of DMPlayManager.arrBlockContainer by x.
        public static int GateOf(PlayFallingObject shape)
        {
            PlayBlockContainer[] gates = DMPlayManager.Instance.arrBlockContainer;
            float x = shape.transform.position.x;
            // A gate replaces the current pick only when strictly nearer, so a tie goes to the
            // lower index. With gates at x 0 and x 1 and a shape at x 0.5, the gate at x 0 is
            // chosen.
            int gate = 0;
            for (int i = 1; i < gates.Length; i++)
            {
                if (Mathf.Abs(gates[i].transform.position.x - x) < Mathf.Abs(gates[gate].transform.position.x - x))
                {
                    gate = i;
                }
            }
            return gate;
        }

        // NGUI draws a widget with its alpha times the alphas of the widgets and panels above it;
        // at 0 it is not seen (the tap still reaches its collider here).
        static string Hidden(GameObject go)
        {
            // Multiplies from the object up to the root; a widget and a panel on the same object
            // both count. A widget of alpha 0.5 under a panel of alpha 0 gives 0 and is marked;
            // values under 0.001 count as 0.
            float alpha = 1f;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                UIWidget widget = t.GetComponent<UIWidget>();
                if (widget != null)
                {
                    alpha *= widget.alpha;
                }
                UIPanel panel = t.GetComponent<UIPanel>();
                if (panel != null)
                {
                    alpha *= panel.alpha;
                }
            }
            return alpha < 0.001f ? "  (not seen: alpha 0)" : string.Empty;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            // Recursion depth follows the hierarchy's depth.
            all.Add(go);
            foreach (GameObject child in Children(go))
            {
                Collect(child, all);
            }
        }

        static bool HasEnabledCollider(GameObject go)
        {
            // One enabled Collider is enough; Collider2D is a separate type and is not counted.
            foreach (Collider c in go.GetComponents<Collider>())
            {
                if (c.enabled)
                {
                    return true;
                }
            }
            return false;
        }

        // "OnClick" and/or "OnPress" when a component of the object declares them (any access, any base).
        static List<string> Handlers(GameObject go)
        {
            List<string> handlers = new List<string>();
            // Disabled components count as well, since enabled is not checked. A name is added
            // once, in the order it is first found across the components.
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                foreach (string name in new[] { "OnClick", "OnPress" })
                {
                    if (!handlers.Contains(name) && Declares(mb.GetType(), name))
                    {
                        handlers.Add(name);
                    }
                }
            }
            return handlers;
        }

        static bool Declares(Type type, string method)
        {
            // DeclaredOnly together with the BaseType walk finds private methods of base classes
            // too, which GetMethods on the derived type alone would not return. The walk stops at
            // MonoBehaviour, so Unity's own classes are not searched.
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == method)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
