using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Looks at a scene built by examples/Play the way a player would see it.</summary>
static class Game
{
    public static IEnumerable<GameObject> Tree(Transform t) => new[] { t.gameObject }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Tree(t.GetChild(i))));

    public static IEnumerable<T> Live<T>() => SceneManager.GetActiveScene().GetRootGameObjects().Where(r => r.activeSelf)
        .SelectMany(r => Tree(r.transform)).Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());

    public static T Find<T>(string name = null) where T : Component => SceneManager.GetActiveScene().GetRootGameObjects()
        .SelectMany(r => Tree(r.transform)).Where(g => name == null || g.name == name).Select(g => g.GetComponent<T>()).First(c => c != null);

    public static string Text(string name) => Find<Text>(name).text;

    public static Passer Passer(int n) => Scenes.PasserParent.GetChild(n).GetComponent<Passer>();

    public static List<int> Icons() => Live<DragObjek>().Select(d => d.IdBarangHilang).ToList();

    public static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    public static void SetField(object target, string name, object value) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>Runs frames until the condition holds, for at most a minute of play.</summary>
    public static void Until(Func<bool> condition)
    {
        for (int i = 0; i < 64 * 60 && !condition(); i++) EngineLoop.Run(EngineLoop.FrameTime);
        Assert.True(condition());
    }

    /// <summary>Plays the current wave to its morning, reads the dialog through, and waits for the next-wave button.</summary>
    public static void Morning()
    {
        Until(() => Time.timeScale == 0);
        for (int i = 0; i < 5 && Time.timeScale == 0; i++) Play.Click("continue");
        Until(() => Scenes.Buttons["next"].shown.activeSelf);
    }

    /// <summary>What the speakers would have played while the action ran.</summary>
    public static string Heard(Action action)
    {
        TextWriter before = Console.Out;
        var heard = new StringWriter();
        Console.SetOut(heard);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(before);
        }
        return heard.ToString();
    }
}
