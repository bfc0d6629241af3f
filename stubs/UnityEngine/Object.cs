// Stand-in for Unity's UnityEngine.Object: names, the destroyed-equals-null rule, Instantiate, Destroy, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string objName = "";
        [NonSerialized] internal bool destroyed;

        /// <summary>A component's name is its GameObject's.</summary>
        public string name
        {
            get
            {
                Component c = this as Component;
                return c != null && c.go != null ? c.go.objName : objName;
            }
            set
            {
                Component c = this as Component;
                if (c != null && c.go != null)
                {
                    c.go.objName = value;
                }
                else
                {
                    objName = value;
                }
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed;
            bool bn = (object)b == null || b.destroyed;
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroyed at the end of the current frame (of the next one when called between frames).</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj != null)
            {
                EngineLoop.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, EngineLoop.now + t));
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go != null)
            {
                go.Root.dontDestroy = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in EngineLoop.components)
            {
                if (c is T found && !c.destroyed && c.go.activeInHierarchy && !c.go.InPrefab)
                {
                    return found;
                }
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original);
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original);
        }

        /// <summary>Copies the hierarchy and the components' fields, pointing references inside it at the copies.</summary>
        static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                // An object outside a GameObject hierarchy gets a shallow MemberwiseClone here
                // that keeps the original's name and shares its arrays and lists, while Unity's
                // Instantiate copies the serialized data into new containers and appends (Clone)
                // to the name.
                return (Object)original.MemberwiseClone();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            EngineLoop.holding++;
            try
            {
                GameObject copy = CopyTree(src, null, map);
                copy.objName = src.objName + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
            }
            finally
            {
                EngineLoop.Release();
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.objName);
            go.activeFlag = src.activeFlag;
            go.layer = src.layer;
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.comps)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                }
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                CopyTree(child.go, go.transform, map);
            }
            return go;
        }

        internal static bool IsStub(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        /// <summary>The fields Unity serializes on a game script: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null; t = t.BaseType)
            {
                bool stub = IsStub(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!stub && !Serialized(f)) || !Copyable(f.FieldType))
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        /// <summary>What Unity would serialize: primitives, strings, enums, structs, Unity objects, arrays and lists of those.</summary>
        static bool Copyable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return Copyable(t.GetElementType());
            }
            // A field whose type is a plain class, even one marked [Serializable], is not copied
            // and keeps the copy's constructor value, whereas Unity serializes such classes into
            // the copy.
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0]);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    n.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return n;
            }
            if (v is IList l)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l)
                {
                    n.Add(CopyValue(x, map));
                }
                return n;
            }
            return v;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }
}
