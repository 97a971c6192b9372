// Stand-in for UnityEngine.Transform (Unity engine, not rebuilt): the parent/child tree, local and world
// position, rotation and scale through the parents' full transforms, Find by name or path.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue = Vector3.zero;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
        public Quaternion localRotation { get => localRotationValue; set => localRotationValue = value; }
        public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }
        public Vector3 localEulerAngles { get => localRotationValue.eulerAngles; set => localRotationValue = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue);
            set => localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue;
            set => localRotationValue = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// This is internal here, while Unity's lossyScale is a public read-only property.
        /// </summary>
        internal Vector3 lossyScale => parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue);

        /// <summary>World position, rotation and scale in one walk (the scale ignores skew, as lossyScale does).</summary>
        internal void World(out Vector3 pos, out Quaternion rot, out Vector3 scale)
        {
            if (parentTransform == null) { pos = localPositionValue; rot = localRotationValue; scale = localScaleValue; return; }
            parentTransform.World(out Vector3 pp, out Quaternion pr, out Vector3 ps);
            pos = pp + pr * Vector3.Scale(ps, localPositionValue);
            rot = pr * localRotationValue;
            scale = Vector3.Scale(ps, localScaleValue);
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localRotationValue * Vector3.Scale(localScaleValue, p) + localPositionValue;
            return parentTransform == null ? v : parentTransform.TransformPoint(v);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotationValue) * (p - localPositionValue);
            return new Vector3(Div(v.x, localScaleValue.x), Div(v.y, localScaleValue.y), Div(v.z, localScaleValue.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        /// <summary>Setting the parent keeps the world position, rotation and (approximately) scale, as Unity does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (value == parentTransform) return;
                for (Transform t = value; t != null; t = t.parentTransform) if (t == this) return;
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                bool wasActive = go.activeInHierarchy;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = pos;
                rotation = rot;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScaleValue = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                if (value != null && value.go.inScene != go.inScene) EngineHost.SetInScene(go, value.go.inScene);
                if (wasActive != go.activeInHierarchy) EngineHost.Activate(go);
            }
        }

        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        /// <summary>A child by name, or a descendant by path ("a/b"); inactive children are found too.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.go.name == part && !c.go.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }
}
