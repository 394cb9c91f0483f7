// Stand-in for Unity's Object: names, destroyed-equals-null, deferred Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object o) => !Dead(o);

        public static bool operator ==(Object a, Object b)
        {
            bool deadA = Dead(a), deadB = Dead(b);
            if (deadA || deadB)
            {
                return deadA && deadB;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => id;

        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                Host.pendingDestroy.Add(obj);
            }
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Component asComponent = original as Component;
            GameObject source = asComponent != null ? asComponent.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var sources = new List<GameObject>();
            source.Tree(sources);
            foreach (GameObject go in sources)
            {
                var copy = new GameObject(go.name, false);
                copy.tag = go.tag;
                copy.layer = go.layer;
                copy.active = go.active;
                map[go] = copy;
                foreach (Component c in go.components)
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.go = copy;
                    copy.components.Add(cc);
                    if (cc is Transform)
                    {
                        copy.transformRef = (Transform)cc;
                    }
                    map[c] = cc;
                }
            }
            foreach (GameObject go in sources)
            {
                for (int i = 0; i < go.components.Count; i++)
                {
                    CopyFields(go.components[i], (Component)map[go.components[i]], map);
                }
                Transform t = go.transform, ct = ((GameObject)map[go]).transform;
                ct.localPosition = t.localPosition;
                ct.localRotation = t.localRotation;
                if (go != source)
                {
                    ct.parentRef = (Transform)map[t.parentRef];
                    ct.parentRef.children.Add(ct);
                }
            }
            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            foreach (GameObject go in sources)
            {
                Host.scene.Add((GameObject)map[go]);
            }
            Host.AwakeNow(root);
            return asComponent != null ? map[asComponent] : root;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Type stop = from is Transform ? typeof(Transform) : typeof(Component);
            for (Type t = from.GetType(); t != stop; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Copies every instance field that is not readonly, private or public,
                    // serialized or not, while Unity clones only serialized fields.
                    if (!f.IsInitOnly)
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        /// <summary>
        /// References into the copied tree point to the copies, and arrays and Lists get fresh
        /// copies. Any other reference value, such as a plain serializable class, stays shared
        /// between original and clone, where Unity would give the clone its own copy.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
