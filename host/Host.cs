// The example that plays the engine's part: it loads the scenes that Scenes.cs builds, runs
// frames of 0.02 s, and takes typed commands, one a line, in place of the mouse.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Frame();
        Console.WriteLine("Commands: click NAME, hover NAME, leave NAME, wait SECONDS, look. End of input quits.");
        Console.Write(Look());
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            bool done = words[0] switch
            {
                "click" => Click(argument),
                "hover" => Point<IPointerEnterHandler>(argument, h => h.OnPointerEnter(new PointerEventData())),
                "leave" => Point<IPointerExitHandler>(argument, h => h.OnPointerExit(new PointerEventData())),
                "wait" => float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && Wait(seconds),
                "look" => Print(Look()),
                "" => true,
                _ => Print("Unknown command: " + words[0] + "\n"),
            };
            if (!done) Console.WriteLine("Nothing active is named \"" + argument + "\", or the number is not one.");
        }
    }

    static bool Print(string text)
    {
        Console.Write(text);
        return true;
    }

    /// <summary>
    /// A UI object gets its button's click and its pointer-click handlers; an object with a
    /// collider gets the mouse pressed over it. Either way one frame then runs.
    /// </summary>
    public static bool Click(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) return false;
        if (go.GetComponent<BoxCollider>() != null)
        {
            Input.PressMouse(Camera.main.WorldToScreenPoint(go.transform.position));
        }
        go.GetComponent<Button>()?.onClick.Invoke();
        Point<IPointerClickHandler>(name, h => h.OnPointerClick(new PointerEventData()));
        int scenes = Engine.scenesLoaded;
        Engine.Frame();
        // A scene that the click loaded shows its first frame before the next command.
        if (Engine.scenesLoaded != scenes) Engine.Frame();
        return true;
    }

    public static bool Point<T>(string name, Action<T> handle)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) return false;
        foreach (T handler in go.GetComponents<T>()) handle(handler);
        return true;
    }

    public static bool Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Application.hasQuit; i++)
        {
            Engine.Frame();
        }
        return true;
    }

    /// <summary>
    /// What the screen would show: each active object's texts, slider values, fills of plain
    /// images (those with no sprite), animator state, particles and camera, and where each of
    /// them stands and how it is turned.
    /// </summary>
    public static string Look()
    {
        StringBuilder screen = new StringBuilder("-- " + Engine.time.ToString("F2", CultureInfo.InvariantCulture) + " s --\n");
        foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            List<string> parts = new List<string>();
            parts.AddRange(go.GetComponents<Text>().Select(t => t.text).Concat(go.GetComponents<TextMeshProUGUI>().Select(t => t.text)).Where(t => t != "").Select(t => "\"" + t + "\""));
            parts.AddRange(go.GetComponents<Slider>().Select(s => "slider " + s.value.ToString("F2", CultureInfo.InvariantCulture)));
            parts.AddRange(go.GetComponents<Image>().Where(i => i.sprite == null).Select(i => "fill " + i.fillAmount.ToString("F2", CultureInfo.InvariantCulture)));
            parts.AddRange(go.GetComponents<Animator>().Select(a => "anim " + a.currentState));
            parts.AddRange(go.GetComponents<TextMesh>().Select(t => "\"" + t.text + "\""));
            parts.AddRange(go.GetComponents<ParticleSystem>().Select(p => p.IsAlive(false) ? "particles" : "particles dead"));
            parts.AddRange(go.GetComponents<Camera>().Select(c => "camera"));
            if (go.GetComponent<IPointerClickHandler>() != null) parts.Add("clickable");
            if (parts.Count == 0) continue;
            if (go.transform.position.magnitude > 0) parts.Add("at " + go.transform.position);
            if (go.transform.eulerAngles.magnitude > 0) parts.Add("turned " + go.transform.eulerAngles);
            string path = go.name;
            for (Transform p = go.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
            screen.Append(path + ": " + string.Join(", ", parts) + "\n");
        }
        return screen.ToString();
    }
}
