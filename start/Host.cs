// The host's part of the start: what the player does (taps, presses, the stick, typing, waiting) handed to the
// scene's own buttons and controls, and what the screen shows put in words. Frames run at 60 a second of game time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// The fixed step handed to Engine.Frame; Wait also divides by it to turn seconds into frames.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>Where the words go (the console; a test may listen).</summary>
    public static Action<string> Output = Console.WriteLine;

    /// <summary>
    /// The controller and screen last reported; Frame prints a line only when either differs, so an
    /// unchanged screen stays quiet across frames.
    /// </summary>
    private static UIScreenController shownController;
    private static UIScreenType shownScreen;

    public static void Frame()
    {
        Engine.Frame(FrameTime);
        var controller = UIScreenController.Instance;
        // A new controller instance counts as a change even on the same screen type; with no
        // controller, nothing is printed.
        if (controller != null && (controller != shownController || controller.CurrentScreenType != shownScreen))
        {
            shownController = controller;
            shownScreen = controller.CurrentScreenType;
            Output("screen: " + shownScreen);
        }
    }

    public static void Wait(float seconds)
    {
        // Rounds to the nearest frame: 0.5 s gives 30 frames, 0.01 s gives 1 (0.6 rounds up), and
        // zero or negative gives none.
        for (int i = 0, frames = Mathf.RoundToInt(seconds / FrameTime); i < frames; i++)
            Frame();
    }

    /// <summary>Runs one command line; every command but wait is followed by one frame.</summary>
    public static void Run(string line)
    {
        // At most three words, so for type the rest of the line, spaces included, stays as the
        // text: "type Name hello there" gives Name and "hello there".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // Stick reads x from this word and y from the third; a missing y counts as 0.
        string name = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "tap": Tap(name); break;
            case "press": Press(name, true); break;
            case "release": Press(name, false); break;
            case "stick": Stick(Number(name), Number(words.Length > 2 ? words[2] : "0")); break;
            case "type": Type(name, words.Length > 2 ? words[2] : string.Empty); break;
            // These return before the trailing Frame: wait has already run its frames, and show
            // and the help text change nothing.
            case "wait": Wait(Number(name)); return;
            case "show": Show(); return;
            default: Output("commands: tap NAME, press NAME, release NAME, stick X Y, type NAME TEXT, wait SECONDS, show"); return;
        }
        Frame();
    }

    private static float Number(string text)
    {
        // Invariant culture, so "0.5" parses the same on any locale; text that fails to parse
        // becomes 0, which for wait runs no frames.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0f;
    }

    /// <summary>Every active object, in the scene's order.</summary>
    private static IEnumerable<GameObject> Active()
    {
        // Roots are pushed reversed and children last to first, so pops come out depth-first in
        // scene order; an inactive object is skipped along with its whole subtree.
        var stack = new Stack<Transform>(Engine.Roots.Reverse().Select(go => go.transform));
        while (stack.Count > 0)
        {
            var t = stack.Pop();
            if (!t.gameObject.activeSelf)
                continue;
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--)
                stack.Push(t.GetChild(i));
        }
    }

    /// <summary>The active object with a T whose name is the given name, or its last part with the parts before it naming ancestors (Ancestor/Name).</summary>
    private static T Find<T>(string name) where T : Component
    {
        string[] parts = name.Split('/');
        foreach (var go in Active())
        {
            var component = go.GetComponent<T>();
            // Only the last part of the path has to equal the object's own name.
            if (component == null || go.name != parts[parts.Length - 1])
                continue;
            int part = parts.Length - 2;
            // Walks up the parents and consumes path parts from the right when one matches;
            // unnamed levels in between are allowed, so "Menu/Play" finds Play at any depth under
            // Menu.
            for (var t = go.transform.parent; t != null && part >= 0; t = t.parent)
            {
                if (t.name == parts[part])
                    part--;
            }
            // part below 0 means every ancestor part was found in order; the first such object in
            // Active order wins.
            if (part < 0)
                return component;
        }
        return null;
    }

    /// <summary>
    /// Exceptions from game code are collected in Engine.Exceptions and logged, so later commands
    /// still run.
    /// </summary>
    private static void Safely(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Engine.Exceptions.Add(e);
            UnityEngine.Debug.LogException(e);
        }
    }

    public static void Tap(string name)
    {
        var button = Find<Button>(name);
        // A Button that is inactive, disabled or not interactable is not clicked; the name is then
        // tried as a PrimaryButton.
        if (button != null && button.isActiveAndEnabled && button.IsInteractable())
        {
            Safely(() => button.onClick.Invoke());
        }
        else if (Find<PrimaryButton>(name) != null)
        {
            // A PrimaryButton tap is a press, one frame, then a release; Run adds one more frame
            // afterwards.
            Press(name, true);
            Frame();
            Press(name, false);
        }
        else
        {
            Output("no button " + name);
        }
    }

    public static void Press(string name, bool down)
    {
        // PrimaryButton is checked first, so a name matching both kinds goes to it; a BoostButton
        // gets pointer enter and exit instead of down and up.
        var data = new PointerEventData(EventSystem.current);
        var primary = Find<PrimaryButton>(name);
        var boost = Find<BoostButton>(name);
        if (primary != null)
            Safely(() => { if (down) primary.OnPointerDown(data); else primary.OnPointerUp(data); });
        else if (boost != null)
            Safely(() => { if (down) boost.OnPointerEnter(data); else boost.OnPointerExit(data); });
        else
            Output("no button " + name);
    }

    /// <summary>A finger on the stick, pushed towards (x, y); (0, 0) lifts it.</summary>
    public static void Stick(float x, float y)
    {
        var stick = Find<AnalogController>("StickKnob");
        if (stick == null)
        {
            Output("no stick");
            return;
        }
        var data = new PointerEventData(EventSystem.current) { pointerId = 0 };
        var background = (RectTransform)stick.transform.parent;
        Vector2 center = background.position;
        // Lifting clears the touches and ends the drag only while one is active, so a second (0,
        // 0) does nothing more.
        if (x == 0f && y == 0f)
        {
            Input.SetTouches();
            if (stick.analogData.isActive)
                Safely(() => stick.OnEndDrag(data));
            return;
        }
        // A new drag first puts the finger down at the background's center, so every push is
        // measured from there.
        if (!stick.analogData.isActive)
        {
            Input.SetTouches(new Touch { fingerId = 0, position = center, phase = TouchPhase.Began });
            Safely(() => stick.OnBeginDrag(data));
        }
        // Full deflection is half the background width divided by the canvas scale: with width 200
        // and scale 2, "stick 1 0" moves the touch 50 units right of center, and "stick 0.5 0"
        // moves it 25.
        Vector2 offset = new Vector2(x, y) * (background.rect.width / 2f) / Values.Instance.CanvasScale;
        Input.SetTouches(new Touch { fingerId = 0, position = center + offset, phase = TouchPhase.Moved });
        Safely(() => stick.OnDrag(data));
    }

    public static void Type(string name, string text)
    {
        var field = Find<InputField>(name);
        // Assigns the whole text at once, replacing what the field held.
        if (field != null)
            Safely(() => field.text = text);
        else
            Output("no input field " + name);
    }

    /// <summary>The open screen, the texts on active objects, the buttons to tap, and each character.</summary>
    public static void Show()
    {
        Output("screen: " + (UIScreenController.Instance != null ? UIScreenController.Instance.CurrentScreenType.ToString() : "none"));
        var buttons = new List<string>();
        foreach (var go in Active())
        {
            // The first of Text, TMP_Text and InputField present decides, because ?? skips only
            // null; if that component's text is empty, no line is printed even when a later
            // component has text.
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<InputField>()?.text;
            if (!string.IsNullOrEmpty(text))
                Output("  " + go.name + ": " + text);
            var button = go.GetComponent<Button>();
            // Listing checks enabled and interactable on the component alone, while Tap also
            // checks IsInteractable, so a listed button can still refuse a tap when a CanvasGroup
            // blocks it.
            if ((button != null && button.enabled && button.interactable) || go.GetComponent<PrimaryButton>() != null || go.GetComponent<BoostButton>() != null)
                buttons.Add(go.name);
        }
        Output("  buttons: " + string.Join(", ", buttons));
        // Without a GameManager, the character list is skipped.
        if (GameManager.Instance == null)
            return;
        foreach (var c in GameManager.Instance.characters)
        {
            // Inactive characters are left out, and dead ones still active are marked (dead);
            // positions print with one decimal, for example (3.0, -1.5).
            if (c.gameObject.activeInHierarchy)
                Output(string.Format(CultureInfo.InvariantCulture, "  {0} at ({1:0.0}, {2:0.0}) health {3}{4}", c.nameText.text, c.position.x, c.position.y, c.Health, c.IsAlive ? "" : " (dead)"));
        }
    }
}
