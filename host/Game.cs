// The host's game: starts the engine stand-in at 游戏入口, goes to scenes and runs the commands
// read from standard input (the tests call the same methods).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public static class Game
    {
        /// <summary>Starts a fresh engine: prefs from the file (null keeps them in memory), language, seed; loads 游戏入口.</summary>
        public static void Start(string lang = "zh", int? seed = null, string prefsFile = null)
        {
            Engine.Reset();
            Engine.ResourcesPath = FindResources();
            Engine.Language = lang == "en" ? SystemLanguage.English : SystemLanguage.ChineseSimplified;
            if (seed.HasValue) { UnityEngine.Random.InitState(seed.Value); }
            PlayerPrefs.UseFile(prefsFile);
            Scenes.RegisterAll();
            Engine.LoadNow("游戏入口");
            Engine.Step();
        }

        /// <summary>What the level select does: SceneMgr.LoadNextScene, then frames until the scene is there.</summary>
        public static void Go(string scene)
        {
            SingletonNormal<SceneMgr>.Instance.LoadNextScene(scene);
            for (int i = 0; i < 600 && !Engine.QuitRequested; i++)
            {
                Engine.Step();
                if (i > 0 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == scene) { break; }
            }
        }

        /// <summary>Runs one command line; unknown ones are reported.</summary>
        public static void Command(string line)
        {
            int hash = line.IndexOf('#');
            string text = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
            if (text.Length == 0) { return; }
            Say("> " + text);
            string[] parts = text.Split(' ', 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait": Engine.Run(Number(arg)); break;
                case "press": Input.Press(Screen(arg)); Engine.Step(); break;
                case "move": Input.Move(Screen(arg)); Engine.Step(); break;
                case "release": Input.Release(); Engine.Step(); break;
                case "click": Click(arg); break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    Engine.Step();
                    break;
                case "go": Go(arg); break;
                case "show": Show(arg); break;
                case "prefs":
                    foreach (string p in PlayerPrefs.Dump()) { Say(p); }
                    break;
                case "quit": Engine.QuitRequested = true; break;
                default: Say("unknown command: " + parts[0]); break;
            }
        }

        /// <summary>A line of the host's own (commands echoed, show, prefs): printed and kept with the log.</summary>
        private static void Say(string text)
        {
            Engine.Lines.Add(text);
            Engine.Output?.Invoke(text);
        }

        private static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>A world point "X Y" as the screen point the finger touches.</summary>
        private static Vector3 Screen(string arg)
        {
            string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Vector3 world = new Vector3(Number(xy[0]), Number(xy[1]), 0);
            Camera cam = Camera.main;
            return cam == null ? world : cam.WorldToScreenPoint(world);
        }

        /// <summary>
        /// A tap on the Button of the active object NAME: onClick when interactable, then one frame.
        /// NAME@N taps the Nth of the objects that share NAME (clones in a grid), in Find's order.
        /// </summary>
        public static void Click(string name)
        {
            int at = name.LastIndexOf('@'), nth;
            if (at <= 0 || !int.TryParse(name.Substring(at + 1), out nth)) { nth = 1; }
            else { name = name.Substring(0, at); }
            GameObject go = Engine.FindAll(name).Skip(nth - 1).FirstOrDefault();
            Button button = go == null ? null : go.GetComponent<Button>();
            if (button == null) { Say("no active button " + name); }
            else if (!button.IsInteractable()) { Say(name + " is not interactable"); }
            else { button.onClick.Invoke(); }
            Engine.Step();
        }

        /// <summary>Prints the active objects (or one subtree): name, world position, tag, text, image, button.</summary>
        public static void Show(string name)
        {
            List<GameObject> roots = Engine.AllObjects().Where(g => g.transform.parent == null).ToList();
            if (name.Length > 0)
            {
                GameObject go = GameObject.Find(name);
                if (go == null) { Say("no active object " + name); return; }
                roots = new List<GameObject> { go };
            }
            foreach (GameObject root in roots) { Show(root, 0); }
        }

        private static void Show(GameObject go, int depth)
        {
            if (!go.activeSelf) { return; }
            StringBuilder sb = new StringBuilder(new string(' ', depth * 2)).Append(go.name).Append(' ').Append(go.transform.position);
            if (go.tag != "Untagged") { sb.Append(" tag ").Append(go.tag); }
            Text text = go.GetComponent<Text>();
            if (text != null) { sb.Append(" Text \"").Append(text.text).Append('"'); }
            Image img = go.GetComponent<Image>();
            if (img != null) { sb.Append(" Image [").Append(img.sprite == null ? "" : img.sprite.name).Append(']'); }
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null) { sb.Append(" Sprite [").Append(sr.sprite.name).Append(']'); }
            Button b = go.GetComponent<Button>();
            if (b != null) { sb.Append(b.IsInteractable() ? " Button" : " Button (off)"); }
            Say(sb.ToString());
            foreach (Transform child in go.transform) { Show(child.gameObject, depth + 1); }
        }

        /// <summary>The repo's Resources folder: looked for upwards from here and from the program.</summary>
        private static string FindResources()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string r = Path.Combine(d.FullName, "Resources");
                    if (File.Exists(Path.Combine(r, "Language.txt"))) { return r; }
                }
            }
            return "Resources";
        }
    }
}
