// The start: does the engine's part for the game (loads the scenes, runs the frames) and lets a
// person play it by typed commands, one a line, from the keyboard or a pipe.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using com.ralvetro.services.PushNotificationService;
using Facebook.Unity;
using TheNextFlow.UnityPlugins;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        string prefs = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json");
        Console.WriteLine("PlayerPrefs: " + prefs);
        PlayerPrefs.Load(prefs);
        GraphServer.Load(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "graph.json")));
        Host.Boot();
        string line;
        while (!UnityEngine.Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            Host.Command(line);
            PlayerPrefs.Save();
        }
        PlayerPrefs.Save();
    }
}

public static class Host
{
    /// <summary>Registers the scenes and loads the first, the menu.</summary>
    public static void Boot()
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Run(0.1f);
    }

    /// <summary>Carries out one command; those that touch the game run a frame after.</summary>
    public static void Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click": Click(argument, words.Length > 2 ? words[2] : "", words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); break;
            case "press": Engine.Press(); break;
            case "release": Engine.Release(); break;
            case "back": Engine.KeyUp(KeyCode.Escape); break;
            case "pause": Engine.AppPause(true); break;
            case "resume": Engine.AppPause(false); break;
            case "dialog": MobileNativePopups.Answer(argument == "accept"); break;
            case "wait": Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture)); return;
            case "show": Show(); return;
            case "offline": UnityEngine.Application.internetReachability = argument == "on" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; return;
            case "video": AdManager.VideoLoaded = argument != "off"; AdManager.VideoSkipped = argument == "skip"; return;
            case "permission": NativeActivity.DeviceAnswer = (PermissionAnswer)Enum.Parse(typeof(PermissionAnswer), argument, true); return;
            case "push": PushNotification.Arrive(string.Join(" ", words.Skip(1))); return;
            case "quit": UnityEngine.Application.Quit(); return;
            default: Engine.Print("unknown command: " + line); return;
        }
        Engine.Frame();
    }

    /// <summary>
    /// Presses a button: the public method of a script on the active object of that name; NAME#2
    /// is the second active object of that name. The argument is a number, a word or an object's name.
    /// </summary>
    static void Click(string target, string method, string argument)
    {
        string[] parts = target.Split('#');
        int nth = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        List<GameObject> found = Engine.Find(parts[0]);
        if (found.Count < nth) { Engine.Print("no active object " + target); return; }
        foreach (MonoBehaviour script in found[nth - 1].GetComponents<MonoBehaviour>())
            foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == method))
            {
                ParameterInfo[] parameters = m.GetParameters();
                if (parameters.Length != (argument == null ? 0 : 1)) continue;
                object value = argument == null ? null : Value(argument, parameters[0].ParameterType);
                if (argument != null && value == null) continue;
                try { m.Invoke(script, argument == null ? null : new[] { value }); }
                catch (TargetInvocationException e) { Engine.Fail(e.InnerException); }
                return;
            }
        Engine.Print("no method " + method + (argument == null ? "" : " taking " + argument) + " on " + target);
    }

    static object Value(string argument, Type type)
    {
        if (type == typeof(GameObject)) return Engine.Find(argument).FirstOrDefault();
        if (type == typeof(string)) return argument;
        if (type.IsEnum) return Enum.TryParse(type, argument, true, out object e) ? e : null;
        if (type == typeof(int)) return int.TryParse(argument, out int i) ? (object)i : null;
        if (type == typeof(float)) return float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? (object)f : null;
        if (type == typeof(bool)) return bool.TryParse(argument, out bool b) ? (object)b : null;
        return null;
    }

    /// <summary>The scene, each active Text, the mines on the ring, and what the device and the services have open.</summary>
    static void Show()
    {
        foreach (string line in Engine.Screen()) Engine.Print(line);
        int mines = Engine.Find("Mine(Clone)").Count;
        if (mines > 0) Engine.Print("  mines on the ring: " + mines);
        if (MobileNativePopups.OpenDialog != null) Engine.Print("  dialog: " + MobileNativePopups.OpenDialog);
        if (PushNotification.isNotificationPopUpOpen) Engine.Print("  push notice open");
        if (FeaturedAdUi.isOpen) Engine.Print("  featured ad open");
    }
}
