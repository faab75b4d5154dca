// The start: a console program standing in for the Unity player. It builds the loading scene,
// registers the editor and game scenes, then reads one command a line from standard input.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using GameStateLibrary.StateMng;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        /// <summary>The default data folder: the checkout's EditableBlock.</summary>
        public static readonly string DataPath = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "EditableBlock"));

        /// <summary>
        /// The first devmode command creates this, and DontDestroyOnLoad keeps it across scene
        /// loads, so later devmode commands reuse the same toggle.
        /// </summary>
        static Toggle developerModeToggle;

        public static int Main(string[] args)
        {
            // The first argument overrides the data folder and the second the save folder; by
            // default the save folder is "save" beside the executable.
            string dataPath = args.Length > 0 ? args[0] : DataPath;
            string savePath = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "save");
            Directory.CreateDirectory(savePath);
            Scenes.Start(Path.GetFullPath(dataPath), Path.GetFullPath(savePath));
            Host.Frame();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                try
                {
                    Console.WriteLine("> " + line);
                    Run(line);
                }
                catch (Exception e)
                {
                    // Reflection wraps a thrown exception in TargetInvocationException, so the
                    // inner message is shown when there is one; the loop then goes on to the next
                    // line.
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                }
            }
            return 0;
        }

        /// <summary>Runs one command of the player.</summary>
        public static void Run(string line)
        {
            // words[0] is the command, and rest is everything after it with inner spaces kept:
            // "click Canvas/Save Btn" gives "Canvas/Save Btn".
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "wait":
                    // Invariant culture makes "0.5" parse the same under every machine locale.
                    Host.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "key":
                    Host.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                    Host.Frame();
                    break;
                case "type":
                    // With an on-screen keyboard open, the whole text is submitted at once;
                    // otherwise each character is typed in a frame of its own.
                    if (Host.KeyboardActive)
                    {
                        Host.KeyboardFinish(rest);
                        Host.Frame();
                    }
                    else
                        foreach (char c in rest)
                        {
                            Host.TypeKeys(c.ToString());
                            Host.Frame();
                        }
                    break;
                case "click":
                    GameObject target = GameObject.Find(rest);
                    // GameObject.Find takes a name or a path and finds active objects only; Click
                    // may also refuse, and both cases raise the same error.
                    if (target == null || !Host.Click(target))
                        throw new ArgumentException("no active object " + rest);
                    Host.Frame();
                    break;
                case "drag":
                    // A press, then a release carrying the given number, with a frame after each
                    // and one more at the end.
                    Host.Mouse(true, true, 0f);
                    Host.Frame();
                    Host.Mouse(false, true, float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                    Host.Frame();
                    Host.Frame();
                    break;
                case "call":
                    Call(words[1], words.Skip(2).ToArray());
                    break;
                case "play":
                    // words[1] is a MenuLevel name such as NORMAL and words[2] is the stage
                    // number; both are stored before scene 3 loads.
                    Mng.Instance.StageInfo.CurrentMenuLevel = (MainMenu.MainMenuStateMng.MenuLevel)Enum.Parse(typeof(MainMenu.MainMenuStateMng.MenuLevel), words[1]);
                    Mng.Instance.StageInfo.CurrentStageLevelNum = int.Parse(words[2]);
                    Mng.Instance.LoadLevel(3);
                    break;
                case "devmode":
                    if (developerModeToggle == null)
                    {
                        GameObject go = new GameObject("DeveloperModeToggle");
                        UnityEngine.Object.DontDestroyOnLoad(go);
                        developerModeToggle = go.AddComponent<Toggle>();
                    }
                    Mng.Instance.SetDeveloperMode(developerModeToggle);
                    // Any word other than "on" turns developer mode off.
                    developerModeToggle.isOn = words[1] == "on";
                    break;
                case "pause":
                    Host.Pause(true);
                    break;
                case "resume":
                    Host.Pause(false);
                    break;
                case "show":
                    Console.Write(Show.Screen());
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
        }

        /// <summary>
        /// A manager's public method, as a wired UI button calls it: the instance is the type's
        /// Instance; a delegate parameter gets an action that prints that it ran.
        /// </summary>
        static void Call(string target, string[] args)
        {
            // The split is at the last dot, so "EditableBlock.EditorSceneStateMng.SetStage" gives
            // type "EditableBlock.EditorSceneStateMng" and method "SetStage"; with no dot,
            // Substring throws.
            string typeName = target.Substring(0, target.LastIndexOf('.'));
            string methodName = target.Substring(target.LastIndexOf('.') + 1);
            // Looks in the assembly holding Mng and matches either the short or the full name;
            // First throws when nothing matches.
            Type type = typeof(Mng).Assembly.GetTypes().First(t => t.Name == typeName || t.FullName == typeName);
            object instance = null;
            // Walks up the base types to the first one with a public static Instance; if none has
            // one, instance stays null, which serves static methods.
            for (Type t = type; instance == null && t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
                if (p != null)
                    instance = p.GetValue(null);
            }
            // Overloads are told apart only by how many non-delegate parameters they take, and the
            // first match wins.
            MethodInfo method = type.GetMethods().First(m => m.Name == methodName
                && m.GetParameters().Count(p => !typeof(Delegate).IsAssignableFrom(p.ParameterType)) == args.Length);
            int next = 0;
            object[] values = method.GetParameters().Select(p =>
            {
                if (typeof(Delegate).IsAssignableFrom(p.ParameterType))
                    return (object)new Action(() => Console.WriteLine(p.Name + " ran"));
                string a = args[next++];
                // Enums convert by name and other types through Convert in invariant culture, so
                // "5" becomes int 5.
                return p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, a) : Convert.ChangeType(a, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture);
            }).ToArray();
            method.Invoke(method.IsStatic ? null : instance, values);
        }
    }
}
