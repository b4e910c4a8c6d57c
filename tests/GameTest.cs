using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from a reset engine and with the game's static fields as a fresh start of
/// the game has them.
/// </summary>
public abstract class GameTest
{
    static readonly List<KeyValuePair<FieldInfo, object>> statics = typeof(UIManager).Assembly.GetTypes()
        .Where(t => t.Namespace == null || t.Namespace == "CoverShooter" || t.Namespace == "Unity")
        .Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains("<"))
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null) is IList l && !(l is Array) ? l.Cast<object>().ToList() : f.GetValue(null)))
        .ToList();

    protected GameTest()
    {
        Engine.Reset();
        foreach (var s in statics)
        {
            if (s.Value is List<object> saved && s.Key.GetValue(null) is IList list)
            {
                list.Clear();
                foreach (object o in saved) list.Add(o);
            }
            else s.Key.SetValue(null, s.Value);
        }
    }

    /// <summary>True when no engine method threw since the reset.</summary>
    protected static bool Clean() { return !Debug.log.Any(l => l.StartsWith("Exception")); }
}
