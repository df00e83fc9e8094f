/*
 * Drives a table frame by frame and turns typed commands into queued touches or into reflective
 * calls on wired button methods, then writes out only what changed on the table. Program calls
 * RunFrame every frame and calls Execute only while IsHolding is false. RunFrame steps the Engine
 * by FRAME_SECONDS, announces cards that have come to rest in the middle, and calls Report. Report
 * compares each watched value with the last one printed, which it keeps in the shown and
 * textsShown dictionaries. Text changes made between reports reach TextChanged through the
 * Text.changed hook that the constructor sets, and ReportTexts prints them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.Multiplayer;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/*
 * Does Unity's part while a table runs: runs the frames, turns typed commands into touches and button presses,
 * and prints what the table shows when it changes.
 */
public class Host
{
    /// <summary>
    /// Game seconds per RunFrame. Program also uses this value to pace frames against the wall
    /// clock, so 0.01 means 100 frames for each second of game time at speed 1.
    /// </summary>
    public const float FRAME_SECONDS = 0.01f;

    /* The table's script, or null for the menu */
    private readonly MonoBehaviour table;
    private readonly TextWriter output;
    /// <summary>
    /// The last value printed for each text, so that PrintText writes only differences. A text that
    /// has never been printed counts as empty.
    /// </summary>
    private readonly Dictionary<Text, string> textsShown = new Dictionary<Text, string>();
    /// <summary>
    /// Values recorded by TextChanged in the order they arrive; each ReportTexts empties the list.
    /// </summary>
    private readonly List<KeyValuePair<Text, string>> textChanges = new List<KeyValuePair<Text, string>>();
    /// <summary>
    /// Cards already announced as being in the middle. Add returns false for a card already in the
    /// set, so each card is announced only once.
    /// </summary>
    private readonly HashSet<GameObject> cardsInTheMiddle = new HashSet<GameObject>();
    /// <summary>
    /// Where each middle card was on the previous frame, which tells a card at rest from one that
    /// is still moving.
    /// </summary>
    private readonly Dictionary<GameObject, Vector3> cardsArriving = new Dictionary<GameObject, Vector3>();
    /// <summary>
    /// The last value printed for each label in Changed; null means nothing has been printed or the
    /// value has gone.
    /// </summary>
    private readonly Dictionary<string, string> shown = new Dictionary<string, string>();
    /* Frame time, which goes on while the game is paused */
    private float unscaledTime;
    /// <summary>
    /// The value of unscaledTime before which no command is taken; only the wait command sets it.
    /// </summary>
    private float holdUntil;

    public Host(MonoBehaviour table, TextWriter output)
    {
        this.table = table;
        this.output = output;
        // The hook is static, so the host constructed last receives every text change.
        Text.changed = TextChanged;
        // Clearing these two values keeps a scene or URL left by an earlier run from being
        // reported, or from ending the frame loop at once.
        SceneManager.lastLoadedScene = null;
        Application.lastOpenedURL = null;
    }

    /* The scene that the table loaded (it ends the table), or null */
    public string LoadedScene { get { return SceneManager.lastLoadedScene; } }

    /// <summary>
    /// While this is true, Program reads no command. That covers a running wait and also any
    /// touches still queued, so every touch of a play is delivered before the next command runs.
    /// </summary>
    public bool IsHolding { get { return unscaledTime < holdUntil || Engine.HasQueuedInput; } }

    public void RunFrame()
    {
        // Advanced before the engine frame, so a wait counts the frame that is about to run.
        unscaledTime += FRAME_SECONDS;
        Engine.RunFrame(FRAME_SECONDS);
        /* A card in the middle has been taken by the table once it stays for a frame where it was put */
        foreach (GameObject card in Tables.CardNames.SelectMany(GameObject.FindGameObjectsWithTag).Where(InTheMiddle).ToList())
        {
            // A card counts as taken only on a frame where its position equals the one recorded on
            // the previous frame. For example, a card dropped at (0.1, 0.2, -1) is recorded on
            // frame n and counts as taken on frame n+1 if it has not moved. A card seen for the
            // first time is only recorded.
            bool taken = cardsArriving.TryGetValue(card, out Vector3 before) && Vector3.Distance(before, card.transform.position) == 0;
            cardsArriving[card] = card.transform.position;
            if (taken && cardsInTheMiddle.Add(card)) output.WriteLine("Card in the middle: " + card.tag + " (" + PlayerAt(card.transform.position) + ")");
        }
        // A report follows every frame, so each change is printed within one frame of happening.
        Report();
    }

    /* Carries out one typed command; false for quit. What a button's handler throws is logged as in a frame */
    public bool Execute(string line)
    {
        // Splitting on spaces and dropping empty entries makes repeated spaces harmless. Only the
        // first three words are used; any further words are ignored.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string argument = words.Length > 1 ? words[1] : null;
        try
        {
            return Execute(words[0], argument, words.Length > 2 ? words[2] : null);
        }
        catch (Exception e)
        {
            // Methods invoked through reflection throw TargetInvocationException, so the handler's
            // own exception is unwrapped before logging. Returning true keeps the run going.
            Engine.LogError(line.Trim(), e is TargetInvocationException ? e.InnerException : e);
            return true;
        }
    }

    private bool Execute(string command, string argument, string secondArgument)
    {
        switch (command)
        {
            case "quit":
                return false;
            case "wait":
                // The invariant culture makes "0.5" parse the same in every locale. A missing or
                // bad number leaves the hold unchanged.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    output.WriteLine("Command not understood.");
                    break;
                }
                // The wait is relative to now; a zero or negative value holds nothing.
                holdUntil = unscaledTime + seconds;
                break;
            case "play":
                // The argument is the card's tag, such as "Spade_Jack". The card is dragged to the
                // middle and let go there.
                Touch(FindCard(argument), true);
                break;
            case "trump":
                // A trump choice is matched by its sprite name and is tapped, not dragged. If none
                // matches, Touch receives null and reports that no such card exists.
                Touch(GameObject.FindGameObjectsWithTag("TrumpCard").FirstOrDefault(o => o.GetComponent<SpriteRenderer>().sprite.name == argument), false);
                break;
            case "click":
                // The first word after click is the method name; the second, if given, is its
                // argument.
                Click(argument, secondArgument);
                break;
            case "show":
                Show();
                break;
            case "invite":
            case "inbox":
            case "accept":
                /* the multiplayer menu's buttons, on their canvas until the game is set up */
                if (!Shows(GameObject.FindGameObjectWithTag("MulitplayerButtonCanvas"))) output.WriteLine("No such button.");
                else if (command == "invite") ThuneeMultiplayerManager.CreateWithInvitationScreen();
                else if (command == "inbox") ThuneeMultiplayerManager.AcceptFromInbox();
                else table.GetComponent<ThuneeMultiplayerManager>().UpdateInvitation();
                break;
            default:
                // Unknown commands are reported but still return true, so the run goes on.
                output.WriteLine("Unknown command.");
                break;
        }
        return true;
    }

    private static GameObject FindCard(string cardName)
    {
        // Among the objects carrying the card's tag, only those named "Card(Clone)" count.
        return GameObject.FindGameObjectsWithTag(cardName).FirstOrDefault(o => o.name == "Card(Clone)");
    }

    /* Touch the object; a card to be played is dragged to the middle of the table and let go */
    private void Touch(GameObject obj, bool dragToTheMiddle)
    {
        if (obj == null)
        {
            output.WriteLine("No such card on the table.");
            return;
        }
        Vector3 at = obj.transform.position;
        // The touch begins at the object's own position.
        Engine.QueueTouches(new Touch(TouchPhase.Began, at.x, at.y));
        if (dragToTheMiddle)
        {
            // The move and the release go to the origin, the centre of the table. Without a drag,
            // the release happens where the touch began, which makes it a tap.
            Engine.QueueTouches(new Touch(TouchPhase.Moved, 0, 0));
            at = new Vector3(0, 0, 0);
        }
        Engine.QueueTouches(new Touch(TouchPhase.Ended, at.x, at.y));
    }

    /*
     * A scene button wired to a scene script's public method, pressed only while it shows, as Unity delivers a press;
     * the argument is also the pressed button's tag
     */
    private void Click(string method, string argument)
    {
        // "METHOD ARG" is looked up first, then "METHOD" on its own. For example, "click
        // genericButtonProcessor GenericButton" matches the full key, while "click playAgain"
        // matches only the method. A null method is looked up as an empty string.
        if (!Tables.WiredButtons.TryGetValue(method + " " + argument, out string buttonTag) && !Tables.WiredButtons.TryGetValue(method ?? string.Empty, out buttonTag) ||
            !Shows(GameObject.FindGameObjectWithTag(buttonTag)))
        {
            output.WriteLine("No such button.");
            return;
        }
        // The first script in the scene with a public instance method of that name is used. If
        // there is none, First throws and Execute logs the error.
        MonoBehaviour script = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().First(s => s.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance) != null);
        MethodInfo wired = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
        // A new inactive object, tagged with the argument or else the method name, becomes the
        // event system's selected object. This lets the handler tell which button was pressed.
        GameObject pressed = new GameObject(argument ?? method);
        pressed.tag = argument ?? method;
        pressed.SetActive(false);
        EventSystem.current.currentSelectedGameObject = pressed;
        ParameterInfo[] parameters = wired.GetParameters();
        // A method with parameters receives the argument converted to the type of its first
        // parameter, using the invariant culture.
        wired.Invoke(script, parameters.Length == 0 ? null : new[] { Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) });
        // Reporting straight away prints the click's effects before the next frame runs.
        Report();
    }

    /* A button shows while its object is active, every canvas it is on is enabled and it is interactable */
    private static bool Shows(GameObject button)
    {
        if (button == null) return false;
        // Walks from the button up through its parents; any disabled canvas on that path hides the
        // button.
        for (Transform on = button.transform; on != null; on = on.parent)
        {
            if (on.GetComponent<Canvas>() != null && !on.GetComponent<Canvas>().enabled) return false;
        }
        // An object without a Button component counts as showing once no canvas above it is
        // disabled.
        return button.GetComponent<Button>() == null || button.GetComponent<Button>().interactable;
    }

    private void Show()
    {
        List<GameObject> cards = Tables.CardNames.SelectMany(GameObject.FindGameObjectsWithTag).Where(o => o.name == "Card(Clone)").ToList();
        // The hand is the face-up cards with y strictly between -1.3 and -0.8, listed left to
        // right; cards showing their back are left out.
        output.WriteLine("Hand: " + string.Join(" ", cards.Where(o => o.transform.position.y < -0.8f && o.transform.position.y > -1.3f && o.GetComponent<SpriteRenderer>().sprite.name != Tables.CARD_BACK)
            .OrderBy(o => o.transform.position.x).Select(o => o.tag)));
        // Middle cards are listed by sorting order, which is the order they were laid.
        output.WriteLine("Middle: " + string.Join(" ", cards.Where(InTheMiddle).OrderBy(o => o.GetComponent<SpriteRenderer>().sortingOrder).Select(o => o.tag)));
        // Only texts with content are listed; button captions are left out by Texts.
        foreach (Text text in Texts().Where(t => t.text.Length > 0)) output.WriteLine(text.tag + ": " + text.text);
    }

    private static bool InTheMiddle(GameObject card)
    {
        // The middle is the square where x and y are both within 0.35 of the origin.
        Vector3 at = card.transform.position;
        /* a card being dragged (z -5) has not arrived yet */
        return Math.Abs(at.x) <= 0.35f && Math.Abs(at.y) <= 0.35f && at.z > -4f;
    }

    /* Who played the card in the middle, by where it lies */
    private string PlayerAt(Vector3 at)
    {
        // The side is chosen by the larger coordinate, and ties go to top or bottom. For example,
        // (0.1, -0.3) has |y| ≥ |x| and y < 0, so it gives Bottom_Player.
        string place = Math.Abs(at.y) >= Math.Abs(at.x) ? (at.y < 0 ? "Bottom_Player" : "Top_Player") : (at.x > 0 ? "Right_Player" : "Left_Player");
        string[] singlePlayers = { "Team_1_Player_1", "Team_2_Player_1", "Team_1_Player_2", "Team_2_Player_2" };
        // Places lists Bottom, Right, Top, Left, so a card on the right maps to Team_2_Player_1,
        // whose name is then looked up.
        if (table is GuiScript) return GuiScript.playerNames[singlePlayers[Array.IndexOf(Tables.Places, place)]];
        List<Participant> players = ThuneeMultiplayerManager.GetThuneePlayers();
        // In multiplayer, the mapper relates each player to a screen place as seen from this
        // participant. The player at the card's place is chosen, and that player's display name is
        // returned.
        string player = MultiplayerRulesEngine.getPlayerToLocationOfPlayerOnScreenMapper(ThuneeMultiplayerManager.GetSelf().ParticipantId, players).First(p => p.Value == place).Key;
        return MultiplayerRulesEngine.getParticipantByPlayer(player, players).DisplayName;
    }

    private static IEnumerable<Text> Texts()
    {
        // Button captions are left out here because Buttons reports them.
        return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !t.tag.StartsWith("GenericButtonText"));
    }

    /* Every value a text takes is kept until the end of the frame */
    private void TextChanged(Text text)
    {
        // Keeping every value, and not only the last one, preserves texts that change several
        // times within one frame.
        if (text.gameObject != null && !text.tag.StartsWith("GenericButtonText")) textChanges.Add(new KeyValuePair<Text, string>(text, text.text));
    }

    /* Prints the values the texts took, leaving out a text's value that its next value only extends */
    private void ReportTexts()
    {
        for (int i = 0; i < textChanges.Count; i++)
        {
            Text text = textChanges[i].Key;
            string value = textChanges[i].Value;
            // A value is skipped only when the same text's next recorded value starts with it. For
            // example, "Ca", "Cal", "Call" print only "Call", while a later value that does not
            // begin with the earlier one leaves both printed.
            KeyValuePair<Text, string> next = textChanges.Skip(i + 1).FirstOrDefault(change => change.Key == text);
            if (next.Key == null || !next.Value.StartsWith(value)) PrintText(text, value);
        }
        textChanges.Clear();
        // The current value of every text is checked afterwards, which catches changes that were
        // never recorded; PrintText drops values that have already been printed.
        foreach (Text text in Texts()) PrintText(text, text.text);
    }

    private void PrintText(Text text, string value)
    {
        // A text that becomes empty is stored without printing, so the same text reappearing later
        // is printed again.
        if ((textsShown.TryGetValue(text, out string before) ? before : string.Empty) != value)
        {
            textsShown[text] = value;
            if (value.Length > 0) output.WriteLine(text.tag + ": " + value);
        }
    }

    /* Prints a line for each change on the table since the last report */
    private void Report()
    {
        ReportTexts();
        // Each call prints its label only when the value differs from what was printed last.
        Changed("Window", GUI.windowTitle);
        Changed("Buttons", Buttons());
        Changed("Trump card", Sprite("CardSelectedForTrump"));
        GameObject[] trumpChoice = GameObject.FindGameObjectsWithTag("TrumpCard");
        Changed("Choose trump from", trumpChoice.Length == 0 ? null : string.Join(" ", trumpChoice.Select(o => o.GetComponent<SpriteRenderer>().sprite.name)));
        Changed("Scene loaded", SceneManager.lastLoadedScene);
        Changed("URL opened", Application.lastOpenedURL);
        foreach (string place in Tables.Places)
        {
            Light light = GameObject.FindGameObjectWithTag(place + "_Light")?.GetComponent<Light>();
            SpriteRenderer emoji = GameObject.FindGameObjectWithTag(place.Replace("_Player", "") + "_Emoji_Display")?.GetComponent<SpriteRenderer>();
            // A light that is on reads as blue when its blue channel is above 0.5, otherwise as
            // red; a light that is off or missing gives no value.
            Changed(place + " light", light == null || !light.enabled ? null : (light.color.b > 0.5f ? "blue" : "red"));
            Changed(place + " emoji", emoji == null || !emoji.enabled || emoji.sprite == null ? null : emoji.sprite.name);
        }
        // The single player table reads the match state, the menu has no balls, and multiplayer
        // works the balls out from where the ball cards lie.
        Changed("Balls", table is GuiScript ? "your team " + ThuneeMatchState.getThuneeMatchStateInstance().getTeamOneBallCards() +
            ", opponents " + ThuneeMatchState.getThuneeMatchStateInstance().getTeamTwoBallCards() : table == null ? null :
            "team 1 " + BallsShown("Heart_Six", "Team1_CardBack", MultiplayerThuneeUtility.teamOneBallCardDictionary) + ", team 2 " + BallsShown("Diamond_Six", "Team2_CardBack", MultiplayerThuneeUtility.teamTwoBallCardDictionary));
        OpenInfoBox infoBox = UnityEngine.Object.FindObjectsOfType<OpenInfoBox>().FirstOrDefault();
        // |x − 0.5| > 0.49 holds only when the scale is below 0.01 or above 0.99, so the info box
        // is reported only when fully closed or fully open.
        if (infoBox != null && infoBox.container != null && Math.Abs(infoBox.container.localScale.x - 0.5f) > 0.49f)
        {
            Changed("Info box", infoBox.container.localScale.x > 0.5f ? "open" : "closed");
        }
        // Each achievement and each leaderboard is its own label, so only those that change are
        // printed.
        foreach (KeyValuePair<string, double> achievement in PlayGamesPlatform.Instance.achievements.ToList()) Changed("Achievement " + achievement.Key, achievement.Value + "%");
        foreach (KeyValuePair<string, long> leaderboard in PlayGamesPlatform.Instance.leaderboards.ToList()) Changed("Leaderboard " + leaderboard.Key, leaderboard.Value.ToString());
    }

    /*
     * The balls of a team, from where updateTeamBallCards put its ball card on top of the pile (moved for 1 and 7):
     * from 6 on, the card back lies under it
     */
    private static int BallsShown(string ballCard, string cardBack, Dictionary<int, float[]> ballCardPositions)
    {
        GameObject card = GameObject.FindGameObjectWithTag(ballCard);
        // A ball card with z equal to -2.5 marks a team's pile; with no card, or with any other z,
        // the team has 0 balls.
        if (card == null || card.transform.position.z != -2.5f) return 0;
        Vector3 at = card.transform.position;
        // The card back lying at positive z means the count is 6 or more.
        bool fromSix = GameObject.FindGameObjectWithTag(cardBack).transform.position.z > 0;
        // The count is the key whose stored position, less 0.13 in x and 0.05 in y for keys 1 and
        // 7, matches the card within 0.001, and whose half (6 and up, or below 6) agrees with
        // fromSix. With no match, the default pair gives 0.
        return ballCardPositions.FirstOrDefault(p => p.Key >= 6 == fromSix && Math.Abs(p.Value[0] - (p.Key == 1 || p.Key == 7 ? 0.13f : 0) - at.x) < 0.001f &&
            Math.Abs(p.Value[1] - (p.Key == 1 || p.Key == 7 ? 0.05f : 0) - at.y) < 0.001f).Key;
    }

    private static string Sprite(string tag)
    {
        GameObject obj = GameObject.FindGameObjectWithTag(tag);
        // A missing object, or one without a sprite, gives null, so its label is not printed.
        return obj == null || obj.GetComponent<SpriteRenderer>().sprite == null ? null : obj.GetComponent<SpriteRenderer>().sprite.name;
    }

    private string Buttons()
    {
        // The menu has no table buttons, so nothing is printed for it.
        if (table == null) return null;
        List<string> buttons = new List<string>();
        // The generic buttons are listed by their current caption.
        if (Shows(GameObject.FindGameObjectWithTag("GenericButton"))) buttons.Add("[" + GameObject.FindGameObjectWithTag("GenericButtonText").GetComponent<Text>().text + "]");
        if (Shows(GameObject.FindGameObjectWithTag("GenericButton2"))) buttons.Add("[" + GameObject.FindGameObjectWithTag("GenericButtonText2").GetComponent<Text>().text + "]");
        buttons.AddRange(Tables.JodhiButtons.Where(j => Shows(GameObject.FindGameObjectWithTag("Jodhi" + j))).Select(j => "[Jodhi " + j + "]"));
        foreach (string canvas in new[] { "PlayAgainButtonCanvas", "PlayAgainCanvas", "4BallCanvas" })
        {
            // Tags become names by trimming their suffix: "PlayAgainButtonCanvas" and
            // "PlayAgainCanvas" both give "PlayAgain", and "4BallCanvas" gives "4Ball".
            if (Shows(GameObject.FindGameObjectWithTag(canvas))) buttons.Add("[" + canvas.Replace("ButtonCanvas", "").Replace("Canvas", "") + "]");
        }
        // "none" differs from null, so a table whose buttons have all gone prints "Buttons: none".
        return buttons.Count == 0 ? "none" : string.Join(" ", buttons);
    }

    private void Changed(string what, string now)
    {
        // Only a change is acted on. A change to null is stored without printing, so the same
        // value returning later is printed again.
        if ((shown.TryGetValue(what, out string before) ? before : null) != now)
        {
            shown[what] = now;
            if (now != null) output.WriteLine(what + ": " + now);
        }
    }
}
