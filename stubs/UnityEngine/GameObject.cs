// Stand-in for Unity's GameObject: a named, tagged, layered holder of components in the scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool active = true;
        internal bool prefab;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object") : this(name, true)
        {
            Host.scene.Add(this);
        }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform)
            {
                transformRef = new Transform();
                transformRef.go = this;
                components.Add(transformRef);
            }
        }

        public Transform transform => transformRef;

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transformRef.parentRef;
                return active && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Only sets the flag. Unlike Unity, which sends OnEnable or OnDisable at once, no script
        /// message runs here.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => InChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => InChildren<T>().ToArray();

        IEnumerable<T> InChildren<T>() => Tree(new List<GameObject>()).Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>();

        internal List<GameObject> Tree(List<GameObject> into)
        {
            into.Add(this);
            foreach (Transform child in transformRef.children)
            {
                child.gameObject.Tree(into);
            }
            return into;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Unlike Unity, the new component's Awake is not called here. It waits for the host's next
        /// wake pass.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            Transform replacement = c as Transform;
            if (replacement != null)
            {
                Transform old = transformRef;
                replacement.localPosition = old.localPosition;
                replacement.localRotation = old.localRotation;
                replacement.parentRef = old.parentRef;
                replacement.children.AddRange(old.children);
                foreach (Transform child in old.children)
                {
                    child.parentRef = replacement;
                }
                if (old.parentRef != null)
                {
                    List<Transform> siblings = old.parentRef.children;
                    siblings[siblings.IndexOf(old)] = replacement;
                }
                components[components.IndexOf(old)] = replacement;
                old.destroyed = true;
                transformRef = replacement;
                return c;
            }
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Matches the whole name only, while Unity also accepts a slash-separated path.
        /// </summary>
        public static GameObject Find(string name) => Host.scene.FirstOrDefault(go => !go.destroyed && go.name == name && go.activeInHierarchy);

        /// <summary>
        /// An undefined tag just gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.scene.FirstOrDefault(go => !go.destroyed && go.tag == tag && go.activeInHierarchy);
    }
}
