/*
 * Runs the game from a text script read on standard input. Main fixes culture and output encoding,
 * registers the menu and game scenes, loads LoadingMenu and runs one frame before it reads any
 * command. Each line that is not blank and does not start with # is echoed after "> " and passed
 * to Run. Run simulates input through Input and Player, then advances one frame. Most commands
 * locate their target with Find, and Show prints the active hierarchy with its component state. A
 * failing command prints its exception and the script carries on until input ends or
 * Player.QuitRequested is set.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Assets.Scripts.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The Unity player's part: registers the scenes and prefabs, loads the first scene, then runs
    /// one typed command a line from standard input, with one frame after each.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Frames per simulated second: Wait converts seconds into frames with it, so 1.5 s is
        /// about 90 frames.
        /// </summary>
        private const int FramesPerSecond = 60;

        public static void Main()
        {
            // Invariant culture makes float.Parse read "1.5" the same on every machine and keeps
            // printed vectors stable. The default thread culture also covers threads started
            // later.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Console.OutputEncoding = Encoding.UTF8;
            MenuScenes.Register();
            GameScenes.Register();
            Player.LoadScene("LoadingMenu");
            // This frame lets the loaded scene start before the first command is read.
            Player.Frame();

            string line;
            // QuitRequested is tested before each read, so no further line is consumed once it is
            // set.
            while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // Empty entries are dropped, so "tap   Canvas" still gives exactly two words.
                var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                    continue;
                // The echo lets each block of output be matched to the command that produced it.
                Console.WriteLine("> " + line.Trim());
                try
                {
                    Run(words);
                }
                catch (Exception e)
                {
                    // Covers bad paths, missing arguments (IndexOutOfRangeException) and parse
                    // errors. Run's closing frame is skipped in that case.
                    Console.WriteLine("Exception: " + e);
                }
            }
        }

        private static void Run(string[] words)
        {
            // Every case that breaks ends with one Player.Frame below. quit and unknown commands
            // return without advancing.
            switch (words[0])
            {
                case "tap":
                    Tap(Find(words[1]));
                    break;
                case "key":
                    // Zero hold: the key is down for Hold's single frame and is released in Run's
                    // closing frame.
                    Hold(ParseKey(words[1]), 0);
                    break;
                case "hold":
                    KeyCode key;
                    // A word that is not a KeyCode name is taken as an object path: the mouse
                    // moves to that object's screen point and the left button is held.
                    if (!Enum.TryParse(words[1], true, out key))
                    {
                        Input.SetMousePosition(Camera.main.WorldToScreenPoint(Find(words[1]).transform.position));
                        key = KeyCode.Mouse0;
                    }
                    Hold(key, float.Parse(words[2]));
                    break;
                case "swipe":
                    // Any word other than "left" swipes right, by 400 pixels.
                    Swipe(words[1] == "left" ? -400 : 400);
                    break;
                case "wait":
                    Wait(float.Parse(words[1]));
                    break;
                case "move":
                    // The velocity needs both components: with only five words the fifth is
                    // ignored.
                    Move(Find(words[1]), float.Parse(words[2]), float.Parse(words[3]),
                        words.Length > 5 ? new Vector2(float.Parse(words[4]), float.Parse(words[5])) : (Vector2?)null);
                    break;
                case "pause":
                    // Pause comes before focus loss, and resume restores focus before unpausing,
                    // so the two events mirror each other.
                    Player.SendApplicationPause(true);
                    Player.SendApplicationFocus(false);
                    break;
                case "resume":
                    Player.SendApplicationFocus(true);
                    Player.SendApplicationPause(false);
                    break;
                case "show":
                    // With a path only that subtree is printed; otherwise every root object that
                    // is active itself is printed.
                    if (words.Length > 1)
                        Show(Find(words[1]), "");
                    else
                        foreach (var root in Player.RootObjects.Where(o => o.activeSelf))
                            Show(root, "");
                    break;
                case "quit":
                    Application.Quit();
                    // Returns before Player.Frame, so no frame follows the quit request.
                    return;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    return;
            }
            Player.Frame();
        }

        /// <summary>
        /// The active object at a hierarchy path such as Canvas/StartMenu/GameButton; NAME[n] is
        /// the n-th active child of that name, from 0.
        /// </summary>
        private static GameObject Find(string path)
        {
            // The first name is matched among root objects and each later step among the direct
            // children. For example "Canvas/List/Item[2]" is the third active child named Item. A
            // step that matches nothing leaves found null and ends the walk.
            var names = path.Split('/');
            var found = Player.RootObjects.FirstOrDefault(o => o.name == names[0] && o.activeInHierarchy);
            foreach (var step in names.Skip(1))
            {
                if (found == null)
                    break;
                var parent = found.transform;
                var name = step.Split('[')[0];
                // "Item[2]" splits on '[' and ']' into "Item", "2" and "", so element 1 is the
                // index. Without brackets the index is 0.
                var index = step.Contains('[') ? int.Parse(step.Split('[', ']')[1]) : 0;
                // Only active children are counted, so an inactive sibling of the same name does
                // not shift the index.
                found = Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject)
                    .Where(o => o.name == name && o.activeInHierarchy).Skip(index).FirstOrDefault();
            }
            if (found == null)
                throw new ArgumentException("No active object at " + path);
            return found;
        }

        private static KeyCode ParseKey(string name)
        {
            // Case-insensitive. An unknown name throws, and Main reports it.
            return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        }

        private static void Wait(float seconds)
        {
            // Counting starts at 1, so a 1 s wait runs 59 frames here; Run's closing frame makes
            // it 60. Any wait under 1/30 s runs none here.
            for (int i = 1; i < seconds * FramesPerSecond && !Player.QuitRequested; i++)
                Player.Frame();
        }

        /// <summary>
        /// The key is down for one frame plus the Wait frames. It is released before Run's closing
        /// frame, which is the frame that sees the release. For example, hold 1 keeps it down for
        /// 60 frames.
        /// </summary>
        private static void Hold(KeyCode key, float seconds)
        {
            Input.SetKey(key, true);
            Player.Frame();
            Wait(seconds);
            Input.SetKey(key, false);
        }

        /// <summary>
        /// A click on a Button, on a ButtonController, or a mouse click over a ClickExtension.
        /// </summary>
        private static void Tap(GameObject target)
        {
            // A Button takes precedence over a ButtonController, and the pointer fallback applies
            // only when neither is present.
            var button = target.GetComponent<Button>();
            var controller = target.GetComponent<ButtonController>();
            if (button != null)
            {
                // A disabled button is reported instead of clicked, so the script output shows the
                // refusal.
                if (button.interactable)
                    button.onClick.Invoke();
                else
                    Console.WriteLine("Button not interactable: " + target.name);
            }
            else if (controller != null)
            {
                // The controller must be both enabled and visible to act.
                if (controller.IsEnabled && controller.IsVisible)
                    controller.ActButtonClick();
                else
                    Console.WriteLine("Button disabled: " + target.name);
            }
            else
            {
                // Fallback: pointer enter, a mouse press for one frame, then pointer exit. The
                // mouse position is not moved here. Exit handlers run before Run's closing frame,
                // which is where the release is seen.
                var handlers = target.GetComponents<IPointerEnterHandler>();
                var data = new PointerEventData(EventSystem.current);
                foreach (var handler in handlers)
                    handler.OnPointerEnter(data);
                Input.SetMouseButton(0, true);
                Player.Frame();
                Input.SetMouseButton(0, false);
                foreach (var handler in target.GetComponents<IPointerExitHandler>())
                    handler.OnPointerExit(data);
            }
        }

        /// <summary>
        /// A mouse drag across the screen over every swipe area.
        /// </summary>
        private static void Swipe(float distance)
        {
            // Every SwipeManager gets the enter event, so each one sees the drag wherever it lies.
            var areas = UnityEngine.Object.FindObjectsOfType<SwipeManager>();
            var data = new PointerEventData(EventSystem.current);
            foreach (var area in areas)
                area.OnPointerEnter(data);
            // The press is at the screen centre for one frame. The next frame sees the pointer
            // moved by distance and the button released, so the whole drag spans two frames.
            Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f));
            Input.SetMouseButton(0, true);
            Player.Frame();
            Input.SetMousePosition(new Vector3(Screen.width / 2f + distance, Screen.height / 2f));
            Input.SetMouseButton(0, false);
            Player.Frame();
            foreach (var area in areas)
                area.OnPointerExit(data);
        }

        /// <summary>
        /// Places an object, as the physics engine would carry it there, and gives the rigidbodies
        /// under it a velocity when one is given.
        /// </summary>
        private static void Move(GameObject target, float x, float y, Vector2? velocity)
        {
            // z is kept so the object's depth is unchanged. The position is set directly, without
            // a physics step.
            target.transform.position = new Vector3(x, y, target.transform.position.z);
            if (velocity != null)
                foreach (var body in target.GetComponentsInChildren<Rigidbody2D>())
                    body.velocity = velocity.Value;
        }

        /// <summary>
        /// Prints one line per object, indented two spaces per level. Colour, size, scale, angular
        /// velocity and constraints appear only when they differ from white, zero, one, zero and
        /// None.
        /// </summary>
        private static void Show(GameObject go, string indent)
        {
            var line = new StringBuilder(indent + go.name);
            foreach (var text in go.GetComponents<Text>().Where(t => t.enabled))
                line.Append(" text=\"" + text.text + "\"" + (text.color != Color.white ? " color=" + text.color : ""));
            foreach (var image in go.GetComponents<Image>().Where(i => i.enabled))
                line.Append(" sprite=" + (image.sprite == null ? "none" : image.sprite.name)
                            + (image.color != Color.white ? " color=" + image.color : ""));
            foreach (var renderer in go.GetComponents<SpriteRenderer>())
                line.Append(" renderer=" + (renderer.sprite == null ? "none" : renderer.sprite.name)
                            + (renderer.color != Color.white ? " color=" + renderer.color : ""));
            var rect = go.transform as RectTransform;
            if (rect != null && rect.sizeDelta != Vector2.zero)
                line.Append(" size=" + rect.sizeDelta);
            if (go.transform.localScale != Vector3.one)
                line.Append(" scale=" + go.transform.localScale);
            foreach (var toggle in go.GetComponents<Toggle>())
                line.Append(" toggle=" + (toggle.isOn ? "on" : "off"));
            // One " (not interactable)" is appended per disabled Button.
            foreach (var button in go.GetComponents<Button>().Where(b => !b.interactable))
                line.Append(" (not interactable)");
            foreach (var body in go.GetComponents<Rigidbody2D>())
                line.Append(" position=" + body.transform.position + " velocity=" + body.velocity
                            + (body.angularVelocity != 0 ? " angularVelocity=" + body.angularVelocity.ToString("0.00") : "")
                            + (body.constraints != RigidbodyConstraints2D.None ? " constraints=" + body.constraints : ""));
            foreach (var audio in go.GetComponents<AudioSource>())
                line.Append(" clip=" + (audio.clip == null ? "none" : audio.clip.name) + " volume=" + audio.volume.ToString("0.00")
                            + (audio.isPlaying ? " playing" : " not playing"));
            foreach (var camera in go.GetComponents<Camera>())
                line.Append(" camera=" + camera.transform.position);
            foreach (var behaviour in go.GetComponents<MonoBehaviour>())
            {
                string label;
                // Only behaviours present in GUI.Labels add a label.
                if (GUI.Labels.TryGetValue(behaviour, out label))
                    line.Append(" label=\"" + label + "\"");
            }
            Console.WriteLine(line);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                var child = go.transform.GetChild(i).gameObject;
                // The walk uses activeSelf, so inactive children and their subtrees are left out.
                if (child.activeSelf)
                    Show(child, indent + "  ");
            }
        }
    }
}
