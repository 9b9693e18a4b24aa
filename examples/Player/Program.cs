// The host's part: what Unity and the device would do. Starts the game server stand-in, registers
// the scenes, creates the start object and runs frames, taking a person's touches as typed lines:
// tap <name>, drag <name> <dx> <dy>, wait <seconds>, show, quit.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const float STEP = 1f / 30f;

    public static int Main()
    {
        Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PlayerData");
        Directory.CreateDirectory(Application.persistentDataPath);

        Settings.Settings settings = Settings.Settings.Load();
        Uri url = new Uri(settings.Servers[settings.PreferredServer]);
        using (var server = new GameServer.Server(url.Host, url.Port, AppContext.BaseDirectory))
        {
            server.Start();
            SceneManager.RegisterScene("LoadingScene", "LoadingSceneManager");
            SceneManager.RegisterScene("BuildScene", "BuildSceneManager");
            SceneManager.RegisterScene("BattleScene", "BattleSceneManager");
            SceneManager.RegisterScene("ScoutScene", "ScoutSceneManager");
            new GameObject("StartScene").AddComponent<StartSceneManager>();

            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            while (!lines.IsCompleted)
            {
                string line;
                if (lines.TryTake(out line, (int)(STEP * 1000)))
                {
                    if (!Run(line.Trim()))
                        break;
                }
                else
                    Engine.RunFrame(STEP);
            }
        }
        return 0;
    }

    static bool Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "show":
                foreach (GameObject root in Engine.GetRootObjects())
                    Show(root, 0);
                break;
            case "tap":
                Tap(Find(words[1]));
                break;
            default:
                Console.WriteLine("? " + line);
                break;
        }
        return true;
    }

    static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += STEP)
        {
            Engine.RunFrame(STEP);
            Thread.Sleep((int)(STEP * 1000));
        }
    }

    /// <summary>
    /// The active objects as the screen shows them: name, the game's components, label texts.
    /// </summary>
    static void Show(GameObject go, int depth)
    {
        if (!go.activeInHierarchy)
            return;
        string text = new string(' ', depth * 2) + go.name;
        foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour), false))
        {
            if (c.gameObject != go)
                continue;
            UILabel label = c as UILabel;
            if (label != null)
                text += " \"" + label.text + "\"";
            else if (c.GetType().Assembly != typeof(UILabel).Assembly)
                text += " [" + c.GetType().Name + "]";
        }
        Console.WriteLine(text);
        for (int i = 0; i < go.transform.childCount; i++)
            Show(go.transform.GetChild(i).gameObject, depth + 1);
    }

    /// <summary>
    /// The active object of that name, or of that path of names.
    /// </summary>
    static GameObject Find(string name)
    {
        foreach (GameObject root in Engine.GetRootObjects())
            foreach (Transform t in root.GetComponentsInChildren(typeof(Transform), false))
                if (t.name == name || PathOf(t).EndsWith("/" + name))
                    return t.gameObject;
        return null;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;
    }

    static void Tap(GameObject go)
    {
        UIButton button = go == null ? null : go.GetComponent<UIButton>();
        if (button != null)
            EventDelegate.Execute(button.onClick);
        else
            Console.WriteLine("Nothing to tap there");
    }
}
