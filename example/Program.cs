// Does Unity's part for the scripts in src/: builds the game scene in code (Unity's scene files are not part of
// the project), runs frames, turns typed commands into Unity's pointer and key events, and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Static state lives across scene loads: one PointerEventData is reused for every event, and
/// hovered remembers the last object sent an enter event so that the next Hover can send it the
/// exit event.
/// </summary>
public static class Program
{
    static readonly PointerEventData pointer = new PointerEventData();
    /// <summary>
    /// Null before any hover and after a drag released outside any drop zone; an object destroyed
    /// since compares equal to null, so Send then skips its exit event.
    /// </summary>
    static GameObject hovered;

    /// <summary>
    /// Prints the screen once after loading and again after each command, with the error line first
    /// when there is one; stops at end of input or once PlayerLoop.quit is set.
    /// </summary>
    public static void Main()
    {
        Load();
        Console.Write(Screen());
        string line;
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
        {
            string error = Command(line);
            if (error != null) Console.WriteLine(error);
            Console.Write(Screen());
        }
    }

    // Registers the game scene and loads it, as Unity does on start; built runs once the scene's objects stand.
    public static void Load(Action built = null)
    {
        PlayerLoop.AddScene("Game", () => { Build(); built?.Invoke(); });
        Application.LoadLevel("Game");
        // Runs one frame before returning, so the caller sees the scene after that frame rather
        // than straight after loading.
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Builds every object the scene's scripts look up by name or field; prefabs sit under an
    /// inactive Prefabs object, so GameObject.Find, which skips inactive objects and their
    /// children, never returns them, while Instantiate still copies them.
    /// </summary>
    static void Build()
    {
        GameObject gm = new GameObject("GameManager");
        GameManager manager = gm.AddComponent<GameManager>();
        Deck deck = gm.AddComponent<Deck>();
        gm.AddComponent<EffectsScript>();
        Transform canvas = new GameObject("Canvas").transform;
        Transform prefabs = new GameObject("Prefabs").transform;
        // A copy is made at the root with the card's own active flag, which is true, so the
        // inactive parent does not hide it.
        prefabs.gameObject.SetActive(false);

        // Each Deck field gets its own prefab, marked by one CardActivate flag; the prefab's name
        // is what Screen prints for its copies.
        deck.blackHole = Card("Black Hole", prefabs, c => c.blackHole = true);
        deck.casimirEffect = Card("Casimir Effect", prefabs, c => c.casimirEffect = true);
        deck.teleportation = Card("Teleportation", prefabs, c => c.teleportation = true);
        deck.PLACEHOLDERCARD = Card("PLACEHOLDER", prefabs, c => c.PLACEHOLDER = true);
        deck.cloning = Card("Cloning", prefabs, c => c.cloning = true);
        deck.uncertaintyPrinciple = Card("Uncertainty Principle", prefabs, c => c.uncertaintyPrinciple = true);
        deck.entanglement = Card("Entanglement", prefabs, c => c.entanglement = true);
        deck.radioactiveDecay = Card("Radioactive Decay", prefabs, c => c.radioactiveDecay = true);
        manager.cardBack = Card("Card Back", prefabs, null);
        // The tests count root copies named Draw Sound(Clone) and expect those made during the
        // deal to be gone about two seconds later.
        manager.drawSound = Child("Draw Sound", prefabs, true);
        manager.drawSound.AddComponent<DestroySFX>();

        // Only Hand and Tabletop take drops; Hand is the player's own hand, which gets no cards
        // here.
        Child("Hand", canvas, true).AddComponent<DropZone>().isDropZone = true;
        // Players 2 to 4 each start with five card-back copies; Screen reads their child 0 and
        // child 2 as highlight and outline.
        for (int p = 2; p <= 4; p++)
        {
            Transform hand = Child("Player " + p + " Hand", canvas, true).transform;
            for (int i = 0; i < 5; i++) UnityEngine.Object.Instantiate(manager.cardBack).transform.SetParent(hand);
        }
        Child("Tabletop", canvas, true).AddComponent<DropZone>().isDropZone = true;
        // These start hidden; Screen lists any active Canvas child other than the hands and
        // tabletop, so showing one makes it appear on the shown line.
        manager.win = Child("Win", canvas, false);
        manager.lose = Child("Lose", canvas, false);
        manager.draw = Child("Draw", canvas, false);
        manager.menu = Child("Menu", canvas, false);
        manager.menu.AddComponent<SceneChange>();
        manager.blackHoleEffect = Child("Black Hole Effect", canvas, false);
    }

    /// <summary>
    /// Sets only the parent and active flag, so the object carries nothing but its Transform.
    /// </summary>
    static GameObject Child(string name, Transform parent, bool active)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    // A card prefab, draggable as it is drawn; the card back has no CardActivate and is not draggable; child 0 is the
    // highlight, child 2 the outline.
    static GameObject Card(string name, Transform prefabs, Action<CardActivate> flag)
    {
        GameObject card = Child(name, prefabs, true);
        if (flag != null)
        {
            flag(card.AddComponent<CardActivate>());
            card.AddComponent<CanvasGroup>();
            card.AddComponent<LayoutElement>();
        }
        card.AddComponent<Draggable>().isDraggable = flag != null;
        card.AddComponent<GameplayEffects>();
        // The order fixes the indexes Screen and the tests read: Highlight 0, Art 1, Outline 2; a
        // child added before Outline would shift them.
        Child("Highlight", card.transform, false);
        Child("Art", card.transform, true);
        Child("Outline", card.transform, false);
        return card;
    }

    // Carries out one typed command; returns why it can't, or null.
    public static string Command(string line)
    {
        // Splits in two at most, so the argument keeps inner spaces: "scene My Level" gives the
        // command scene and the argument "My Level". Blank input gives no words and falls to the
        // unknown-command message.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // Read before the switch, so every command, an unknown one included, needs an active
        // GameManager in the scene.
        GameObject menu = GameObject.Find("GameManager").GetComponent<GameManager>().menu;
        switch (words.Length > 0 ? words[0] : "")
        {
            case "play":
            // play drops the card on the Tabletop, drag releases it outside any drop zone; N
            // counts from 1 in the hand's child order, as Screen numbers it.
            case "drag":
                GameObject card = HandCard(arg);
                if (card == null) return "no card " + arg + " in the hand";
                Drag(card, words[0] == "play");
                return null;
            case "point":
                GameObject pointed = HandCard(arg);
                if (pointed == null) return "no card " + arg + " in the hand";
                Hover(pointed);
                return null;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                    return "wait takes a number of seconds";
                // The wait is rounded to whole frames: with a step of 0.05 s, wait 3.1 runs 62
                // frames, wait 0.02 rounds 0.4 to none, and Math.Round sends 2.5 to 2. NaN parses
                // and passes the check, but no frame runs for it.
                for (int i = 0; i < Math.Round(seconds / PlayerLoop.Step); i++) PlayerLoop.Frame();
                return null;
            case "esc":
                // The key is held for exactly one frame, then released.
                PlayerLoop.Press(KeyCode.Escape);
                PlayerLoop.Frame();
                PlayerLoop.Release(KeyCode.Escape);
                return null;
            case "close":
                return Click(() => GameObject.Find("GameManager").GetComponent<GameManager>().CloseMenu());
            case "scene":
                // The name is passed as typed; an unknown one such as Nope leaves the current
                // scene in place.
                return arg == "" ? "scene takes a name" : Click(() => menu.GetComponent<SceneChange>().ChangeScene(arg));
            case "quit":
                return Click(() => menu.GetComponent<SceneChange>().Escape());
            default:
                return "unknown command: " + line.Trim() + " (play N, drag N, point N, wait S, esc, close, scene NAME, quit)";
        }
    }

    /// <summary>
    /// Runs the button's action and then one frame, so a scene load queued by
    /// SceneManager.LoadScene, which happens at the start of the next frame, is done before the
    /// screen prints. Returns null so commands can return its result.
    /// </summary>
    static string Click(Action button)
    {
        PlayerLoop.Call(button);
        PlayerLoop.Frame();
        return null;
    }

    /// <summary>
    /// Accepts 1 to the hand's child count; a non-number, 0 or a number past the end gives null,
    /// which Command reports.
    /// </summary>
    static GameObject HandCard(string number)
    {
        Transform hand = GameObject.Find("Hand").transform;
        return int.TryParse(number, out int n) && n >= 1 && n <= hand.childCount ? hand.GetChild(n - 1).gameObject : null;
    }

    // Drags the card as Unity's event system would, a frame after each step; dropped on the Tabletop or outside any drop zone.
    static void Drag(GameObject card, bool drop)
    {
        GameObject table = GameObject.Find("Tabletop");
        Hover(card);
        // Checked after hovering, so a disabled Draggable still gets the enter event, but no drag;
        // that costs 2 frames, while a drag takes 7 and a play 8, each Send running one.
        if (!card.GetComponent<Draggable>().enabled) return;
        // Names the dragged card while the events run and is cleared after the end event, so later
        // hovers carry no drag.
        pointer.pointerDrag = card;
        Send<IBeginDragHandler>(card, h => h.OnBeginDrag(pointer));
        // Moving to the Tabletop, or to nothing when releasing, sends the card its exit event;
        // Drop reaches the Tabletop before EndDrag reaches the card, as in Unity.
        Hover(drop ? table : null);
        Send<IDragHandler>(card, h => h.OnDrag(pointer));
        if (drop) Send<IDropHandler>(table, h => h.OnDrop(pointer));
        Send<IEndDragHandler>(card, h => h.OnEndDrag(pointer));
        pointer.pointerDrag = null;
    }

    /// <summary>
    /// Exit goes to the previous object before enter goes to target; a null target gets no enter
    /// but still clears hovered. Each send costs a frame even with no handler.
    /// </summary>
    static void Hover(GameObject target)
    {
        Send<IPointerExitHandler>(hovered, h => h.OnPointerExit(pointer));
        hovered = target;
        Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(pointer));
    }

    // Unity sends an event only to an active and enabled component.
    static void Send<T>(GameObject target, Action<T> handler)
    {
        // GetComponent<T> returns the first component implementing T; the cast through object is
        // needed because T is an interface. With no such component, or one that is not an enabled
        // Behaviour, nothing is called, yet the frame still runs.
        if (target != null && target.GetComponent<T>() is Behaviour { enabled: true } b)
            PlayerLoop.Call(() => handler((T)(object)b));
        PlayerLoop.Frame();
    }

    public static string Screen()
    {
        var s = new StringBuilder();
        s.AppendLine($"-- time {Time.time.ToString("0.0", CultureInfo.InvariantCulture)} s");
        Transform hand = GameObject.Find("Hand").transform;
        s.AppendLine("hand:");
        for (int i = 0; i < hand.childCount; i++)
        {
            Transform card = hand.GetChild(i);
            s.Append($"  {i + 1} {Name(card)}");
            foreach (Transform part in card)
                if (part.gameObject.activeSelf) s.Append(" +" + part.gameObject.name);
            // Scale shows only when it is not 1, so a pointed card prints x1.1.
            if (card.localScale.x != 1) s.Append(" x" + card.localScale.x.ToString(CultureInfo.InvariantCulture));
            s.AppendLine();
        }
        for (int p = 2; p <= 4; p++)
        {
            Transform other = GameObject.Find("Player " + p + " Hand").transform;
            int lit = 0, outlined = 0;
            foreach (Transform card in other)
            {
                if (card.GetChild(0).gameObject.activeSelf) lit++;
                if (card.GetChild(2).gameObject.activeSelf) outlined++;
            }
            s.AppendLine($"player {p}: {other.childCount} cards, {lit} highlighted, {outlined} outlined");
        }
        Transform table = GameObject.Find("Tabletop").transform;
        // Takes at most the last three: 5 cards give indexes 2, 3, 4; 2 cards give 0, 1; an empty
        // tabletop gives none.
        var last = Enumerable.Range(Math.Max(0, table.childCount - 3), Math.Min(3, table.childCount)).Select(i => Name(table.GetChild(i)));
        s.AppendLine($"tabletop: {table.childCount} cards; last: {string.Join(", ", last)}");
        string[] layout = { "Hand", "Player 2 Hand", "Player 3 Hand", "Player 4 Hand", "Tabletop" };
        var shown = GameObject.Find("Canvas").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && !layout.Contains(t.gameObject.name));
        s.AppendLine("shown: " + string.Join(", ", shown.Select(Name)));
        // Copies are made at the root by Instantiate, which adds (Clone) to the name, so they are
        // counted among the root objects by that name.
        s.AppendLine("draw sounds: " + PlayerLoop.rootObjects.Count(t => t.gameObject.name == "Draw Sound(Clone)"));
        return s.ToString();
    }

    /// <summary>
    /// Removes every (Clone), so PLACEHOLDER(Clone)(Clone) also prints as PLACEHOLDER.
    /// </summary>
    static string Name(Transform t) => t.gameObject.name.Replace("(Clone)", "");
}
