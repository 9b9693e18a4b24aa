// The host's part: what Unity and the device would do. Starts the game server stand-in, registers
// the scenes, creates the start object and runs frames, taking a person's touches as typed lines:
// tap <name>, type <name> <text>, drag <name> <dx> <dy>, zoom <factor>, wait <seconds>, show, quit.
// A device set to Russian (the host's language, e.g. LANG=ru_RU.UTF-8) shows the Russian labels.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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
        if (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru")
            Application.systemLanguage = SystemLanguage.Russian;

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
            case "type":
                Type(Find(words[1]), words.Length > 2 ? line.Substring(line.IndexOf(words[1], 4) + words[1].Length + 1) : string.Empty);
                break;
            case "drag":
                Drag(Find(words[1]), float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(words[3], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "zoom":
                Zoom(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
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
    /// The active objects as the screen shows them: the game's components (a building with its
    /// level, process, hit points and cell), label texts, buttons, inputs with their text, where the
    /// camera is. Objects that show nothing are left out.
    /// </summary>
    static void Show(GameObject go, int depth)
    {
        foreach (string line in Lines(go, depth))
            Console.WriteLine(line);
    }

    static List<string> Lines(GameObject go, int depth)
    {
        var lines = new List<string>();
        if (!go.activeInHierarchy)
            return lines;
        string text = string.Empty;
        foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour), false))
        {
            if (c.gameObject != go)
                continue;
            UILabel label = c as UILabel;
            if (label != null && label.text != string.Empty)
                text += " \"" + label.text + "\"";
            else if (c is UIButton)
                text += " [button]";
            else if (c is UIInput)
                text += " [input \"" + ((UIInput)c).value + "\"]";
            else if (c.GetType().Assembly == typeof(StartSceneManager).Assembly)
                text += " [" + c.GetType().Name + Describe(c) + "]";
        }
        if (go.GetComponent<Camera>() != null)
            text += string.Format(System.Globalization.CultureInfo.InvariantCulture, " [camera at {0:0.0}, {1:0.0}, {2:0.0}]", go.transform.position.x, go.transform.position.y, go.transform.position.z);
        for (int i = 0; i < go.transform.childCount; i++)
            lines.AddRange(Lines(go.transform.GetChild(i).gameObject, depth + 1));
        if (text != string.Empty || lines.Count > 0)
            lines.Insert(0, new string(' ', depth * 2) + go.name + text);
        return lines;
    }

    static string Describe(Component c)
    {
        var unit = c as Behaviours.BattleUnitBehaviour;
        if (unit != null)
            return " HP " + (int)(float)unit.CurrentHP + "/" + (int)(float)unit.MaxHP + " at " + unit.Position.x.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + "," + unit.Position.z.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
        var ship = c as Behaviours.BattleshipBehaviour;
        if (ship != null)
            return " energy " + ship.Energy;
        var building = c as Behaviours.BuildingBehaviour;
        if (building == null || building.Model == null)
            return string.Empty;
        var map = c as Behaviours.MapBuildingBehaviour;
        return " L" + building.Model.Level + " " + building.Model.State.Id + (map == null ? string.Empty : " HP " + (int)(float)map.CurrentHP + "/" + (int)(float)map.MaxHP + " at " + map.X + "," + map.Y);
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

    /// <summary>
    /// An NGUI button fires its onClick; any other object gets a touch where the camera shows it.
    /// </summary>
    static void Tap(GameObject go)
    {
        UIButton button = go == null ? null : go.GetComponent<UIButton>();
        if (button != null)
        {
            EventDelegate.Execute(button.onClick);
            Wait(STEP);
        }
        else if (go == null || Camera.main == null)
            Console.WriteLine("Nothing to tap there");
        else
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(go.transform.position);
            Input.Press(screen);
            Wait(STEP);
            Input.Release(screen);
            Wait(STEP);
        }
    }

    /// <summary>
    /// Sets an input's text, as a person's typing would.
    /// </summary>
    static void Type(GameObject go, string text)
    {
        UIInput input = go == null ? null : go.GetComponent<UIInput>();
        if (input == null)
            Console.WriteLine("Nothing to type in there");
        else
            input.value = text;
    }

    /// <summary>
    /// A touch pressed on the object, moved by dx, dy cells over the ground, and released.
    /// </summary>
    static void Drag(GameObject go, float dx, float dy)
    {
        if (go == null || Camera.main == null)
        {
            Console.WriteLine("Nothing to drag there");
            return;
        }
        // The finger's path is taken as the screen shows it when it goes down: a pan moves the
        // camera under it.
        Vector3 from = go.transform.position;
        var path = new Vector3[DRAG_STEPS + 1];
        for (int i = 0; i <= DRAG_STEPS; i++)
            path[i] = Camera.main.WorldToScreenPoint(from + new Vector3(dx, 0f, dy) * i / DRAG_STEPS);
        Input.Press(path[0]);
        Wait(STEP);
        for (int i = 1; i <= DRAG_STEPS; i++)
        {
            Input.Move(path[i]);
            Wait(STEP);
        }
        Input.Release(UnityEngine.Input.mousePosition);
        Wait(STEP);
    }

    const int DRAG_STEPS = 5;

    /// <summary>
    /// Two fingers about the middle of the screen, spread apart by that factor (below 1 pinched
    /// together), and lifted.
    /// </summary>
    static void Zoom(float factor)
    {
        Vector3 center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        for (int i = 0; i <= DRAG_STEPS + 1; i++)
        {
            Vector3 offset = new Vector3(PINCH, 0f, 0f) * (1f + (factor - 1f) * Math.Min(i, DRAG_STEPS) / DRAG_STEPS);
            Input.SetTouch(0, center - offset, i <= DRAG_STEPS);
            Input.SetTouch(1, center + offset, i <= DRAG_STEPS);
            Wait(STEP);
        }
    }

    const float PINCH = 100f;
}
