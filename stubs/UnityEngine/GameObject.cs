// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal bool activeFlag = true;
        [NonSerialized] internal bool prefabRoot;
        [NonSerialized] internal bool dontDestroy;
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            objName = name;
            EngineLoop.objects.Add(this);
            if (EngineLoop.holding > 0)
            {
                EngineLoop.held.Add(this);
            }
            // Every object here gets a RectTransform, unlike Unity, where a new GameObject gets a
            // plain Transform.
            transform = (Transform)Attach(new RectTransform());
        }

        /// <summary>Stand-in only: a template that never runs and that scene loads keep; its Instantiate'd copies run.</summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefabRoot = true;
            return go;
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        public bool activeInHierarchy
        {
            get { return activeFlag && (transform.parentT == null || transform.parentT.go.activeInHierarchy); }
        }

        internal bool InPrefab
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    if (t.go.prefabRoot)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal GameObject Root
        {
            get
            {
                Transform t = transform;
                while (t.parentT != null)
                {
                    t = t.parentT;
                }
                return t.go;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeFlag = value;
            EngineLoop.HierarchyChanged(this, was);
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            EngineLoop.components.Add(c);
            if (EngineLoop.holding > 0 && c is Behaviour b)
            {
                b.deferred = true;
                if (!EngineLoop.held.Contains(this))
                {
                    EngineLoop.held.Add(this);
                }
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = Attach((Component)Activator.CreateInstance(componentType, true));
            if (!IsStub(componentType))
            {
                // Unity's AddComponent leaves object-reference fields null; here they are filled
                // before the component is activated.
                FillBlanks(c);
            }
            if (c is Behaviour b && !b.deferred)
            {
                EngineLoop.Activate(b);
            }
            return c;
        }

        /// <summary>As a wired scene: null serialized Unity-object fields get blank objects, null arrays, lists and strings empty ones.</summary>
        static void FillBlanks(Component c)
        {
            for (Type t = c.GetType(); !IsStub(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(c) != null)
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(GameObject))
                    {
                        v = Child(c, f.Name);
                    }
                    else if (ft == typeof(Transform) || ft == typeof(RectTransform))
                    {
                        v = Child(c, f.Name).transform;
                    }
                    else if (typeof(Object).IsAssignableFrom(ft) && IsStub(ft) && !ft.IsAbstract)
                    {
                        if (typeof(Component).IsAssignableFrom(ft))
                        {
                            v = Child(c, f.Name).AddComponent(ft);
                        }
                        else
                        {
                            Object o = (Object)Activator.CreateInstance(ft, true);
                            o.objName = f.Name;
                            v = o;
                        }
                    }
                    else if (ft == typeof(string))
                    {
                        v = "";
                    }
                    else if (ft.IsArray)
                    {
                        v = Array.CreateInstance(ft.GetElementType(), 0);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        v = Activator.CreateInstance(ft);
                    }
                    if (v != null)
                    {
                        f.SetValue(c, v);
                    }
                }
            }
        }

        static GameObject Child(Component c, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(c.transform, false);
            return go;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in comps)
            {
                if (c is T found)
                {
                    list.Add(found);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(list);
            return list.ToArray();
        }

        /// <summary>The components on this object and its descendants that are active in the hierarchy.</summary>
        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            Collect(this, results);
        }

        static void Collect<T>(GameObject go, List<T> results)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            results.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                Collect(child.go, results);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            go.GetComponentsInChildren(results);
        }
    }

    public class Behaviour : Component
    {
        bool en = true;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool enableCalled;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool deferred;

        /// <summary>Toggling calls OnEnable / OnDisable when the object is live and active.</summary>
        public bool enabled
        {
            get { return en; }
            set
            {
                if (en == value)
                {
                    return;
                }
                en = value;
                if (value)
                {
                    EngineLoop.Activate(this);
                }
                else
                {
                    EngineLoop.Deactivate(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartRoutine(this, routine);
        }

        /// <summary>Stops the coroutine started with this very enumerator.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            // All routines are searched, not only those of this behaviour as in Unity, so the same
            // enumerator started on another behaviour is stopped too.
            foreach (Coroutine co in EngineLoop.routines)
            {
                if (ReferenceEquals(co.routine, routine))
                {
                    co.done = true;
                }
            }
        }
    }
}
