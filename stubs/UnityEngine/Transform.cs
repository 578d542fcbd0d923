// Stand-in for Unity's engine: Transform (hierarchy, local and world values).
// Written for this project from its callers; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Quaternion _localRotation = Quaternion.identity;
        // A rotation set as angles reads back as the same angles, as in Unity's Inspector.
        Vector3? _localEuler;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent => _parent;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            // With worldPositionStays this stub restores only world position and rotation and
            // leaves localScale as it was, whereas Unity also adjusts the local scale to keep the
            // world scale.
            if (!worldPositionStays) return;
            this.position = position;
            this.rotation = rotation;
        }

        Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition);
            set => localPosition = _parent == null ? value : Vector3.Scale(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), Vector3.Inverse(_parent.lossyScale));
        }

        public Quaternion localRotation
        {
            get => _localRotation;
            set { _localRotation = value; _localEuler = null; }
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            get => _localEuler ?? _localRotation.eulerAngles;
            set { _localRotation = Quaternion.Euler(value); _localEuler = value; }
        }

        public Vector3 eulerAngles
        {
            get => _parent == null ? localEulerAngles : rotation.eulerAngles;
            set
            {
                if (_parent == null) localEulerAngles = value;
                else rotation = Quaternion.Euler(value);
            }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void LookAt(Transform target)
        {
            if (target.position != position) rotation = Quaternion.LookRotation(target.position - position);
        }

        public void Rotate(Vector3 eulers) => localRotation = _localRotation * Quaternion.Euler(eulers);

        public void Translate(Vector3 translation) => position += rotation * translation;
    }
}
