/*
 * Drives the slot game from text commands. Start registers the scene builders and boots the first
 * scene. Run then turns each line into one of four things: frame steps, input changes, a
 * reflective method call, or a text dump of the scene. Time passes only through Player.Step calls
 * of FrameTime each, made by wait and click; press and tilt change state without stepping. Press
 * and show find objects with GameObject.Find, so only active objects can be reached.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SlotHost
{
    /// <summary>Unity's part: registers the scene builders, loads FirstScene, runs frames of 1/40 s
    /// and does what the player does (press, click, tilt), and shows the scene.</summary>
    public static class Host
    {
        /// <summary>
        /// One frame is 0.025 s; Wait turns seconds into a count of these, so wait 1 runs 40 steps.
        /// </summary>
        public const float FrameTime = 1f / 40f;

        public static void Start()
        {
            // Builders are registered before Boot, which asks for FirstScene by name.
            Scenes.Register();
            Player.Boot("FirstScene");
        }

        /// <summary>Runs one command line; false for quit.</summary>
        public static bool Run(string line)
        {
            // Empty entries are dropped, so repeated spaces count as one and a blank line gives no
            // words.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            CultureInfo inv = CultureInfo.InvariantCulture;
            try
            {
                switch (words[0])
                {
                    case "press":
                        // Too few words break out of the switch and fall through to the
                        // unknown-command message below.
                        if (words.Length < 3) break;
                        // Words from the fourth on are joined back with single spaces, so a text
                        // argument may hold spaces: "press Label SetText hello world" passes
                        // "hello world".
                        Console.WriteLine(Press(words[1], words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null));
                        return true;
                    case "wait":
                        if (words.Length < 2) break;
                        Wait(float.Parse(words[1], inv));
                        return true;
                    case "click":
                        if (words.Length < 3) break;
                        Input.PressMouse(float.Parse(words[1], inv), float.Parse(words[2], inv));
                        // One frame step follows the click, so the press is handled before the
                        // next command runs.
                        Player.Step(FrameTime);
                        return true;
                    case "tilt":
                        if (words.Length < 3) break;
                        // Only the acceleration is set and no frame runs, so the tilt takes effect
                        // during the next wait or click.
                        Input.acceleration = new Vector3(float.Parse(words[1], inv), float.Parse(words[2], inv), 0);
                        return true;
                    case "show":
                        if (words.Length == 1)
                        {
                            Console.Write(Show());
                            return true;
                        }
                        GameObject shown = GameObject.Find(words[1]);
                        Console.WriteLine(shown == null ? "show: no active object " + words[1] : words[1] + " at " + shown.transform.localPosition);
                        return true;
                    case "quit":
                        return false;
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
            {
                // Bad numbers, and names that Convert cannot find (it runs inside Press, within
                // this try), end here as a message so the command loop keeps going.
                Console.WriteLine(words[0] + ": bad argument in \"" + line.Trim() + "\": " + e.Message);
                return true;
            }
            Console.WriteLine("unknown command: " + line);
            return true;
        }

        public static void Wait(float seconds)
        {
            // Rounds to the nearest whole frame: wait 0.1 gives 4 frames, wait 0.01 gives 0.4,
            // which rounds to none, and a negative time runs nothing.
            int frames = (int)Math.Round(seconds / FrameTime);
            // Stops as soon as a step asks to quit, leaving the rest of the wait unrun.
            for (int i = 0; i < frames && !Player.QuitRequested; i++) Player.Step(FrameTime);
        }

        /// <summary>What a Button's onClick does: calls public METHOD on a script of the active
        /// object; the argument is a number, a text, or the object whose script it takes.</summary>
        public static string Press(string objectName, string method, string argument = null)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) return "press: no active object " + objectName;
            foreach (MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>())
            {
                // Children's scripts come back too, but only scripts on the named object itself
                // are tried, in component order.
                if (script.gameObject != go) continue;
                foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    // The first public instance method with this name is called, with one
                    // parameter when an argument is given and none when not; later matches are
                    // never reached.
                    if (m.Name != method || ps.Length != (argument == null ? 0 : 1)) continue;
                    object[] args = argument == null ? null : new[] { Convert(argument, ps[0].ParameterType) };
                    try
                    {
                        m.Invoke(script, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        // An exception inside the called method arrives wrapped; its inner
                        // exception is reported as text and the command loop carries on.
                        return "press: " + method + " threw " + e.InnerException;
                    }
                    return "pressed " + objectName + "." + method + (argument == null ? "" : "(" + argument + ")");
                }
            }
            return "press: " + objectName + " has no method " + method;
        }

        private static object Convert(string argument, Type type)
        {
            // int and float parse with invariant culture and a string passes as is. Any other type
            // reads the argument as the name of an active object, passing the object itself for
            // GameObject or its component of that type.
            if (type == typeof(int)) return int.Parse(argument, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return float.Parse(argument, CultureInfo.InvariantCulture);
            if (type == typeof(string)) return argument;
            GameObject target = GameObject.Find(argument);
            if (target == null) throw new ArgumentException("no active object " + argument);
            return type == typeof(GameObject) ? (object)target : target.GetComponent(type);
        }

        /// <summary>The scene's name, each active text, and the slot's visible grid.</summary>
        public static string Show()
        {
            StringBuilder s = new StringBuilder();
            s.AppendLine("scene: " + Player.ActiveScene);
            // Only texts on objects active in the hierarchy and with non-empty text are listed,
            // each under its object's name.
            foreach (Text t in Object.FindObjectsOfType<Text>())
            {
                if (t.gameObject.activeInHierarchy && t.text.Length > 0) s.AppendLine(t.name + ": " + t.text);
            }
            foreach (TMPro.TextMeshPro t in Object.FindObjectsOfType<TMPro.TextMeshPro>())
            {
                if (t.gameObject.activeInHierarchy && t.text.Length > 0) s.AppendLine(t.name + ": " + t.text);
            }
            foreach (Slot slot in Object.FindObjectsOfType<Slot>())
            {
                s.AppendLine("grid (" + slot.state + "):");
                // Rows run from reelIndent to reelHeight − reelIndent − 1; with a height of 5 and
                // an indent of 1, rows 1 to 3 print.
                for (int row = slot.reelIndent; row < slot.reelHeight - slot.reelIndent; row++)
                {
                    StringBuilder line = new StringBuilder(" ");
                    foreach (SlotReel reel in slot.reels)
                    {
                        GameObject symbol = reel.symbols[row];
                        // An empty cell prints "-", a filled one the name of the prefab its
                        // symbolIndex points at, padded to 8 so columns line up.
                        line.Append(' ').Append((symbol == null ? "-" : slot.symbolPrefabs[symbol.GetComponent<SlotSymbol>().symbolIndex].name).PadRight(8));
                    }
                    s.AppendLine(line.ToString().TrimEnd());
                }
            }
            return s.ToString();
        }
    }
}
