/*
 * Sets up the run. Build switches number formatting to the invariant culture and registers the
 * four scene builders with Host. Do reads one text command and acts on the loaded scene through
 * reflection, matching components by type name and fields or methods by name. The other helpers
 * build objects, colliders, bodies and prefabs for Scenes.cs. Fill and Part give each empty public
 * reference of the scene's scripts a placeholder, cached in shared under a normalized name, so
 * scripts asking for the same name get the same object. Share must run before Fill for a real
 * object to be used instead of a placeholder, and Panel only after it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands and the helpers that the scene builders share.
/// </summary>
public static partial class Game
{
    /// <summary>
    /// Keys are "TypeName:normalized name" or "Prefab:raw name". GameObject entries are stored as
    /// their Transform, so readers go through .gameObject.
    /// </summary>
    static Dictionary<string, Component> shared = new Dictionary<string, Component>();
    /// <summary>
    /// Each object handed to Prefab is kept here so that Fill also walks its hierarchy and fills
    /// its scripts' fields.
    /// </summary>
    static List<GameObject> prefabs = new List<GameObject>();

    public static void Build()
    {
        // With the invariant culture, "0.5" parses the same on every machine in wait and move, and
        // Convert.ChangeType in Set and the numbers printed by Show also use a dot.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Host.AddScene("Title", BuildTitle);
        Host.AddScene("City", BuildCity);
        Host.AddScene("Mission1New", BuildMission1New);
        Host.AddScene("Mission2New", BuildMission2New);
    }

    public static void Do(string line)
    {
        Console.WriteLine("> " + line);
        // Repeated spaces give no empty words, so a blank line yields zero words and is ignored.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;

        try
        {
            switch (words[0])
            {
                case "wait": Host.Wait(float.Parse(words[1])); break;
                case "tap": Tap(words); break;
                case "key": Host.Key(words[1]); break;
                case "move": Move(words); break;
                case "set": Set(words); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("cannot read: " + line);
        }
    }

    static void Tap(string[] words)
    {
        // The format is "tap Type.Method [argument]", so "tap A.B x" gives parts ["A", "B"] and
        // argument "x".
        string[] parts = words[1].Split('.');
        // The search covers active objects only and takes the first component whose simple type
        // name matches. If that component lacks the method, the tap fails without trying later
        // components of the same name.
        Component target = Host.SceneObjects().Where(go => go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<Component>())
            .FirstOrDefault(c => c.GetType().Name == parts[0]);
        // Only the method name is checked here; parameter count and overloads are left to
        // Host.Tap.
        if (target == null || target.GetType().GetMethods().All(method => method.Name != parts[1]))
        {
            Console.WriteLine("no active " + words[1]);
            return;
        }
        Host.Tap(target, parts[1], words.Length > 2 ? words[2] : null);
    }

    static void Move(string[] words)
    {
        GameObject go = GameObject.Find(words[1]);
        if (go == null)
        {
            Console.WriteLine("no object " + words[1]);
            return;
        }
        // The format is "move Name x y z [yaw]". The yaw sets the rotation about Y alone, and
        // without it the old rotation stays.
        go.transform.position = new Vector3(float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4]));
        if (words.Length > 5)
        {
            go.transform.rotation = Quaternion.Euler(0, float.Parse(words[5]), 0);
        }
    }

    static void Set(string[] words)
    {
        GameObject go = GameObject.Find(words[1]);
        string[] parts = words[2].Split('.');
        // The format is "set Name Type.field value", for example "set Car VehicleScript.isCar
        // true". Only fields are reached, not properties.
        Component target = go == null ? null : go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
        FieldInfo field = target == null ? null : target.GetType().GetField(parts[1]);
        if (field == null)
        {
            Console.WriteLine("no " + words[2] + " on " + words[1]);
            return;
        }
        // The text is converted to the field's type, so "true" becomes a bool and "2.5" a float.
        field.SetValue(target, Convert.ChangeType(words[3], field.FieldType));
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName + ", timeScale " + Time.timeScale + ", Money " + PlayerPrefs.GetInt("Money"));
        foreach (GameObject go in Host.SceneObjects().Where(go => go.activeInHierarchy))
        {
            // Text components whose text is empty are skipped, which keeps the listing to visible
            // labels.
            foreach (Text text in go.GetComponents<Text>().Where(text => text.text != ""))
            {
                Console.WriteLine("  " + go.name + ": " + text.text);
            }
        }
    }

    static GameObject Obj(string name, Vector3 position, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        // With a parent the position is local to it; without one it is a world position.
        go.transform.localPosition = position;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        // The box is raised by half its height so that it stands on the object's origin. A size y
        // of 2 gives a center y of 1, so the box spans 0 to 2.
        box.center = new Vector3(0, size.y / 2, 0);
        return box;
    }

    static GameObject Trigger(string name, Vector3 position, float radius, string tag, GameObject parent = null)
    {
        GameObject go = Obj(name, position, parent);
        go.tag = tag;
        // Layer 2 is the layer that the shooter's aim masks in Scenes.cs leave out (~(1 << 2)), so
        // these spheres do not catch aim rays.
        go.layer = 2;
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = true;
        return go;
    }

    static Rigidbody Body(GameObject go, bool kinematic)
    {
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = kinematic;
        return body;
    }

    static GameObject Prefab(GameObject go)
    {
        prefabs.Add(go);
        return Host.Prefab(go);
    }

    static void Share(string name, GameObject go)
    {
        // The object is stored under both kinds, so a GameObject field and a Transform field with
        // the same normalized name both resolve to it.
        shared["GameObject:" + Key(name)] = go.transform;
        shared["Transform:" + Key(name)] = go.transform;
    }

    static GameObject Panel(string name)
    {
        // The entry must already exist, through Share or a GameObject field met by Fill, or the
        // dictionary throws KeyNotFoundException. Panel("gamePanel") reads "GameObject:game".
        return shared["GameObject:" + Key(name)].gameObject;
    }

    static string Key(string name)
    {
        // Lowercases, drops "panel" and shortens "button", so "gamePanel" becomes "game" and
        // "StartButton" becomes "startbtn".
        return name.ToLowerInvariant().Replace("panel", "").Replace("button", "btn");
    }

    /// <summary>
    /// Gives every public reference that the scene left empty a plain object, shared by name
    /// across scripts: panels and other GameObjects start hidden, a "...Prefab" field gets a
    /// prefab, a script type gets the scene's one.
    /// </summary>
    static void Fill()
    {
        // The scene's objects plus each registered prefab with all its descendants.
        List<GameObject> all = Host.SceneObjects().ToList();
        foreach (GameObject prefab in prefabs)
        {
            Walk(prefab.transform, all);
        }

        foreach (MonoBehaviour script in all.SelectMany(go => go.GetComponents<MonoBehaviour>()).ToList())
        {
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                // Fields ending in "Clone", value types and fields already set are left alone, so
                // values set by the builders are kept. Strings and other reference types that are
                // neither arrays nor GameObject or Component stay null.
                if (field.Name.EndsWith("Clone") || type.IsValueType || field.GetValue(script) != null)
                    continue;

                if (type.IsArray)
                {
                    // Arrays get length 0 and are never filled with elements.
                    field.SetValue(script, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    field.SetValue(script, Part(field.Name, type, all));
                }
            }
        }
    }

    static void Walk(Transform transform, List<GameObject> all)
    {
        // Adds the root first, then each child depth-first.
        all.Add(transform.gameObject);
        foreach (Transform child in transform)
        {
            Walk(child, all);
        }
    }

    static object Part(string name, Type type, List<GameObject> all)
    {
        // A GameObject field named like "bulletPrefab" gets the prefab named "bullet". The name is
        // not passed through Key, so "BulletPrefab" and "bulletPrefab" make two prefabs.
        if (type == typeof(GameObject) && name.EndsWith("Prefab"))
        {
            name = name.Substring(0, name.Length - "Prefab".Length);
            if (!shared.ContainsKey("Prefab:" + name))
            {
                shared["Prefab:" + name] = Prefab(new GameObject(name)).transform;
            }
            return shared["Prefab:" + name].gameObject;
        }

        if (typeof(MonoBehaviour).IsAssignableFrom(type))
        {
            // Uses the first existing component of that type or a subtype. The holder made
            // otherwise is not stored in shared or added to all, so each such field gets its own
            // holder. Deactivating it keeps it out of tap and show.
            Component found = all.Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null);
            if (found == null)
            {
                GameObject holder = new GameObject(name);
                found = holder.AddComponent(type);
                holder.SetActive(false);
            }
            return found;
        }

        // A Text field named "scoreText" uses the key "Text:scoretext".
        string key = type.Name + ":" + Key(name);
        if (!shared.ContainsKey(key))
        {
            GameObject go = new GameObject(name);
            if (type == typeof(GameObject))
            {
                // Placeholder GameObjects get a CanvasGroup and start inactive, which is why the
                // builders reactivate their panels after Fill.
                go.AddComponent<CanvasGroup>();
                go.SetActive(false);
            }
            // GameObject and Transform kinds are cached as the bare transform; any other component
            // type is added to the new object.
            shared[key] = type == typeof(GameObject) || typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
        }
        Component part = shared[key];
        return type == typeof(GameObject) ? part.gameObject : (object)part;
    }
}
