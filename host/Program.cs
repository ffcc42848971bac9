/*
 * Runs the game from the console. It takes the save folder from "--save", registers the scenes
 * with the autoplay flag, loads scene 0 and runs one frame. Then it reads one command per line
 * until quit is requested or input ends. Commands that act on the game run a frame afterwards so
 * their effects take hold, while show only prints. Click and Show both look only at active
 * objects, and Click hands each candidate to Press.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;

namespace GameHost
{
    /// <summary>
    /// Starts the game as the engine would: the preload scene, then the game scene; then runs the
    /// player loop on one typed command a line until quit or the end of input.
    /// </summary>
    public static class Program
    {
        // The screens `show` reports as open when their object is active.
        static readonly string[] ScreenNames = { "MainMenu", "HUD", "RevivePanel", "Settings", "CharacterScreen", "UnlockMachineScreen", "PowerupScreenContent", "ProgressMenuScreen", "ChallengeBar", "RoundEndPopup", "TutorialText" };

        public static int Main(string[] args)
        {
            // If "--save" is the last argument and has no path after it, the folder "save" under
            // the working directory is used.
            int save = Array.IndexOf(args, "--save");
            Engine.SetPersistentDataPath(Path.GetFullPath(save >= 0 && save + 1 < args.Length ? args[save + 1] : "save"));
            Scenes.Register(args.Contains("--autoplay"));
            SceneManager.LoadScene(0);
            Engine.RunFrame();

            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // The line splits at most once, so an argument may hold spaces: "answer Not now"
                // gives the command "answer" and the argument "Not now".
                string[] words = line.Trim().Split(new[] { ' ' }, 2);
                string arg = words.Length > 1 ? words[1].Trim() : "";
                switch (words[0])
                {
                    // A blank line does nothing and runs no frame.
                    case "": break;
                    case "quit": Application.Quit(); break;
                    // The invariant culture makes "0.5" parse the same on any machine's locale.
                    case "wait": Engine.RunSeconds(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "tap": Engine.PressMouseButton(0); Engine.RunFrame(); break;
                    // Names match case-insensitively, so "space" gives KeyCode.Space.
                    case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Engine.RunFrame(); break;
                    case "click": Console.WriteLine(Click(arg) ? "clicked " + arg : "no active button " + arg); Engine.RunFrame(); break;
                    case "answer": Console.WriteLine(NPBinding.UI.Answer(arg) ? "answered " + arg : "no dialog button " + arg); Engine.RunFrame(); break;
                    case "show": Show(); break;
                    default: Console.WriteLine("commands: wait S, tap, key NAME, click NAME, answer LABEL, show, quit"); break;
                }
            }
            Engine.Quit();
            return 0;
        }

        // Presses the active, interactable button or toggle on the object of that name, or else the one nearest
        // above an active Text that shows that name (a cell that shows a character's name, say).
        public static bool Click(string name)
        {
            GameObject[] active = Engine.AllObjects().Where(g => g.activeInHierarchy).ToArray();
            // Any stops at the first same-named object that Press accepts and skips those it
            // refuses.
            if (active.Where(g => g.name == name).Any(Press)) return true;
            foreach (Text text in active.SelectMany(g => g.GetComponents<Text>()).Where(t => t.text == name))
            {
                Transform holder = text.transform;
                while (holder != null && holder.GetComponent<Selectable>() == null) holder = holder.parent;
                if (holder != null && Press(holder.gameObject)) return true;
            }
            return false;
        }

        static bool Press(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable)
            {
                button.onClick.Invoke();
                return true;
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled && toggle.interactable)
            {
                // In Unity, setting isOn raises the toggle's onValueChanged when the value
                // changes.
                toggle.isOn = !toggle.isOn;
                return true;
            }
            return false;
        }

        static void Show()
        {
            GameObject[] active = Engine.AllObjects().Where(g => g.activeInHierarchy).ToArray();
            // Screens are listed in ScreenNames order, whatever order they appear in the scene.
            Console.WriteLine("screens: " + string.Join(", ", ScreenNames.Where(n => active.Any(g => g.name == n))));
            foreach (Text text in active.SelectMany(g => g.GetComponents<Text>()))
            {
                // Empty texts are skipped, but every active toggle is printed.
                if (text.text != "") Console.WriteLine("  " + text.name + ": " + text.text);
            }
            foreach (Toggle toggle in active.SelectMany(g => g.GetComponents<Toggle>()))
            {
                Console.WriteLine("  " + toggle.name + ": " + (toggle.isOn ? "on" : "off"));
            }
        }
    }
}
