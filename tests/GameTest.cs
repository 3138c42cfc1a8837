using UnityEngine;
using Xunit;

// The engine's scene is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Tests start from the example's scenes and run them by the stand-in's frame step.</summary>
public abstract class GameTest
{
    protected const float Frame = 1f / 60f;

    protected GameTest() => Random.InitState(1);

    protected static void Run(float seconds)
    {
        for (int i = (int)System.MathF.Round(seconds / Frame); i > 0; i--)
        {
            Engine.Step(Frame);
        }
    }

    protected static void Hold(string axis, float value, float seconds)
    {
        Input.SetAxis(axis, value);
        Run(seconds);
        Input.SetAxis(axis, 0f);
    }

    protected static void Click(float held)
    {
        Input.SetMouseButton(1, true);
        Run(held);
        Input.SetMouseButton(1, false);
        Run(Frame);
    }

    protected static T Find<T>() => Object.FindAnyObjectByType<T>();

    protected static T Get<T>(Object target, string field) => Engine.Get<T>(target, field);

    protected static GameObject Spawn(string prefab, Vector3 position) =>
        Object.Instantiate(Get<GameObject>(Find<Spawner>(), prefab), position, Quaternion.identity);
}
