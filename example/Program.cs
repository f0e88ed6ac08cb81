// The start: does the Unity engine's part for the game. It opens scene 0 and reads commands, one a
// line, until standard input ends: wait, click, enter, exit, call and show (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {

    /// <summary>
    /// Register has to run before Load, because Load reads Engine.Scenes and calls Engine.Layout,
    /// and Register sets both. Time passes only on a wait command, since nothing runs between
    /// commands.
    /// </summary>
    public static void Main() {
        Scenes.Register();
        Engine.Load(0);
        string line;
        while ((line = Console.ReadLine()) != null) {
            Command(line);
        }
    }

    public static void Command(string line) {
        // Empty entries are dropped, so a blank or all-space line is ignored. A command with too
        // few words throws IndexOutOfRangeException, which the catch below prints as "failed".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return;
        }
        try {
            switch (words[0]) {
                case "wait":
                    // The seconds become whole 0.02 s frames: "wait 1.5" runs 75 frames, and "wait
                    // 0.005" rounds to 0 and runs none.
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    // If the object is not found, Active has already printed that and the ?. skips
                    // the message. The optional fourth word is converted by Value.
                    Active(words[1])?.SendMessage(words[2], words.Length > 3 ? Value(words[3]) : null);
                    break;
                case "enter":
                case "exit":
                    GameObject trigger = Active(words[1]);
                    GameObject other = Active(words[2]);
                    if (trigger != null && other != null) {
                        // The other object's Collider is the argument; if it has none, null is
                        // passed.
                        trigger.SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", other.GetComponent<Collider>());
                    }
                    break;
                case "call":
                    Call(words[1], words[2], words.Skip(3).ToArray());
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        } catch (Exception e) {
            Console.WriteLine(words[0] + " failed: " + e.Message);
        }
    }

    static GameObject Active(string name) {
        GameObject found = GameObject.Find(name);
        if (found == null) {
            Console.WriteLine("no active object " + name);
        }
        return found;
    }

    /// <summary>A number, true or false, the name of an active object, or else the text itself.</summary>
    static object Value(string word) {
        // The order matters: "3" becomes an int, "3.5" a float, and "True" or "false" a bool. Only
        // then is the word tried as an active object's name, with the text itself as the last
        // resort.
        if (int.TryParse(word, out int whole)) {
            return whole;
        }
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) {
            return number;
        }
        if (bool.TryParse(word, out bool condition)) {
            return condition;
        }
        return (object)GameObject.Find(word) ?? word;
    }

    static void Call(string typeName, string methodName, string[] args) {
        // Only public static methods are found, and only on types in the assembly that holds
        // GameManager; the type name must include its namespace.
        MethodInfo method = typeof(GameManager).Assembly.GetType(typeName)?.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
        if (method == null) {
            Console.WriteLine("no static method " + typeName + "." + methodName);
            return;
        }
        ParameterInfo[] parameters = method.GetParameters();
        // A method with a single string parameter gets all the remaining words joined by spaces,
        // so "a b" stays one argument. Otherwise each word goes through Value, and a count or type
        // that does not fit makes Invoke throw, which Command prints.
        object[] values = parameters.Length == 1 && parameters[0].ParameterType == typeof(string)
            ? new object[] { string.Join(" ", args) }
            : args.Select(Value).ToArray();
        // DoNotWrapExceptions lets Command print the called method's own message instead of a
        // TargetInvocationException's.
        method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, values, CultureInfo.InvariantCulture);
    }

    static void Show() {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine("scene " + scene.buildIndex + " " + scene.name + ", time scale " + Time.timeScale);
        // Objects print in creation order. Hidden ones and those under a hidden parent are left
        // out.
        foreach (GameObject g in Engine.Objects.Where(o => o.activeInHierarchy)) {
            string line = "  " + g.name;
            Text text = g.GetComponent<Text>();
            if (text != null) {
                line += " text=\"" + text.text + "\"";
            }
            Image image = g.GetComponent<Image>();
            if (image != null) {
                line += " fill=" + image.fillAmount + " sprite=" + image.sprite?.name + " alpha=" + image.canvasRenderer.GetAlpha().ToString("0.00");
            }
            Console.WriteLine(line);
        }
    }
}
