using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Oculus.Interaction;
using Oculus.Interaction.HandGrab;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.PlayerLoop;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Plays Unity's part: builds the scenes, runs the frame loop and turns typed commands (one a
    /// line, '#' starts a comment) into what a player in the headset does.
    /// </summary>
    public static class Program
    {
        /// <summary>The controller buttons' input actions, shared by every scene.</summary>
        public static readonly InputActionAsset Input = MakeInput();

        static InputActionAsset MakeInput()
        {
            var asset = ScriptableObject.CreateInstance<InputActionAsset>();
            // There is only one action. "key SystemButton" and "key System Popup/SystemButton"
            // both find it.
            asset.AddActionMap("System Popup").AddAction("SystemButton");
            return asset;
        }

        public static int Main(string[] args)
        {
            // Output is UTF-8 so that the Korean labels print.
            Console.OutputEncoding = Encoding.UTF8;
            SceneManager.Register(Launcher.Name, Launcher.Build);
            SceneManager.Register(MainScene.Name, MainScene.Build);
            SceneManager.Load(Launcher.Name);
            // One frame is stepped so the launcher is built and started before the first command.
            EngineLoop.Step();
            string line;
            while (!Application.quitRequested && (line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and '#' lines are skipped without being echoed.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                try { Run(line); }
                catch (Exception e) { Console.WriteLine("! " + e.Message); }
            }
            return 0;
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n && !Application.quitRequested; i++) EngineLoop.Step();
        }

        static void Run(string line)
        {
            string[] w = line.Split(' ', 2);
            string arg = w.Length > 1 ? w[1].Trim() : "";
            switch (w[0])
            {
                // The argument is seconds at 60 frames each, so "wait 0.5" steps 30 frames. No
                // extra frame follows.
                case "wait": Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60)); return;
                case "click": Click(Find(arg)); break;
                case "key":
                    InputAction action = Input.FindAction(arg) ?? throw new Exception("no input action " + arg);
                    // A disabled action is reported, but a frame is still stepped.
                    if (!action.Trigger()) Console.WriteLine("! " + arg + " is not enabled");
                    break;
                case "grab": Hands.Grab(Find(Path(arg, out string hand)), hand); break;
                case "release": Hands.Release(Find(arg)); break;
                case "put":
                {
                    string[] p = SplitTwo(arg);
                    Hands.Place(Find(p[0]), Find(p[1]).transform.position, null);
                    break;
                }
                case "turn":
                {
                    string[] p = arg.Split(' ');
                    // The last three words are the Euler angles x y z, and the path is everything
                    // before them. For example, "turn Cup 0 90 0".
                    float[] a = p.Skip(p.Length - 3).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    GameObject go = Find(string.Join(" ", p.Take(p.Length - 3)));
                    Hands.Place(go, go.transform.position, Quaternion.Euler(a[0], a[1], a[2]));
                    break;
                }
                // show and quit return without stepping a frame.
                case "show": Console.Write(Show.Render(arg.Length == 0 ? null : Find(arg))); return;
                case "quit": Application.Quit(); return;
                default: throw new Exception("unknown command " + w[0]);
            }
            // Every other command is followed by one frame.
            Frames(1);
        }

        /// <summary>"PATH left|right": the hand word at the end, if any.</summary>
        static string Path(string arg, out string hand)
        {
            hand = "right";
            int sp = arg.LastIndexOf(' ');
            // For example, "Cup left" gives the path "Cup" and the hand "left". Since sp must be
            // above 0, a bare "left" stays a path.
            if (sp > 0 && (arg.EndsWith(" left") || arg.EndsWith(" right"))) { hand = arg.Substring(sp + 1); return arg.Substring(0, sp); }
            return arg;
        }

        /// <summary>Two paths; a path with spaces can be quoted.</summary>
        static string[] SplitTwo(string arg)
        {
            // A quoted first path may hold spaces: "\"A B\" C" gives "A B" and "C".
            if (arg.StartsWith("\""))
            {
                int end = arg.IndexOf('"', 1);
                return new[] { arg.Substring(1, end - 1), arg.Substring(end + 1).Trim().Trim('"') };
            }
            // Unquoted input splits at the last space, so only the first path may hold spaces.
            int sp = arg.LastIndexOf(' ');
            return new[] { arg.Substring(0, sp), arg.Substring(sp + 1).Trim('"') };
        }

        public static GameObject Find(string path)
        {
            path = path.Trim('"');
            // GameObject.Find only finds active objects, hence the wording of the error.
            return GameObject.Find(path) ?? throw new Exception("nothing active at " + path);
        }

        static void Click(GameObject go)
        {
            if (!ExecuteEvents.Click(go)) throw new Exception(go.name + " has no click handler");
        }
    }
}
