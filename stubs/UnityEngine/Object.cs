// A stand-in for the Unity engine: its objects, components and coroutines, with the members that
// src/ calls and the few that let a caller see the result.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.SetParent(null, false);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class GameObject : Object
    {
        public string name;
        List<Component> _components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Calls the new component's Awake, which scripts declare private, as the engine does.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            _components.Add(component);
            MethodInfo awake = typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (awake != null)
            {
                awake.Invoke(component, null);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (var component in _components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        /// <summary>
        /// There are no world positions here, so worldPositionStays changes nothing.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
            }
        }
    }

    public class Coroutine
    {
    }

    public class MonoBehaviour : Component
    {
        static List<IEnumerator> _running = new List<IEnumerator>();

        /// <summary>
        /// Runs the routine at once to its first yield; RunFrame then steps it once a frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                _running.Add(routine);
            }
            return new Coroutine();
        }

        /// <summary>
        /// Stand-in only, in place of the engine's frame loop: one frame, in which each running
        /// routine takes one step. Returns whether any routine still runs.
        /// </summary>
        public static bool RunFrame()
        {
            var routines = _running.ToArray();
            _running.Clear();
            foreach (var routine in routines)
            {
                if (routine.MoveNext())
                {
                    _running.Add(routine);
                }
            }
            return _running.Count > 0;
        }
    }
}
