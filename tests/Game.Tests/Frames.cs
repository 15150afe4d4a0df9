using System;
using System.Collections;
using System.IO;
using System.Reflection;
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

    /// <summary>
    /// A new start of the program: every object of the last test, kept across scenes or not,
    /// is gone, and the save is an empty folder.
    /// </summary>
    public static string FreshDataFolder()
    {
        var roots = (System.Collections.Generic.List<GameObject>)typeof(GameObject).GetField("s_roots", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        foreach (var root in roots.ToArray())
        {
            UnityEngine.Object.DestroyImmediate(root);
        }
        DSAudioClipBox.ResetSceneAudioClips();
        Time.timeScale = 1f;
        var path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, path);
        return path;
    }
}
