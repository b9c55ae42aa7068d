// The start program: does the engine's part for the game. It builds both scenes, loads level 0,
// then runs one command a line from standard input (see README.md).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Each frame advances game time by 0.02 seconds times Time.timeScale, so "frames 50" runs one
    /// second of play at scale 1 and none while the game is paused at scale 0.
    /// </summary>
    const float frameStep = 0.02f;

    public static void Main()
    {
        // The levels must be registered before LoadLevel(0), because Engine.Load calls the builder
        // stored under that number and fails on a number it has not been given.
        Start();
        string line;
        // Output is written as is, with nothing added, because every result of Run is either empty
        // or already ends in its own newline.
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
        }
        // The engine saves the prefs when the game quits.
        PlayerPrefs.Save();
    }

    public static void Start()
    {
        Scenes.Register();
        Application.LoadLevel(0);
    }

    // Runs one command and returns what it prints.
    public static string Run(string line)
    {
        // Because empty entries are removed, runs of spaces do not matter and a blank line gives
        // an empty array. The name joins every word after the command, so "show Main Camera" looks
        // up "Main Camera".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = string.Join(" ", words.Skip(1));
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return "";
                case "frames":
                    // A missing or non-numeric count throws and is reported through the catch
                    // below. A count of zero or less runs no frames.
                    for (int i = int.Parse(words[1]); i > 0; i--)
                    {
                        Engine.Frame(frameStep);
                    }
                    return "";
                case "key":
                    // The key is only queued here. Engine.Frame makes it visible to
                    // Input.GetKeyDown during the next frame only, so it has no effect until a
                    // "frames" command runs.
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    return "";
                case "click":
                    return Click(words[1], words.ElementAtOrDefault(2));
                case "drive":
                    GameObject car = DrivenCar();
                    // The speed is given in km/h and divided by 3.6 to get m/s: "drive 36" sets a
                    // velocity of 10 along the car's forward. The invariant culture makes "36.5"
                    // parse with a dot in any locale.
                    car.GetComponent<Rigidbody>().velocity = car.transform.forward * (float.Parse(words[1], CultureInfo.InvariantCulture) / 3.6f);
                    return "";
                case "enter":
                case "exit":
                    // Only active objects can be found. An object without a Collider gives the "is
                    // not a trigger" error instead of a contact.
                    return Touch(words[0] == "enter", Find(name).GetComponent<Collider>() ?? throw new Exception(name + " is not a trigger"));
                case "crash":
                    // The number becomes the z of the vector handed to Collision, and the message
                    // goes to every script on the driven car.
                    Engine.Send(DrivenCar(), "OnCollisionEnter", new Collision(new Vector3(0, 0, float.Parse(words[1], CultureInfo.InvariantCulture))));
                    return "";
                case "show":
                    // "show" alone prints the level and the canvas tree. "show" with a name prints
                    // that object's components.
                    return words.Length == 1 ? Screen() : Inspect(Find(name));
                default:
                    return "unknown command: " + words[0] + "\n";
            }
        }
        catch (Exception e)
        {
            // Every failure, whether bad parsing, a missing object or a missing argument, becomes
            // one error line, so the input loop never ends early.
            return "error: " + e.Message + "\n";
        }
    }

    static GameObject Find(string name)
    {
        // GameObject.Find skips inactive objects, so a hidden object also gives this error.
        return GameObject.Find(name) ?? throw new Exception("no active object " + name);
    }

    static GameObject DrivenCar()
    {
        // Only the driving scene has a GameManager, so in the garage this throws. An idCar outside
        // the car array also throws and is reported by Run.
        GameManager gm = Object.FindObjectOfType<GameManager>() ?? throw new Exception("no car is driven here");
        return gm.car[gm.idCar];
    }

    // A UI button: calls the public method of the script on the active object that holds it.
    static string Click(string target, string argument)
    {
        // The target is "Script.Method". Without a dot, the method name is empty, no method
        // matches, and the error below is raised.
        string[] parts = target.Split('.');
        Type type = typeof(GameManager).Assembly.GetType(parts[0]) ?? throw new Exception("no script " + parts[0]);
        Component script = Object.FindObjectOfType(type) ?? throw new Exception("no active " + parts[0]);
        MethodInfo method = type.GetMethod(parts.ElementAtOrDefault(1) ?? "", BindingFlags.Instance | BindingFlags.Public) ?? throw new Exception(parts[0] + " has no method " + parts.ElementAtOrDefault(1));
        ParameterInfo[] parameters = method.GetParameters();
        // Only a single first parameter is filled: an int parameter gets the third word parsed as
        // a number, and any other type gets the raw word, which is null when no third word was
        // given.
        object[] args = parameters.Length == 0 ? null : new object[] { parameters[0].ParameterType == typeof(int) ? int.Parse(argument) : argument };
        try
        {
            method.Invoke(script, args);
        }
        catch (TargetInvocationException e)
        {
            // Exceptions thrown inside the called script are logged and the command still returns
            // nothing. Only lookup and parsing errors reach Run's catch.
            Debug.LogException(e.InnerException);
        }
        return "";
    }

    // As the physics layers have it, the wheels meet only the mud and the car body the rest.
    static string Touch(bool enter, Collider trigger)
    {
        GameObject car = DrivenCar();
        // For the mud, each of the driven car's four wheel objects enters or leaves the trigger;
        // any other trigger is touched by the car object itself.
        GameObject[] bodies = trigger.name == "mud" ? car.GetComponent<carStatsBox>().WheelBox.Select(w => w.gameObject).ToArray() : new[] { car };
        foreach (GameObject body in bodies)
        {
            if (enter)
            {
                Engine.Enter(body, trigger);
            }
            else if (!Engine.Exit(body, trigger))
            {
                // Exiting stops at the first body that is not in contact, so wheels before it have
                // already left the mud.
                return "error: not in " + trigger.name + "\n";
            }
        }
        return "";
    }

    static string Screen()
    {
        // The invariant culture makes a time scale of one half print as "0.5".
        StringBuilder screen = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "level {0}, time scale {1}\n", Application.loadedLevel, Time.timeScale));
        ShowUi(Find("Canvas").transform, "", screen);
        return screen.ToString();
    }

    static void ShowUi(Transform parent, string indent, StringBuilder screen)
    {
        // Only children active in themselves are listed, and their subtrees are walked one level
        // deeper with two more spaces of indent. An inactive child hides its whole subtree.
        foreach (Transform t in Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(t => t.gameObject.activeSelf))
        {
            Text text = t.GetComponent<Text>();
            Image image = t.GetComponent<Image>();
            // A Text shows its text; without one, an Image shows its fill amount; otherwise only
            // the name is printed.
            screen.Append(indent + t.name + (text != null ? ": " + text.text : image != null ? ": " + Format(image.fillAmount) : "") + "\n");
            ShowUi(t, indent + "  ", screen);
        }
    }

    // The object as the Inspector shows it.
    static string Inspect(GameObject go)
    {
        StringBuilder shown = new StringBuilder(go.name + " position " + go.transform.position + " rotation " + go.transform.eulerAngles + "\n");
        // Skip(1) drops the Transform, which the GameObject constructor always attaches first. Its
        // pose is already printed on the first line.
        foreach (Component c in go.GetComponents<Component>().Skip(1))
        {
            Type type = c.GetType();
            // All public fields are listed, including inherited ones such as enabled. Only
            // properties declared on the script's own type and outside the engine assembly are
            // listed.
            var fields = type.GetFields().Select(f => f.Name + "=" + Format(f.GetValue(c)));
            var properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(p => p.DeclaringType.Assembly != typeof(Object).Assembly).Select(p => p.Name + "=" + Format(p.GetValue(c)));
            shown.Append("  " + type.Name + ": " + string.Join(" ", fields.Concat(properties)) + "\n");
        }
        return shown.ToString();
    }

    static string Format(object value)
    {
        switch (value)
        {
            case null:
                return "null";
            case float f:
                return f.ToString(CultureInfo.InvariantCulture);
            case string s:
                return s;
            case IEnumerable list:
                // The string case comes before the IEnumerable case so that text is not split into
                // characters. Arrays and lists print as [a, b], with each item formatted
                // recursively.
                return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        Type type = value.GetType();
        // A type that does not override ToString, such as a plain data class, prints as
        // {field=value ...}. Engine objects override it and print their name.
        if (type.GetMethod("ToString", Type.EmptyTypes).DeclaringType == typeof(object))
        {
            return "{" + string.Join(" ", type.GetFields().Select(f => f.Name + "=" + Format(f.GetValue(value)))) + "}";
        }
        return value.ToString();
    }
}
