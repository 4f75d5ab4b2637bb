using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test body in its own load context, so the game's statics (singletons, events, the
/// engine's objects) start fresh, as on a new start of the app; and boots it through the host.
/// </summary>
public static class Sandbox
{
    class Context : AssemblyLoadContext
    {
        readonly string m_Dir;
        public Context(string dir) { m_Dir = dir; }
        protected override Assembly Load(AssemblyName name)
        {
            if (name.Name.StartsWith("xunit")) return null;
            string path = Path.Combine(m_Dir, name.Name + ".dll");
            return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }

    /// <summary>Runs each static test body in a fresh context, then removes the test's data folders.</summary>
    public static void Run(params Action[] bodies)
    {
        string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        AppContext.SetData("Sandbox.root", root);
        try
        {
            foreach (Action body in bodies) RunIsolated(body);
        }
        finally
        {
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
    }

    static void RunIsolated(Action body)
    {
        MethodInfo method = body.Method;
        string dir = Path.GetDirectoryName(typeof(Sandbox).Assembly.Location);
        Assembly tests = new Context(dir).LoadFromAssemblyPath(typeof(Sandbox).Assembly.Location);
        MethodInfo isolated = tests.GetType(method.DeclaringType.FullName)
            .GetMethod(method.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        try
        {
            isolated.Invoke(null, null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    /// <summary>A new data folder for a new player.</summary>
    public static string NewDataDir()
    {
        string dir = Path.Combine((string)AppContext.GetData("Sandbox.root"), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Boots from a save made from a new player's data changed by setup (the save is input).</summary>
    public static Host Boot(Action<PlayerData> setup)
    {
        string dir = NewDataDir();
        Application.persistentDataPath = dir;
        PlayerData data = new PlayerData();
        data.InitData();
        setup(data);
        data.SaveData();
        return Boot(dir);
    }

    /// <summary>Boots the game on the data folder and waits until the main page is up.</summary>
    public static Host Boot(string dataDir = null)
    {
        UnityEngine.Random.InitState(1);
        Host host = Host.Boot(dataDir ?? NewDataDir());
        host.Wait(2f);
        return host;
    }

    /// <summary>Taps the path, which must hit an active object with input on.</summary>
    public static void Tap(Host host, string path)
    {
        Xunit.Assert.Equal("", host.Execute("tap " + path));
    }

    public static bool IsOpen(string page)
    {
        return PageMgr.allPages.ContainsKey(page) && PageMgr.allPages[page].isActived;
    }
}
