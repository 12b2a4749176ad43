// Stand-in for the engine: the player (stand-in only), the host's window, input and screen in text.
using System;
using System.Globalization;
using System.IO;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// The text-mode player: runs frames in simulated time and takes typed commands
    /// (wait, tap, down, up, key, keydown, keyup, show, quit); events are printed to Out.
    /// </summary>
    public static class Player
    {
        /// <summary>Where everything is printed (tests swap it).</summary>
        public static TextWriter Out = Console.Out;

        /// <summary>Set by the game's start: prints the world (stage, ship, enemies, bullets) after the UI in `show`.</summary>
        public static Action<TextWriter> showWorld;

        /// <summary>Reads and runs commands until `quit`, the end of input or Application.Quit.</summary>
        public static void Run(TextReader input)
        {
            string line;
            while (!Engine.quitRequested && (line = input.ReadLine()) != null)
            {
                Execute(line);
            }
        }

        /// <summary>Runs one command line; a wrong one prints `[error] ...`.</summary>
        public static void Execute(string line)
        {
            string[] parts = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return;
            }
            string arg = parts.Length > 1 ? parts[1].Trim() : null;
            try
            {
                switch (parts[0])
                {
                    case "wait":
                        if (arg != null && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0f)
                        {
                            Step(seconds);
                        }
                        else
                        {
                            Error("wait needs a number of seconds");
                        }
                        break;
                    case "tap":
                        Tap(arg);
                        break;
                    case "down":
                    case "up":
                        Hold(arg, parts[0] == "down");
                        break;
                    case "key":
                    case "keydown":
                    case "keyup":
                        Key(parts[0], arg);
                        break;
                    case "show":
                        Show(arg);
                        break;
                    case "quit":
                        Application.Quit();
                        break;
                    default:
                        Error("unknown command: " + parts[0]);
                        break;
                }
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }

        /// <summary>Runs frames of 1/Application.targetFrameRate seconds (60 while unset) for about the given time.</summary>
        public static void Step(float seconds)
        {
            double elapsed = 0;
            while (!Engine.quitRequested)
            {
                float dt = FrameTime();
                if (elapsed + dt / 2 > seconds)
                {
                    break;
                }
                Engine.Frame(dt);
                elapsed += dt;
            }
        }

        /// <summary>For tests: forgets every object (kept ones too), the scenes, and the engine's settings.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            Social.Reset();
            PlayerPrefs.Reset();
            Application.Reset();
            AudioListener.volume = 1f;
            showWorld = null;
        }

        private static float FrameTime()
        {
            return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
        }

        private static void Error(string message)
        {
            Out.WriteLine("[error] " + message);
        }

        /// <summary>The first T on an active live object of that name, or null.</summary>
        private static T OnScreen<T>(string name) where T : Component
        {
            foreach (T c in Object.FindObjectsOfType<T>())
            {
                if (c.gameObject.name == name)
                {
                    return c;
                }
            }
            return null;
        }

        private static void Tap(string name)
        {
            Button button = OnScreen<Button>(name);
            if (button == null)
            {
                Error("no button " + name + " on screen");
                return;
            }
            Engine.RunBetweenFrames(button.onClick.Invoke);
        }

        private static void Hold(string name, bool down)
        {
            HoldButton button = OnScreen<HoldButton>(name);
            if (button == null)
            {
                Error("no hold button " + name + " on screen");
                return;
            }
            Engine.RunBetweenFrames(down ? button.onPress.Invoke : button.onRelease.Invoke);
        }

        private static void Key(string command, string name)
        {
            if (name == null || !Enum.TryParse(name, true, out KeyCode key) || !Enum.IsDefined(key) || key == KeyCode.None)
            {
                Error("unknown key: " + name);
                return;
            }
            if (command == "key")
            {
                Input.Set(key, true);
                Step(FrameTime());
                Input.Set(key, false);
                Step(FrameTime());
            }
            else
            {
                Input.Set(key, command == "keydown");
            }
        }

        private static void Show(string name)
        {
            if (name != null)
            {
                Transform t = OnScreen<Transform>(name);
                if (t == null)
                {
                    Error("no object " + name + " on screen");
                    return;
                }
                Print(t, 0);
                return;
            }
            foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
            {
                Transform parent = canvas.transform.parent;
                if (parent == null || parent.gameObject.GetComponentInParent<Canvas>() == null)
                {
                    Print(canvas.transform, 0);
                }
            }
            showWorld?.Invoke(Out);
        }

        /// <summary>One line per active object: name, "text", fill, sprite, [button] / [hold] marks.</summary>
        private static void Print(Transform t, int depth)
        {
            GameObject go = t.gameObject;
            string line = new string(' ', depth * 2) + go.name;
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                line += " \"" + (text.text ?? "").Replace("\n", "\\n") + "\"";
            }
            Image image = go.GetComponent<Image>();
            if (image != null && image.fillAmount < 1f)
            {
                line += " fill=" + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture);
            }
            if (image != null && image.sprite != null)
            {
                line += " sprite=" + image.sprite.name;
            }
            if (go.GetComponent<Button>() != null)
            {
                line += " [button]";
            }
            if (go.GetComponent<HoldButton>() != null)
            {
                line += " [hold]";
            }
            Out.WriteLine(line);
            foreach (Transform child in t.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Print(child, depth + 1);
                }
            }
        }
    }
}
