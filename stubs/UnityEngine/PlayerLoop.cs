// Stand-in for the engine's player: runs frames and reads the typed commands wait, call, screen and quit.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        class Scheduled
        {
            public MonoBehaviour owner;
            public string methodName;
            public Object target;
            public float time;
        }

        static readonly List<Scheduled> s_invokes = new List<Scheduled>();
        static readonly List<Scheduled> s_destroys = new List<Scheduled>();
        static readonly List<AsyncOperation> s_operations = new List<AsyncOperation>();
        static bool s_inFrame;

        internal static bool s_quit;

        internal static void ScheduleDestroy(Object target, float delay)
        {
            s_destroys.Add(new Scheduled { target = target, time = Time.time + delay });
        }

        internal static void ScheduleInvoke(MonoBehaviour owner, string methodName, float delay)
        {
            s_invokes.Add(new Scheduled { owner = owner, methodName = methodName, time = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            s_invokes.RemoveAll(x => x.owner == (object)owner && (methodName == null || x.methodName == methodName));
        }

        internal static AsyncOperation Schedule(Action work)
        {
            var operation = new AsyncOperation { m_work = work };
            s_operations.Add(operation);
            return operation;
        }

        /// <summary>Runs one frame that lasts the given unscaled seconds.</summary>
        public static void Step(float unscaledSeconds)
        {
            if (s_inFrame)
            {
                return;
            }
            s_inFrame = true;
            try
            {
                Time.advance(unscaledSeconds);

                foreach (var operation in s_operations.ToArray())
                {
                    s_operations.Remove(operation);
                    operation.complete();
                }

                foreach (var invoke in s_invokes.ToArray())
                {
                    if (invoke.time <= Time.time && s_invokes.Remove(invoke) && invoke.owner)
                    {
                        Lifecycle.Call(invoke.owner, invoke.methodName);
                    }
                }

                var behaviours = Lifecycle.s_behaviours.ToArray();
                foreach (var mb in behaviours)
                {
                    if (!mb.m_started && mb.isActiveAndEnabled)
                    {
                        mb.m_started = true;
                        if (Lifecycle.Call(mb, "Start") is System.Collections.IEnumerator routine)
                        {
                            mb.StartCoroutine(routine);
                        }
                    }
                }
                foreach (var mb in behaviours)
                {
                    if (mb.m_started && mb.isActiveAndEnabled)
                    {
                        Lifecycle.Call(mb, "Update");
                    }
                }

                Coroutine.Tick();

                foreach (var mb in behaviours)
                {
                    if (mb.m_started && mb.isActiveAndEnabled)
                    {
                        Lifecycle.Call(mb, "LateUpdate");
                    }
                }

                foreach (var destroy in s_destroys.ToArray())
                {
                    if (destroy.time <= Time.time && s_destroys.Remove(destroy))
                    {
                        Object.DestroyImmediate(destroy.target);
                    }
                }

                PlayerPrefs.Save();
            }
            finally
            {
                s_inFrame = false;
            }
        }

        /// <summary>Runs frames for the given seconds of real time, at the target frame rate.</summary>
        public static void Run(float seconds)
        {
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            var frame = TimeSpan.FromSeconds(1.0 / rate);
            var clock = Stopwatch.StartNew();
            var last = clock.Elapsed;
            while (!s_quit && clock.Elapsed.TotalSeconds < seconds)
            {
                var now = clock.Elapsed;
                Step((float)Math.Min((now - last).TotalSeconds, 1.0 / 3.0));
                last = now;
                var wait = now + frame - clock.Elapsed;
                if (wait > TimeSpan.Zero)
                {
                    System.Threading.Thread.Sleep(wait);
                }
            }
        }

        /// <summary>Reads one command a line until quit or the end of input.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!s_quit && (line = input.ReadLine()) != null)
            {
                var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                {
                    continue;
                }
                switch (words[0])
                {
                    case "wait":
                        Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "call":
                        output.WriteLine(Call(words[1], words.Skip(2).ToArray()));
                        Step(0f);
                        break;
                    case "screen":
                        foreach (var text in Screen())
                        {
                            output.WriteLine(text);
                        }
                        break;
                    case "quit":
                        s_quit = true;
                        break;
                    default:
                        output.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
        }

        /// <summary>Every active Text, as "path: text".</summary>
        public static List<string> Screen()
        {
            var lines = new List<string>();
            foreach (var go in GameObject.AllActive())
            {
                foreach (var text in go.GetComponents<UI.Text>())
                {
                    if (text.enabled)
                    {
                        lines.Add(go.transform.GetPath() + ": " + text.text);
                    }
                }
            }
            return lines;
        }

        /// <summary>Calls a public method on the first active component of the type, as a button wired to it does.</summary>
        public static string Call(string typeAndMethod, string[] args)
        {
            int dot = typeAndMethod.LastIndexOf('.');
            string typeName = typeAndMethod.Substring(0, dot);
            string methodName = typeAndMethod.Substring(dot + 1);
            foreach (var go in GameObject.AllActive())
            {
                foreach (var c in go.m_components)
                {
                    if (c.GetType().Name != typeName && c.GetType().FullName != typeName)
                    {
                        continue;
                    }
                    var method = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                    if (method == null)
                    {
                        return "no method " + typeAndMethod + " with " + args.Length + " arguments";
                    }
                    var parameters = method.GetParameters();
                    var values = new object[args.Length];
                    for (int i = 0; i < args.Length; i++)
                    {
                        var type = parameters[i].ParameterType;
                        values[i] = type.IsEnum ? Enum.Parse(type, args[i]) : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
                    }
                    try
                    {
                        method.Invoke(c, values);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                        return "failed: " + typeAndMethod;
                    }
                    return "called " + typeAndMethod;
                }
            }
            return "no active " + typeName;
        }
    }
}
