// Stands in for the Unity engine: objects, components, the scene and its frame loop.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string ownName;

        public virtual string name { get { return ownName; } set { ownName = value; } }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object Instantiate(Object original)
        {
            Transform source = ((GameObject)original).transform;
            return Instantiate(original, source.position, source.rotation);
        }

        /// <summary>
        /// Clones a game object and its components, with their field values, into the scene.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.tag = source.tag;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = source.transform.localScale;
            // Copies only this object's own components, with a shallow field copy, and no child
            // objects; Unity's Instantiate clones the whole hierarchy.
            for (int i = 1; i < source.components.Count; i++)
            {
                Component copy = (Component)source.components[i].MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                clone.components.Add(copy);
            }
            return clone;
        }

        /// <summary>
        /// Takes effect at once and leaves child objects in the scene; Unity destroys at the end of
        /// the frame and takes the children with it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.Scene.Remove(gameObject);
                foreach (Component c in gameObject.components)
                {
                    c.destroyed = true;
                }
            }
            obj.destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public Transform transform { get; private set; }

        /// <summary>
        /// A new object joins the current scene; one built with inScene false is a prefab, seen
        /// only through its clones.
        /// </summary>
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                Engine.Scene.Add(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Finds a scene object by its name, or by a "Parent/Child" path.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject gameObject in Engine.Scene)
            {
                Transform t = gameObject.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0)
                {
                    return gameObject;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The host's side: the current scene's objects and the frame loop.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> Scene = new List<GameObject>();

        public static void NewScene()
        {
            foreach (GameObject gameObject in Scene.ToArray())
            {
                Object.Destroy(gameObject);
            }
        }

        /// <summary>
        /// One frame: Start for behaviours not yet started, then every Update, then every
        /// LateUpdate; the input given for the frame is then cleared.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in Scene)
            {
                foreach (Component c in gameObject.components)
                {
                    if (c is MonoBehaviour behaviour)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            // Only Start, Update and LateUpdate are called; Unity also sends Awake and OnEnable
            // when an object is created, and FixedUpdate on physics steps.
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started == false && behaviour.enabled)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Call(behaviour, "Update");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Call(behaviour, "LateUpdate");
            }
            Input.EndFrame();
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || behaviour == null || behaviour.enabled == false)
            {
                return;
            }
            try
            {
                m.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
