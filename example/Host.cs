using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The example host: builds in code what the game's scene holds, runs frames and takes typed commands, one a line.
/// </summary>
public static class Host
{
    public const float FrameTime = 1 / 60f;
    private static readonly Stopwatch clock = Stopwatch.StartNew();
    private static double gameTime;

    public static void Main()
    {
        Boot(true);
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!lines.IsCompleted)
        {
            if (lines.TryTake(out string line))
            {
                if (!Command(line, true))
                    break;
            }
            else
            {
                Frame(true);
            }
        }
    }

    /// <summary>Builds the scene and runs its first tenth of a second, so that what it opens has started.</summary>
    public static void Boot(bool paced)
    {
        BuildScene();
        Run(0.1f, paced);
    }

    /// <summary>Two cameras, the UI root, the GameControler with its contents and background, the ClientApp.</summary>
    public static void BuildScene()
    {
        Camera sceneCamera = new GameObject("SceneCamera").AddComponent<Camera>();
        Camera mainCamera = new GameObject("MainCamera").AddComponent<Camera>();
        Transform uiRoot = new GameObject("UIRoot").transform;
        GameControler controler = new GameObject("GameControler").AddComponent<GameControler>();
        controler.spriteR = Child("Background", controler.transform).gameObject.AddComponent<SpriteRenderer>();
        controler.tranRoadblockContent = Child("RoadblockContent", controler.transform);
        controler.tranBoxContent = Child("BoxContent", controler.transform);
        controler.tranSecretContent = Child("SecretContent", controler.transform);
        controler.tranStandModelContent = Child("StandModelContent", controler.transform);
        controler.tranCarverContent = Child("CarverContent", controler.transform);
        controler.tranEffectContent = Child("EffectContent", controler.transform);
        ClientApp app = new GameObject("ClientApp").AddComponent<ClientApp>();
        app.sceneCamera = sceneCamera;
        app.mainCamera = mainCamera;
        app.uiRoot = uiRoot;
    }

    private static Transform Child(string name, Transform parent)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent, false);
        return child;
    }

    /// <summary>One frame; paced, it waits for real time to catch up with the game's.</summary>
    public static void Frame(bool paced)
    {
        Engine.RunFrame(FrameTime);
        gameTime += FrameTime;
        double ahead = gameTime - clock.Elapsed.TotalSeconds;
        if (paced && ahead > 0)
            Thread.Sleep(TimeSpan.FromSeconds(ahead));
    }

    public static void Run(float seconds, bool paced)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            Frame(paced);
    }

    /// <summary>Carries out one typed command; false on quit.</summary>
    public static bool Command(string line, bool paced)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                Send<IPointerClickHandler>(arg, h => h.OnPointerClick(new PointerEventData()));
                break;
            case "press":
                Send<IPointerDownHandler>(arg, h => h.OnPointerDown(new PointerEventData()));
                break;
            case "release":
                Send<IPointerUpHandler>(arg, h => h.OnPointerUp(new PointerEventData()));
                break;
            case "wait":
                Run(float.Parse(arg, CultureInfo.InvariantCulture), paced);
                break;
            case "show":
                foreach (Transform root in Active().Where(t => t.parent == null))
                    Show(root, "");
                break;
            case "quit":
                return false;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    private static Transform[] Active() => UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().ToArray();

    /// <summary>The active object of that name, or null.</summary>
    public static GameObject Find(string name) => Active().FirstOrDefault(t => t.name == name)?.gameObject;

    private static void Send<T>(string name, Action<T> send)
    {
        GameObject go = Find(name);
        if (go == null)
            Console.WriteLine("no active object " + name);
        else
            foreach (T handler in go.GetComponents<T>())
                send(handler);
    }

    private static void Show(Transform t, string indent)
    {
        string line = indent + t.name + " " + t.position;
        if (t.localRotation.eulerAngles != Vector3.zero)
            line += " rotation " + t.localRotation.eulerAngles;
        if (t.localScale != Vector3.one)
            line += " scale " + t.localScale;
        Text text = t.GetComponent<Text>();
        if (text != null)
            line += " \"" + text.text + "\"";
        Slider slider = t.GetComponent<Slider>();
        if (slider != null)
            line += " value " + slider.value.ToString(CultureInfo.InvariantCulture);
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf)
                Show(t.GetChild(i), indent + "  ");
        }
    }
}
