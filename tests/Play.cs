// The tests' one helper: a fresh first start through the host's scenes, the player's commands, the
// screen and the log. Tests run one at a time: the game keeps static state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static readonly Dictionary<FieldInfo, object> statics = Snapshot();
    static StringWriter log;

    static Dictionary<FieldInfo, object> Snapshot()
    {
        Dictionary<FieldInfo, object> saved = new Dictionary<FieldInfo, object>();
        foreach (Type type in typeof(Menu_Score_Manager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsInitOnly && !f.IsLiteral)
                {
                    saved[f] = f.GetValue(null);
                }
            }
        }
        return saved;
    }

    /// <summary>
    /// A first start with no saved progress but <paramref name="prefs"/>; unless <paramref name="wait"/>
    /// says otherwise, runs 4 s: the loading scene, then the level for 2 s.
    /// </summary>
    public static void Start(float wait = 4, params (string key, object value)[] prefs)
    {
        StandIn.Reset();
        PlayerPrefs.DeleteAll();
        foreach (KeyValuePair<FieldInfo, object> pair in statics)
        {
            pair.Key.SetValue(null, pair.Value);
        }
        Prefs(prefs);
        UnityEngine.Random.InitState(1);
        log = new StringWriter();
        Console.SetError(log);
        Host.Start();
        Run("wait " + wait);
    }

    public static void Prefs(params (string key, object value)[] prefs)
    {
        foreach ((string key, object value) in prefs)
        {
            if (value is int i)
            {
                PlayerPrefs.SetInt(key, i);
            }
            else if (value is float f)
            {
                PlayerPrefs.SetFloat(key, f);
            }
            else
            {
                PlayerPrefs.SetString(key, (string)value);
            }
        }
    }

    /// <summary>Runs the player's commands; returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            Host.Do(command, output);
        }
        return output.ToString();
    }

    public static string Screen => string.Join("\n", Host.Screen());

    public static string Log => log.ToString();

    /// <summary>The text of the active object made last whose path ends with <paramref name="path"/>, or null.</summary>
    public static string Text(string path)
    {
        GameObject go = Host.Find(path, g => true);
        return go?.GetComponent<UnityEngine.UI.Text>()?.text ?? go?.GetComponent<TMPro.TextMeshProUGUI>()?.text;
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static GameObject Object(string name) => StandIn.AllObjects(true).LastOrDefault(g => g.name == name);

    /// <summary>The amount that the open red packet paid.</summary>
    public static float Paid() => float.Parse(Text("m_GetCashText").TrimEnd('元'));
}
