// Stand-in for the Unity player, and the program's start: it builds the scene of the nine
// scripts, links their public fields as the inspector would, runs 50 frames a second, prints
// what a person would see, and takes typed commands between frames (see README.md).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        public static readonly string[] Scene = { "MainController", "OnTest", "ProtocolCOM", "DatabaseManager", "Messenger", "GlobalNotify", "Labs_Linear", "Translator", "SerialController" };
        public static TextWriter Screen = Console.Out;
        public static bool quit;
        internal const float frameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static Dictionary<Type, MonoBehaviour> scripts = new Dictionary<Type, MonoBehaviour>();
        private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static List<Routine> routines = new List<Routine>();
        private static Dictionary<string, int> clones = new Dictionary<string, int>();

        public static void Main()
        {
            Build();
            ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
            bool endOfInput = false;
            new Thread(() => { string line; while ((line = Console.ReadLine()) != null) typed.Enqueue(line); endOfInput = true; }) { IsBackground = true }.Start();
            Stopwatch clock = Stopwatch.StartNew();
            for (long frame = 1; !quit; frame++)
            {
                string line;
                while (!quit && typed.TryDequeue(out line)) Command(line);
                if (quit || endOfInput && typed.IsEmpty) break;
                Frame();
                long late = frame * 20 - clock.ElapsedMilliseconds;
                if (late > 0) Thread.Sleep((int)late);
            }
        }

        // The scene: one GameObject a script, named after it, each script's fields linked, then each Start.
        public static void Build()
        {
            objects.Clear(); behaviours.Clear(); scripts.Clear(); started.Clear(); routines.Clear(); clones.Clear();
            quit = false;
            Directory.CreateDirectory(Application.dataPath);
            foreach (string name in Scene)
            {
                Type type = typeof(Player).Assembly.GetType(name);
                scripts[type] = (MonoBehaviour)new GameObject(name).AddComponent(type, false);
            }
            foreach (MonoBehaviour script in scripts.Values.ToList()) Link(script);
            StartAll();
        }

        public static T Script<T>() where T : MonoBehaviour
        {
            return (T)scripts[typeof(T)];
        }

        public static GameObject Find(string name)
        {
            return objects.Find(o => o.name == name);
        }

        internal static void Link(Component owner)
        {
            foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                MonoBehaviour script;
                string name = owner.gameObject.name + "." + field.Name;
                if (scripts.TryGetValue(field.FieldType, out script)) field.SetValue(owner, script);
                else if (field.FieldType == typeof(GameObject)) field.SetValue(owner, new GameObject(name) { active = false });
                else if (typeof(Component).IsAssignableFrom(field.FieldType)) field.SetValue(owner, new GameObject(name) { active = false }.GetComponent(field.FieldType));
            }
        }

        /// <summary>
        /// Each frame runs FixedUpdate exactly once, then Update, on a fixed 20 ms step. In Unity,
        /// FixedUpdate may run zero or several times in one frame, and frames vary in length.
        /// </summary>
        public static void Frame()
        {
            StartAll();
            foreach (string step in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour script in behaviours.ToArray())
                    if (script.gameObject.activeSelf) Run(script, step);
            foreach (Routine routine in routines.ToArray())
                if (routine.owner.gameObject.destroyed) routines.Remove(routine);
                else if ((routine.wait -= frameTime) <= 0.0001f) Advance(routine);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        private static void StartAll()
        {
            foreach (MonoBehaviour script in behaviours.ToArray())
                if (script.gameObject.activeSelf && started.Add(script)) Run(script, "Start");
        }

        // Start, FixedUpdate or Update, where the script has one.
        private static void Run(MonoBehaviour script, string name)
        {
            MethodInfo method = Method(script, name);
            if (method != null) Call(script, method, null);
        }

        internal static MethodInfo Method(MonoBehaviour script, string name)
        {
            return script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        }

        private static void Call(MonoBehaviour script, MethodInfo method, object[] arguments)
        {
            try { method.Invoke(script, arguments); }
            catch (TargetInvocationException e) { Show(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Advance(new Routine { owner = owner, steps = routine });
        }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        private static void Advance(Routine routine)
        {
            routines.Remove(routine);
            try
            {
                if (!routine.steps.MoveNext()) return;
                WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
                routine.wait = wait == null ? 0 : wait.seconds;
                routines.Add(routine);
            }
            catch (Exception e) { Show(e.GetType().Name + ": " + e.Message); }
        }

        internal static IEnumerator Repeat(MonoBehaviour owner, MethodInfo method, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                method.Invoke(owner, null);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        /// <summary>
        /// The clone is a new, empty object named after the original plus #n, with n counted per
        /// name. Unity instead copies the original's components and children and names the copy
        /// with (Clone).
        /// </summary>
        internal static GameObject Instantiate(GameObject original)
        {
            int n;
            clones.TryGetValue(original.name, out n);
            clones[original.name] = ++n;
            GameObject clone = new GameObject(original.name + "#" + n) { active = false };
            clone.SetActive(true);
            return clone;
        }

        /// <summary>
        /// Removal happens at once, while Unity destroys at the end of the current frame. Objects
        /// whose transforms are parented to this one are left in place, whereas Unity destroys them
        /// too.
        /// </summary>
        internal static void Destroy(GameObject gameObject)
        {
            if (gameObject == null || gameObject.destroyed) return;
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            behaviours.RemoveAll(b => b.gameObject == gameObject);
            Show(gameObject.name + " destroyed");
        }

        public static void Show(string line)
        {
            Screen.WriteLine(line);
            Screen.Flush();
        }

        // A typed line: "<object>.<method> [arguments]" clicks, "<object> = <value>" types or toggles.
        public static void Command(string line)
        {
            Match typing = Regex.Match(line.Trim(), @"^(\S+)\s*=\s*(.*)$");
            Match click = Regex.Match(line.Trim(), @"^(\S+)\.(\w+)(?:\s+(.*))?$");
            Match target = typing.Success ? typing : click;
            GameObject gameObject = target.Success ? Find(target.Groups[1].Value) : null;
            GameObject locker = Find("MainController.canvasLocker");
            if (gameObject == null)
            {
                if (line.Trim() != string.Empty) Show("Unknown: " + line);
            }
            else if (locker != null && locker.activeSelf && gameObject.name != "MainController" && !gameObject.name.StartsWith("MainController."))
            {
                Show("Locked: " + line);
            }
            else if (typing.Success)
            {
                Component field = gameObject.components.Find(c => c is InputField || c is Toggle);
                if (field is InputField) ((InputField)field).text = typing.Groups[2].Value;
                else if (field is Toggle) ((Toggle)field).isOn = typing.Groups[2].Value == "on";
                else Show("Unknown: " + line);
            }
            else Click(gameObject, click.Groups[2].Value, click.Groups[3].Value, line);
        }

        private static void Click(GameObject gameObject, string name, string rest, string line)
        {
            string[] words = Regex.Matches(rest, "\"[^\"]*\"|\\S+").Cast<Match>().Select(m => m.Value.Trim('"')).ToArray();
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>())
                foreach (MethodInfo method in script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name != name) continue;
                    if (parameters.Length == 1 && parameters[0].ParameterType == typeof(string)) words = new[] { rest };
                    if (parameters.Length != words.Length) continue;
                    Call(script, method, parameters.Select((p, i) => Argument(words[i], p.ParameterType)).ToArray());
                    return;
                }
            Show("Unknown: " + line);
        }

        private static object Argument(string word, Type type)
        {
            if (type == typeof(bool)) return word == "on" || word == "true";
            if (type != typeof(Color) && type != typeof(Color32)) return Convert.ChangeType(word, type);
            byte[] rgba = word.Split(',').Select(byte.Parse).Concat(new byte[] { 255 }).ToArray();
            Color32 colour = new Color32(rgba[0], rgba[1], rgba[2], rgba[3]);
            return type == typeof(Color) ? (object)(Color)colour : colour;
        }
    }
}
