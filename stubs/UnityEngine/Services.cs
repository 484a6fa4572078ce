// Stand-in for the Unity engine's static services: Time, Input, Application, PlayerPrefs (kept in
// memory, loaded from and saved to a JSON file when the host names one), Debug, Resources,
// SceneManager, and Social, the platform leaderboard (the best score kept per board).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        /// <summary>0 stops FixedUpdate, WaitForSeconds and invokes; Update still runs.</summary>
        public static float timeScale = 1f;
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
    }

    public static class Input
    {
        internal static bool held, down, up;
        internal static List<KeyCode> keysUp = new List<KeyCode>();
        public static Vector3 mousePosition = new Vector3(540, 960, 0);
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        /// <summary>Only the touch, "mouse 0", is held here: the host has no keyboard.</summary>
        public static bool GetKey(string name) { return name == "mouse 0" && held; }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        internal static void EndFrame() { down = false; up = false; keysUp.Clear(); }
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>What OpenURL was asked for, in order.</summary>
        public static List<string> OpenedURLs = new List<string>();
        public static bool HasQuit;
        /// <summary>The device's network; the host turns it off to take the app offline.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int loadedLevel { get { return Engine.scene; } }
        public static string loadedLevelName { get { return Engine.SceneName(Engine.scene); } }
        public static void OpenURL(string url) { OpenedURLs.Add(url); Engine.Print("[open url] " + url); }
        public static void Quit() { HasQuit = true; Engine.Print("[quit]"); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void Save()
        {
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        /// <summary>Keeps the prefs in that file from now on, starting from what it holds.</summary>
        public static void Load(string path)
        {
            file = path;
            values = new Dictionary<string, object>();
            if (!File.Exists(path)) return;
            foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
                values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : pair.Value.GetString();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Reads text assets from the Resources folder beside the program, as .txt files.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file), name = path } as T : null;
        }
    }

    public static class Social
    {
        public static Dictionary<string, long> BestScores = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, System.Action<bool> callback)
        {
            if (!BestScores.TryGetValue(board, out long best) || score > best) BestScores[board] = score;
            Engine.Print("[leaderboard " + board + "] score " + score + ", best " + BestScores[board]);
            if (callback != null) callback(true);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; private set; }
        public int buildIndex { get; private set; }
        public Scene(string name, int buildIndex) : this() { this.name = name; this.buildIndex = buildIndex; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event System.Action<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
        public static void LoadScene(string sceneName) { Engine.pendingScene = Engine.SceneIndex(sceneName); }
        internal static void OnLoaded(Scene scene) { if (sceneLoaded != null) sceneLoaded(scene, LoadSceneMode.Single); }
    }
}

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
