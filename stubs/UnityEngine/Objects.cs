// Stand-in for the Unity engine, which can't run here: objects, components and the message
// methods (Awake, OnEnable, Start, Update, LateUpdate, OnGUI) found on scripts by name.
// No hierarchy: an object's active state is its own.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object o) => (object)o != null;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal virtual void Refresh()
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool isActive = true;

        /// <summary>Creates the object, active, in the current scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            StandIn.Objects.Add(this);
        }

        public Transform transform { get; }

        public bool active
        {
            get => isActive;
            set
            {
                isActive = value;
                foreach (var component in components.ToArray()) component.Refresh();
            }
        }

        public bool activeInHierarchy => isActive;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            component.Refresh();
            return component;
        }

        public Component GetComponent(System.Type type) => components.Find(type.IsInstanceOfType);

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Refresh();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        bool awoken, enableSent;
        internal bool started;

        internal bool Live => enabled && gameObject.active;

        /// <summary>Awake once when the object is first active; OnEnable each time it becomes active and enabled.</summary>
        internal override void Refresh()
        {
            if (StandIn.Building) return;
            if (gameObject.active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (Live && !enableSent)
            {
                enableSent = true;
                Send("OnEnable");
            }
            else if (!Live) enableSent = false;
        }

        internal void Send(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke(this, null);

        /// <summary>Calls the method once the delay has passed in scaled time, in a later frame.</summary>
        public void Invoke(string methodName, float time) => StandIn.Invokes.Add(new StandIn.Call(this, methodName, Time.now + time, StandIn.FrameCount));

        public void CancelInvoke() => StandIn.Invokes.RemoveAll(call => call.Target == this);

        public static void print(object message) => System.Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);

        public Vector3 eulerAngles
        {
            get => rotation.Angles();
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        /// <summary>Turns in the object's own space.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        /// <summary>Moves in the object's own space.</summary>
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }
}
