using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using SelvoRa;
using SelvoRa.UI.Screen;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays the host's part: loads the scene, runs the engine's frames and turns typed commands
    /// into the player's taps and button presses.
    /// </summary>
    public class Host
    {
        public const float FRAME = 1f / 60f;

        public readonly Scene Scene;

        /// <summary> Each button: the menu that shows it, and the screen method it is wired to. </summary>
        private readonly Dictionary<string, (string[] menus, Action click)> _buttons;

        public Host()
        {
            Scene = Scene.Load();
            ApplicationScreen application = Scene.ApplicationScreen;
            GameScreen game = Scene.GameScreen;
            _buttons = new Dictionary<string, (string[], Action)>
            {
                { "play", (new[] { "main" }, application.OnPlayButtonClick) },
                { "pause", (new[] { "game" }, game.OnPauseButtonClick) },
                { "resume", (new[] { "pause" }, game.OnResumeButtonClick) },
                { "exit", (new[] { "pause" }, game.OnExitButtonClick) },
                { "continue", (new[] { "end" }, game.OnContinueClick) },
                { "restart", (new[] { "end" }, game.OnRestartClick) },
                { "close", (Scene.EFFECTS.Select(e => e + " tutorial").ToArray(), game.OnCloseTutorialClick) },
            };
            Frames(1);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame(FRAME);
            }
        }

        /// <summary> Runs one command line and returns what it prints. </summary>
        public string Execute(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return string.Empty;
            }
            float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
            bool valid = !numbers.Any(float.IsNaN);
            switch (words[0])
            {
                case "frames" when words.Length == 2 && int.TryParse(words[1], out int count) && count >= 0:
                    Frames(count);
                    return string.Empty;
                case "click" when words.Length == 2 && _buttons.ContainsKey(words[1]):
                    return Click(words[1]);
                case "toggle" when words.Length == 2 && Scene.Toggles.ContainsKey(words[1]):
                    return Toggle(words[1]);
                case "tap" when words.Length == 3 && valid:
                    return Drag(line, new Vector2(numbers[0], numbers[1]), new Vector2(numbers[0], numbers[1]), 0);
                case "drag" when words.Length == 5 && valid:
                    return Drag(line, new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]), 5);
                case "screen" when words.Length == 1:
                    return Screen();
                default:
                    return "unknown or malformed command: " + line + "\n";
            }
        }

        private string Click(string name)
        {
            (string[] menus, Action click) = _buttons[name];
            if (!menus.Any(Scene.IsOpen) || (name == "continue" && !Scene.ContinueButton.activeSelf))
            {
                return "not on screen: " + name + "\n";
            }
            click();
            return string.Empty;
        }

        private string Toggle(string name)
        {
            UnityEngine.UI.Toggle toggle = Scene.Toggles[name];
            string panel = Scene.Panels.FirstOrDefault(Scene.IsOpen);
            if (panel != null)
            {
                return $"under the {panel} menu: toggle {name}\n";
            }
            if (!Scene.IsOpen("game") || !toggle.interactable)
            {
                return "not on screen: " + name + "\n";
            }
            toggle.isOn = !toggle.isOn;
            return string.Empty;
        }

        /// <summary>
        /// Presses at the first world point, moves to the second over steps frames, releases there.
        /// A press under a panel, off the screen or on the game's bars reaches nothing.
        /// </summary>
        private string Drag(string line, Vector2 from, Vector2 to, int steps)
        {
            Vector3 press = Scene.Camera.WorldToScreenPoint(from);
            string panel = Scene.Panels.FirstOrDefault(Scene.IsOpen);
            if (panel != null)
            {
                return $"under the {panel} menu: {line}\n";
            }
            if (press.x < 0f || press.y < 0f || press.x > Scene.Camera.pixelWidth || press.y > Scene.Camera.pixelHeight)
            {
                return "off the screen: " + line + "\n";
            }
            if (Scene.IsOpen("game") && (press.y < Scene.GameScreen.BottomMargin || press.x > Scene.Camera.pixelWidth - Scene.GameScreen.RightMargin))
            {
                return "on the UI bar: " + line + "\n";
            }
            Input.Press(press);
            Frames(1);
            for (int i = 1; i <= steps; i++)
            {
                Input.mousePosition = Scene.Camera.WorldToScreenPoint(from + (to - from) * (i / (float)steps));
                Frames(1);
            }
            Input.Release(Scene.Camera.WorldToScreenPoint(to));
            Frames(1);
            return string.Empty;
        }

        /// <summary> What the screen shows. </summary>
        public string Screen()
        {
            StringBuilder screen = new StringBuilder();
            screen.AppendLine("menus: " + string.Join(", ", Scene.Menus.Keys.Where(Scene.IsOpen)));
            foreach (var text in Scene.Texts.Where(t => t.Value.text.gameObject.activeSelf && Scene.IsOpen(t.Value.menu.gameObject.name)))
            {
                screen.AppendLine($"{text.Key}: {text.Value.text.text}");
            }
            if (Scene.IsOpen("game"))
            {
                foreach (string effect in Scene.EFFECTS)
                {
                    UnityEngine.UI.Toggle toggle = Scene.Toggles[effect];
                    screen.AppendLine($"{effect}: [{Scene.Counters[effect].text.Trim()}] {(toggle.isOn ? "on" : "off")}{(toggle.interactable ? string.Empty : ", not interactable")}");
                }
            }
            foreach (Circle circle in Engine.Components<Circle>())
            {
                screen.AppendLine($"circle {circle.transform.position}{(circle.Corrupted ? " corrupted" : string.Empty)}");
            }
            screen.AppendLine($"gravity: {Physics2D.gravity}");
            Material material = Scene.BackgroundMaterial;
            screen.AppendLine($"background: scale {Scene.Background.transform.localScale}, {material.GetColor("_Black")}, {material.GetColor("_White")}");
            return screen.ToString();
        }
    }
}
