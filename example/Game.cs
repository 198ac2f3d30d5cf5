/*
 * Runs the game as a console program. Main calls Start, prints the screen, then handles one
 * command per line until input ends or Engine.quit is set, printing the screen after each. Start
 * clears the Engine's shared static state and registers the scenes before anything loads. Command
 * splits a line on spaces and sends it to Click, Drag, Escape or Wait, and each of these calls the
 * scripts and advances Engine frames itself. Screen turns the active objects of the loaded scene
 * back into text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;
using Object = UnityEngine.Object;

// Does the Unity player's part: loads the scenes, runs frames on the simulated clock, and turns typed
// commands into clicks, drags and key presses. After each command it prints what the screen shows.
public static class Game
{
    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string said = Command(line.Trim());
            if (said != null) Console.WriteLine(said);
            if (!Engine.quit) Console.WriteLine(Screen());
        }
    }

    // Registers the scenes, loads scene 0 and runs its first frame
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        // LoadScene only records index 0. The first Frame builds that scene at its end and runs
        // Awake and OnEnable, and the second Frame runs Start and the first Update of the new
        // scripts.
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    public static string Command(string line)
    {
        // A blank line gives no words, so FirstOrDefault is null and the default case prints the
        // help. A known command with the wrong word count, such as click with no name, also ends
        // up there.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click" when words.Length == 2: return Click(words[1]);
            case "drag" when words.Length == 3: return Drag(words[1], words[2]);
            case "esc": Escape(); return null;
            case "wait" when words.Length == 2 && float.TryParse(words[1], out float seconds): Wait(seconds); return null;
            default: return "commands: click NAME, drag FROM TO, esc, wait SECONDS";
        }
    }

    // Clicks an active button that can be clicked
    public static string Click(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null || !button.interactable) return name + " can't be clicked";
        // The stub Button has no OnClick, so the action comes from the map that Scenes fills as it
        // builds each button. One frame then runs, and any scene load the click asked for happens
        // at its end.
        Scenes.clicks[button]();
        Engine.Frame();
        return null;
    }

    // Drags the card in slot FROM onto TO (or onto nothing), as the event system hands it on
    public static string Drag(string from, string to)
    {
        // Only the card copy under the slot can be dragged. Instantiate names a copy of the
        // CardPrefab prefab CardPrefab(Clone), and Transform.Find checks direct children only.
        GameObject card = GameObject.Find(from)?.transform.Find("CardPrefab(Clone)")?.gameObject;
        GameObject target = to == "none" ? null : GameObject.Find(to);
        if (card == null || (to != "none" && target == null)) return "can't drag from " + from + " to " + to;
        var data = new PointerEventData { pointerDrag = card, delta = new Vector2(0, 100) };
        // The steps follow the event system's order: pointer down, a frame, begin drag, drag, drop
        // on the target's own handler if it has one, end drag, and a last frame.
        card.GetComponent<IPointerDownHandler>().OnPointerDown(data);
        Engine.Frame();
        card.GetComponent<IBeginDragHandler>().OnBeginDrag(data);
        card.GetComponent<IDragHandler>().OnDrag(data);
        target?.GetComponent<IDropHandler>()?.OnDrop(data);
        card.GetComponent<IEndDragHandler>().OnEndDrag(data);
        Engine.Frame();
        return null;
    }

    public static void Escape()
    {
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        // Frames are counted from the fixed 0.02-second step. For example, wait 1 runs 50 frames.
        // Wait 0.01 gives 0.5, which Math.Round takes to the even 0, so no frame runs.
        for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0 && !Engine.quit; frames--)
            Engine.Frame();
    }

    public static string Screen()
    {
        var lines = new List<string> { "[" + SceneManager.GetActiveScene().name + "]" };
        foreach (CardController card in Object.FindObjectsOfType<CardController>())
            lines.Add("card in " + card.transform.parent.gameObject.name + ": "
                + string.Join(", ", card.transform.Cast<Transform>().Select(t => t.GetComponent<TMP_Text>()).Where(t => t != null).Select(t => t.gameObject.name + " " + t.text))
                + ", art " + card.transform.Find("Card_Image_BG").Find("Card_Image").GetComponent<Image>().sprite?.name
                + ", background " + card.transform.Find("Card_Type_BG").GetComponent<Image>().sprite?.name);
        foreach (TMP_Text text in Object.FindObjectsOfType<TMP_Text>())
            if (text.transform.parent?.GetComponent<CardController>() == null) lines.Add("text " + text.gameObject.name + ": " + text.text);
        foreach (Button button in Object.FindObjectsOfType<Button>())
            lines.Add("button " + button.gameObject.name + (button.interactable ? "" : " (can't be clicked)"));
        foreach (PlayerInfoVisuals hud in Object.FindObjectsOfType<PlayerInfoVisuals>())
            lines.Add("health " + hud.player.name + ": " + hud.healthRemaining.transform.localScale.x.ToString("0.00"));
        Image[] moves = Object.FindObjectsOfType<Image>().Where(i => i.gameObject.name.StartsWith("Move")).ToArray();
        if (moves.Length > 0) lines.Add("moves lit: " + moves.Count(i => i.enabled));
        return string.Join(Environment.NewLine, lines);
    }
}
