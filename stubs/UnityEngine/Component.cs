// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and the coroutine types (Unity engine, not
// rebuilt). The life cycle and the coroutine scheduler they rely on live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour b) EngineHost.Refresh(b);
            }
        }
        /// <summary>
        /// Internal in this stub, while Unity's Behaviour.isActiveAndEnabled is public to game
        /// code.
        /// </summary>
        internal bool isActiveAndEnabled => enabledValue && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => Coroutines.Start(this, methodName, false, null);
        public Coroutine StartCoroutine(string methodName, object value) => Coroutines.Start(this, methodName, true, value);
        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.method == methodName);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: what StartCoroutine returns, and what a coroutine may yield to wait for it.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly List<IEnumerator> routines = new List<IEnumerator>();
        internal bool done;
        internal float waitUntil = float.NegativeInfinity;
        internal bool waitEndOfFrame;
        internal Coroutine waitFor;
        internal int lastStepFrame = -1;
        internal Coroutine() { }
    }
}
