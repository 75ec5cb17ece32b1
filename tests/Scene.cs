using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine with no listener left on any static event
/// by an earlier test's scene.</summary>
public abstract class Scene
{
    protected Scene()
    {
        EngineHost.Reset();
        foreach (Assembly a in new[] { typeof(GameControllerScript).Assembly, typeof(RCC_Camera).Assembly })
            foreach (Type t in a.GetTypes())
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
    }

    /// <summary>Loads the example's level with these controller numbers: Awake has run, Start not yet.</summary>
    protected static GameControllerScript Awoken(params int[] numbers)
    {
        ExampleScenes.Register(numbers);
        Application.LoadLevel(ExampleScenes.LevelIndex);
        EngineHost.Step();
        return UnityEngine.Object.FindObjectOfType<GameControllerScript>();
    }

    /// <summary>Loads the example's level with these controller numbers and runs its Start.</summary>
    protected static GameControllerScript Level(params int[] numbers)
    {
        GameControllerScript gc = Awoken(numbers);
        EngineHost.Step();
        return gc;
    }

    /// <summary>The level after control selection and engine start, in gameplay.</summary>
    protected static GameControllerScript Playing(params int[] numbers)
    {
        GameControllerScript gc = Level(numbers);
        gc.selectControls(0);
        gc.toggleEngine();
        return gc;
    }
}
