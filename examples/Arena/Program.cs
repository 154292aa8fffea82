using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Arena {
    /// <summary>
    /// Loads the arena, then reads one command a line and runs the engine's frames for it, printing the
    /// game's state after each.
    /// </summary>
    public static class Program {
        public const string Usage = "usage: key KEY | mouse X Y | press|click|enter|leave NAME | wait SECONDS | restart | exit | quit";

        public static void Main() {
            Level.Start();
            Console.WriteLine(Status());
            string line;
            while (Engine.isRunning && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
                Console.WriteLine(Execute(line));
            }
        }

        /// <summary>
        /// Runs one command and returns the state line, or the usage line for a command it doesn't know.
        /// </summary>
        public static string Execute(string line) {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string argument = words.Length > 1 ? words[1] : "";
            float x, y;
            KeyCode key;
            GameObject target;
            Level.ui.TryGetValue(argument, out target);
            if (words.Length == 0) return Usage;
            if (words[0] == "key" && Enum.TryParse(argument, out key)) Engine.PressKey(key);
            else if (words[0] == "mouse" && words.Length == 3 && Number(words[1], out x) && Number(words[2], out y)) Engine.MoveMouse(x, y);
            else if (words[0] == "wait" && Number(argument, out x) && x >= 0) Engine.Run(x);
            else if (words[0] == "restart" && words.Length == 1) Level.scene.Restart();
            else if (words[0] == "exit" && words.Length == 1) Level.scene.Exit();
            else if (target == null || !Pointer(words[0], target)) return Usage;
            if (words[0] != "wait") Engine.Frame();
            return Status();
        }

        private static bool Number(string text, out float value) {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Delivers a pointer event to the named UI object's handler; a click is a press then a click.
        /// </summary>
        private static bool Pointer(string command, GameObject target) {
            PointerEventData data = new PointerEventData();
            if (command == "press" || command == "click") {
                IPointerDownHandler down = target.GetComponent<IPointerDownHandler>();
                IPointerClickHandler click = target.GetComponent<IPointerClickHandler>();
                if (down != null) down.OnPointerDown(data);
                if (command == "click" && click != null) click.OnPointerClick(data);
                return true;
            }
            IPointerEnterHandler enter = target.GetComponent<IPointerEnterHandler>();
            IPointerExitHandler exit = target.GetComponent<IPointerExitHandler>();
            if (command == "enter" && enter != null) enter.OnPointerEnter(data);
            else if (command == "leave" && exit != null) exit.OnPointerExit(data);
            else return false;
            return true;
        }

        public static string Status() {
            if (!Engine.isRunning) return "quit";
            StringBuilder status = new StringBuilder();
            Scene scene = Level.scene;
            status.AppendFormat(CultureInfo.InvariantCulture, "t={0:F2} score={1} end={2}{3} ", Time.time, scene.scoreText.enabled ? scene.scoreText.text : "hidden",
                scene.endScoreText.text, scene.uiAnimation.isPlaying ? " (end screen)" : "");
            Describe(status, Level.player);
            foreach (GameObject enemy in Level.enemies) Describe(status, enemy);
            foreach (RoboAbility ability in Level.abilities) status.Append(ability ? ability.gameObject.tag + "=" + ability.State + " " : "");
            return status.ToString().TrimEnd();
        }

        private static void Describe(StringBuilder status, GameObject go) {
            if (!go) status.Append(go.name + ": gone; ");
            else status.AppendFormat("{0}: {1} at {2}; ", go.name, go.GetComponent<HasHealth>().health, go.transform.position);
        }
    }
}
