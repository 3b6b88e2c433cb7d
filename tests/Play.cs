using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static, as Unity is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes with its commands, from a fresh start with no PlayerPrefs.</summary>
public abstract class Play
{
    // The scripts' static fields as a fresh start has them; Unity reloads them each time the game starts.
    private static readonly List<(FieldInfo, object)> ms_fresh = typeof(SplashScreen).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.ContainsGenericParameters)
        .Select(f => (f, f.GetValue(null))).ToList();

    private readonly StringWriter m_output = new StringWriter();
    private bool m_fresh = true;

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Engine.sounds.Clear();
        Scenes.Register();
        Commands.Output = m_output;
    }

    /// <summary>Opens a scene, runs the commands and returns what they printed.</summary>
    protected string Start(int scene, params string[] commands)
    {
        Engine.Open(scene);
        // After the last test's scene is gone, before this one's first frame.
        if (m_fresh)
        {
            ms_fresh.ForEach(f => f.Item1.SetValue(null, f.Item2));
            m_fresh = false;
        }
        return Run(commands);
    }

    protected string Run(params string[] commands)
    {
        m_output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
        return m_output.ToString();
    }

    protected static GameObject[] Balls()
    {
        return GameObject.FindGameObjectsWithTag("Ball");
    }

    protected static float Alpha(string name)
    {
        return GameObject.Find(name).GetComponent<Renderer>().material.color.a;
    }

    protected static Rigidbody Body(string name)
    {
        return GameObject.Find(name).GetComponent<Rigidbody>();
    }
}
