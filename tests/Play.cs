using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's scene and the game's statics are global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads one of the example's scenes on a clean engine, with the game's statics back at their
/// defaults, plays commands as the example reads them, and fails a test that logged an exception.
/// </summary>
public abstract class Play : IDisposable
{
    protected static void Launch(int scene)
    {
        Assert.Empty(Host.exceptions);
        Host.Reset();
        foreach (FieldInfo field in typeof(GameManager).Assembly.GetTypes()
            .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(field => !field.IsInitOnly && !field.IsLiteral && !field.FieldType.ContainsGenericParameters))
        {
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        Game.Build();
        Host.Load(scene);
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Game.Do(line);
        }
    }

    /// <summary>Drives the car to each point in turn, a few frames at each.</summary>
    protected static void Drive(float x, params float[] zs)
    {
        foreach (float z in zs)
        {
            Do("move Car " + x + " 0 " + z, "wait 0.06");
        }
    }

    /// <summary>Walks into the city's mission trigger near the point and presses Start.</summary>
    protected static void Select(float x, float z)
    {
        Do("wait 0.1", "move Player " + x + " 0 " + z, "wait 0.06", "tap MissionManager.MissionStart", "wait 0.06");
    }

    protected static void EnterCar()
    {
        Do("move Player 8 0 0", "wait 0.06", "tap GameManager.EnterVehicle", "wait 0.06");
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
    }

    protected static string Rgba(Color color)
    {
        Color32 c = color;
        return c.r + "," + c.g + "," + c.b + "," + c.a;
    }

    protected static float[] Every20(int count)
    {
        return Enumerable.Range(1, count).Select(i => 20f * i).ToArray();
    }

    protected static GameObject Obj(string name)
    {
        return Host.SceneObjects().First(go => go.name == name);
    }

    protected static T Get<T>(string name)
    {
        return Host.SceneObjects().Where(go => go.name == name).Select(go => go.GetComponent<T>()).First(part => part != null);
    }

    protected static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    protected static bool Shown(string name)
    {
        return Obj(name).activeInHierarchy;
    }

    protected static int Count(string name)
    {
        return Host.SceneObjects().Count(go => go.name == name);
    }

    public void Dispose()
    {
        Exception[] logged = Host.exceptions.ToArray();
        Host.exceptions.Clear();
        Assert.Empty(logged);
    }
}
