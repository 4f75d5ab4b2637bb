// The host's part that Unity would play: the two scenes' content, the player loop at 1/30 s frames,
// the pointer and typed text, the network, pause and focus, the physics engine's contact reports,
// and the screen, printed as text. The start program and the tests drive the game through it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Every command that acts is followed by one frame of this length, so the game reacts before
    /// the command's output returns; Wait turns seconds into a count of these frames.
    /// </summary>
    public const float FrameTime = 1f / 30f;
    public const string LoadingScene = "Loading";
    public const string GameScene = "Game";

    /// <summary>Starts the game with its save folder, as the device starts the app.</summary>
    public static Host Boot(string dataDir)
    {
        // The folder is created first so it exists before persistentDataPath points at it, and
        // GetFullPath turns a relative argument into an absolute path from the working directory.
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = Path.GetFullPath(dataDir);
        // Each registered builder runs when its scene is loaded and creates that scene's objects.
        SceneManager.RegisterScene(LoadingScene, () =>
        {
            // Inspector values are set before Awake, so the object wakes only once they are.
            GameObject go = new GameObject("LoadingMgr");
            go.SetActive(false);
            go.AddComponent<LoadingMgr>().isUsedData = true;
            go.SetActive(true);
        });
        SceneManager.RegisterScene(GameScene, () =>
        {
            // The camera is tagged MainCamera so that Camera.main finds it, which CameraMgr's
            // Awake relies on.
            new GameObject("GameInit").AddComponent<GameInit>();
            GameObject camera = new GameObject("Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            new GameObject("Light").AddComponent<Light>();
        });
        SceneManager.LoadScene(LoadingScene);
        // One frame runs before Boot returns, so the first command meets a scene that has already
        // run a frame.
        Engine.Tick(FrameTime);
        return new Host();
    }

    public void Wait(float seconds)
    {
        // The count is the ceiling of seconds/FrameTime less 0.001, which absorbs float error:
        // wait 1 gives 30 frames, not 31, wait 0.05 gives 1.499, which rounds up to 2 frames, and
        // wait 0 or a negative wait gives none. The loop stops early once the game quits.
        for (int i = 0, n = Mathf.CeilToInt(seconds / FrameTime - 0.001f); i < n && !Application.isQuitting; i++)
        {
            Engine.Tick(FrameTime);
        }
    }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public string Execute(string line)
    {
        // Empty entries are dropped, so repeated spaces produce no empty arguments; a blank line
        // or a line starting with # prints nothing.
        string[] args = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0 || args[0].StartsWith("#")) return "";
        switch (args[0])
        {
            case "wait":
                float seconds;
                // The invariant culture reads "0.5" the same way on every locale.
                if (args.Length < 2 || !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "usage: wait SECONDS\n";
                Wait(seconds);
                return "";
            case "tap":
                return SendInput(args, 2, go => EventSystem.current.Click(go));
            case "drag":
                // The destination is resolved before the dragged object; when it is missing or not
                // given, the error names it, or is left blank if no name was typed.
                GameObject to = args.Length > 2 ? Find(args[2]) : null;
                if (to == null) return "no active object " + (args.Length > 2 ? args[2] : "") + "\n";
                return SendInput(args, 3, go => EventSystem.current.Drag(go, to, Vector2.zero));
            case "swipe":
                float dx;
                if (args.Length < 3 || !float.TryParse(args[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)) return "usage: swipe PATH DX\n";
                // A swipe drags by a horizontal offset with no drop target.
                return SendInput(args, 3, go => EventSystem.current.Drag(go, null, new Vector2(dx, 0)));
            case "type":
                return Type(args);
            case "press":
            case "release":
                // Press and release only set the pointer state, with no target object, and then
                // run one frame.
                Input.SetPointer(args[0] == "press");
                Engine.Tick(FrameTime);
                return "";
            case "collide":
                return Collide(args);
            case "network":
                if (args.Length < 2 || (args[1] != "on" && args[1] != "off")) return "usage: network on|off\n";
                // No frame runs here, so the game first sees the change on the frame that a later
                // command advances.
                Application.internetReachability = args[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                return "";
            case "pause":
            case "focus":
                if (args.Length < 2 || (args[1] != "on" && args[1] != "off")) return "usage: " + args[0] + " on|off\n";
                // The Unity message name is broadcast with on as true, so "pause on" sends
                // OnApplicationPause(true).
                Engine.Broadcast(args[0] == "pause" ? "OnApplicationPause" : "OnApplicationFocus", args[1] == "on");
                Engine.Tick(FrameTime);
                return "";
            case "screen":
                return PrintScreen();
            case "quit":
                // Program's read loop and Wait both stop once Application.isQuitting is set.
                Application.Quit();
                return "";
            default:
                return "unknown command: " + args[0] + "\n";
        }
    }

    /// <summary>
    /// Shared by tap, drag and swipe. count is the smallest number of words including the command
    /// itself, so drag's 3 prints "needs 2 argument(s)", and args[1] is always the object acted on.
    /// A usage error or a missing object returns without running a frame, while "input is off" (no
    /// EventSystem, or send returned false) still runs one.
    /// </summary>
    string SendInput(string[] args, int count, Func<GameObject, bool> send)
    {
        if (args.Length < count) return "usage: " + args[0] + " needs " + (count - 1) + " argument(s)\n";
        GameObject target = Find(args[1]);
        if (target == null) return "no active object " + args[1] + "\n";
        string result = EventSystem.current != null && send(target) ? "" : "input is off\n";
        Engine.Tick(FrameTime);
        return result;
    }

    /// <summary>Types the rest of the line into the input field at PATH and ends the edit.</summary>
    string Type(string[] args)
    {
        if (args.Length < 2) return "usage: type PATH [TEXT]\n";
        GameObject target = Find(args[1]);
        // The first InputField on the object is used.
        InputField field = target == null ? null : target.GetComponents<InputField>().FirstOrDefault();
        if (field == null) return "no active input field " + args[1] + "\n";
        // The words after PATH are joined with single spaces, so runs of spaces collapse; with no
        // TEXT the field is emptied.
        field.text = string.Join(" ", args.Skip(2));
        // onEndEdit is invoked directly with the new text, as it would be when an edit ends.
        field.onEndEdit.Invoke(field.text);
        Engine.Tick(FrameTime);
        return "";
    }

    string Collide(string[] args)
    {
        if (args.Length < 3 || (args[1] != "enter" && args[1] != "exit")) return "usage: collide enter|exit PATH\n";
        GameObject other = Find(args[2]);
        if (other == null) return "no active object " + args[2] + "\n";
        string message = args[1] == "enter" ? "OnCollisionEnter" : "OnCollisionExit";
        // Every active object that has a Rigidbody gets the message, with a Collision built from
        // the named object; DontRequireReceiver lets objects with no handler pass without an
        // error.
        foreach (GameObject go in Engine.AllObjects().Where(o => o.activeInHierarchy && o.GetComponents<Rigidbody>().Length > 0))
        {
            go.SendMessage(message, new Collision(other), SendMessageOptions.DontRequireReceiver);
        }
        Engine.Tick(FrameTime);
        return "";
    }

    public static string PathOf(Transform t)
    {
        // Names are joined from the root down, for example "Root/Layer/Page/btnOk".
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>The active objects in hierarchy order, depth first.</summary>
    static IEnumerable<Transform> Hierarchy()
    {
        // Roots come in AllObjects order, and each one is expanded depth first through
        // GetComponentsInChildren.
        foreach (GameObject root in Engine.AllObjects().Where(o => o.transform.parent == null))
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>()) yield return t;
        }
    }

    /// <summary>The last active object whose hierarchy path ends with the given path.</summary>
    public GameObject Find(string path)
    {
        // The match is exact or a suffix that starts at a "/": "btnOk" matches "Page/btnOk" but
        // not "Page/xbtnOk". When several objects match, the last one in hierarchy order wins.
        Transform found = Hierarchy().LastOrDefault(t =>
        {
            string p = PathOf(t);
            return p == path || p.EndsWith("/" + path);
        });
        return found == null ? null : found.gameObject;
    }

    /// <summary>Each active page: its active texts, input fields and buttons.</summary>
    public string PrintScreen()
    {
        var sb = new StringBuilder();
        // UIRoot's children are taken as layers and each layer's children as pages; a page that is
        // not active in the hierarchy is skipped.
        Transform root = UIRoot.Instance.transform;
        foreach (Transform layer in root)
        {
            foreach (Transform page in layer)
            {
                if (!page.gameObject.activeInHierarchy) continue;
                sb.Append("[").Append(page.name).Append("]\n");
                foreach (Transform t in page.GetComponentsInChildren<Transform>())
                {
                    // The path is made relative by removing the page's own path and the leading
                    // slash, so the page itself prints as an empty path.
                    string path = PathOf(t).Substring(PathOf(page).Length).TrimStart('/');
                    Text text = t.GetComponents<Text>().FirstOrDefault();
                    // Newlines become spaces so each entry stays on one output line.
                    if (text != null && text.isActiveAndEnabled) sb.Append("  ").Append(path).Append(": ").Append(text.text.Replace("\n", " ")).Append("\n");
                    InputField field = t.GetComponents<InputField>().FirstOrDefault();
                    if (field != null && field.isActiveAndEnabled) sb.Append("  ").Append(path).Append(": ").Append(field.text).Append("\n");
                    Button button = t.GetComponents<Button>().FirstOrDefault();
                    if (button != null && button.isActiveAndEnabled)
                    {
                        // A button that cannot be clicked is listed with " disabled" after its
                        // parenthesised path.
                        sb.Append("  (").Append(path).Append(button.interactable ? ")" : ") disabled").Append("\n");
                    }
                }
            }
        }
        return sb.ToString();
    }
}
