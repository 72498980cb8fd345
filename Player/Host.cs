// The example host: it plays Unity's part. It registers the scenes (Unity loads a saved scene;
// here the host builds its objects), shows the splash scene, runs frames, and carries out a
// user's commands: tree, click, type, drag, key, collide, trigger, untrigger, goto, pause, resume, wait, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Pelvevan.BallColliderBall;
using Pelvevan.Login;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Host
    {
        /// <summary>Simulated seconds that each command is followed by, so that its effect shows.</summary>
        public const float Settle = 0.2f;

        /// <summary>Whether frames keep pace with the clock (a user's run: the game's real-time clocks move with them); tests run them at once.</summary>
        public static bool RealTime;

        static readonly Dictionary<GameObject, PointerEventData> s_Drags = new Dictionary<GameObject, PointerEventData>();
        static bool s_Logging;

        /// <summary>Registers the scenes and loads the splash scene; runs the frames of the start.</summary>
        public static void Start(float seconds = 3f)
        {
            Engine.RegisterScene("PlayImage", () => new GameObject("PlayImage", typeof(PlayImage)));
            Engine.RegisterScene("Main", () => new GameObject("FenraTra", typeof(FenraTra), typeof(OnLineTime_ForLY)));
            Engine.RegisterScene("Games/BallColliderBall/GameMain", () => GameScene(typeof(GameMainBall)));
            Engine.RegisterScene("Games/Login/GameMain", () => GameScene(typeof(GameMainLogin)));
            if (!s_Logging) SceneManager.sceneLoaded += OnSceneLoaded;
            s_Logging = true;
            SceneManager.LoadScene("PlayImage");
            Run(seconds);
        }

        // A game's scene: the UI canvas, the name-tag canvas and the camera that the code finds, then the game's main object.
        static void GameScene(Type gameMain)
        {
            new GameObject("Main Camera", typeof(Camera), typeof(AudioListener)).tag = "MainCamera";
            new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
            new GameObject("UiNameCanvas", typeof(Canvas));
            new GameObject(gameMain.Name, gameMain);
        }

        // The host's own line in the log: which scene came, the objects then, and for a game's scene the game's setting.
        static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            var line = "[host] scene " + scene.path + " loaded; objects: " + string.Join(", ", Engine.Roots().Where(g => g.activeSelf).Select(g => g.name));
            var setting = scene.path.StartsWith("Games/") ? FenraTra.Instance.GameCenter.CurSetting : null;
            if (setting != null) line += " (game " + setting.GameName + ", " + setting.ScreenOrientation + ", loading image " + setting.LoadingImge?.name + ")";
            Debug.Log(line);
        }

        /// <summary>Carries out one command line and answers what it prints.</summary>
        public static string Execute(string line)
        {
            var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            var args = parts.Skip(1).ToArray();
            string answer = "";
            switch (parts[0])
            {
                case "tree": return Tree(args.Length > 0 ? Find(args[0]) : null);
                case "click": Click(Find(args[0])); break;
                case "type": Find(args[0]).GetComponent<InputField>().Type(string.Join(" ", args.Skip(1))); break;
                case "drag": Drag(Find(args[0]), float.Parse(args[1], CultureInfo.InvariantCulture), float.Parse(args[2], CultureInfo.InvariantCulture)); break;
                case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true)); break;
                case "collide": Engine.Collide(Find(args[0]), Find(args[1])); break;
                case "trigger": Engine.Trigger(Find(args[0]), Find(args[1])); break;
                case "untrigger": Engine.TriggerExit(Find(args[0]), Find(args[1])); break;
                case "goto": FenraTra.Instance.DataCenter.Get<Pelvevan.Core.GameMainC>(FenraTra.Instance.GameCenter.CurSetting.GameName).GoTo(args[0]); break;
                case "pause": Engine.Pause(true); break;
                case "resume": Engine.Pause(false); break;
                case "wait": Run(float.Parse(args[0], CultureInfo.InvariantCulture)); return "";
                case "quit": Engine.Quit(); return "";
                default: return "unknown command: " + parts[0];
            }
            Run(Settle);
            return answer;
        }

        /// <summary>Runs the game for that many simulated seconds, at the clock's pace when RealTime.</summary>
        public static void Run(float seconds)
        {
            if (!RealTime) { Engine.Run(seconds); return; }
            var start = DateTime.Now;
            for (int i = 1; i <= Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime)) && !Engine.QuitRequested; i++)
            {
                Engine.Step();
                var early = start.AddSeconds(i * Engine.FrameTime) - DateTime.Now;
                if (early > TimeSpan.Zero) System.Threading.Thread.Sleep(early);
            }
        }

        /// <summary>An active object by its path as the tree shows it ("Canvas/UIBallHall(Clone)/gameStartBtn"), or by a name
        /// or the end of a path; of several objects of one name, the second and later are "NAME#2", "NAME#3" (the AI balls, rows).</summary>
        public static GameObject Find(string path)
        {
            // The tree's order first: Unity's Find goes by creation, so a name without "#" could be another row than the tree's first.
            var go = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject)
                .FirstOrDefault(g => PathOf(g).EndsWith("/" + path) || PathOf(g) == path) ?? GameObject.Find(path);
            if (go == null) throw new ArgumentException("no active object " + path);
            return go;
        }

        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            for (var t = go.transform; t != null; t = t.parent) names.Insert(0, Label(t.gameObject));
            return string.Join("/", names);
        }

        // The name as the tree shows it and paths take it: the second and later active siblings (or roots) of one name get "#2", "#3".
        static string Label(GameObject go)
        {
            var parent = go.transform.parent;
            var siblings = parent != null ? parent.Cast<Transform>().Select(t => t.gameObject) : Engine.Roots();
            int n = 1;
            foreach (var s in siblings)
            {
                if (s == go) break;
                if (s.activeInHierarchy && s.name == go.name) n++;
            }
            return n > 1 ? go.name + "#" + n : go.name;
        }

        /// <summary>A tap: pointer down, up and click on what the object carries (a button, a toggle, an event trigger).</summary>
        public static void Click(GameObject go)
        {
            var e = new PointerEventData(EventSystem.current) { pointerPress = go };
            foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
            foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(e);
            foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(e);
        }

        /// <summary>Presses the object, drags it by (x, y) and holds it there; a drag by (0, 0) lets it go.</summary>
        public static void Drag(GameObject go, float x, float y)
        {
            if (!s_Drags.TryGetValue(go, out var e))
            {
                e = new PointerEventData(EventSystem.current) { pointerDrag = go, pressPosition = go.transform.position, position = go.transform.position };
                s_Drags[go] = e;
                foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
                foreach (var h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
            }
            var to = e.pressPosition + new Vector2(x, y);
            e.delta = to - e.position;
            e.position = to;
            e.dragging = true;
            Input.Move(e.delta);
            foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(e);
            if (x == 0 && y == 0)
            {
                s_Drags.Remove(go);
                e.dragging = false;
                foreach (var h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
                foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(e);
            }
        }

        /// <summary>The screen as text: the active objects, with their texts, values and what can be pressed.</summary>
        public static string Tree(GameObject root = null)
        {
            var sb = new StringBuilder();
            foreach (var r in root != null ? new[] { root } : Engine.Roots().Where(g => g.activeInHierarchy).ToArray())
                Print(sb, r, 0);
            return sb.ToString();
        }

        static void Print(StringBuilder sb, GameObject go, int depth)
        {
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(Label(go));
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text t when t.enabled && t.text.Length > 0: sb.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"'); break;
                    case InputField f: sb.Append(" [input \"").Append(f.text).Append("\"]"); break;
                    case Toggle t: sb.Append(t.isOn ? " [on]" : " [off]"); break;
                    case Button b: sb.Append(b.interactable ? " [button]" : " [button off]"); break;
                    case Image i when i.type == Image.Type.Filled: sb.Append(" [fill ").Append(i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)).Append(']'); break;
                }
            }
            var image = go.GetComponent<Image>();
            if (image != null && image.sprite != null) sb.Append(" [sprite ").Append(image.sprite.name).Append(']');
            sb.AppendLine();
            foreach (Transform child in go.transform) Print(sb, child.gameObject, depth + 1);
        }
    }
}
