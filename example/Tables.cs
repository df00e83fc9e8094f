/*
 * Builds, by tag, the in-memory objects that the table scripts look up, and registers the prefabs
 * under their resource paths. It sets the scripts' public sprite and canvas fields by reflection
 * and fills WiredButtons, which Host.Click uses to find a button and check that it shows. Each
 * public Build method first clears the Engine, then creates the objects, and adds the table script
 * to an inactive object that is activated only after its fields are set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.Multiplayer;
using UnityEngine;
using UnityEngine.UI;

/*
 * Unity's part of the scenes: builds the objects that the table scripts find by tag, the sprites of their
 * public lists (blank, named by card) and the prefabs, as the Unity scenes and assets have them.
 */
public static class Tables
{
    /// <summary>
    /// The card names, which are also the tags and sprite names of the cards.
    /// </summary>
    public static readonly string[] CardNames = ThuneeUtility.cardNamesDictionary.Values.ToArray();
    public static readonly string[] BallCardNames = { "Club_Six", "Diamond_Six", "Heart_Six", "Spade_Six" };
    public const string CARD_BACK = "Card_Back";
    /// <summary>
    /// The same string that ThuneeRulesEngine returns when the keeper takes his last card for
    /// trump.
    /// </summary>
    public const string UNKNOWN_CARD = "Last_Card_Trump";
    public const string DEALER_CHIP = "DealerChip";
    public static readonly string[] Places = { "Bottom_Player", "Right_Player", "Top_Player", "Left_Player" };
    /// <summary>
    /// The keys of the emoji mapper, used as the emoji sprite names.
    /// </summary>
    public static readonly string[] Emojis = MultiplayerMessageMapper.emojiToMessageByteMapper.Keys.ToArray();
    /// <summary>
    /// Each value also forms the button tag "Jodhi" + value and is the argument of
    /// CallingTheseJodhiValues.
    /// </summary>
    public static readonly string[] JodhiButtons = { "20", "20-20", "20-30", "20-40", "20-50", "30", "30-40", "40", "50" };

    /* The scene's buttons: "METHOD" or "METHOD ARG" wired to the button object of that tag */
    public static readonly Dictionary<string, string> WiredButtons = new Dictionary<string, string>();

    public static List<Sprite> Sprites(IEnumerable<string> names)
    {
        // Each sprite is blank and carries only its name, which is enough for lookups of a sprite
        // by card name.
        return names.Select(name => new Sprite(name)).ToList();
    }

    public static GameObject Object(string tag, Transform parent = null)
    {
        // The name and the tag are the same, so an object can be found either way.
        GameObject obj = new GameObject(tag);
        obj.tag = tag;
        obj.transform.parent = parent;
        return obj;
    }

    public static T With<T>(string tag, Transform parent = null) where T : Component
    {
        return Object(tag, parent).AddComponent<T>();
    }

    /* A prefab: a sprite renderer and a box collider the size of a card */
    private static GameObject Prefab(string path, string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<SpriteRenderer>();
        BoxCollider box = prefab.AddComponent<BoxCollider>();
        box.size = new Vector3(0.3f, 0.45f, 0.1f);
        // Registered under the path so that the prefab can be found by it.
        Resources.Register(path, prefab);
        return prefab;
    }

    private static void BuildPrefabs()
    {
        Prefab("Prefabs/Card", "Card");
        Prefab("Prefabs/DealerChip", "DealerChip");
        SelectTrump selectTrump = Prefab("Prefabs/TrumpCard", "TrumpCard").AddComponent<SelectTrump>();
        // Both decks get the same sprite names, so the deck preference does not change what is
        // printed.
        selectTrump.StandardCardSprites = Sprites(CardNames);
        selectTrump.ThuneeLeagueCardSprites = Sprites(CardNames);
        selectTrump.StandardCardBackSprite = new Sprite(CARD_BACK);
        selectTrump.ThuneeLeagueCardBackSprite = new Sprite(CARD_BACK);
    }

    /* The objects that both tables find by tag */
    private static void BuildCommonObjects()
    {
        // Cleared here, before any button is wired, so buttons from an earlier build do not
        // remain.
        WiredButtons.Clear();
        foreach (string player in new[] { "Team1Player1", "Team1Player2", "Team2Player1", "Team2Player2" })
        {
            With<SpriteRenderer>("SpeechBubble" + player);
            With<Text>("SpeechBubble" + player + "Text");
        }
        // The generic buttons sit under a canvas, so Shows hides them whenever that canvas is
        // disabled.
        Transform genericButtons = With<Canvas>("GenericButtonCanvas").transform;
        With<Text>("GenericButtonText", Object("GenericButton", genericButtons).transform);
        With<Text>("GenericButtonText2", Object("GenericButton2", genericButtons).transform);
        // Both buttons share one method and differ by argument, which becomes the tag of the
        // pressed object.
        Wire("genericButtonProcessor GenericButton", "GenericButton");
        Wire("genericButtonProcessor GenericButton2", "GenericButton2");
        With<Text>("TrumpCardSelectedText");
        With<SpriteRenderer>("CardSelectedForTrump");
        With<Canvas>("TrumpCanvas").enabled = false;
        With<SpriteRenderer>("TrumpBackground");
    }

    private static void Wire(string method, string buttonTag)
    {
        WiredButtons[method] = buttonTag;
    }

    /* A camera, and under it the object that will carry the table script, inactive until its fields are set */
    private static GameObject ScriptObject()
    {
        With<Camera>("MainCamera");
        // The script object is tagged "AudioSource", has an AudioSource component, and is a child
        // of the camera.
        GameObject script = Object("AudioSource", GameObject.FindGameObjectWithTag("MainCamera").transform);
        script.AddComponent<AudioSource>();
        // Activating the object in BuildSingle or BuildMultiplayer is what starts the table
        // script.
        script.SetActive(false);
        return script;
    }

    private static Canvas JodhiButtonCanvas()
    {
        Canvas jodhiCanvas = With<Canvas>("JodhiCanvas");
        foreach (string jodhi in JodhiButtons)
        {
            With<Button>("Jodhi" + jodhi, jodhiCanvas.transform);
            // A jodhi is pressed as, for example, "click CallingTheseJodhiValues 20-30", which
            // needs the Jodhi20-30 button to show.
            Wire("CallingTheseJodhiValues " + jodhi, "Jodhi" + jodhi);
        }
        // The canvas starts disabled, so no jodhi button shows at first.
        jodhiCanvas.enabled = false;
        return jodhiCanvas;
    }

    /* The sprites and canvases that both table scripts have as public fields, as the scenes set them */
    private static void SetTableFields(MonoBehaviour table)
    {
        Dictionary<string, object> fields = new Dictionary<string, object>
        {
            { "StandardCardSprites", Sprites(CardNames) }, { "ThuneeLeagueCardSprites", Sprites(CardNames) },
            { "StandardBallCardSprites", Sprites(BallCardNames) }, { "ThuneeLeagueBallCardSprites", Sprites(BallCardNames) },
            { "StandardCardBackSprite", new Sprite(CARD_BACK) }, { "ThuneeLeagueCardBackSprite", new Sprite(CARD_BACK) },
            { "StandardUnknownSprite", new Sprite(UNKNOWN_CARD) }, { "ThuneeLeagueUnknownSprite", new Sprite(UNKNOWN_CARD) },
            { "DealerChipSprite", new Sprite(DEALER_CHIP) }, { "GenericButtonCanvas", GameObject.FindGameObjectWithTag("GenericButtonCanvas").GetComponent<Canvas>() },
            { "ButtonCanvasForJodhiCalls", JodhiButtonCanvas() }
        };
        // Each field is set by name on the script's own type, so one table of values serves both
        // GuiScript and MultiplayerGuiScript.
        foreach (KeyValuePair<string, object> field in fields) table.GetType().GetField(field.Key).SetValue(table, field.Value);
    }

    /* Of the main menu's scene, the objects that its links and its info box need */
    public static void BuildMenu()
    {
        Engine.Clear();
        // The menu does not call BuildCommonObjects, so the buttons are cleared here.
        WiredButtons.Clear();
        Object("Links").AddComponent<URL>();
        // Every public method declared on URL is wired to the Links object, so any link can be
        // clicked by its method name.
        foreach (MethodInfo link in typeof(URL).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) Wire(link.Name, "Links");
        GameObject infoBox = Object("InfoBox");
        // A container scale of 0 in x starts the info box closed, and Host reports the box by this
        // scale.
        Object("InfoBoxContainer", infoBox.transform).AddComponent<RectTransform>().localScale = new Vector3(0, 0, 1);
        infoBox.AddComponent<OpenInfoBox>();
        Wire("OnPointerClick", "InfoBox");
    }

    public static GuiScript BuildSingle(int gameSwitch)
    {
        Engine.Clear();
        // Set before the table script is added.
        ApplicationModel.gameSwitch = gameSwitch;
        BuildPrefabs();
        BuildCommonObjects();
        With<Text>("TutorialPanelText", Object("TutorialPanel").transform);
        // Name texts for the three other players.
        foreach (string player in new[] { "Team1Player2", "Team2Player1", "Team2Player2" }) With<Text>(player);
        With<Canvas>("PlayAgainButtonCanvas");
        With<Image>("PausePlayButton");
        Object("ButtonFastFoward");
        Object("ButtonBack");
        Wire("playAgain", "PlayAgainButtonCanvas");
        Wire("ButtonPauseUnpause", "PausePlayButton");
        Wire("ButtonFastForwardSpeedUp", "ButtonFastFoward");
        // Both speed methods are wired to the same fast-forward object.
        Wire("ButtonFastForwardSpeedDown", "ButtonFastFoward");
        Wire("ButtonBack", "ButtonBack");
        With<Text>("TeamScore");
        With<Text>("OpponentTeamScore");
        GameObject scriptObject = ScriptObject();
        GuiScript table = scriptObject.AddComponent<GuiScript>();
        SetTableFields(table);
        // Activated only after SetTableFields has run, so the script starts with its sprites and
        // canvases in place.
        scriptObject.SetActive(true);
        return table;
    }

    public static MonoBehaviour BuildMultiplayer()
    {
        Engine.Clear();
        BuildPrefabs();
        BuildCommonObjects();
        With<Text>("StatusBarText");
        With<SpriteRenderer>("Background");
        foreach (string place in Places)
        {
            With<Light>(place + "_Light");
            // Emoji displays and avatars start disabled; Host reports an emoji only while its
            // display is enabled.
            With<SpriteRenderer>(place.Replace("_Player", "") + "_Emoji_Display").enabled = false;
            With<Text>(place + "_Name");
            With<Image>(place + "_Avatar").enabled = false;
        }
        With<Text>("Team1_BallCards_Label");
        With<Text>("Team2_BallCards_Label");
        With<Canvas>("ExitDialogCanvas");
        Object("ExitButton");
        With<Canvas>("MulitplayerButtonCanvas");
        Object("EmojiCanvasPanel", Object("EmojiCanvas").transform);
        With<Canvas>("PlayAgainCanvas");
        Object("LogggerInfoBox");
        With<Canvas>("4BallCanvas").enabled = false;
        Wire("switchExitDialogBox", "ExitButton");
        // ExitGame counts as pressable only while the exit dialog canvas is enabled.
        Wire("ExitGame", "ExitDialogCanvas");
        Wire("switchEmojiPanel", "EmojiCanvas");
        Wire("sendEmojiToOtherPlayers", "EmojiCanvasPanel");
        Wire("PlayGameAgain", "PlayAgainCanvas");
        Wire("DoNotPlayGameAgainExitGame", "PlayAgainCanvas");
        Wire("FourBall", "4BallCanvas");

        GameObject scriptObject = ScriptObject();
        MultiplayerGuiScript table = scriptObject.AddComponent<MultiplayerGuiScript>();
        // These components sit on the same object as the table, which is where Host finds
        // ThuneeMultiplayerManager through table.GetComponent.
        scriptObject.AddComponent<MultiplayerGuiLoad>();
        scriptObject.AddComponent<ThuneeMultiplayerManager>();
        SetTableFields(table);
        // Only the multiplayer table has emoji sprites, named after the mapper's keys.
        table.emojiSprites = Sprites(Emojis);
        scriptObject.SetActive(true);
        return table;
    }
}
