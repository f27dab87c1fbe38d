using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

// The start program: does what Unity did for the game. It builds the first scene, runs frames and
// passes the commands read from standard input, one a line, as input:
//   frames N | click NAME | press NAME | release NAME | drag NAME DX DY | key KEYCODE
//   | touch PHASE X Y [DX DY] | show | quit
// Each input command is followed by one frame. Progress is kept under --data DIR (default: the user's
// local application data folder).
public static class Program
{
    public static int Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        Engine.PersistentDataPath = data >= 0 && data + 1 < args.Length ? args[data + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "robot-game");
        if (args.Contains("--log")) Engine.Log = message => Console.Error.WriteLine(message);
        else Engine.Log = message => { if (message.StartsWith("Exception in ")) Console.Error.WriteLine(message); };
        Scenes.Start();

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try
            {
                if (!Run(words)) break;
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + line + " (" + e.Message + ")");
            }
        }
        if (Engine.QuitRequested) Console.WriteLine("(the game quit)");
        return 0;
    }

    static bool Run(string[] words)
    {
        switch (words[0])
        {
            case "frames": Engine.RunFrames(int.Parse(words[1])); return true;
            case "show": Console.Write(Show()); return true;
            case "quit": return false;
            case "key": Input.EnginePressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
            case "touch":
                Input.EngineSetTouches(new Touch
                {
                    phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[1]),
                    position = new Vector2(Number(words[2]), Number(words[3])),
                    deltaPosition = words.Length > 5 ? new Vector2(Number(words[4]), Number(words[5])) : Vector2.zero
                });
                break;
            case "click":
            case "press":
            case "release":
            case "drag":
                GameObject target = Scenes.FindActive(words[1]);
                if (target == null) { Console.WriteLine("no active object named " + words[1]); return true; }
                if (words[0] == "click") Scenes.Click(target);
                else if (words[0] == "press") target.SendMessage("OnPress", true);
                else if (words[0] == "release") target.SendMessage("OnPress", false);
                else Scenes.Drag(target, new Vector2(Number(words[2]), Number(words[3])));
                break;
            default: Console.WriteLine("? " + string.Join(" ", words)); return true;
        }
        Engine.RunFrames(1);
        return true;
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    // The active UI objects as a tree, with label texts, sprite names and button states.
    public static string Show()
    {
        StringBuilder text = new StringBuilder("scene " + Application.loadedLevelName + "\n");
        UIControlLevel root = UIControlLevel.instance;
        if (root != null) Show(root.transform, 0, text);
        return text.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder text)
    {
        if (!t.gameObject.activeInHierarchy) return;
        text.Append(new string(' ', depth * 2)).Append(t.name);
        UIButton button = t.GetComponent<UIButton>();
        if (button != null) text.Append(button.isEnabled ? " [button]" : " [button, disabled]");
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) text.Append(" sprite=").Append(sprite.spriteName);
        UILabel label = t.GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(label.text)) text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        text.Append('\n');
        foreach (Transform child in t) Show(child, depth + 1, text);
    }
}
