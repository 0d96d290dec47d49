// The host's part, which Unity's player would play: it loads the scenes built in Scenes.cs, runs
// the frame loop and turns typed commands into a player's clicks and keys (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// What a button's Unity events call: "Type.Method" entries, space-separated, for each pointer
/// event, run on the component of that type on target, else on the button or its parents, else
/// on the first one in the scene.
/// </summary>
public class Wire : MonoBehaviour
{
    public GameObject target;
    public string click = "", down = "", up = "", enter = "", leave = "";
}

public static class Host
{
    public const float FrameTime = 0.02f;
    private static bool sceneLoaded;

    public static void Boot()
    {
        Engine.SceneLoader = scene =>
        {
            Scenes.Build(scene);
            Console.WriteLine("scene: " + scene);
            sceneLoaded = true;
        };
        Engine.Boot("Start");
        ShowLoadedScene();
    }

    // A scene's first frame runs before the player sees it and can act on it.
    private static void ShowLoadedScene()
    {
        while (sceneLoaded && !Engine.QuitRequested)
        {
            sceneLoaded = false;
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Carries out one command, then runs its frames; false once the game has quit.
    /// </summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "click":
                    Pointer(words[1], "down", "up", "click");
                    break;
                case "enter":
                case "leave":
                case "down":
                case "up":
                    Pointer(words[1], words[0]);
                    break;
                case "mouse":
                    Engine.MousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                    break;
                case "key":
                    Engine.Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "unkey":
                    Engine.Release(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    frames = (int)Math.Round(Number(words[1]) / FrameTime);
                    break;
                case "show":
                    Show(words.Length > 1 ? words[1] : null);
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("cannot read: " + line);
        }
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            Engine.Frame(FrameTime);
        }
        ShowLoadedScene();
        if (Engine.QuitRequested)
        {
            Console.WriteLine("quit");
        }
        return !Engine.QuitRequested;
    }

    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// The visible object at a path of names, "(Clone)" left off: "A/B" is B under A, "A:2" the
    /// second A; null when there is none.
    /// </summary>
    public static GameObject Find(string path)
    {
        GameObject found = null;
        IEnumerable<GameObject> scope = Engine.Roots;
        foreach (string part in path.Split('/'))
        {
            string[] nameAndIndex = part.Split(':');
            int index = nameAndIndex.Length > 1 ? int.Parse(nameAndIndex[1]) : 1;
            found = Visible(scope).Where(g => Name(g) == nameAndIndex[0]).Skip(index - 1).FirstOrDefault();
            if (found == null)
            {
                return null;
            }
            scope = Children(found);
        }
        return found;
    }

    private static IEnumerable<GameObject> Children(GameObject gameObject) =>
        Enumerable.Range(0, gameObject.transform.childCount).Select(i => gameObject.transform.GetChild(i).gameObject);

    private static IEnumerable<GameObject> Visible(IEnumerable<GameObject> objects) =>
        objects.Where(g => g.activeSelf).SelectMany(g => Visible(Children(g)).Prepend(g));

    private static string Name(GameObject gameObject) => gameObject.name.Replace("(Clone)", "");

    /// <summary>
    /// As for a person, a later active sibling at the same place, of the object or of a parent,
    /// covers it.
    /// </summary>
    private static bool Covered(GameObject gameObject)
    {
        for (Transform t = gameObject.transform; t.parent != null; t = t.parent)
        {
            List<Transform> siblings = Children(t.parent.gameObject).Select(g => g.transform).ToList();
            if (siblings.Skip(siblings.IndexOf(t) + 1).Any(s => s.gameObject.activeSelf && s.localPosition.x == t.localPosition.x && s.localPosition.y == t.localPosition.y))
            {
                return true;
            }
        }
        return false;
    }

    private static void Pointer(string path, params string[] events)
    {
        GameObject button = Find(path);
        if (button == null || Covered(button))
        {
            Console.WriteLine(path + (button == null ? " is not on screen" : " is covered"));
            return;
        }
        if (!button.TryGetComponent(out Wire wire))
        {
            return;
        }
        foreach (string e in events)
        {
            string calls = (string)typeof(Wire).GetField(e).GetValue(wire);
            foreach (string[] call in calls.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split('.')))
            {
                Type type = typeof(StartButton).Assembly.GetType(call[0]);
                Component receiver = wire.target ? wire.target.GetComponent(type) : null;
                for (Transform t = button.transform; receiver == null && t != null; t = t.parent)
                {
                    receiver = t.gameObject.GetComponent(type);
                }
                receiver ??= Object.FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None).FirstOrDefault(type.IsInstanceOfType);
                try
                {
                    type.GetMethod(call[1]).Invoke(receiver, null);
                }
                catch (System.Reflection.TargetInvocationException exception)
                {
                    Console.Error.WriteLine(exception.InnerException);
                }
            }
        }
    }

    private static void Show(string path)
    {
        GameObject root = path == null ? null : Find(path);
        if (path != null && root == null)
        {
            Console.WriteLine(path + " is not on screen");
            return;
        }
        foreach (GameObject gameObject in root ? new List<GameObject> { root } : Engine.Roots)
        {
            Show(gameObject, 0);
        }
    }

    private static void Show(GameObject gameObject, int depth)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        Transform t = gameObject.transform;
        var line = new StringBuilder($"{new string(' ', 2 * depth)}{Name(gameObject)} {Format(t.localPosition.x)} {Format(t.localPosition.y)}");
        string text = gameObject.GetComponent<Text>()?.text ?? gameObject.GetComponent<TMP_Text>()?.text;
        if (text != null)
        {
            line.Append($" \"{text.Replace("\n", "\\n")}\"");
        }
        if (gameObject.TryGetComponent(out Image image))
        {
            line.Append($" image {image.sprite?.name} fill {Format(image.fillAmount)}");
        }
        if (gameObject.TryGetComponent(out SpriteRenderer sprite) && sprite.sprite)
        {
            line.Append($" sprite {sprite.sprite.name}");
        }
        if (gameObject.TryGetComponent(out Rigidbody2D body))
        {
            line.Append($" velocity {Format(body.velocity.x)} {Format(body.velocity.y)}");
        }
        float angle = 2 * Mathf.Atan2(t.localRotation.z, t.localRotation.w) * Mathf.Rad2Deg;
        if (Math.Round(angle, 2) % 360 != 0)
        {
            line.Append($" rotation {Format((angle + 540) % 360 - 180)}");
        }
        if (t.localScale.x != 1 || t.localScale.y != 1)
        {
            line.Append($" scale {Format(t.localScale.x)} {Format(t.localScale.y)}");
        }
        if (gameObject.TryGetComponent(out Camera camera))
        {
            Matrix4x4 view = camera.projectionMatrix;
            line.Append($" view {Format(2 / view.m00)} x {Format(2 / view.m11)}");
        }
        Console.WriteLine(line);
        foreach (GameObject child in Children(gameObject))
        {
            Show(child, depth + 1);
        }
    }

    private static string Format(float value) => (Math.Round(value, 2) + 0).ToString(CultureInfo.InvariantCulture);
}
