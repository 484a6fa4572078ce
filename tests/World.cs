using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, as the example does, on an empty PlayerPrefs and its own
/// Graph: the player, three friends (two with a score) and one gift request from Maria.
/// </summary>
public abstract class World : IDisposable
{
    protected const string GRAPH = @"{ ""player"": { ""id"": ""1"", ""name"": ""Pat"", ""score"": 30 },
        ""friends"": [ { ""id"": ""2"", ""name"": ""Maria"", ""score"": 42 }, { ""id"": ""3"", ""name"": ""Tom"", ""score"": 17 }, { ""id"": ""4"", ""name"": ""Lena"" } ],
        ""invitable_friends"": [ { ""id"": ""9"", ""first_name"": ""Sam"" } ],
        ""apprequests"": [ { ""id"": ""7"", ""from"": ""2"", ""message"": ""stars"", ""object"": { ""id"": ""8"", ""type"": ""gift"" } } ] }";

    protected World()
    {
        Engine.Reset(typeof(Manage).Assembly, typeof(Host).Assembly);
        Engine.Output = TextWriter.Null;
        GraphServer.Load(GRAPH);
    }

    /// <summary>
    /// Starts the app and closes the featured ad that a launch may show; the tutorial was seen
    /// unless a test says otherwise.
    /// </summary>
    protected static void Boot(bool tutorialSeen = true)
    {
        if (tutorialSeen) PlayerPrefs.SetInt("key_tutorial", 1);
        Host.Boot();
        if (FeaturedAdUi.isOpen) FeaturedAdUi.Close();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Command(command);
    }

    protected static string Screen { get { return string.Join("\n", Engine.Screen()); } }

    protected static string Scene { get { return UnityEngine.Application.loadedLevelName; } }

    protected static int Stars { get { return IStore.GetBalance("vc"); } }


    protected static T Get<T>(string name) where T : Component
    {
        return Engine.Find(name).Select(go => go.GetComponent<T>()).First(c => c != null);
    }

    /// <summary>Runs frames until the condition holds, or fails after the seconds.</summary>
    protected static void Until(Func<bool> condition, float seconds = 30)
    {
        for (int frame = 0; frame < seconds * 60 && !condition(); frame++) Engine.Frame();
        Assert.True(condition(), "not reached within " + seconds + " s");
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }
}
