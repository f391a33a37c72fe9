using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests that run the game: each test starts as a new process would, with a fresh PlayerPrefs file.
public abstract class EngineTest : IDisposable
{
    protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

    protected EngineTest()
    {
        Restart();
    }

    // Launch values of the statics of types that have static readonly fields, whose initializers
    // cannot run again.
    private static Dictionary<FieldInfo, object> launch;

    // A new start of the program: every object goes, every static of the game and its stand-ins is as
    // at launch, and the PlayerPrefs file written so far is read again.
    protected void Restart()
    {
        Engine.Reset();
        bool first = launch == null;
        if (first)
            launch = new Dictionary<FieldInfo, object>();
        foreach (Type type in typeof(Engine).Assembly.GetTypes())
        {
            FieldInfo[] fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (type.IsGenericTypeDefinition)
                continue;
            bool hasReadonly = Array.Exists(fields, f => f.IsInitOnly);
            foreach (FieldInfo f in fields)
            {
                if (f.IsLiteral || f.IsInitOnly)
                    continue;
                if (!hasReadonly)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                else if (first)
                    launch[f] = f.GetValue(null);
                else
                    f.SetValue(null, launch[f]);
            }
            if (!hasReadonly && type.TypeInitializer != null)
                Rerun(type.TypeInitializer);
        }
        PlayerPrefs.FilePath = prefsPath;
    }

    // Reflection runs a type initializer only once, so the call to it is emitted.
    private static void Rerun(ConstructorInfo typeInitializer)
    {
        DynamicMethod call = new DynamicMethod("Rerun", null, Type.EmptyTypes, typeInitializer.Module, true);
        ILGenerator il = call.GetILGenerator();
        il.Emit(OpCodes.Call, typeInitializer);
        il.Emit(OpCodes.Ret);
        call.Invoke(null, null);
    }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.Step();
    }

    // Runs frames until done holds, at most the given number.
    protected static bool Until(Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++)
            Frames(1);
        return done();
    }

    public void Dispose()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = null;
        File.Delete(prefsPath);
    }
}
