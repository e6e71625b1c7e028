// Stand-in for the Unity engine (not Unity itself): the object model that the game's scripts and
// the host use. GameObjects hold components and a transform hierarchy; activating, deactivating
// and enabling call the scripts' Awake, OnEnable and OnDisable as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null check in this stub, unlike Unity, whose bool conversion also gives false for
        /// an object that has been destroyed.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        /// <summary>The first component of that type on an active GameObject of the loaded scene.</summary>
        public static Object FindObjectOfType(Type type) => Engine.Components().FirstOrDefault(type.IsInstanceOfType);

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Components().OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            if (!value) Engine.Deactivating(this);
            activeSelf = value;
            if (value) Engine.Activated(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Each component gets its own copy of the GameObject's name, set once here, so
            // renaming one later leaves the other unchanged; in Unity a component's name is its
            // GameObject's name.
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Depth first over this object and its children, active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            for (int i = 0; i < transform.childCount; i++)
            {
                var found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToList()) Engine.Send(component, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awake, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (awake && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing in this stub, unlike Unity, where StartCoroutine returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, null, routine);

        public void StartCoroutine(string methodName)
        {
            var method = Engine.Method(GetType(), methodName);
            if (method == null) Debug.Log("Error: coroutine '" + methodName + "' couldn't be started, " + GetType().Name + " has no such method");
            else Engine.StartRoutine(this, methodName, (IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(string methodName) => Engine.StopRoutines(r => r.owner == this && r.name == methodName);

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    /// <summary>Position and rotation, local to the parent; no scale.</summary>
    public class Transform : Component
    {
        Vector3 localPosition;
        Quaternion localRot = Quaternion.identity;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        /// <summary>Setting it keeps the world pose, as Unity does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                SetPositionAndRotation(worldPosition, worldRotation);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRot : parent.rotation * localRot;
            set => localRot = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);

        /// <summary>Turns the forward (z) axis toward the target, keeping up as the world's up.</summary>
        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation = Quaternion.Euler((float)(-Math.Asin(d.y / d.magnitude) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }
}
