using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands a person plays with (and the tests drive): click, toggle, slide, wait, show,
/// send, quit. Objects are named by name or by path from the root; each command runs a few frames.
/// </summary>
public class Commands
{
    public const int FramesPerCommand = 3;
    const string Usage = "commands: click <object> | toggle <object> on|off | slide <object> <value> | wait <seconds> | show | send <object> <method> [value] | screen <width> <height> | quit";

    readonly TextWriter output;

    public bool Quit { get; private set; }

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    public void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        Action action;
        try
        {
            switch (words[0])
            {
                case "click": { GameObject go = Find(words[1]); action = () => ClickOn(go); break; }
                case "toggle": { GameObject go = Find(words[1]); bool on = words[2] == "on" || (words[2] == "off" ? false : throw new FormatException("toggle takes on or off")); action = () => SetToggle(go, on); break; }
                case "slide": { GameObject go = Find(words[1]); float value = float.Parse(words[2], CultureInfo.InvariantCulture); action = () => SetSlider(go, value); break; }
                case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return;
                case "show": Show(); return;
                case "send": { GameObject go = Find(words[1]); action = () => go.SendMessage(words[2], words.Length > 3 ? words[3] : null); break; }
                case "screen": { int w = int.Parse(words[1], CultureInfo.InvariantCulture), h = int.Parse(words[2], CultureInfo.InvariantCulture); action = () => { Screen.width = w; Screen.height = h; }; break; }
                case "quit": Quit = true; return;
                default: output.WriteLine(Usage); return;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            output.WriteLine(e is IndexOutOfRangeException ? Usage : e.Message);
            return;
        }
        try
        {
            action();
        }
        catch (Exception e)
        {
            // As the engine does with a UI event's listener that throws: logged, the run goes on.
            Debug.LogException(e);
        }
        Frames(FramesPerCommand);
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineHost.Frame();
    }

    /// <summary>
    /// Runs that much game time, one frame at a time.
    /// </summary>
    public void Wait(float seconds)
    {
        Frames((int)Math.Ceiling(seconds / EngineHost.FrameTime));
    }

    /// <summary>
    /// A path (names from the root joined by '/', or its last names) or a name; the first active
    /// object that matches, else the first inactive one.
    /// </summary>
    public GameObject Find(string nameOrPath)
    {
        GameObject found = UnityEngine.Object.FindObjectsByType<Transform>(FindObjectsInactive.Include, FindObjectsSortMode.InstanceID)
            .Select(t => t.gameObject)
            .Where(go => nameOrPath.Contains('/') ? ("/" + PathOf(go)).EndsWith("/" + nameOrPath.TrimStart('/')) : go.name == nameOrPath)
            .OrderBy(go => go.activeInHierarchy ? 0 : 1)
            .FirstOrDefault();
        if (found == null) throw new ArgumentException("no object " + nameOrPath);
        return found;
    }

    public static string PathOf(GameObject go)
    {
        return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
    }

    /// <summary>
    /// The mouse goes down on the object's centre for one frame (as the engine passes it to the
    /// scripts), then the button or toggle gets the click.
    /// </summary>
    void ClickOn(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        if (!(button != null && Usable(button)) && !(toggle != null && Usable(toggle)))
        {
            output.WriteLine(PathOf(go) + ": nothing to click (inactive, not interactable or not a button)");
            return;
        }
        Input.mousePosition = go.transform is RectTransform rt
            ? rt.TransformPoint(new Vector2((rt.rect.xMin + rt.rect.xMax) / 2, (rt.rect.yMin + rt.rect.yMax) / 2))
            : go.transform.position;
        Input.PressMouseButton(0);
        EngineHost.Frame();
        if (button != null) button.onClick.Invoke();
        else toggle.isOn = !toggle.isOn;
    }

    void SetToggle(GameObject go, bool on)
    {
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle == null || !Usable(toggle)) output.WriteLine(PathOf(go) + ": not a usable toggle");
        else if (toggle.isOn != on) ClickOn(go);
    }

    void SetSlider(GameObject go, float value)
    {
        Slider slider = go.GetComponent<Slider>();
        if (slider != null && slider.isActiveAndEnabled && slider.interactable) slider.value = value;
        else output.WriteLine(PathOf(go) + ": not a usable slider");
    }

    static bool Usable(Selectable selectable) => selectable.isActiveAndEnabled && selectable.interactable;

    /// <summary>
    /// The screen and time scale, then the active texts, buttons, toggles, sliders, card faces, playing
    /// sounds, animators (number parameters, last trigger) and screen canvases, each with its object's path.
    /// </summary>
    public void Show()
    {
        output.WriteLine($"screen {Screen.width}x{Screen.height}, time scale {Time.timeScale.ToString("0.###", CultureInfo.InvariantCulture)}");
        foreach (Component c in UnityEngine.Object.FindObjectsByType<Component>(FindObjectsSortMode.InstanceID))
        {
            string path = PathOf(c.gameObject);
            switch (c)
            {
                case TMP_Text text when text.enabled && !string.IsNullOrEmpty(text.text):
                    output.WriteLine($"text   {path}: {text.text.Replace("\n", " | ")}");
                    break;
                case Button button when button.enabled:
                    output.WriteLine($"button {path}{(button.interactable ? "" : " (not interactable)")}");
                    break;
                case Toggle toggle when toggle.enabled:
                    output.WriteLine($"toggle {path}: {(toggle.isOn ? "on" : "off")}{(toggle.interactable ? "" : " (not interactable)")}");
                    break;
                case Slider slider when slider.enabled:
                    output.WriteLine($"slider {path}: {slider.value.ToString("0.###", CultureInfo.InvariantCulture)}");
                    break;
                case Image card when card.enabled && card.sprite != null && card.CompareTag("DemoCard"):
                    output.WriteLine($"card   {path}: {card.sprite.name}");
                    break;
                case AudioSource audio when audio.isPlaying:
                    float db = 0;
                    audio.outputAudioMixerGroup?.audioMixer.GetFloat("MasterVolume", out db);
                    output.WriteLine($"sound  {path}: {audio.clip.name} playing, {audio.outputAudioMixerGroup?.audioMixer.name} at {db.ToString("0.#", CultureInfo.InvariantCulture)} dB");
                    break;
                case Animator animator when animator.enabled && animator.triggers.Count > 0:
                    string numbers = string.Concat(animator.integers.Select(p => $"{p.Key}={p.Value}, ").Concat(animator.floats.Select(p => $"{p.Key}={p.Value.ToString("0.###", CultureInfo.InvariantCulture)}, ")));
                    output.WriteLine($"anim   {path}: {numbers}last trigger {animator.triggers.Last()}");
                    break;
                case Canvas canvas when canvas.transform is RectTransform rect && (rect.GetComponent<CanvasScaler>() != null || rect.parent?.GetComponent<CanvasScaler>() != null):
                    output.WriteLine($"canvas {path}: {rect.rect.width.ToString("0", CultureInfo.InvariantCulture)}x{rect.rect.height.ToString("0", CultureInfo.InvariantCulture)}, rotated {rect.localEulerAngles.z.ToString("0", CultureInfo.InvariantCulture)}");
                    break;
            }
        }
    }
}
