using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Steps the engine stand-in's player loop with a fixed time step, and gives each test class a
/// fresh persistent data folder.
/// </summary>
public static class Frames
{
    public const float Step = 0.05f;

    public static void Until(Func<bool> done, float maxSeconds = 30f)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < maxSeconds, "timed out");
            PlayerLoop.Step(Step);
            System.Threading.Thread.Sleep(1);
        }
    }

    public static void For(float seconds)
    {
        for (float t = 0; t < seconds; t += Step)
        {
            PlayerLoop.Step(Step);
        }
    }

    public static void Run(MonoBehaviour owner, IEnumerator routine, float maxSeconds = 30f)
    {
        bool done = false;
        owner.StartCoroutine(wrap(routine, () => done = true));
        Until(() => done, maxSeconds);
    }

    static IEnumerator wrap(IEnumerator routine, Action done)
    {
        yield return routine;
        done();
    }

    public static string FreshDataFolder()
    {
        var path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, path);
        return path;
    }
}
