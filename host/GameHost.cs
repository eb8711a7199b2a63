using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Unity's part: builds the scene, runs the frames and takes the player's commands (screen, tap,
/// wait, touch, drag, release, pause, resume, quit), printing the log as it goes.
/// </summary>
public sealed class GameHost
{
    private readonly TextWriter _out;
    private Vector2 _pointer;

    public GameHost(TextWriter output)
    {
        _out = output;
    }

    public void Start()
    {
        Debug.Sink = (type, line) => _out.WriteLine(line);
        new Content().BuildScene();
    }

    public void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
            ReportLayers();
        }
    }

    private List<Transform> _shownLayers = new List<Transform>();

    /// <summary>Says on the log when a stage or a dialog comes up, with what it says.</summary>
    private void ReportLayers()
    {
        var layers = Layers().ToList();
        foreach (var layer in layers.Except(_shownLayers))
        {
            var texts = layer.GetComponent<Popup>() == null ? Enumerable.Empty<string>() : Visible(layer, string.Empty)
                .Select(entry => entry.item.GetComponent<Text>())
                .Where(text => text != null && text.enabled && text.text.Length > 0)
                .Select(text => text.text.Replace("\n", " / "));
            _out.WriteLine("[shown] " + Name(layer) + (texts.Any() ? ": " + string.Join(" | ", texts) : string.Empty));
        }
        _shownLayers = layers;
    }

    /// <summary>Runs one command; false once the player has quit.</summary>
    public bool Execute(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        _out.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "screen":
                _out.Write(ScreenText());
                break;
            case "tap" when words.Length == 2:
                Tap(words[1]);
                break;
            case "wait" when words.Length == 2:
                RunFrames((int)Math.Round(Number(words[1]) / Engine.FrameStep));
                break;
            case "touch" when words.Length == 3:
            case "drag" when words.Length == 3:
                _pointer = new Vector2(Number(words[1]), Number(words[2]));
                Input.HostPointer(_pointer, true);
                RunFrames(1);
                break;
            case "release":
                Input.HostPointer(_pointer, false);
                RunFrames(1);
                break;
            case "pause":
            case "resume":
                Engine.Broadcast("OnApplicationPause", words[0] == "pause");
                break;
            case "quit":
                Engine.Broadcast("OnApplicationQuit");
                return false;
            default:
                _out.WriteLine("commands: screen | tap NAME | wait SECONDS | touch X Y | drag X Y | release | pause | resume | quit");
                break;
        }
        return true;
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // ---- What is on screen ----

    private static Transform DialogLayer => GameController.DialogManager.ParentDialog;

    /// <summary>The open stage, then the open dialogs from the back to the front.</summary>
    private static IEnumerable<Transform> Layers()
    {
        foreach (Transform stage in GameController.ScreenManager.transform)
        {
            if (stage.gameObject.activeInHierarchy)
            {
                yield return stage;
            }
        }
        foreach (Transform dialog in DialogLayer)
        {
            if (dialog.gameObject.activeInHierarchy && dialog.GetComponent<Popup>() != null)
            {
                yield return dialog;
            }
        }
    }

    /// <summary>The front dialog that covers what lies behind it (its blur takes the taps).</summary>
    private static Transform Cover()
    {
        return Layers().LastOrDefault(layer => layer.GetComponent<Popup>() is Popup popup && popup.BackgroundBlur
            && popup.BackgroundBlur.raycastTarget && popup.BackgroundBlur.gameObject.activeInHierarchy);
    }

    /// <summary>Visible objects of a layer, depth first, with their paths; of the swipe menu's
    /// pages only the one it shows.</summary>
    private static IEnumerable<(Transform item, string path)> Visible(Transform node, string path)
    {
        yield return (node, path);
        var swipe = node.GetComponent<SwipeMenu>();
        var children = node.Cast<Transform>().ToList();
        for (int index = 0; index < children.Count; index++)
        {
            var child = children[index];
            if (child.gameObject.activeSelf && (swipe == null || index == swipe.MinTabIndex))
            {
                // Of several objects named alike (list rows), each is told by its place: Row#2.
                string name = Name(child);
                var twins = children.Where(c => c.gameObject.activeSelf && Name(c) == name).ToList();
                if (twins.Count > 1)
                {
                    name += "#" + (twins.IndexOf(child) + 1);
                }
                foreach (var entry in Visible(child, path.Length == 0 ? name : path + "/" + name))
                {
                    yield return entry;
                }
            }
        }
    }

    /// <summary>An object's name as the player reads it: a copy is named as its prefab.</summary>
    private static string Name(Transform item)
    {
        return item.name.Replace("(Clone)", string.Empty);
    }

    public string ScreenText()
    {
        var text = new System.Text.StringBuilder();
        var cover = Cover();
        foreach (var layer in Layers())
        {
            text.AppendLine("[" + Name(layer) + "]" + (cover != null && IsBehind(layer, cover) ? " (behind " + Name(cover) + ")" : string.Empty));
            if (layer.GetComponent<PlayController>() != null)
            {
                text.Append(World());
            }
            foreach (var (item, path) in Visible(layer, string.Empty))
            {
                var label = item.GetComponent<Text>();
                if (label != null && label.enabled && label.text.Length > 0)
                {
                    text.AppendLine("  " + (path.Length == 0 ? Name(layer) : path) + ": " + label.text.Replace("\n", " / "));
                }
                if (IsTappable(item))
                {
                    text.AppendLine("  (" + (path.Length == 0 ? Name(layer) : path) + ")");
                }
            }
        }
        return text.ToString();
    }

    /// <summary>The play field as a player sees it: the fighter with its place and health, and
    /// how many of each other thing (enemies, shots, items) are on the screen.</summary>
    private static string World()
    {
        var text = new System.Text.StringBuilder();
        var view = new Rect(-3.6f, -6.4f, 7.2f, 12.8f);
        var shown = Object.FindObjectsOfType<MonoBehaviour>()
            .Where(m => (m is IngameObject || m is ItemObject || m is Bullet || m is SecondShooting) && view.Contains(m.transform.position) && !(m is CharacterPart))
            .ToList();
        foreach (var fighter in shown.OfType<MainFighter>())
        {
            var p = fighter.transform.position;
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "  fighter at ({0:F1}, {1:F1}), hp {2:F0}%", p.x, p.y, fighter.GetCurrentHpPercentage()));
        }
        var counts = shown.Where(m => !(m is MainFighter)).GroupBy(m => m.GetType().Name).Select(g => g.Count() + " " + g.Key);
        text.AppendLine("  on screen: " + string.Join(", ", counts.DefaultIfEmpty("nothing")));
        return text.ToString();
    }

    private static bool IsBehind(Transform layer, Transform cover)
    {
        var layers = Layers().ToList();
        return layers.IndexOf(layer) < layers.IndexOf(cover);
    }

    private static bool IsTappable(Transform item)
    {
        var button = item.GetComponent<Button>();
        if (button != null)
        {
            return button.enabled && button.IsInteractable();
        }
        var trigger = item.GetComponent<EventTrigger>();
        return trigger != null && trigger.enabled;
    }

    // ---- Taps ----

    private void Tap(string name)
    {
        // A tap lands in a frame of its own, after what came up in the last one has started.
        RunFrames(1);
        var cover = Cover();
        var layers = Layers().ToList();
        var reachable = cover == null ? layers : layers.Skip(layers.IndexOf(cover));
        var matches = reachable.SelectMany(layer => Visible(layer, Name(layer)))
            .Where(entry => IsTappable(entry.item) && (entry.path == name || entry.path.EndsWith("/" + name)))
            .ToList();
        if (matches.Count != 1)
        {
            _out.WriteLine(matches.Count == 0
                ? "no button " + name + " on screen"
                : name + " is more than one button: " + string.Join(", ", matches.Select(m => m.path)));
            return;
        }
        var target = matches[0].item.gameObject;
        var data = new PointerEventData(EventSystem.current) { position = _pointer };
        EventSystem.PointerOverUI = true;
        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerClickHandler);
        EventSystem.PointerOverUI = false;
        RunFrames(1);
    }
}
