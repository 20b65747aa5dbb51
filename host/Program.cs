// The start: does the engine's part for the scripts in src/. It registers the scenes and prefabs, loads Cover,
// then runs one command a line from standard input (`#` starts a comment): load, frames, key, click, show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Main binds the session to the console; Session sets Engine.Out, starts a new game, then
        // runs one command per line until input ends or Engine.quit is set.
        Session(Console.In, Console.Out);
    }

    public static void Session(TextReader input, TextWriter output)
    {
        // Engine.Out is set before Start so that what the Cover load prints goes to this writer.
        Engine.Out = output;
        Start();
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// A new start of the game: nothing saved, the data as shipped, Cover loaded.
    /// </summary>
    public static void Start()
    {
        // Start clears static state first (the engine, tweens, the rate prompt and SDK instances),
        // then reloads the data and registers the scenes, so an earlier session leaves nothing
        // behind.
        Engine.Reset();
        DG.Tweening.DOTween.tweens.Clear();
        VascoGames.Rateme.RatemeLevelHandler.instance = null;
        ZallalinSDK.instance = null;
        GameDataEditor.GDEDataManager.Init("gde_data");
        Scenes.Register();
        Command("load Cover");
    }

    public static void Command(string line)
    {
        // Text from the first '#' on is dropped, then spaces split the rest with empty entries
        // removed: "key UpArrow 3 # hold" gives key, UpArrow, 3.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // A third word is a frame count for every command except click, whose third word is a
        // method name: "key UpArrow 120" gives 120, and "key Space" gives 1.
        int count = words.Length > 2 && words[0] != "click" ? int.Parse(words[2]) : 1;
        switch (words[0])
        {
            case "load":
                Application.LoadLevel(words[1]);
                Engine.EndOfFrame();
                break;
            case "frames":
                Frames(int.Parse(words[1]));
                break;
            case "key":
                // The key is held for count frames, with firstFrame raised before the first one,
                // then released.
                Input.held = Enum.Parse<KeyCode>(words[1]);
                Input.firstFrame = true;
                Frames(count);
                Input.held = KeyCode.None;
                break;
            case "click":
                Click(words);
                Engine.EndOfFrame();
                break;
            case "show":
                foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null).ToList())
                {
                    Show(root, "");
                }
                break;
            default:
                Engine.Print("unknown command " + words[0]);
                break;
        }
    }

    static void Frames(int count)
    {
        // The loop stops early once a frame sets Engine.quit.
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Calls a public method on a component of the active object, as a UI button's click does.
    /// </summary>
    static void Click(string[] words)
    {
        GameObject target = GameObject.Find(words[1]);
        // An unknown object name makes target null, so the loop is empty and the "nothing to
        // click" line is printed.
        foreach (Component component in target?.components ?? Enumerable.Empty<Component>())
        {
            // A method matches by name and by a parameter count equal to the words after the name,
            // and the first match on the first component in order wins.
            MethodInfo method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == words[2] && m.GetParameters().Length == words.Length - 3);
            if (method != null)
            {
                // Each parameter is converted from the fourth word with invariant culture, so
                // "click LevelSelect OnLevel 1" calls OnLevel(1).
                object[] args = method.GetParameters().Select(p => Convert.ChangeType(words[3], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                Engine.Run(() => method.Invoke(component, args));
                return;
            }
        }
        Engine.Print("nothing to click: " + string.Join(" ", words.Skip(1)));
    }

    /// <summary>
    /// Prints the visible objects: active, and no zero scale above them.
    /// </summary>
    static void Show(GameObject obj, string path)
    {
        Vector3 scale = obj.transform.localScale;
        // Children are reached only through this recursion, so an inactive or zero-scaled object
        // hides its whole subtree.
        if (!obj.activeSelf || scale.x == 0 || scale.y == 0)
        {
            return;
        }
        // Paths join names with '/', as in "Garage/Play".
        path += obj.name;
        string line = path;
        Text text = obj.GetComponent<Text>();
        Toggle toggle = obj.GetComponent<Toggle>();
        Button button = obj.GetComponent<Button>();
        Image image = obj.GetComponent<Image>();
        if (text != null)
        {
            line += " \"" + text.text + "\"";
        }
        if (toggle != null)
        {
            line += toggle.isOn ? " on" : " off";
        }
        if (button != null && !button.enabled)
        {
            line += " disabled";
        }
        if (image != null && image.fillAmount < 1)
        {
            // A fill below 1 is printed with two decimals, so 0.5 shows as "fill 0.50".
            line += " fill " + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture);
        }
        Engine.Print(line);
        foreach (Transform child in obj.transform.children.ToList())
        {
            Show(child.gameObject, path + "/");
        }
    }
}
