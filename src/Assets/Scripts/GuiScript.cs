/*
 * Runs a single-player or tutorial game of Thunee in a Unity scene. It deals cards as sprites,
 * runs the trump-calling phase, lets the human drag or double-tap cards into the centre, has the
 * three computer players choose cards and calls, and turns each finished deal into ball-card
 * scores. Control flows through Unity callbacks: Awake caches tagged scene objects, and Start sets
 * the ball scores and the dealer and then deals. After that, OnGUI drives trump bidding and
 * activatePlay, while Update animates cards to the centre and to the trick winner and handles
 * touch drags. Timing-sensitive steps are chained through coroutines and a set of shared flags
 * (canPlayCard, doesAnyoneWantToMakeAnyCalls, translateToCenter, translateToWinningTeam,
 * haveAllCardsBeenPassedOutToPlayers). The per-deal ThuneeGameState, the match-wide
 * ThuneeMatchState singleton and two card/token dictionaries built while dealing are read by
 * almost every rules-engine call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using Assets.Scripts;
using UnityEngine.UI;

public class GuiScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake from ApplicationModel.gameSwitch, where zero means normal single player. When
    /// true, the deal uses a preselected deck and fixed ball scores, pauses at the start, and skips
    /// saving ball and dealer state.
    /// </summary>
    private bool isTutorialMode;

    public AudioClip PassingOutCardsAudioClip;
    public AudioClip PlaceCardInCenterAudioClip;
    public AudioClip PressButtonSoundAudioClip;
    public AudioClip Team1WinsMatchAudioClip;
    public AudioClip CardChoiceAudioClip;
    public AudioClip CardSweepAudioClip;

    /// <summary>
    /// Resource paths loaded by the pause and back buttons. The play icon is shown while the game
    /// is paused and the pause icon while it runs.
    /// </summary>
    private const string playSpritePath = "Sprites/ColorfulButtons/Play";
    private const string pauseSpritePath = "Sprites/ColorfulButtons/Pause";
	
    /// <summary>
    /// Makes the sweep clip play once per trick sweep, because translatePileOfCardsToWinningTeam
    /// runs every frame. It is reset by waitForOneSecondsBeforeAllowingPlay.
    /// </summary>
    private bool sweepSoundPlayed = false;

    /// <summary>
    /// Shared style for every GUI.Window popup. Its font size is recomputed on each OnGUI call from
    /// the screen height.
    /// </summary>
    public GUIStyle customGuiStyle = new GUIStyle();

    /// <summary>
    /// Match-wide ball-card totals that outlive a single deal. playNewMatch resets them, and
    /// processTeamThatWonTheMatch reads them to decide deal and match winners.
    /// </summary>
    private ThuneeMatchState thuneeMatchState = ThuneeMatchState.getThuneeMatchStateInstance();

	/// <summary>
	/// The active face-card set, assigned in initialiseGame from either the standard or the league
	/// list by deck preference. Sprite lookups by card name search this list, and DestroyObjects
	/// uses its sprite names as tags.
	/// </summary>
	private List<Sprite> CardSprites = new List<Sprite>();
	public List<Sprite> StandardCardSprites = new List<Sprite>();
	public List<Sprite> ThuneeLeagueCardSprites = new List<Sprite>();
	
	/// <summary>
	/// Its name doubles as the tag of the spawned dealer chip, which lets DestroyObjects find and
	/// remove the chip before the next deal.
	/// </summary>
	public Sprite DealerChipSprite = new Sprite();
	
	private const string CARD_PREFAB_PATH = "Prefabs/Card";
	private const string DEALER_CHIP_PREFAB_PATH = "Prefabs/DealerChip";
	private const string TRUMP_CANVAS = "TrumpCanvas";
	
    /// <summary>
    /// Holds the Jodhi buttons. activateInteractiveButtons enables it only when at least one Jodhi
    /// combination is valid for the human.
    /// </summary>
    public Canvas ButtonCanvasForJodhiCalls = new Canvas();
    /// <summary>
    /// Shows one or two generic buttons whose label text decides what genericButtonProcessor does
    /// when they are pressed.
    /// </summary>
    public Canvas GenericButtonCanvas = new Canvas();
    /// <summary>
    /// Inspector value that Awake replaces with the canvas tagged PlayAgainButtonCanvas.
    /// </summary>
    public Canvas PlayAgainButtonCanvas = new Canvas();
    private const string TRUMP_CARD_PREFAB_PATH = "Prefabs/TrumpCard";
	
    /// <summary>
    /// Face-down placeholder shown as a fifth option on the trump selection screen when the
    /// keeper's first four cards are all one suit.
    /// </summary>
    private Sprite UnknownSprite = new Sprite();
	public Sprite StandardUnknownSprite = new Sprite();
	public Sprite ThuneeLeagueUnknownSprite = new Sprite();
	
    /// <summary>
    /// Sprite name of the card last tapped by the human. OnMouseUp compares against it to detect a
    /// double tap, and playCardFromHand(true) plays the card with this name.
    /// </summary>
    private string nameOfSpriteSelected = string.Empty;

	/// <summary>
	/// Destination of every card travelling into the play area. It lies inside the x1..y2 drop
	/// zone, so a card arriving here counts as played.
	/// </summary>
	private Vector3 centerTargetPosition = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Where a finished trick slides to, depending on which seat won it: below and above the centre
	/// for team one, right and left for team two.
	/// </summary>
	private Vector3 targetPositionForTeam1Player1WinningCards = new Vector3(0f, -3f, 0f);
    private Vector3 targetPositionForTeam1Player2WinningCards = new Vector3(0f, 3f, 0f);
    private Vector3 targetPositionForTeam2Player1WinningCards = new Vector3(3.7f, 0f, 0f);
    private Vector3 targetPositionForTeam2Player2WinningCards = new Vector3(-3.7f, 0f, 0f);

    /// <summary>
    /// Maps seat names such as "Team_1_Player_1" to dealing tokens, and tracks the dealer.
    /// </summary>
    private PlayerPositions playerPositions = new PlayerPositions();
    private ThuneeRulesEngine thuneeRulesEngine = ThuneeRulesEngine.getInstanceOfThuneeRulesEngine();

	/// <summary>
	/// Rebuilt in initialiseGame from the chosen sprite set, so it always matches CardSprites for
	/// the current deal.
	/// </summary>
	public ThuneeDeck thuneeDeck;

	/// <summary>
	/// Collects each object created by the two spawning helpers that add to it.
	/// </summary>
	private List<GameObject> cardGameObjects = new List<GameObject>();
    private List<Sprite> BallCardSprites = new List<Sprite>();
    public List<Sprite> StandardBallCardSprites = new List<Sprite>();
	public List<Sprite> ThuneeLeagueBallCardSprites = new List<Sprite>();
    /// <summary>
    /// Current card-back sprite, used for face-down computer hands, ball-card stacks and the empty
    /// trump slot. It is set per deal in initialiseGame.
    /// </summary>
    private Sprite CardBackSprite = new Sprite();
	public Sprite StandardCardBackSprite = new Sprite();
	public Sprite ThuneeLeagueCardBackSprite = new Sprite();

    /// <summary>
    /// One rectangle shared by every popup. All popups use window id 0, so only one shows at a
    /// time. Start sizes it.
    /// </summary>
    Rect callToTrumpWindow;

    /// <summary>
    /// Used for double-tap detection. Update adds 1 to it before each OnMouseUp, and a tap counts
    /// as the second of a pair when Time.time minus this value is below 0.05. Example: a tap at
    /// 10.0 stores 10.0, and a second tap at 10.9 first raises it to 11.0, so 10.9 - 11.0 = -0.1
    /// passes. In effect the second tap must come within about 1.05 seconds.
    /// </summary>
    private float doubleClickStartTime = 0;
    /// <summary>
    /// Card travel speed in world units per second, applied through Time.deltaTime, so fast-forward
    /// (timeScale 5) moves cards five times quicker.
    /// </summary>
    public float speed = 3.2f;
    /// <summary>
    /// Smaller scale used for computer players' hands and ball cards. The larger scale is applied
    /// to a card once it lands in the play area.
    /// </summary>
    Vector3 scaledDownVector = new Vector3(0.065f, 0.065f, 1f);
    Vector3 scaledUpVector = new Vector3(0.08f, 0.08f, 1f);

    /// <summary>
    /// While true, computer players hold off playing and human taps are ignored, so calls (trump,
    /// Thunee) can be made first. Timers and callThunee clear it, and choosing trump sets it again.
    /// </summary>
    private bool doesAnyoneWantToMakeAnyCalls = true;

    /// <summary>
    /// The card currently animating toward the centre. Despite the name, human plays use it too.
    /// </summary>
    private GameObject cardGameObjectForAI;
	
	/// <summary>
	/// Button labels double as action keys: genericButtonProcessor compares the pressed button's
	/// text against these constants, so changing a label string changes which action runs.
	/// </summary>
	private const string CALL_TO_TRUMP = "Call to Trump";
    private const string CALL_DOUBLE = "Call Double";
    private const string CALL_KHANUCK = "Call Khanuck";
    private const string CALL_THUNEE = "Call Thunee";

    /// <summary>
    /// While true, Update moves cardGameObjectForAI toward the centre, and playCardFromHand will
    /// not choose another automatic card.
    /// </summary>
    volatile bool translateToCenter = false;
    /// <summary>
    /// Set three seconds after a trick's fourth card, which makes Update slide that trick toward
    /// the winner. translateCardsToPlayArea forces it off while a card is still travelling.
    /// </summary>
    bool translateToWinningTeam = false;

    /// <summary>
    /// Final resting offsets around the centre for each seat's played card, so four cards in a
    /// trick do not fully overlap. The z of -1 brings them forward.
    /// </summary>
    private Vector3 TEAM_1_PLAYER_2_CARD_CENTER_POSITION = new Vector3(0f, 0.2f, -1);
    private Vector3 TEAM_1_PLAYER_1_CARD_CENTER_POSITION = new Vector3(0f, -0.2f, -1);
    private Vector3 TEAM_2_PLAYER_2_CARD_CENTER_POSITION = new Vector3(-0.2f, 0f, -1);
    private Vector3 TEAM_2_PLAYER_1_CARD_CENTER_POSITION = new Vector3(0.2f, 0f, -1);

    /// <summary>
    /// Static, so the shuffled order persists across instances in the same process.
    /// dealCards(false) reuses it, and only dealCards(true) or a null value triggers a new shuffle.
    /// </summary>
    private static List<Card> singlePlayerCardDeck;
    private List<Card> tutorialCardDeck;
    private List<Card> cardDeck;

    /// <summary>
    /// One-shot latch. OnGUI runs several times per frame, so without it
    /// decidingWhetherToCallForTrump would start many timers for the same bidder. callToTrump and
    /// doNotCallToTrump re-arm it for the next bidder.
    /// </summary>
    private bool canTheNextPlayerCallForTrump = true;

    private ThuneeGameState thuneeGameState;

    /// <summary>
    /// Filled by passOutCards. Values look like "Player_With_Token_A_3", with an underscore before
    /// the slot number.
    /// </summary>
    private Dictionary<string, string> cardToPlayerWithTokenMapper;
    /// <summary>
    /// Keys look like "Player_With_Token_A3", with no underscore before the slot number, unlike the
    /// values of cardToPlayerWithTokenMapper. Both dictionaries are rebuilt in initialiseGame at
    /// every deal.
    /// </summary>
    private Dictionary<string, Card> playerWithTokenToCardMapper;
	
    /// <summary>
    /// True only after the second part of the deal (cards 16 to 23) follows trump selection. Until
    /// then no card can be played automatically or by double tap.
    /// </summary>
    private bool haveAllCardsBeenPassedOutToPlayers = false;

    /// <summary>
    /// The object under the latest touch. translateCardsToPlayArea also sets it to the card that
    /// just arrived at the centre, so updateCardInPlayArea can process human and computer plays the
    /// same way.
    /// </summary>
    GameObject gameObjectToDrag;
	
	private PositionSetting positionSet;
	private bool draggingMode = false;
	/// <summary>
	/// Gap between the touch point and the card's position at grab time. Keeping it stops the card
	/// from jumping under the finger.
	/// </summary>
	private Vector3 offset; 
	private Vector3 v3target;
	private Vector3 touchWorldPos;
	/// <summary>
	/// Where the dragged card returns if dropped outside the play area. rearrangeCardsIfPossible
	/// swaps it when the card is dragged over another card in the hand.
	/// </summary>
	private Vector3 dragObjectOriginal;
	private RaycastHit hit;

    /// <summary>
    /// Gates the trump bidding branch of OnGUI. dealCards sets it from the rules engine, and
    /// bringUpTrumpSelectionScreen clears it when bidding ends.
    /// </summary>
    private bool canWeShowCallToTrumpWindow = false;
    /// <summary>
    /// Picks which of the two players opposing the trump keeper is deciding now. 0 and 1 index
    /// getOpposingTeamPlayerTokens, and reaching 2 in doNotCallToTrump means both passed.
    /// </summary>
    private int opposingTeamPlayerIndex = 0;

    /// <summary>
    /// Static constructor that fills the seat-keyed tables before any instance exists.
    /// Team_1_Player_1 is the human seat throughout this class.
    /// </summary>
    static GuiScript()
    {
        playerNames = new Dictionary<string, string> {
            {"Team_1_Player_1","You" },
            {"Team_1_Player_2", "Trilo" },
            {"Team_2_Player_1", "Smith" },
            {"Team_2_Player_2", "Seru"}
        };

        jodhisCalledByPlayers = new Dictionary<string, bool>
        {
            {"Team_1_Player_1", false },
            {"Team_1_Player_2", false },
            {"Team_2_Player_1", false },
            {"Team_2_Player_2", false }
        };
    }

    /// <summary>
    /// Display names by seat, shown in OnGUI prompts and trump-selection text.
    /// </summary>
    public static Dictionary<string, string> playerNames;

    /// <summary>
    /// Records whether each seat has made its one Jodhi call this deal. dealCards resets all four
    /// to false.
    /// </summary>
    public static Dictionary<string, bool> jodhisCalledByPlayers;
    /// <summary>
    /// Lets the Thunee popup appear once per deal. It is set in initialiseGame and cleared as soon
    /// as messagePopupForCallingThunee runs.
    /// </summary>
    private bool allowThuneeToBeCalled = false;
    /// <summary>
    /// Popup with a live countdown in its title; the other flag shows a popup with a fixed message
    /// and no timer.
    /// </summary>
    private bool showGenericPopupWindow = false;
    private bool showGenericPopupWindowWithoutCountdown = false;
    /// <summary>
    /// Master switch for playing. Cleared while a trick is swept, during trumpless handling and
    /// after the game ends, and restored by waitForOneSecondsBeforeAllowingPlay or callThunee.
    /// </summary>
    private bool canPlayCard = false;
    /// <summary>
    /// Bounds of the play area as open intervals on x and y. Example: a card released at (0.5,
    /// -0.3) is played, while one at (0.6, 0) is not, because the comparisons are strict.
    /// </summary>
    private const float x1 = -0.6f;
    private const float x2 = 0.6f;
    private const float y1 = -0.6f;
    private const float y2 = 0.6f;

    private string messageForPopupWindow = string.Empty;

    /// <summary>
    /// Set by activateSpeechBubble. Update then starts one TimeDelayOnSpeechBubbles, which clears
    /// the flag straight away so only one hide timer starts per bubble shown.
    /// </summary>
    private bool removeSpeechBubble = false;
    
    private GameObject team1Player1SpeechBubble;
    private GameObject team1Player2SpeechBubble;
    private GameObject team2Player1SpeechBubble;
    private GameObject team2Player2SpeechBubble;

    private Text team1Player1SpeechBubbleText;
    private Text team1Player2SpeechBubbleText;
    private Text team2Player1SpeechBubbleText;
    private Text team2Player2SpeechBubbleText;

    private Text genericButtonText;

    private Text genericButtonText2;

    private GameObject genericButton2;

    /// <summary>
    /// Text objects for the per-deal hand and Jodhi totals, filled by updateScoreCards and blanked
    /// at each deal.
    /// </summary>
    private GameObject teamScoreText;
    private GameObject opponentTeamScoreText;

    private GameObject pausePlayButton;
    private GameObject buttonFastFoward;
    /// <summary>
    /// Image of the pause button, whose sprite is swapped between the play and pause icons.
    /// </summary>
    private Image sourceImage;

    private Text tutorialPanelText;
    private GameObject tutorialPanel;
	
	/// <summary>
	/// Seconds left, shown in popup titles. Countdown lowers it once per second, and
	/// resetTimerAndSwitchWindowOff puts it back to 5.
	/// </summary>
	private int secondsToWait = 5;

    /// <summary>
    /// Ball scores captured at the start of each deal. processTeamThatWonTheMatch compares the
    /// current team-one score with its snapshot to tell who won the deal.
    /// </summary>
    private int initialTeamOneScore;
    private int initialTeamTwoScore;
	/// <summary>
	/// Prevents a second InvokeRepeating of Countdown from stacking on a running one.
	/// </summary>
	private bool hasCountdownTimerBeenCalled = false;
	
	void Awake()
    {
        // Caches scene objects by tag once, before Start deals cards. FindGameObjectWithTag only
        // returns active objects, so each object must be active in the scene when Awake runs.
        tutorialPanelText = GameObject.FindGameObjectWithTag("TutorialPanelText").GetComponent<Text>();

        if (ApplicationModel.gameSwitch == 0)
        {
            isTutorialMode = false;
            // The reference is taken before the panel is hidden, because an inactive panel could
            // no longer be found by tag, and ButtonPauseUnpause needs it later.
            tutorialPanel = GameObject.FindGameObjectWithTag("TutorialPanel");
            tutorialPanel.SetActive(false);
            tutorialPanelText.text = "Welcome to Single Player";
        }
        else
        {
            isTutorialMode = true;
            tutorialPanel = GameObject.FindGameObjectWithTag("TutorialPanel");
            tutorialPanel.SetActive(true);
            // Tutorial text is indexed by the same gameSwitch value that selects the tutorial.
            tutorialPanelText.text = ThuneeUtility.stepsForTutorialText[ApplicationModel.gameSwitch];
        }
        // Only the three computer seats get name labels. The human seat is not looked up here.
        Text team1Player2 = GameObject.FindGameObjectWithTag("Team1Player2").GetComponent<Text>();
        Text team2Player1 = GameObject.FindGameObjectWithTag("Team2Player1").GetComponent<Text>();
        Text team2Player2 = GameObject.FindGameObjectWithTag("Team2Player2").GetComponent<Text>();

        team1Player2.text = playerNames["Team_1_Player_2"];
        team2Player1.text = playerNames["Team_2_Player_1"];
        team2Player2.text = playerNames["Team_2_Player_2"];

        team1Player1SpeechBubble = GameObject.FindGameObjectWithTag("SpeechBubbleTeam1Player1");
        team1Player2SpeechBubble = GameObject.FindGameObjectWithTag("SpeechBubbleTeam1Player2");
        team2Player1SpeechBubble = GameObject.FindGameObjectWithTag("SpeechBubbleTeam2Player1");
        team2Player2SpeechBubble = GameObject.FindGameObjectWithTag("SpeechBubbleTeam2Player2");

        // Bubbles start hidden and are shown by activateSpeechBubble.
        team1Player1SpeechBubble.GetComponent<Renderer>().enabled = false;
        team1Player2SpeechBubble.GetComponent<Renderer>().enabled = false;
        team2Player1SpeechBubble.GetComponent<Renderer>().enabled = false;
        team2Player2SpeechBubble.GetComponent<Renderer>().enabled = false;

        team1Player1SpeechBubbleText = GameObject.FindGameObjectWithTag("SpeechBubbleTeam1Player1Text").GetComponent<Text>();
        team1Player2SpeechBubbleText = GameObject.FindGameObjectWithTag("SpeechBubbleTeam1Player2Text").GetComponent<Text>();
        team2Player1SpeechBubbleText = GameObject.FindGameObjectWithTag("SpeechBubbleTeam2Player1Text").GetComponent<Text>();
        team2Player2SpeechBubbleText = GameObject.FindGameObjectWithTag("SpeechBubbleTeam2Player2Text").GetComponent<Text>();

        // Uses the inspector-assigned canvas to hide the generic buttons until a call can be made.
        deactivateGenericButtonCanvas();
        genericButtonText = GameObject.FindGameObjectWithTag("GenericButtonText").GetComponent<Text>();
        genericButtonText2 = GameObject.FindGameObjectWithTag("GenericButtonText2").GetComponent<Text>();

        genericButton2 = GameObject.FindGameObjectWithTag("GenericButton2");


        // The tagged scene canvas replaces the inspector value and is hidden until a match ends or
        // a tutorial needs a retry.
        PlayAgainButtonCanvas = GameObject.FindGameObjectWithTag("PlayAgainButtonCanvas").GetComponent<Canvas>();
        deactivatePlayAgainButtonCanvas();

        pausePlayButton = GameObject.FindGameObjectWithTag("PausePlayButton");
        buttonFastFoward = GameObject.FindGameObjectWithTag("ButtonFastFoward");
        sourceImage = pausePlayButton.GetComponent<Image>();
        // The pause button starts visible, and its icon is swapped by ButtonPauseUnpause and
        // ButtonBack.
        pausePlayButton.GetComponent<Image>().enabled = true;

        teamScoreText = GameObject.FindGameObjectWithTag("TeamScore");
        opponentTeamScoreText = GameObject.FindGameObjectWithTag("OpponentTeamScore");
    }

    private void activatePlayAgainButtonCanvas()
    {
        PlayAgainButtonCanvas.enabled = true;
    }

    private void deactivatePlayAgainButtonCanvas()
    {
        PlayAgainButtonCanvas.enabled = false;
    }

    private void deactivateGenericButtonCanvas()
    {
        GenericButtonCanvas.enabled = false;
    }

    /// <summary>
    /// Shows the generic button canvas with a first label. An empty second label hides the second
    /// button, otherwise that button shows the given text. The labels become the action keys read
    /// by genericButtonProcessor.
    /// </summary>
    private void activateGenericButtons(string genericButtonTextString, string genericButtonText2String)
    {
        GenericButtonCanvas.enabled = true;
        genericButtonText.text = genericButtonTextString;

        if (genericButtonText2String != string.Empty)
        {
            genericButtonText2.text = genericButtonText2String;
            genericButton2.SetActive(true);
        }
        else
        {
            genericButton2.SetActive(false);
        }
    }

    // Use this for initialization

    void Start()
    {
        // Ball scores and dealer are set (which also deals) before the camera is letterboxed. The
        // popup rectangle uses 25% of width as x, 60% down the screen as y (height minus
        // height/2.5), half the width and about 9.5% of the height; on 1920x1080 that is (480,
        // 648, 960, about 103).
        initialiseBallCardValuesAndDealer();
		PlayerPreferencesUtility.updateSoundAccordingToPreference();
		fixAspectRatioAccordingToScreenDimensions();
        callToTrumpWindow = new Rect(Screen.width * 0.25f, Screen.height - Screen.height / 2.5f, Screen.width * 0.5f, Screen.height * 0.0952381f);
    }
	
	/// <summary>
	/// Keeps a 16:9 view by shrinking the camera viewport on the other axis. Example: on 4:3,
	/// scaleheight is 1.333/1.778 = 0.75, so the viewport is 0.75 high with 0.125 bars top and
	/// bottom. On a 2.333 wide screen, scalewidth is 1/1.3125, about 0.762, centred with x about
	/// 0.119. The camera must sit on this object or a parent.
	/// </summary>
	private void fixAspectRatioAccordingToScreenDimensions()
    {
        float targetaspect = 16.0f / 9.0f;
        float windowaspect = (float)Screen.width / (float)Screen.height;

        float scaleheight = windowaspect / targetaspect;

        Camera camera = GetComponentInParent<Camera>();

        if (scaleheight < 1.0f)
        {
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            camera.rect = rect;
        }
        else
        {
            float scalewidth = 1.0f / scaleheight;

            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            camera.rect = rect;
        }
    }
    // Initialising ball cards and who would deal the cards in this round

    private void initialiseBallCardValuesAndDealer()
    {
        // Index 0 of the score list is always team one and index 1 team two. Tutorials use fixed
        // pairs chosen by gameSwitch (1, 2 or anything else), and normal play restores the saved
        // pair.
        List<int> ballCardScores;

        if (isTutorialMode)
        {
            if (ApplicationModel.gameSwitch == 1)
            {
                ballCardScores = new List<int> { 8, 7 };
            } else if (ApplicationModel.gameSwitch == 2)
            {
                ballCardScores = new List<int> { 10, 5 };
            } else {
                ballCardScores = new List<int> { 10, 2 };
            }

            thuneeMatchState.setTeamOneBallCards(ballCardScores.ElementAt(0));
            thuneeMatchState.setTeamTwoBallCards(ballCardScores.ElementAt(1));
        }
        else
        {
            ballCardScores = PlayerPreferencesUtility.getBallCardScores();
            thuneeMatchState.setTeamOneBallCards(ballCardScores.ElementAt(0));
            thuneeMatchState.setTeamTwoBallCards(ballCardScores.ElementAt(1));
        }

        // If the restored scores already finish a match, nothing is dealt and only the play-again
        // button appears. The ball-card stacks are still built and positioned below in both cases.
        if (ThuneeRulesEngine.checkIfMatchIsComplete(thuneeMatchState))
        {
            //Play again button
            activatePlayAgainButtonCanvas();
        }
        else
        {
            if (isTutorialMode)
            {
                // The tutorial always starts with Team_2_Player_2 as dealer, so its preselected
                // deck lands in the intended hands.
                playerPositions.UpdatePositionOnTableOfDealer("Team_2_Player_2");
            }
            else
            {
                playerPositions.UpdatePositionOnTableOfDealer(PlayerPreferencesUtility.getDealerState());
            }

            // false reuses the static shuffled deck if one exists, so returning to the scene does
            // not reshuffle by itself.
            dealCards(false);
        }

        createBallCards(BallCardSprites, CardBackSprite, CARD_PREFAB_PATH);

        updateBallCards("Team_1", ballCardScores.ElementAt(0));
        updateBallCards("Team_2", ballCardScores.ElementAt(1));
    }

    /// <summary>
    /// Shows a bubble for two seconds and then hides all four. Each hide timer clears every bubble,
    /// so a bubble shown shortly after another may disappear early.
    /// </summary>
    private IEnumerator TimeDelayOnSpeechBubbles()
    {
        removeSpeechBubble = false;

        yield return new WaitForSeconds(2f);

        team1Player1SpeechBubble.GetComponent<Renderer>().enabled = false;
        team1Player2SpeechBubble.GetComponent<Renderer>().enabled = false;
        team2Player1SpeechBubble.GetComponent<Renderer>().enabled = false;
        team2Player2SpeechBubble.GetComponent<Renderer>().enabled = false;

        team1Player1SpeechBubbleText.text = string.Empty;
        team1Player2SpeechBubbleText.text = string.Empty;
        team2Player1SpeechBubbleText.text = string.Empty;
        team2Player2SpeechBubbleText.text = string.Empty;
    }

    /// <summary>
    /// If the current bidder is a computer player, its decision runs after 3 seconds. If it is the
    /// human, the Call to Trump button appears, and passing happens by default after 5 seconds
    /// unless the button is pressed first; the press stops all coroutines, cancelling the default
    /// pass.
    /// </summary>
    private void decidingWhetherToCallForTrump()
    {
        if (!"Team_1_Player_1".Equals(playerPositions.getPlayerThatIsHoldingThisToken(ThuneeRulesEngine.getOpposingTeamPlayerTokens(thuneeGameState.getPlayerWithTokenKeepingTrump())[opposingTeamPlayerIndex])))
        {
            if (checkIfAIWantsToCallForTrump())
            {
                StartCoroutine(waitBeforeRemovingWindowAndInvokingMethod("callToTrump", 3));
            }
            else
            {
                StartCoroutine(waitBeforeRemovingWindowAndInvokingMethod("doNotCallToTrump", 3));
            }
        } else
        {
            activateGenericButtons(CALL_TO_TRUMP, string.Empty);
            StartCoroutine(waitBeforeRemovingWindowAndInvokingMethod("doNotCallToTrump", 5));
        }
    }
	
	/// <summary>
	/// Starts the popup countdown, waits, then calls the named method. The method is found by
	/// string, so renaming a target such as "callToTrump" breaks the call without a compiler error.
	/// Afterwards calls are treated as closed and the popup is switched off.
	/// </summary>
	private IEnumerator waitBeforeRemovingWindowAndInvokingMethod(string methodToInvoke, int secondsToWait)
	{
		invokeTimerIfPossible(secondsToWait);

        yield return new WaitForSeconds(secondsToWait);

        Invoke(methodToInvoke, 0);

        doesAnyoneWantToMakeAnyCalls = false;
        resetTimerAndSwitchWindowOff();
    }

    /// <summary>
    /// Handler for both generic UI buttons. The argument only chooses which label to read, and the
    /// label text then decides the action.
    /// </summary>
    public void genericButtonProcessor(string whichGenericButtonAmI)
    {
        Text textUsedForGenericButton;

        if (whichGenericButtonAmI.Equals("GenericButton"))
        {
            textUsedForGenericButton = genericButtonText;
        } else
        {
            textUsedForGenericButton = genericButtonText2;
        }

        if (textUsedForGenericButton.text.Equals(CALL_TO_TRUMP))
        {
            GetComponent<AudioSource>().PlayOneShot(PressButtonSoundAudioClip);
            callToTrump();
        }
        else if (textUsedForGenericButton.text.Equals(CALL_DOUBLE))
        {
            GetComponent<AudioSource>().PlayOneShot(PressButtonSoundAudioClip);
            // The card is chosen by the rules engine through the automatic path, not the one the
            // human tapped. playCardFromHand only starts the animation, so the current player
            // token read by callDouble still belongs to the human.
            playCardFromHand(false);
            callDouble();
        }
        else if (textUsedForGenericButton.text.Equals(CALL_KHANUCK))
        {
            GetComponent<AudioSource>().PlayOneShot(PressButtonSoundAudioClip);
            playCardFromHand(false);
            callKhanuck();
        }
        else if (textUsedForGenericButton.text.Equals(CALL_THUNEE))
        {
            GetComponent<AudioSource>().PlayOneShot(PressButtonSoundAudioClip);
            // The caller is forced to be the human before callThunee reads the current token for
            // the bubble.
            thuneeGameState.setCurrentPlayerToken(playerPositions.getThisPlayersToken("Team_1_Player_1"));
            callThunee();
        }
    }

    private void activateCallKhanuckOrDoubleButton()
    {
        activateGenericButtons(CALL_DOUBLE, CALL_KHANUCK);
    }

    private void activateCallThuneeButton()
    {
        activateGenericButtons(CALL_THUNEE, string.Empty);
        StartCoroutine(waitBeforeRemovingWindowAndInvokingMethod("deactivateGenericButtonCanvas", 5));
    }

    /// <summary>
    /// Double and Khanuck exclude each other: setting one clears the other for the current player.
    /// </summary>
    private void callDouble()
    {
        string player = playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getCurrentPlayerToken());
        callOutToSpeechBubble(player, "Double Call!!!");
        thuneeGameState.setDoubleCall(true, thuneeGameState.getCurrentPlayerToken());
        thuneeGameState.setKhanuckCall(false, thuneeGameState.getCurrentPlayerToken());
    }

    private void callKhanuck()
    {
        string player = playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getCurrentPlayerToken());
        callOutToSpeechBubble(player, "Khanuck Call!!!");
        thuneeGameState.setKhanuckCall(true, thuneeGameState.getCurrentPlayerToken());
        thuneeGameState.setDoubleCall(false, thuneeGameState.getCurrentPlayerToken());
    }

    /// <summary>
    /// Closes the call window first so computer players and human taps resume, then stops every
    /// pending timer and enables play.
    /// </summary>
    private void callThunee()
    {
        doesAnyoneWantToMakeAnyCalls = false;

        string player = playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getCurrentPlayerToken());
        callOutToSpeechBubble(player, "Thunee Call!!!");
        thuneeGameState.setThuneeCallMode(true);
        stopTimerAndRemoveButton();
        canPlayCard = true;
    }

    /// <summary>
    /// StopAllCoroutines drops every coroutine on this component, not only the countdown. Pending
    /// bidding defaults and popup timers are cancelled along with the button.
    /// </summary>
    private void stopTimerAndRemoveButton()
    {
        CancelInvoke("Countdown");
        resetTimerAndSwitchWindowOff();
        StopAllCoroutines();
        deactivateGenericButtonCanvas();
    }

    /// <summary>
    /// Places the next bid from trumpCallValues (indexed by the trump call counter) for the current
    /// opposing bidder and hands trump keeping to that bidder's side.
    /// </summary>
    public void callToTrump()
    {
        string player = playerPositions.getPlayerThatIsHoldingThisToken(ThuneeRulesEngine.getOpposingTeamPlayerTokens(thuneeGameState.getPlayerWithTokenKeepingTrump())[opposingTeamPlayerIndex]);
        string speechBubbleMessage = ThuneeUtility.trumpCallValues[thuneeGameState.getTrumpCallCounter()] + " to trump!";
        callOutToSpeechBubble(player, speechBubbleMessage);

        string teamToken = ThuneeRulesEngine.getOpposingTeamPlayerTokens(thuneeGameState.getPlayerWithTokenKeepingTrump())[opposingTeamPlayerIndex];
        int trumpCallValue = ThuneeUtility.trumpCallValues[thuneeGameState.getTrumpCallCounter()];
        ThuneeRulesEngine.updateTeamKeepingTrump(teamToken, trumpCallValue, thuneeGameState, playerPositions);

        // If the side now opposing the new keeper may still bid, bidding restarts with that side's
        // first player. Otherwise bidding ends and trump is chosen.
        if (ThuneeRulesEngine.canOpposingTeamCallToTrump(thuneeGameState))
        {
            stopTimerAndRemoveButton();
            opposingTeamPlayerIndex = 0;
        } else
        {
            stopTimerAndRemoveButton();
            bringUpTrumpSelectionScreen();
        }

        // Re-arms the latch so OnGUI hands the decision to the next bidder.
        canTheNextPlayerCallForTrump = true;
    }

    /// <summary>
    /// Moves bidding to the second opposing player. When both have passed (the index reaches 2),
    /// trump selection starts, and bringUpTrumpSelectionScreen resets the index to 0.
    /// </summary>
    public void doNotCallToTrump()
    {
        string player = playerPositions.getPlayerThatIsHoldingThisToken(ThuneeRulesEngine.getOpposingTeamPlayerTokens(thuneeGameState.getPlayerWithTokenKeepingTrump())[opposingTeamPlayerIndex]);
        string speechBubbleMessage = "I'll pass";
        callOutToSpeechBubble(player, speechBubbleMessage);
 
        opposingTeamPlayerIndex++;

        if (opposingTeamPlayerIndex == 2)
        {
            stopTimerAndRemoveButton();
            bringUpTrumpSelectionScreen();
        }

        canTheNextPlayerCallForTrump = true;
        stopTimerAndRemoveButton();
    }

    /// <summary>
    /// GUI.Window needs a contents callback. Popups here show only their title text.
    /// </summary>
    void emptyChildWindowFunction(int windowID)
    {
        //No elements in the child window to be created
    }

    /// <summary>
    /// A computer player bids only when its hand value strictly exceeds the current call. Example:
    /// with a call of 10, a hand worth 10 passes and a hand worth 12 bids.
    /// </summary>
    private bool checkIfAIWantsToCallForTrump()
    {
        if (thuneeGameState.getTrumpCallValue() >=
            thuneeRulesEngine.getMagicNumberValueOfCardsHeldByPlayer(thuneeGameState,
            playerWithTokenToCardMapper,
            ThuneeRulesEngine.getOpposingTeamPlayerTokens(thuneeGameState.getPlayerWithTokenKeepingTrump())[opposingTeamPlayerIndex]))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Routes a message to the bubble for a seat name. An unknown seat string shows nothing.
    /// </summary>
    private void callOutToSpeechBubble(string player, string trumpValueCalledText)
    {
        if (player.Equals("Team_1_Player_1"))
        {
            activateSpeechBubble(team1Player1SpeechBubble, team1Player1SpeechBubbleText, trumpValueCalledText);
        }
        else if (player.Equals("Team_1_Player_2"))
        {
            activateSpeechBubble(team1Player2SpeechBubble, team1Player2SpeechBubbleText, trumpValueCalledText);
        }
        else if (player.Equals("Team_2_Player_1"))
        {
            activateSpeechBubble(team2Player1SpeechBubble, team2Player1SpeechBubbleText, trumpValueCalledText);
        }
        else if (player.Equals("Team_2_Player_2"))
        {
            activateSpeechBubble(team2Player2SpeechBubble, team2Player2SpeechBubbleText, trumpValueCalledText);
        }
    }

    /// <summary>
    /// Runs on every OnGUI pass once a deal exists and bidding is over. On the human's turn it only
    /// refreshes buttons. On a computer turn it starts a play, and repeated calls do not start a
    /// second card because playCardFromHand checks translateToCenter.
    /// </summary>
    private void activatePlay()
    {
        if (playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getCurrentPlayerToken()).Equals("Team_1_Player_1"))
        {
            activateInteractiveButtons();
        }
        else if (canPlayCard && !doesAnyoneWantToMakeAnyCalls)
        {
            playCardFromHand(false);
        }

        // Offers Thunee once per deal, while calls are still open.
        if (doesAnyoneWantToMakeAnyCalls && allowThuneeToBeCalled)
        {
           messagePopupForCallingThunee();
        }
    }

    /// <summary>
    /// Shows a 5-second "Call Thunee?" popup and button. canPlayCard ends up true, but computer
    /// players stay held until waitTimeBeforeRemovingGenericWindow clears
    /// doesAnyoneWantToMakeAnyCalls after the 5 seconds.
    /// </summary>
    private void messagePopupForCallingThunee()
    {
        canPlayCard = false;
        messageForPopupWindow = CALL_THUNEE + "? ";
        showGenericPopupWindow = true;
        activateCallThuneeButton();
        StartCoroutine(waitTimeBeforeRemovingGenericWindow());
        allowThuneeToBeCalled = false;
        canPlayCard = true;
    }

    /// <summary>
    /// Computer Double or Khanuck calls are considered only outside Thunee mode, and only when the
    /// round counter is 6. If the rules engine suggests considering Double, Khanuck is not checked
    /// even when Double is not made.
    /// </summary>
    private void callDoubleOrKhanuckForAI()
    {
        string player = playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getCurrentPlayerToken());
        string team = ThuneeUtility.playerToTeamMapping[player];

        if (!thuneeGameState.getThuneeCallMode() && thuneeGameState.getRoundCounter() == 6)
        {
            if (thuneeRulesEngine.shouldAIConsiderDoubleCall(thuneeGameState, team))
            {
                // A Double is made once per deal, and only if the rules engine says this player
                // holds the best card for the last round.
                if (!thuneeGameState.getDoubleCall() && thuneeRulesEngine.doesPlayerHaveTheBestCardInTheLastRound(thuneeGameState, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), cardToPlayerWithTokenMapper))
                {
                    string playerCalling = playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getCurrentPlayerToken());
                    activateSpeechBubbleForAI(playerCalling, "Double Call!!");
                    thuneeGameState.setDoubleCall(true, thuneeGameState.getCurrentPlayerToken());
                }
            }
            else if (thuneeRulesEngine.shouldAIConsiderKhanuckCall(thuneeGameState, team))
            {
                if (!thuneeGameState.getKhanuckCall() && thuneeRulesEngine.doesPlayerHaveTheBestCardInTheLastRound(thuneeGameState, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), cardToPlayerWithTokenMapper)) {
                    string playerCalling = playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getCurrentPlayerToken());
                    activateSpeechBubbleForAI(playerCalling, "Khanuck Call!!!");
                    thuneeGameState.setKhanuckCall(true, thuneeGameState.getCurrentPlayerToken());
                }
            }
        }
    }

    /// <summary>
    /// Each computer seat makes at most one Jodhi call per deal, outside Thunee mode. All nine
    /// combinations are tested, and the strongest valid one is announced and added to its team.
    /// </summary>
    private void callJodhForAIIfPossible()
    {
        if (!thuneeGameState.getThuneeCallMode())
        {
            string player = playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getCurrentPlayerToken());

            if (!jodhisCalledByPlayers[player])
            {
                string strongestValueJodhCall = string.Empty;

                bool twentyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 20 });
                bool twentyTwentyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 20, 20 });
                bool twentyThirtyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 20, 30 });
                bool twentyFortyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 20, 40 });
                bool twentyFiftyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 20, 50 });
                bool thirtyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 30 });
                bool thirtyFortyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 30, 40 });
                bool fortyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 40 });
                bool fiftyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 50 });

                //Picking the strongest call

                if (twentyFiftyIsValid)
                {
                    strongestValueJodhCall = "20-50";
                }
                else if (thirtyFortyIsValid)
                {
                    strongestValueJodhCall = "30-40";
                }
                else if (twentyFortyIsValid)
                {
                    strongestValueJodhCall = "20-40";
                }
                else if (fiftyIsValid)
                {
                    strongestValueJodhCall = "50";
                }
                else if (twentyThirtyIsValid)
                {
                    strongestValueJodhCall = "20-30";
                }
                else if (fortyIsValid)
                {
                    strongestValueJodhCall = "40";
                }
                else if (twentyTwentyIsValid)
                {
                    strongestValueJodhCall = "20-20";
                }
                else if (thirtyIsValid)
                {
                    strongestValueJodhCall = "30";
                }
                else if (twentyIsValid)
                {
                    strongestValueJodhCall = "20";
                }

                // At least one flag is true here, so strongestValueJodhCall has been set and the
                // mapper lookup has a key. The announced value is the sum of the mapped parts.
                if (twentyIsValid || twentyTwentyIsValid || twentyThirtyIsValid || twentyFortyIsValid || twentyFiftyIsValid || thirtyIsValid || thirtyFortyIsValid || fortyIsValid || fiftyIsValid)
                {
                    int[] jodhiValues = ThuneeUtility.jodhiStringToCallValueMapper[strongestValueJodhCall];
                    ThuneeRulesEngine.addJodhiCallsToTeam(thuneeGameState, player, jodhiValues.Sum());
                    jodhisCalledByPlayers[player] = true;
                    activateSpeechBubbleForAI(player, "Calling " + strongestValueJodhCall + " Jodhi");
                }
            }
        }
    }

    /// <summary>
    /// Same seat-to-bubble routing as callOutToSpeechBubble.
    /// </summary>
    private void activateSpeechBubbleForAI(string player, string speechBubbleMessage)
    {
        if (player.Equals("Team_1_Player_1"))
        {
            activateSpeechBubble(team1Player1SpeechBubble, team1Player1SpeechBubbleText, speechBubbleMessage);
        }
        else if (player.Equals("Team_1_Player_2"))
        {
            activateSpeechBubble(team1Player2SpeechBubble, team1Player2SpeechBubbleText, speechBubbleMessage);
        }
        else if (player.Equals("Team_2_Player_1"))
        {
            activateSpeechBubble(team2Player1SpeechBubble, team2Player1SpeechBubbleText, speechBubbleMessage);
        }
        else if (player.Equals("Team_2_Player_2"))
        {
            activateSpeechBubble(team2Player2SpeechBubble, team2Player2SpeechBubbleText, speechBubbleMessage);
        }
    }

    /// <summary>
    /// Runs on every OnGUI pass during the human's turn, outside Thunee mode. Until the human has
    /// called a Jodhi, it re-tests all nine combinations and enables only the valid buttons.
    /// </summary>
    private void activateInteractiveButtons()
    {
        if (!thuneeGameState.getThuneeCallMode())
        {
            if (!jodhisCalledByPlayers["Team_1_Player_1"])
            {
                GameObject jodhi20 = GameObject.FindGameObjectWithTag("Jodhi20");
                GameObject jodhi2020 = GameObject.FindGameObjectWithTag("Jodhi20-20");
                GameObject jodhi2030 = GameObject.FindGameObjectWithTag("Jodhi20-30");
                GameObject jodhi2040 = GameObject.FindGameObjectWithTag("Jodhi20-40");
                GameObject jodhi2050 = GameObject.FindGameObjectWithTag("Jodhi20-50");
                GameObject jodhi30 = GameObject.FindGameObjectWithTag("Jodhi30");
                GameObject jodhi3040 = GameObject.FindGameObjectWithTag("Jodhi30-40");
                GameObject jodhi40 = GameObject.FindGameObjectWithTag("Jodhi40");
                GameObject jodhi50 = GameObject.FindGameObjectWithTag("Jodhi50");

                bool twentyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 20 });
                bool twentyTwentyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 20, 20 });
                bool twentyThirtyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 20, 30 });
                bool twentyFortyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 20, 40 });
                bool twentyFiftyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 20, 50 });
                bool thirtyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 30 });
                bool thirtyFortyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 30, 40 });
                bool fortyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 40 });
                bool fiftyIsValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), new int[] { 50 });

                jodhi20.GetComponent<Button>().interactable = twentyIsValid;
                jodhi2020.GetComponent<Button>().interactable = twentyTwentyIsValid;
                jodhi2030.GetComponent<Button>().interactable = twentyThirtyIsValid;
                jodhi2040.GetComponent<Button>().interactable = twentyFortyIsValid;
                jodhi2050.GetComponent<Button>().interactable = twentyFiftyIsValid;

                jodhi30.GetComponent<Button>().interactable = thirtyIsValid;
                jodhi3040.GetComponent<Button>().interactable = thirtyFortyIsValid;

                jodhi40.GetComponent<Button>().interactable = fortyIsValid;

                jodhi50.GetComponent<Button>().interactable = fiftyIsValid;

                // The Jodhi canvas is shown only when at least one button is usable.
                if (twentyIsValid || twentyTwentyIsValid || twentyThirtyIsValid || twentyFortyIsValid || twentyFiftyIsValid || thirtyIsValid || thirtyFortyIsValid || fortyIsValid || fiftyIsValid)
                {
                    ButtonCanvasForJodhiCalls.enabled = true;
                }
                else
                {
                    ButtonCanvasForJodhiCalls.enabled = false;
                }
            }

            //Now it is important to see whether a player has to make a double call or khanuck call

            if (thuneeGameState.getRoundCounter() == 6 && !thuneeGameState.isGameCompleted() && canPlayCard)
            {
                activateCallKhanuckOrDoubleButton();
            }
        }
    }

    /// <summary>
    /// Jodhi button handler. The string argument (such as "20-30") is both the mapper key and the
    /// announced text. Its summed value goes to the team of the player whose turn it is, and the
    /// human is marked as having called.
    /// </summary>
    public void CallingTheseJodhiValues(string jodhiCalledStringValue)
    {
        GetComponent<AudioSource>().PlayOneShot(PressButtonSoundAudioClip);
        int[] jodhiIntValues = ThuneeUtility.jodhiStringToCallValueMapper[jodhiCalledStringValue];
        ThuneeRulesEngine.addJodhiCallsToTeam(thuneeGameState, playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getCurrentPlayerToken()), jodhiIntValues.Sum());
        Debug.Log("Calling " + jodhiIntValues + " : " + ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken(), jodhiIntValues));
        Debug.Log("Your team game score : " + thuneeGameState.getTotalJodhiCallByTeamOne());
        Debug.Log("Opponent team game score : " + thuneeGameState.getTotalJodhiCallByTeamTwo());
        jodhisCalledByPlayers["Team_1_Player_1"] = true;
        ButtonCanvasForJodhiCalls.enabled = false;
        activateSpeechBubble(team1Player1SpeechBubble, team1Player1SpeechBubbleText, "Calling " + jodhiCalledStringValue + " Jodhi");
    }

    /// <summary>
    /// Shows a bubble and flags Update to start its two-second hide timer.
    /// </summary>
    private void activateSpeechBubble(GameObject playerSpeechBubble, Text playerSpeechBubbleText, string playerSpeechText)
    {
        playerSpeechBubble.GetComponent<Renderer>().enabled = true;
        playerSpeechBubbleText.text = playerSpeechText;
        removeSpeechBubble = true;
    }

    /// <summary>
    /// Ends bidding. If the human keeps trump, the selection screen opens; otherwise the computer
    /// player picks at once and the rest of the deck is dealt. Either way the bidder index goes
    /// back to 0.
    /// </summary>
    private void bringUpTrumpSelectionScreen()
    {
        canWeShowCallToTrumpWindow = false;

        if ("Team_1_Player_1".Equals(playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getPlayerWithTokenKeepingTrump())))
        {
            trumpSelectionScreen(thuneeGameState);
        }
        else
        {
            updateTrumpCardSelectedByAI();
        }

        opposingTeamPlayerIndex = 0;
    }

    /// <summary>
    /// Stops every pending timer before starting again. Normal play reshuffles through
    /// dealCards(true). A tutorial reruns the full setup so its fixed scores and dealer come back.
    /// </summary>
    public void playAgain()
    {
        StopAllCoroutines();

        if (!isTutorialMode)
        {
            thuneeMatchState.playNewMatch();
            dealCards(true);
        } else
        {
            thuneeMatchState.playNewMatch();
            initialiseBallCardValuesAndDealer();
            Debug.Log("User prompted to try Tutorial again");
        }
    }

    /// <summary>
    /// Resets everything for a new deal in a fixed order. Old card objects are destroyed while
    /// CardSprites still names the previous deal's cards; on the first deal that list is empty, so
    /// nothing is destroyed.
    /// </summary>
    private void dealCards(bool shuffleCardsAgain)
    {
        showGenericPopupWindowWithoutCountdown = false;
        canPlayCard = false;
        haveAllCardsBeenPassedOutToPlayers = false;
        translateToWinningTeam = false;

        DestroyObjects();
        deactivatePlayAgainButtonCanvas();

        genericButtonText.text = CALL_TO_TRUMP;

        GameObject trumpCard = GameObject.FindGameObjectWithTag("CardSelectedForTrump");
        SpriteRenderer trumpCardSprite = trumpCard.GetComponent<SpriteRenderer>();
        Sprite spriteToBeUssed = CardBackSprite;
        GameObject.FindGameObjectWithTag("CardSelectedForTrump").GetComponent<SpriteRenderer>().sprite = spriteToBeUssed;
        trumpCardSprite.sprite = spriteToBeUssed;

        Text trumpCardSelectedText = GameObject.FindGameObjectWithTag("TrumpCardSelectedText").GetComponent<Text>();
        trumpCardSelectedText.text = "Trump card selected";

        jodhisCalledByPlayers["Team_1_Player_1"] = false;
        jodhisCalledByPlayers["Team_1_Player_2"] = false;
        jodhisCalledByPlayers["Team_2_Player_1"] = false;
        jodhisCalledByPlayers["Team_2_Player_2"] = false;

        // A fresh game state per deal. initialiseGame then picks the sprite set and builds
        // thuneeDeck, which the deck selection below depends on.
        thuneeGameState = new ThuneeGameState(playerPositions);

        initialiseGame();

        if (isTutorialMode)
        {
            tutorialCardDeck = thuneeDeck.GetUnshuffledPreselectedCards();
            // The tutorial pauses at once (when running at normal speed) and shows its panel.
            ButtonPauseUnpause();
            cardDeck = tutorialCardDeck;
        }
        else
        {
            if (singlePlayerCardDeck == null || shuffleCardsAgain)
            {
                singlePlayerCardDeck = thuneeDeck.GetShuffledCards();
            }
            thuneeRulesEngine.initialiseCardsToBePlayable(singlePlayerCardDeck);
            cardDeck = singlePlayerCardDeck;
        }

        // The first 16 cards (indices 0 to 15 inclusive) are dealt now. The remaining 8 (16 to 23)
        // are dealt only after trump is chosen.
        byte indexOfDeckToEndTill = 15;

        if (isTutorialMode)
        {
            passOutCards(ThuneeUtility.cardOrderForThunee, 0, indexOfDeckToEndTill);
        } else {
            passOutCards(ThuneeUtility.cardOrderForThunee, 0, indexOfDeckToEndTill);
        }

        displaySpriteOnScreen(ThuneeUtility.dealerChipXCoordinatesForPlayers[playerPositions.getPlayerWithTokenD()],
            ThuneeUtility.dealerChipYCoordinatesForPlayers[playerPositions.getPlayerWithTokenD()],
            -2f,
            DealerChipSprite,
            DEALER_CHIP_PREFAB_PATH);

        // Builds the ball-card stacks on the first deal, or repositions the existing ones
        // afterwards.
        createBallCards(BallCardSprites, CardBackSprite, CARD_PREFAB_PATH);

        // Opens bidding if the rules engine allows it. OnGUI then takes over through
        // canWeShowCallToTrumpWindow.
        canWeShowCallToTrumpWindow = ThuneeRulesEngine.canOpposingTeamCallToTrump(thuneeGameState);
        canTheNextPlayerCallForTrump = true;

        // Score cards

        initialTeamOneScore = thuneeMatchState.getTeamOneBallCards();
        initialTeamTwoScore = thuneeMatchState.getTeamTwoBallCards();
        clearScoreCards();
    }

    private void clearScoreCards()
    {
        teamScoreText.GetComponent<Text>().text = string.Empty;
        opponentTeamScoreText.GetComponent<Text>().text = string.Empty;
    }

    /// <summary>
    /// Shows the trump keeper's first four cards for selection. When they share one suit, a fifth
    /// face-down option is added. Positions: one suit gives -2, -1, 0, 1 plus the placeholder at 2;
    /// otherwise -1.5, -0.5, 0.5, 1.5, so four cards stay centred.
    /// </summary>
    private void trumpSelectionScreen(ThuneeGameState thuneeGameState)
    {
        GameObject trumpCanvasGameObject = GameObject.FindGameObjectWithTag(TRUMP_CANVAS);
        Canvas trumpCanvas = trumpCanvasGameObject.GetComponent<Canvas>();

        trumpCanvas.enabled = true;

        List<Card> playerTrumpCards = ThuneeUtility.getCardsHeldByPlayer(playerWithTokenToCardMapper, thuneeGameState.getPlayerWithTokenKeepingTrump());

        if (ThuneeRulesEngine.checkIfFirstFourCardsAreAUniqueSuit(playerTrumpCards))
        {
            float startingXCoord = -2f;
            for (int i = 0; i < 4; i++)
            {
                // Tagged "TrumpCard" so cardUpdate sends a tap on it to trump selection, and
                // raised to sorting order 11 above the table.
                displaySpriteOnScreen(startingXCoord, -0.5f, -5f, getCardSpriteFromCardName(playerTrumpCards[i].getCardName()), TRUMP_CARD_PREFAB_PATH, "TrumpCard", false);
                startingXCoord++;
            }

            displaySpriteOnScreen(startingXCoord, -0.5f, -5f, UnknownSprite, TRUMP_CARD_PREFAB_PATH, "TrumpCard", false);
        } else {

            float startingXCoord = -2.5f;
            for (int i = 0; i < 4; i++)
            {
                startingXCoord++;
                displaySpriteOnScreen(startingXCoord, -0.5f, -5f, getCardSpriteFromCardName(playerTrumpCards[i].getCardName()), TRUMP_CARD_PREFAB_PATH, "TrumpCard", false);
            }
        }
    }

    /// <summary>
    /// Time.timeScale is global, so speeding up also shortens every WaitForSeconds and every
    /// deltaTime-based card move.
    /// </summary>
    public void ButtonFastForwardSpeedUp()
    {
        Time.timeScale = 5f;
    }

    public void ButtonFastForwardSpeedDown()
    {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Toggles only between speeds 1 and 0. While fast-forwarding at 5 the button does nothing.
    /// Pausing hides fast-forward so speed cannot change while stopped, and in the tutorial it
    /// reveals the help panel.
    /// </summary>
    public void ButtonPauseUnpause()
    {
        if (Time.timeScale == 1f)
        {
            sourceImage.sprite = Resources.Load<Sprite>(playSpritePath);
            Time.timeScale = 0;
            callOutToSpeechBubble("Team_1_Player_1", "Hold the game!");
            buttonFastFoward.SetActive(false);

            if (isTutorialMode)
            {
                tutorialPanel.SetActive(true);
            }
        }
        else if (Time.timeScale == 0f)
        {
            sourceImage.sprite = Resources.Load<Sprite>(pauseSpritePath);
            Time.timeScale = 1f;
            buttonFastFoward.SetActive(true);

            if (isTutorialMode)
            {
                tutorialPanel.SetActive(false);
            }

        }
    }
	
	/// <summary>
	/// Restores normal speed before leaving, because Time.timeScale carries over to the loaded
	/// scene. Ball scores and dealer are saved only outside the tutorial.
	/// </summary>
	public void ButtonBack()
    {
        Time.timeScale = 1f;
        sourceImage.sprite = Resources.Load<Sprite>(pauseSpritePath);

        if (!isTutorialMode)
        {
			PlayerPreferencesUtility.saveBallCardState(thuneeMatchState.getTeamOneBallCards(), thuneeMatchState.getTeamTwoBallCards());
			PlayerPreferencesUtility.saveWhoWasLastDealerState(playerPositions.getPlayerWithTokenD());
		}
		
        SceneManager.LoadScene("Main Menu");
    }
	
	/// <summary>
	/// Saves the same state as ButtonBack when the app closes, except in the tutorial.
	/// </summary>
	void OnApplicationQuit()
    {
        if (!isTutorialMode)
        {
			PlayerPreferencesUtility.saveBallCardState(thuneeMatchState.getTeamOneBallCards(), thuneeMatchState.getTeamTwoBallCards());
			PlayerPreferencesUtility.saveWhoWasLastDealerState(playerPositions.getPlayerWithTokenD());
		}
    }

    /// <summary>
    /// Chooses the standard or league artwork from the deck preference and builds a matching deck,
    /// so sprite names, card names and tags line up. Both card/token dictionaries start empty here,
    /// which passOutCards relies on because it adds keys.
    /// </summary>
    private void initialiseGame()
    { 
        allowThuneeToBeCalled = true;

        if (PlayerPreferencesUtility.getDeckPrefValue() == 0)
        {
            CardSprites = StandardCardSprites;
            CardBackSprite = StandardCardBackSprite;
            BallCardSprites = StandardBallCardSprites;
            thuneeDeck = new ThuneeDeck(CardSprites);
            UnknownSprite = StandardUnknownSprite;
        }
        else
        {
            CardSprites = ThuneeLeagueCardSprites;
            CardBackSprite = ThuneeLeagueCardBackSprite;
            BallCardSprites = ThuneeLeagueBallCardSprites;
            thuneeDeck = new ThuneeDeck(CardSprites);
            UnknownSprite = ThuneeLeagueUnknownSprite;
        }

        GameObject cardGameObjectSelectedForTrump = GameObject.FindGameObjectWithTag("CardSelectedForTrump");
        cardGameObjectSelectedForTrump.GetComponent<SpriteRenderer>().sprite = CardBackSprite;

        cardToPlayerWithTokenMapper = new Dictionary<string, string>();
        playerWithTokenToCardMapper = new Dictionary<string, Card>();
    }

    /// <summary>
    /// Each dealt card object is tagged with its sprite name, so finding by tag removes one object
    /// per card. The dealer chip is found the same way.
    /// </summary>
    private void DestroyObjects()
    {
        foreach (Sprite eachCardSprite in CardSprites)
        {
            GameObject eachGameObject = GameObject.FindGameObjectWithTag(eachCardSprite.name);
            Destroy(eachGameObject);
        }

        GameObject dealerChipSprite = GameObject.FindGameObjectWithTag(DealerChipSprite.name);
        Destroy(dealerChipSprite);

        gameObjectToDrag = null;
    }

    /// <summary>
    /// Plays the dropped or arrived card only if it sits inside the play area. The card is matched
    /// against cardDeck and must still be playable; it is marked unplayable at once so the same
    /// card cannot count twice.
    /// </summary>
    private void updateCardInPlayArea()
    {
        if (gameObjectToDrag != null &&
            gameObjectToDrag.transform.position.x > x1 &&
            gameObjectToDrag.transform.position.x < x2 &&
            gameObjectToDrag.transform.position.y > y1 &&
            gameObjectToDrag.transform.position.y < y2)
        {
            GetComponent<AudioSource>().PlayOneShot(PlaceCardInCenterAudioClip);
            Card selectedCard = retrieveCardInstanceFromSpriteName(gameObjectToDrag.GetComponent<SpriteRenderer>().tag);
            gameObjectToDrag.transform.localScale = scaledUpVector;
            foreach (Card cardObject in cardDeck)
            {
                if (selectedCard.isTheSameCard(cardObject) && cardObject.getCardPlayableStatus())
                {
                    //Transform game object that has been dragged by the player and move it to the centre with a rotation.

                    cardTransform(gameObjectToDrag, cardToPlayerWithTokenMapper);
                    cardObject.setCardPlayableStatus(false);

                    //Check whether the card played is illegal and whether the moves take from the list of allowed plays is cleared because the user played an illegal card

                    thuneeRulesEngine.checkAndAddToListOfIllegalCardsPlayedByUser(playerPositions, thuneeGameState, selectedCard, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper);

                    //Update the model for the round so far

                    thuneeRulesEngine.updateThuneeGameState(selectedCard, thuneeGameState);
                    deactivateGenericButtonCanvas();
                    //Update round status

                    if (thuneeGameState.getThuneeCallMode())
                    {
                        processThuneeCallRound();
                    }
                    else
                    {
                        processNormalThuneeRound();
                    }

                    //Update match state

                    processGameCompleted(initialTeamOneScore, initialTeamTwoScore);
                }
            }

            updateScoreCards();
        }
        else if (gameObjectToDrag != null)
        {
            // Dropped outside the play area: the card goes back to its hand slot.
            transformCardBackToOriginalState();
        }
    }

    /// <summary>
    /// Shows running hand and Jodhi totals for both teams after each card.
    /// </summary>
    private void updateScoreCards()
    {
        teamScoreText.GetComponent<Text>().text = "Hand total - " + thuneeGameState.getTeamOneGameTotal() + "\n";
        teamScoreText.GetComponent<Text>().text += "Jodhi total- " + thuneeGameState.getTotalJodhiCallByTeamOne();

        opponentTeamScoreText.GetComponent<Text>().text = "Hand total - " + thuneeGameState.getTeamTwoGameTotal() + "\n";
        opponentTeamScoreText.GetComponent<Text>().text += "Jodhi total- " + thuneeGameState.getTotalJodhiCallByTeamTwo();
    }

    /// <summary>
    /// Once at least three cards are down in the round, the rules engine may declare the game
    /// trumpless. Both opposing players announce it, play stops, and a redeal follows after 5
    /// seconds.
    /// </summary>
    private void checkIfTrumplessGame()
    {
        if (thuneeGameState.getCardsPlayedInRoundCounter() >= 3 && thuneeRulesEngine.trumplessGameCheck(thuneeGameState, playerWithTokenToCardMapper))
        {
            string teamMate1 = playerPositions.getPlayerThatIsHoldingThisToken(ThuneeRulesEngine.getOpposingTeamPlayerTokens(thuneeGameState.getPlayerWithTokenKeepingTrump())[0]);
            string teamMate2 = playerPositions.getPlayerThatIsHoldingThisToken(ThuneeRulesEngine.getOpposingTeamPlayerTokens(thuneeGameState.getPlayerWithTokenKeepingTrump())[1]);

            callOutToSpeechBubble(teamMate1, "No trump in hand");

            callOutToSpeechBubble(teamMate2, "No trump in hand");

            messageForPopupWindow = "Trumpless game...";
            showGenericPopupWindow = true;
            canPlayCard = false;

            StartCoroutine(waitTimeBeforeDealingAgain());
        }
    }

    /// <summary>
    /// The choice sound plays only if the card actually moved. Sorting order 1 puts it back among
    /// the hand after being raised while dragged.
    /// </summary>
    private void transformCardBackToOriginalState()
    {
        if (gameObjectToDrag.transform.position.x != dragObjectOriginal.x || gameObjectToDrag.transform.position.y != dragObjectOriginal.y || gameObjectToDrag.transform.position.z != dragObjectOriginal.z)
        {
            GetComponent<AudioSource>().PlayOneShot(CardChoiceAudioClip);
        }

        gameObjectToDrag.transform.position = dragObjectOriginal;

        gameObjectToDrag.GetComponent<SpriteRenderer>().sortingOrder = 1;        
    }

    /// <summary>
    /// Turns a face-down computer card face up using its tag, finds its owner through the
    /// dictionaries, and snaps it to that seat's offset in the centre. Its sorting order is the
    /// number of cards in the round plus one, so each later card draws on top.
    /// </summary>
    private void cardTransform(GameObject cardGameObjectPlayed, Dictionary<string, string> cardToPlayerWithTokenMapper)
    {
        cardGameObjectPlayed.GetComponent<SpriteRenderer>().sprite = thuneeRulesEngine.getCardSpriteFromCardName(cardGameObjectPlayed.GetComponent<SpriteRenderer>().tag, CardSprites);

        string cardPlayed = cardGameObjectPlayed.GetComponent<SpriteRenderer>().sprite.name;
        string tokenOfPlayerWhoPlayedCard = ThuneeUtility.getTokenHeldByPlayerWithThisCard(cardToPlayerWithTokenMapper, cardPlayed);
        string player = playerPositions.getPlayerThatIsHoldingThisToken(tokenOfPlayerWhoPlayedCard);

        if (player.Equals("Team_1_Player_2"))
        {
            cardGameObjectPlayed.transform.position = TEAM_1_PLAYER_2_CARD_CENTER_POSITION;
        }
        else if (player.Equals("Team_1_Player_1"))
        {
            cardGameObjectPlayed.transform.position = TEAM_1_PLAYER_1_CARD_CENTER_POSITION;
        }
        else if (player.Equals("Team_2_Player_2"))
        {
            cardGameObjectPlayed.transform.position = TEAM_2_PLAYER_2_CARD_CENTER_POSITION;
        }
        else if (player.Equals("Team_2_Player_1"))
        {
            cardGameObjectPlayed.transform.position = TEAM_2_PLAYER_1_CARD_CENTER_POSITION;
        }

        cardGameObjectPlayed.GetComponent<SpriteRenderer>().sortingOrder = thuneeGameState.getNumberOFCardsPlayedInRound() + 1;
    }

    /// <summary>
    /// After the fourth card the rules engine scores the trick, and three seconds later the sweep
    /// starts. When it finishes, the sweep starts waitForOneSecondsBeforeAllowingPlay, which
    /// re-enables play.
    /// </summary>
    private void processNormalThuneeRound()
    {
        /* Check whether a round is over and update team score */
        if (thuneeGameState.getCardsPlayedInRoundCounter() == 4)
        {
            canPlayCard = false;
            ThuneeRulesEngine.processingNormalThuneeRound(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper);
            StartCoroutine(waitForThreeSecondsBeforeSweepingCardsAway());
        }

        checkIfTrumplessGame();
    }

    /// <summary>
    /// Re-enables play and the sweep sound one second later. It is started by the sweep's end and
    /// by Thunee rounds.
    /// </summary>
    private IEnumerator waitForOneSecondsBeforeAllowingPlay()
    {
        yield return new WaitForSeconds(1f);

        Debug.Log("Waiting 1 seconds");

        canPlayCard = true;
		sweepSoundPlayed = false;
    }
	
	/// <summary>
	/// Delays the sweep so players can see the full trick.
	/// </summary>
	private IEnumerator waitForThreeSecondsBeforeSweepingCardsAway()
    {
        yield return new WaitForSeconds(3f);
		
		translateToWinningTeam = true;
    }

    /// <summary>
    /// In a Thunee round both timers start after the fourth card, so play resumes one second in
    /// while the sweep still follows at three seconds.
    /// </summary>
    private void processThuneeCallRound()
    {
        if (thuneeGameState.getCardsPlayedInRoundCounter() == 4)
        {
            canPlayCard = false;
            StartCoroutine(waitForThreeSecondsBeforeSweepingCardsAway());
            StartCoroutine(waitForOneSecondsBeforeAllowingPlay());
        }

        /* Bring the card selected on to the questions mark sprite on the screen */

        GameObject trumpCard = GameObject.FindGameObjectWithTag("CardSelectedForTrump");
        // Shows the Thunee trump card and names its holder, found by looking up that card in the
        // dictionaries.
        trumpCard.GetComponent<SpriteRenderer>().sprite = getCardSpriteFromCardName(thuneeGameState.getCardSelectedForTrump().getCardName());
        Text trumpCardSelectedText = GameObject.FindGameObjectWithTag("TrumpCardSelectedText").GetComponent<Text>();
        trumpCardSelectedText.text = "Trump card selected for Thunee by " + playerNames[playerPositions.getPlayerThatIsHoldingThisToken(ThuneeUtility.getTokenHeldByPlayerWithThisCard(cardToPlayerWithTokenMapper, thuneeGameState.getCardSelectedForTrump().getCardName()))];

        string playerToken = ThuneeUtility.getTokenHeldByPlayerWithThisCard(cardToPlayerWithTokenMapper, thuneeGameState.getCardSelectedForTrump().getCardName());
        bool thuneeCallCaught = true;

        thuneeRulesEngine.setTrumpForTheThuneeCalledInGame(thuneeGameState);
        Debug.Log("The trump card is - " + thuneeGameState.getCardSelectedForTrump().getCardName());
        ThuneeRulesEngine.updateTeamKeepingTrump(playerToken, 0, thuneeGameState, playerPositions);

        // With two or more cards down, the newest card is compared with the first card of the
        // round. If it beats that card, the Thunee is caught, Team_2 is scored and the game ends;
        // otherwise the rules engine scores the Thunee round.
        if (thuneeGameState.getNumberOFCardsPlayedInRound() > 1)
        {
            Card[] cardsPlayedInRound = thuneeGameState.getCardsPlayedInRound();

            Card winningCard = cardsPlayedInRound[0];
            Card playerCard = cardsPlayedInRound[thuneeGameState.getNumberOFCardsPlayedInRound() - 1];

            thuneeCallCaught = ThuneeRulesEngine.doesCurrentCardBeatWinningCard(winningCard, playerCard, thuneeGameState.getCardSelectedForTrump());

            if (thuneeCallCaught)
            {
                string tokenOfPlayerWhoPlayedCard = ThuneeUtility.getTokenHeldByPlayerWithThisCard(cardToPlayerWithTokenMapper, playerCard.getCardName());
                callOutToSpeechBubble(playerPositions.getPlayerThatIsHoldingThisToken(tokenOfPlayerWhoPlayedCard), "Caught");
                ThuneeRulesEngine.processThuneeCallTeamScores(thuneeMatchState, "Team_2");
                thuneeGameState.updateGameIndicatorToComplete();
            }

            if (!thuneeGameState.isGameCompleted())
            {
                thuneeRulesEngine.processingThuneeCallRound(thuneeMatchState, thuneeGameState);
            }
        }

        checkIfTrumplessGame();
    }

    /// <summary>
    /// Settles a finished game. It may first end the game because the human played an illegal card.
    /// Outcomes are checked in order: illegal card (4 to Team_2), then Double, then Khanuck, then
    /// the normal winner.
    /// </summary>
    private void processGameCompleted(int initialTeamOneScore, int initialTeamTwoScore)
    {
        if (!thuneeGameState.isGameCompleted() && checkIfGameShouldEndForIllegalCardPlayed())
        {
            thuneeGameState.updateGameIndicatorToComplete();
        }

        if (thuneeGameState.isGameCompleted())
        {
            canPlayCard = false;

            if (!thuneeGameState.getThuneeCallMode())
            {
                string token = thuneeGameState.getCurrentPlayerToken();
                string player = playerPositions.getPlayerThatIsHoldingThisToken(token);

                if (!thuneeGameState.getDidPlayerPlayAnIllegalCard())
                {
                    checkIfGameShouldEndForIllegalCardPlayed();
                }

                if (thuneeGameState.getDidPlayerPlayAnIllegalCard())
                {
                    ThuneeRulesEngine.processScoreForTeamWhoMadeACall(thuneeMatchState, "Team_2", 4);
                }
                else if (thuneeGameState.getDoubleCall())
                {
                    string playerCalledDouble = playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getPlayerWithTokenThatCalledDouble());
                    string team = ThuneeUtility.playerToTeamMapping[playerCalledDouble];

                    // A valid Double scores 2 for the caller's team. An invalid one gives 4 to the
                    // other team.
                    if (ThuneeRulesEngine.isValidDoubleCall(playerCalledDouble, thuneeGameState, playerPositions, cardToPlayerWithTokenMapper))
                    {
                        callOutToSpeechBubble(player, "Open 2!!!");
                        ThuneeRulesEngine.processScoreForTeamWhoMadeACall(thuneeMatchState, team, 2);
                    } else
                    {
                        callOutToSpeechBubble(player, "Four balled!!!");
                        ThuneeRulesEngine.processScoreForTeamWhoMadeACall(thuneeMatchState, ThuneeRulesEngine.getOpposingTeam(team), 4);
                    }
                }
                else if (thuneeGameState.getKhanuckCall())
                {
                    string playerCalledKhanuck = playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getPlayerWithTokenThatCalledKhanuck());
                    string team = ThuneeUtility.playerToTeamMapping[playerCalledKhanuck];

                    // A valid Khanuck scores 3. An invalid one gives 4 to the other team and sets
                    // the maximum ball score to 13.
                    if (ThuneeRulesEngine.isValidKhanuckCall(thuneeGameState, playerCalledKhanuck, playerPositions, cardToPlayerWithTokenMapper))
                    {
                        callOutToSpeechBubble(player, "Open 3!!!");
                        ThuneeRulesEngine.processScoreForTeamWhoMadeACall(thuneeMatchState, team, 3);
                    }
                    else
                    {
                        callOutToSpeechBubble(player, "Four balled!!!");
                        ThuneeRulesEngine.processScoreForTeamWhoMadeACall(thuneeMatchState, ThuneeRulesEngine.getOpposingTeam(team), 4);
                        thuneeMatchState.setMaxBallScore(13);
                    }
                }
                else
                {
                    ThuneeRulesEngine.updateWinningTeam(thuneeGameState, thuneeMatchState, playerPositions);
                }

                //Enters here if game has completed but user did not play illegal card

                if (!thuneeGameState.getDidPlayerPlayAnIllegalCard() && thuneeGameState.getValidCardsThatShouldHaveBeenPlayedByUser().Count > 0)
                {
                	callOutToSpeechBubble("Team_1_Player_1", "Didn't catch me there ;)");
                }
                processTeamThatWonTheMatch();
            } else
            {
                processTeamThatWonTheMatch();
            }
        }
    }

    /// <summary>
    /// Each tutorial counts as passed only if its call was made: gameSwitch 1 needs Thunee mode, 2
    /// needs a Khanuck, and any other value needs a Double. A pass also unlocks the matching
    /// achievement.
    /// </summary>
    private bool processSuccessfulChosenTutorial()
    {
        bool wasTutorialChosenSuccessfullyCompleted = false;

        if (ApplicationModel.gameSwitch == 1)
        {
            if (thuneeGameState.getThuneeCallMode())
            {
                Debug.Log("Successfully called Thunee - Player achieves Thunee Call In-Game Achievement");
                GooglePlayUtility.UnlockAchievement(GooglePlayGamesConstants.achievement_thunee, 100);
                wasTutorialChosenSuccessfullyCompleted = true;
            }
            else
            {
                wasTutorialChosenSuccessfullyCompleted = false;
            }
        } else if(ApplicationModel.gameSwitch == 2)
        {
            if (thuneeGameState.getKhanuckCall())
            {
                Debug.Log("Successfully called Thunee - Player achieves Khanuck Call In-Game Achievement");
                GooglePlayUtility.UnlockAchievement(GooglePlayGamesConstants.achievement_khanuck, 100);
                wasTutorialChosenSuccessfullyCompleted = true;
            }
            else
            {
                wasTutorialChosenSuccessfullyCompleted = false;
            }
        } else
        {
            if (thuneeGameState.getDoubleCall())
            {
                Debug.Log("Successfully called Thunee - Player achieves Double Call In-Game Achievement");
                GooglePlayUtility.UnlockAchievement(GooglePlayGamesConstants.achievement_double, 100);
                wasTutorialChosenSuccessfullyCompleted = true;
            }
            else
            {
                wasTutorialChosenSuccessfullyCompleted = false;
            }
        }

        Debug.Log("Completed in Game Tutorial");

        return wasTutorialChosenSuccessfullyCompleted;
    }

    /// <summary>
    /// Team one won the deal when its ball count rose above the snapshot taken at the deal.
    /// Example: 5 before and 7 now means a win. Any other result, including no change for either
    /// side, is shown as an opponent win. Afterwards it decides between redealing and ending the
    /// match, and may rotate the dealer.
    /// </summary>
    private void processTeamThatWonTheMatch()
    {
        bool wonRoundAndMatch = false;

        int teamOneScore = thuneeMatchState.getTeamOneBallCards();
        int teamTwoScore = thuneeMatchState.getTeamTwoBallCards();

        if (teamOneScore - initialTeamOneScore > 0)
        {
            wonRoundAndMatch = true;
            updateBallCards("Team_1", teamOneScore);

            messageForPopupWindow = "Your team wins this round.";
            
            //Update Risky Achievement 
            GooglePlayUtility.updateRiskyBehaviourAchievement(thuneeGameState, playerPositions);
            //Update chosen one achievement if possible
            GooglePlayUtility.updateTheChosenOneAchievement(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper);
        }
        else
        {
            wonRoundAndMatch = false;
            updateBallCards("Team_2", teamTwoScore);
            messageForPopupWindow = "Opponent team wins this round.";
        }

        // Before the match ends, normal play redeals after a 5-second popup. In the tutorial, any
        // deal that does not finish the match counts as a failure and offers a retry.
        if (!ThuneeRulesEngine.checkIfMatchIsComplete(thuneeMatchState))
        {
            if (!isTutorialMode)
            {
                showGenericPopupWindow = true;
                StartCoroutine(waitTimeBeforeDealingAgain());
            } else
            {
                Debug.Log("User failed the tutorial. Can try again.");
                messageForPopupWindow = ":( Unfortunately you did not succesfully complete the Tutorial as intended. Play it again by pressing the button below or try another from the Tutorial menu.";
                showGenericPopupWindowWithoutCountdown = true;
                activatePlayAgainButtonCanvas();
            }
        } else
        {
            activatePlayAgainButtonCanvas();

            if (!isTutorialMode) {

                //After finishing the match achievements that need to be updated are - Initiation - Loyalist
                //Loyalist - Finish 100 Matches
                //Initiation - Unlocked by finishing the first match

                //Update initiation and loyalist achievement
                GooglePlayUtility.updateInitiationAndLoyalistAchievement();
             }
            
            if (wonRoundAndMatch)
            {
                GetComponent<AudioSource>().PlayOneShot(Team1WinsMatchAudioClip);
                if (!isTutorialMode)
                {
                    messageForPopupWindow = "Your team wins the match. Congratulation!! ";
                    showGenericPopupWindowWithoutCountdown = true;
                    //Update achievements

                    GooglePlayUtility.updateSinglePlayerLeaderboard();
                    GooglePlayUtility.updateUnstoppableAchievement();
                    GooglePlayUtility.updateTheImmortalityAchievement();
                    GooglePlayUtility.updateTheCleanSweepsAchievement(thuneeGameState, thuneeMatchState);
                }
                else
                {
                    // In the tutorial, a match win counts as a pass only if the intended call was
                    // made in that deal.
                    if (processSuccessfulChosenTutorial())
                    {
                        messageForPopupWindow = "Your team wins the match. Congratulations on completing this Tutorial. Play it again or try another from the Tutorial menu.";
                        showGenericPopupWindowWithoutCountdown = true;
                    }
                    else
                    {
                        messageForPopupWindow = "You won the match but did not succesfully complete the Tutorial as intended. Play it again by pressing the button below or try another from the Tutorial menu.";
                        showGenericPopupWindowWithoutCountdown = true;
                    }
                }
            }
            else
            {
                messageForPopupWindow = "You are not defeated when you lose. You are defeated when you quit.";
                showGenericPopupWindowWithoutCountdown = true;

                if (!isTutorialMode)
                {
                    GooglePlayUtility.resetUnstoppableAchievement();
                }
            }
        }

        // Runs after every finished deal, so the next deal uses the updated dealer.
        if (ThuneeRulesEngine.dealerShouldBeChanged(thuneeGameState, thuneeMatchState, playerPositions))
        {
            playerPositions.UpdateToNextDealer();
        }
    }
    
    /// <summary>
    /// Counts down for 5 seconds, then deals again with a fresh shuffle.
    /// </summary>
    private IEnumerator waitTimeBeforeDealingAgain()
    {
        invokeTimerIfPossible(5);

        yield return new WaitForSeconds(5f);
        dealCards(true);
        resetTimerAndSwitchWindowOff();
    }

    /// <summary>
    /// Keeps the Thunee offer open for 5 seconds, then closes calls so computer players may play.
    /// </summary>
    private IEnumerator waitTimeBeforeRemovingGenericWindow()
    {
        invokeTimerIfPossible(5);

        yield return new WaitForSeconds(5f);

        Debug.Log("Waiting 5 seconds");

        doesAnyoneWantToMakeAnyCalls = false;

        resetTimerAndSwitchWindowOff();
    }
    
    /// <summary>
    /// Only the first request starts the one-second Countdown. A later request while it runs keeps
    /// the earlier count.
    /// </summary>
    private void invokeTimerIfPossible(int countDownSeconds)
    {
        if (!hasCountdownTimerBeenCalled)
        {
            this.secondsToWait = countDownSeconds;
            InvokeRepeating("Countdown", 1f, 1f);
            hasCountdownTimerBeenCalled = true;
        }
    }

    /// <summary>
    /// Hides the countdown popup and allows a new timer. It does not cancel a running Countdown
    /// invoke; stopTimerAndRemoveButton does that.
    /// </summary>
    private void resetTimerAndSwitchWindowOff()
    {
        showGenericPopupWindow = false;
        hasCountdownTimerBeenCalled = false;
        secondsToWait = 5;
    }

    /// <summary>
    /// Invoked once per second. From 5 it shows 4, 3, 2, 1, 0 and then cancels itself.
    /// </summary>
    void Countdown()
    {
        secondsToWait--;

        if (secondsToWait == 0)
        {
            CancelInvoke("Countdown");
        }
    }

    /// <summary>
    /// Starts animating a card to the centre; the rules take effect only when it arrives. Passing
    /// false asks the rules engine for the best legal card for the current player, but only once
    /// dealing is done and no card is already moving. Otherwise the card named nameOfSpriteSelected
    /// is used, and only if it is among the allowed cards.
    /// </summary>
    private void playCardFromHand(bool playCardSpecificallySelectedFromHand)
    {
        if (!thuneeGameState.isGameCompleted())
        {
            //Fetch list of cards based on round counter and whether any card has been played already.

            List<Card> listOfCardsAllowedToBePlayed = ThuneeRulesEngine.cardsAllowedToBePlayedForThisRound(thuneeGameState, playerWithTokenToCardMapper);

            if (!playCardSpecificallySelectedFromHand && !translateToCenter && haveAllCardsBeenPassedOutToPlayers)
            {
                string team = ThuneeUtility.playerToTeamMapping[playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getCurrentPlayerToken())];
                string card = thuneeRulesEngine.getMostOptimalCardToPlay(listOfCardsAllowedToBePlayed, thuneeGameState, team, playerPositions, cardToPlayerWithTokenMapper);

                cardGameObjectForAI = GameObject.FindGameObjectWithTag(card);

                SpriteRenderer toPlayCardGameObject = cardGameObjectForAI.GetComponent<SpriteRenderer>();
                toPlayCardGameObject.sortingOrder = thuneeGameState.getNumberOFCardsPlayedInRound() + 1;
                translateToCenter = true;
            }
            else
            {
                foreach (Card card in listOfCardsAllowedToBePlayed)
                {
                    if (card.getCardName().Equals(nameOfSpriteSelected))
                    {
                        cardGameObjectForAI = GameObject.FindGameObjectWithTag(nameOfSpriteSelected);

                        SpriteRenderer toPlayCardGameObject = cardGameObjectForAI.GetComponent<SpriteRenderer>();
                        toPlayCardGameObject.sortingOrder = thuneeGameState.getNumberOFCardsPlayedInRound() + 1;
                        translateToCenter = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The human is four-balled when illegal plays were recorded and the rules engine decides to
    /// punish them. The flag set here is what processGameCompleted scores as 4 to Team_2.
    /// </summary>
    public bool checkIfGameShouldEndForIllegalCardPlayed()
    {
        if (thuneeGameState.getValidCardsThatShouldHaveBeenPlayedByUser().Count > 0 && ThuneeRulesEngine.decideWhetherToFourBallOpponent(thuneeGameState))
        {
            callOutToSpeechBubble("Team_2_Player_1", "Four Ball! Follow colour");
            thuneeGameState.setDidPlayerPlayAnIllegalCard(true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes a trick's card objects two seconds later, by tag.
    /// </summary>
    public void destroyCardsPlayedInRoundFromScreen(Card[] cardsPlayedInRound)
    {
        foreach (Card playedCard in cardsPlayedInRound)
        {
            String tagName = playedCard.getCardName();
            GameObject cardGameObject = GameObject.FindGameObjectWithTag(tagName);
            Destroy(cardGameObject, 2);
        }
    }
    
    /// <summary>
    /// Builds both ball-card stacks only if either card back is missing; otherwise it just
    /// repositions them. Team one's stack is at y -0.6 and team two's at y 0.9, each a face six on
    /// a face six with a card back on top. Sprite indices 0 and 2 go to team one and 3 and 1 to
    /// team two, so the ball sprite list order matters.
    /// </summary>
    private void createBallCards(List<Sprite> sprites, Sprite cardBackSprite, String prefabPath)
    {
        if (GameObject.FindGameObjectsWithTag("Team1_CardBack").Length == 0 || GameObject.FindGameObjectsWithTag("Team2_CardBack").Length == 0)
        {
            // Team 1 - Club 6 and Heart 6
            displaySpriteOnScreen(-2.25f, -.6f, -.5f, sprites[0], prefabPath, "Club_Six", true);
            displaySpriteOnScreen(-2.25f, -.6f, -2f, sprites[2], prefabPath, "Heart_Six", true);
            displaySpriteOnScreen(-2.25f, -.6f, -3f, cardBackSprite, prefabPath, "Team1_CardBack", true);

            // Team 2 - Spade 6 and Diamond 6
            displaySpriteOnScreen(-2.25f, .9f, -.5f, sprites[3], prefabPath, "Spade_Six", true);
            displaySpriteOnScreen(-2.25f, .9f, -2f, sprites[1], prefabPath, "Diamond_Six", true);
            displaySpriteOnScreen(-2.25f, .9f, -3f, cardBackSprite, prefabPath, "Team2_CardBack", true);
        }
        else
        {
            updateBallCards("Team_1", thuneeMatchState.getTeamOneBallCards());
            updateBallCards("Team_2", thuneeMatchState.getTeamTwoBallCards());
        }
    }
    
    /// <summary>
    /// Resets a stack, then spreads it for the new score.
    /// </summary>
    private void updateBallCards(string team, int newScore)
    {
        reallignBallCards(team);
        updateTeamBallCards(newScore, team);
    }

    /// <summary>
    /// Clears rotation from earlier 1 or 7 scores and restores the stacking depths. At 6 or more
    /// points the card back is pushed to z 1 behind the face card; below 6 it sits in front at z
    /// -3.
    /// </summary>
    private void reallignBallCards(string team)
    {
        if (team.Equals("Team_1"))
        {
            GameObject team1CardBack = GameObject.FindGameObjectWithTag("Team1_CardBack");
            GameObject team1BallCard = GameObject.FindGameObjectWithTag("Heart_Six");

            team1BallCard.transform.rotation = new Quaternion(0, 0, 0, 0);
            team1CardBack.transform.rotation = new Quaternion(0, 0, 0, 0);

            if (thuneeMatchState.getTeamOneBallCards() >= 6)
            {
                team1BallCard.transform.position = new Vector3(-2.25f, -0.6f, -3f);
                team1CardBack.transform.position = new Vector3(-2.25f, -0.6f, 1f);
            } else
            {
                team1BallCard.transform.position = new Vector3(-2.25f, -0.6f, -2f);
                team1CardBack.transform.position = new Vector3(-2.25f, -0.6f, -3f);
            }
        }
        else
        {
            GameObject team2CardBack = GameObject.FindGameObjectWithTag("Team2_CardBack");
            GameObject team2BallCard = GameObject.FindGameObjectWithTag("Diamond_Six");

            team2CardBack.transform.rotation = new Quaternion(0, 0, 0, 0);
            team2BallCard.transform.rotation = new Quaternion(0, 0, 0, 0);

            if (thuneeMatchState.getTeamTwoBallCards() >= 6)
            {
                team2BallCard.transform.position = new Vector3(-2.25f, .9f, -3f);
                team2CardBack.transform.position = new Vector3(-2.25f, .9f, 1f);
            } else
            {
                team2BallCard.transform.position = new Vector3(-2.25f, .9f, -2f);
                team2CardBack.transform.position = new Vector3(-2.25f, .9f, -3f);
            }
        }
    }

    /// <summary>
    /// A score of 0 leaves the stack as realigned. A score missing from the team's coordinate
    /// dictionary throws KeyNotFoundException.
    /// </summary>
    private void updateTeamBallCards(int newScore, string team)
    {
        if (newScore > 0)
        {
            GameObject teamCardBack;
            GameObject teamBallCardOnTop;

            if ("Team_1".Equals(team))
            {
                teamCardBack = GameObject.FindGameObjectWithTag("Team1_CardBack");
                teamBallCardOnTop = GameObject.FindGameObjectWithTag("Heart_Six");
                updateTheBallCardOnTopTransformPosition(teamBallCardOnTop, ThuneeUtility.teamOneBallCardDictionary, newScore);
            } else
            {
                teamCardBack = GameObject.FindGameObjectWithTag("Team2_CardBack");
                teamBallCardOnTop = GameObject.FindGameObjectWithTag("Diamond_Six");
                updateTheBallCardOnTopTransformPosition(teamBallCardOnTop, ThuneeUtility.teamTwoBallCardDictionary, newScore);
            }

            if (newScore >= 6)
            {
                teamCardBack.transform.position = new Vector3(getXCoordinateCardBacking(team, newScore), getYCoordinateCardBacking(team, newScore), 1f);
            }
            else
            {
                teamCardBack.transform.position = new Vector3(getXCoordinateCardBacking(team, newScore), getYCoordinateCardBacking(team, newScore), -3f);
            }

            // Scores 1 and 7 tilt both cards by -45 degrees and nudge them 0.13 left and 0.05
            // down.
            if (newScore == 1 || newScore == 7)
            {
                teamCardBack.transform.Rotate(new Vector3(0, 0, -45));
                teamCardBack.transform.position = new Vector3(teamCardBack.transform.position.x - 0.13f, teamCardBack.transform.position.y - 0.05f, teamCardBack.transform.position.z);
                teamBallCardOnTop.transform.Rotate(new Vector3(0, 0, -45));
                teamBallCardOnTop.transform.position = new Vector3(teamBallCardOnTop.transform.position.x - 0.13f, teamBallCardOnTop.transform.position.y - 0.05f, teamBallCardOnTop.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Places the face card at the dictionary's x and y for the score, at z -2.
    /// </summary>
    private void updateTheBallCardOnTopTransformPosition(GameObject theBallCardOnTop, Dictionary<int, float[]> teamBallCardDictionary, int newScore)
    {
        float[] coordinatesForTheBallCardInTopPosition = teamBallCardDictionary[newScore];

        float xCoordinatesOfTopBallCard = coordinatesForTheBallCardInTopPosition[0];
        float yCoordinatesOfTopBallCard = coordinatesForTheBallCardInTopPosition[1];

        theBallCardOnTop.transform.position = new Vector3(xCoordinatesOfTopBallCard, yCoordinatesOfTopBallCard, -2f);
    }

    /// <summary>
    /// The card back uses the same per-score coordinates as the face card. Only its z differs, set
    /// by the caller.
    /// </summary>
    private float getXCoordinateCardBacking(string team, int newScore)
    {
        if ("Team_1".Equals(team))
        {
            return ThuneeUtility.teamOneBallCardDictionary[newScore][0];
        }
        else
        {
            return ThuneeUtility.teamTwoBallCardDictionary[newScore][0];
        }
    }

    private float getYCoordinateCardBacking(string team, int newScore)
    {
        if ("Team_1".Equals(team))
        {
            return ThuneeUtility.teamOneBallCardDictionary[newScore][1];
        }
        else
        {
            return ThuneeUtility.teamTwoBallCardDictionary[newScore][1];
        }
    }

    /// <summary>
    /// Cards are rebuilt from sprite names, so a card's identity is its name string.
    /// </summary>
    private Card retrieveCardInstanceFromSpriteName(string spriteName)
    {
        return new Card(spriteName);
    }	

    /// <summary>
    /// Deals deck positions from start to end inclusive. The recipient of each card comes from the
    /// order table keyed by the running dealt count, not by deck position, so a second call
    /// continues the sequence. The recipient's count goes up before use, so its first card is slot
    /// 1. The z of -0.0001 times the dealt count stacks later cards slightly forward.
    /// Dictionary.Add throws if a card name repeats.
    /// </summary>
    private void passOutCards(Dictionary<byte, string> cardOrderDictionary, byte indexOfDeckToStartFrom, byte indexOfDeckToEndTill )
    {
        GetComponent<AudioSource>().PlayOneShot(PassingOutCardsAudioClip);

        for (byte deckIndex = indexOfDeckToStartFrom; deckIndex <= indexOfDeckToEndTill; deckIndex++)
        {
            if (cardOrderDictionary[thuneeGameState.getNumberOfCardsDealt()].Equals("Player_With_Token_A"))
            {
                thuneeGameState.incrementNumberOfCardsDealtToPlayerWithTokenA();

                float x = ThuneeUtility.cardXCoordinatesForPlayers[playerPositions.getPlayerWithTokenA() + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenA()];
                float y =ThuneeUtility.cardYCoordinatesForPlayers[playerPositions.getPlayerWithTokenA() + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenA()];

                displaySpriteOnScreenWithPlayerSpecification(x, y, thuneeGameState.getNumberOfCardsDealt() * -0.0001f, getCardSpriteFromCardName(cardDeck[deckIndex].getCardName()), CARD_PREFAB_PATH, playerPositions.getPlayerThatIsHoldingThisToken("Player_With_Token_A"));
                cardToPlayerWithTokenMapper.Add(cardDeck[deckIndex].getCardName(), "Player_With_Token_A_" + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenA());
                playerWithTokenToCardMapper.Add("Player_With_Token_A" + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenA(), cardDeck[deckIndex]);

            } else if (cardOrderDictionary[thuneeGameState.getNumberOfCardsDealt()].Equals("Player_With_Token_B"))
            {
                thuneeGameState.incrementNumberOfCardsDealtToPlayerWithTokenB();

                float x = ThuneeUtility.cardXCoordinatesForPlayers[playerPositions.getPlayerWithTokenB() + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenB()];
                float y = ThuneeUtility.cardYCoordinatesForPlayers[playerPositions.getPlayerWithTokenB() + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenB()];

                displaySpriteOnScreenWithPlayerSpecification(x, y, thuneeGameState.getNumberOfCardsDealt() * -0.0001f, getCardSpriteFromCardName(cardDeck[deckIndex].getCardName()), CARD_PREFAB_PATH, playerPositions.getPlayerThatIsHoldingThisToken("Player_With_Token_B"));
                cardToPlayerWithTokenMapper.Add(cardDeck[deckIndex].getCardName(), "Player_With_Token_B_" + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenB());
                playerWithTokenToCardMapper.Add("Player_With_Token_B" + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenB(), cardDeck[deckIndex]);

            } else if (cardOrderDictionary[thuneeGameState.getNumberOfCardsDealt()].Equals("Player_With_Token_C"))
            {
                thuneeGameState.incrementNumberOfCardsDealtToPlayerWithTokenC();
                
                float x = ThuneeUtility.cardXCoordinatesForPlayers[playerPositions.getPlayerWithTokenC() + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenC()];
                float y = ThuneeUtility.cardYCoordinatesForPlayers[playerPositions.getPlayerWithTokenC() + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenC()];

                displaySpriteOnScreenWithPlayerSpecification(x, y, thuneeGameState.getNumberOfCardsDealt() * -0.0001f, getCardSpriteFromCardName(cardDeck[deckIndex].getCardName()), CARD_PREFAB_PATH, playerPositions.getPlayerThatIsHoldingThisToken("Player_With_Token_C"));
                cardToPlayerWithTokenMapper.Add(cardDeck[deckIndex].getCardName(), "Player_With_Token_C_" + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenC());
                playerWithTokenToCardMapper.Add("Player_With_Token_C" + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenC(), cardDeck[deckIndex]);

            } else if (cardOrderDictionary[thuneeGameState.getNumberOfCardsDealt()].Equals("Player_With_Token_D"))
            {
                thuneeGameState.incrementNumberOfCardsDealtToPlayerWithTokenD();
                
                float x = ThuneeUtility.cardXCoordinatesForPlayers[playerPositions.getPlayerWithTokenD() + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenD()];
                float y = ThuneeUtility.cardYCoordinatesForPlayers[playerPositions.getPlayerWithTokenD() + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenD()];

                displaySpriteOnScreenWithPlayerSpecification(x, y, thuneeGameState.getNumberOfCardsDealt() * -0.0001f, getCardSpriteFromCardName(cardDeck[deckIndex].getCardName()), CARD_PREFAB_PATH, playerPositions.getPlayerThatIsHoldingThisToken("Player_With_Token_D"));
                cardToPlayerWithTokenMapper.Add(cardDeck[deckIndex].getCardName(), "Player_With_Token_D_" + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenD());
                playerWithTokenToCardMapper.Add("Player_With_Token_D" + thuneeGameState.getNumberOfCardsDealtToPlayerWithTokenD(), cardDeck[deckIndex]);
            }

            thuneeGameState.incrementNumberOfCardsDealt();
        }
    }

    /// <summary>
    /// Spawns a dealt card. Computer hands are shrunk and shown face down, and team two's are
    /// turned 90 degrees. The tag is still the face sprite's name, so lookups by card name and the
    /// later face-up flip in cardTransform work for hidden cards too.
    /// </summary>
    public string displaySpriteOnScreenWithPlayerSpecification(float x, float y, float z, Sprite sprite, string prefabPath, string player)
    {
        GameObject spriteObject = (GameObject)Instantiate(Resources.Load(prefabPath));

        SpriteRenderer spriteRenderer = spriteObject.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = sprite;
        string textureName = spriteRenderer.sprite.name;

        Transform spriteTransForm = spriteObject.GetComponent<Transform>();
        spriteTransForm.position = new Vector3(x, y, z);

        if (!"Team_1_Player_1".Equals(player))
        {
            spriteTransForm.localScale = scaledDownVector;
            spriteRenderer.sprite = CardBackSprite;
        }
		
		if (player.Equals("Team_2_Player_1") || player.Equals("Team_2_Player_2"))
        {
            Transform spriteTransform = spriteObject.GetComponent<Transform>();
            spriteTransform.Rotate(new Vector3(0, 0, 90));
        }

        cardGameObjects.Add(spriteObject);

        spriteObject.tag = textureName;

        return textureName;
    }

    /// <summary>
    /// Spawns a sprite tagged with its own name, as used for the dealer chip.
    /// </summary>
    public string displaySpriteOnScreen(float x, float y, float z, Sprite sprite, string prefabPath)
    {
        GameObject spriteObject = (GameObject)Instantiate(Resources.Load(prefabPath));

        SpriteRenderer spriteRenderer = spriteObject.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = sprite;

        Transform spriteTransForm = spriteObject.GetComponent<Transform>();
        spriteTransForm.position = new Vector3(x, y, z);

        cardGameObjects.Add(spriteObject);

        spriteObject.tag = spriteRenderer.sprite.name;

        return spriteRenderer.sprite.name;
    }

    /// <summary>
    /// Spawns a sprite with an explicit tag, for ball cards and trump options that do not follow
    /// the tag-equals-sprite-name rule.
    /// </summary>
    public string displaySpriteOnScreen(float x, float y, float z, Sprite sprite, string prefabPath, string objectTag, bool scaleDownCards)
    {
        GameObject spriteObject = (GameObject)Instantiate(Resources.Load(prefabPath));
        SpriteRenderer spriteRenderer = spriteObject.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = sprite;
        Transform spriteTransForm = spriteObject.GetComponent<Transform>();
        spriteTransForm.position = new Vector3(x, y, z);

        if (scaleDownCards)
        {
            spriteTransForm.localScale = scaledDownVector;
        }

        if (objectTag.Equals("TrumpCard"))
        {
            spriteObject.GetComponent<SpriteRenderer>().sortingOrder = 11;
        }

        spriteObject.tag = objectTag;
        return spriteRenderer.sprite.name;
    }
    
    /// <summary>
    /// Runs when a touch ends. The object's tint is cleared, then trump options go to trump
    /// selection and card-prefab clones go to the play-area check. "Card(Clone)" is the name Unity
    /// gives instances of the Card prefab.
    /// </summary>
    private void cardUpdate()
    {
        if (gameObjectToDrag != null)
        {
            SpriteRenderer objectSpriteRenderer = gameObjectToDrag.GetComponent<SpriteRenderer>();
            objectSpriteRenderer.color = Color.white;
            if (gameObjectToDrag.tag.Equals("TrumpCard"))
            {
                updateTrumpCardSelectedInWindow(objectSpriteRenderer);
            }
            else if (gameObjectToDrag.name.Equals("Card(Clone)"))
            {
                //update in card in players area
                updateCardInPlayArea();
            }
        }
    }

    /// <summary>
    /// The last eight cards are dealt first, because the "Last_Card_Trump" choice takes the
    /// keeper's sixth card (index 5), which exists only after that deal. Play then starts with the
    /// player after the keeper, and calls are reopened.
    /// </summary>
    private void updateTrumpCardSelectedInWindow(SpriteRenderer objectSpriteRenderer)
    {
        passOutCards(ThuneeUtility.cardOrderForThunee, 16, 23);

        if (objectSpriteRenderer.sprite.name.Equals("Last_Card_Trump"))
        {
            callOutToSpeechBubble("Team_1_Player_1", "Last Card");
            activateSpeechBubble(team1Player1SpeechBubble, team1Player1SpeechBubbleText, "Last Card");
            List<Card> playerTrumpCards = ThuneeUtility.getCardsHeldByPlayer(playerWithTokenToCardMapper, thuneeGameState.getPlayerWithTokenKeepingTrump());
            ThuneeRulesEngine.updateTrumpCardSelected(thuneeGameState, retrieveCardInstanceFromSpriteName(playerTrumpCards[5].getCardName()));
        } else
        {
            ThuneeRulesEngine.updateTrumpCardSelected(thuneeGameState, retrieveCardInstanceFromSpriteName(gameObjectToDrag.GetComponent<SpriteRenderer>().sprite.name));
        }

        updateTrumpCardSelectedBy();
        thuneeGameState.updateToNextPlayer(thuneeGameState.getPlayerWithTokenKeepingTrump());
        haveAllCardsBeenPassedOutToPlayers = true;
        doesAnyoneWantToMakeAnyCalls = true;
    }

    /* Show the trump card when first card is played. */
    private void showTrumpCard()
    {
        // Update calls this while exactly one card is in the round, revealing the chosen trump
        // once play has begun.
        GameObject cardGameObject = GameObject.FindGameObjectWithTag("CardSelectedForTrump");
        cardGameObject.GetComponent<SpriteRenderer>().sprite = getCardSpriteFromCardName(thuneeGameState.getCardSelectedForTrump().getCardName());
    }

    /// <summary>
    /// Same flow as the human's choice: deal the rest, take the rules engine's pick (or the
    /// keeper's sixth card for "Last_Card_Trump"), then start play.
    /// </summary>
    private void updateTrumpCardSelectedByAI()
    {
        passOutCards(ThuneeUtility.cardOrderForThunee, 16, 23);
        
        GameObject cardGameObjectSelectedForTrump = GameObject.FindGameObjectWithTag("CardSelectedForTrump");
        string trumpCardToBeSelected = thuneeRulesEngine.getCardSelectedForTrumpByAI(playerWithTokenToCardMapper, thuneeGameState);

        if (trumpCardToBeSelected.Equals("Last_Card_Trump"))
        {
            List<Card> playerTrumpCards = ThuneeUtility.getCardsHeldByPlayer(playerWithTokenToCardMapper, thuneeGameState.getPlayerWithTokenKeepingTrump());
            ThuneeRulesEngine.updateTrumpCardSelected(thuneeGameState, retrieveCardInstanceFromSpriteName(playerTrumpCards[5].getCardName()));
        } else
        {
            ThuneeRulesEngine.updateTrumpCardSelected(thuneeGameState, retrieveCardInstanceFromSpriteName(trumpCardToBeSelected));
        }

        updateTrumpCardSelectedBy();
        thuneeGameState.updateToNextPlayer(thuneeGameState.getPlayerWithTokenKeepingTrump());
        haveAllCardsBeenPassedOutToPlayers = true;
        doesAnyoneWantToMakeAnyCalls = true;
    }

    /// <summary>
    /// A positive call value names the bidder and the amount; otherwise only the keeper who chose
    /// trump is named.
    /// </summary>
    private void updateTrumpCardSelectedBy()
    {
        Text trumpCardSelectedText = GameObject.FindGameObjectWithTag("TrumpCardSelectedText").GetComponent<Text>();

        if (thuneeGameState.getTrumpCallValue() > 0)
        {
            trumpCardSelectedText.text = playerNames[playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getPlayerWithTokenKeepingTrump())] + " called " + thuneeGameState.getTrumpCallValue() + " to Trump";
        } else
        {
            trumpCardSelectedText.text = "Trump card selected by " + playerNames[playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getPlayerWithTokenKeepingTrump())];
        }
    }

    /// <summary>
    /// Linear search of the active sprite set by name. Returns null when no sprite matches.
    /// </summary>
    private Sprite getCardSpriteFromCardName(string cardName)
    {
        Sprite spriteReturned = null;
        bool isTheRightCard = false;
        byte indexForCardSprites = 0;

        while (!isTheRightCard && indexForCardSprites < CardSprites.Count)
        {
            if (CardSprites[indexForCardSprites].name.Equals(cardName))
            {
                spriteReturned = CardSprites[indexForCardSprites];
                isTheRightCard = true;
            } else
            {
                indexForCardSprites++;
            }
        }
        return spriteReturned;
    }

    /// <summary>
    /// Green while the dragged card is inside the play area, grey outside, as drop feedback.
    /// </summary>
    private void updateColorOfPlayableAreaCard(SpriteRenderer objectSpriteRenderer)
    {
        if (gameObjectToDrag.transform.position.x > x1 &&
            gameObjectToDrag.transform.position.x < x2 &&
            gameObjectToDrag.transform.position.y > y1 &&
            gameObjectToDrag.transform.position.y < y2)
        {
            objectSpriteRenderer.color = Color.green;
        }
        else
        {
            objectSpriteRenderer.color = Color.gray;
        }
    }

    /// <summary>
    /// Keeps the grab offset so the card stays under the same point of the finger. z -5 and sorting
    /// order 6 lift it above the hand while dragging.
    /// </summary>
    private void updateCardBeingDragged()
    {
        v3target = touchWorldPos - offset;
        gameObjectToDrag.transform.position = new Vector3(v3target.x, v3target.y, -5f);
        gameObjectToDrag.GetComponent<SpriteRenderer>().sortingOrder = 6;

        updateColorOfPlayableAreaCard(gameObjectToDrag.GetComponent<SpriteRenderer>());
        rearrangeCardsIfPossible();
    }

    /// <summary>
    /// Dragging over another card in the human's hand swaps slots. The other card moves to the
    /// dragged card's home, and that card's old position becomes the new home, so a drop outside
    /// the play area lands in the new slot. Only the first card hit is swapped per move.
    /// </summary>
    private void rearrangeCardsIfPossible()
    {
        List<Card> remainingCardsHeldByPlayer = ThuneeRulesEngine.getRemainingCardsHeldByPlayer(thuneeGameState, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken());
        remainingCardsHeldByPlayer.Remove(new Card(gameObjectToDrag.tag));

        Dictionary<string, float[]> cardTagRange = getCoordinatesForEachCard(remainingCardsHeldByPlayer);

        foreach (string cardTag in cardTagRange.Keys)
        {
            GameObject gameObjectOfAnotherCard = GameObject.FindGameObjectWithTag(cardTag);
            Vector3 positionOfAnotherCard = gameObjectOfAnotherCard.transform.position;

            if (gameObjectToDrag.transform.position.x > cardTagRange[cardTag][0] &&
                gameObjectToDrag.transform.position.x < cardTagRange[cardTag][1] &&
                gameObjectToDrag.transform.position.y > cardTagRange[cardTag][2] &&
                gameObjectToDrag.transform.position.y < cardTagRange[cardTag][3])
            {
                gameObjectOfAnotherCard.transform.position = dragObjectOriginal;
                dragObjectOriginal = positionOfAnotherCard;
                break;
            }
        }
    }

    /// <summary>
    /// Each card's hit box runs 0.2 right and 0.2 down from its position. Example: a card at (1.0,
    /// -2.0) covers x (1.0, 1.2) and y (-2.2, -2.0). The locals shadow the play-area constants of
    /// the same names.
    /// </summary>
    private Dictionary<string, float[]> getCoordinatesForEachCard(List<Card> cardsHeldByPlayer)
    {
        Dictionary<string, float[]> gameObjectCardRangeDictionary = new Dictionary<string, float[]>();

        foreach (Card cardHeldByPlayer in cardsHeldByPlayer)
        {
            GameObject gameObjectOfCardHeldByPlayer = GameObject.FindGameObjectWithTag(cardHeldByPlayer.getCardName());
            float x1 = gameObjectOfCardHeldByPlayer.transform.position.x;
            float x2 = gameObjectOfCardHeldByPlayer.transform.position.x + .2f;
            float y1 = gameObjectOfCardHeldByPlayer.transform.position.y - .2f;
            float y2 = gameObjectOfCardHeldByPlayer.transform.position.y;

            gameObjectCardRangeDictionary.Add(cardHeldByPlayer.getCardName(), new float[] { x1, x2, y1, y2 });
        }

        return gameObjectCardRangeDictionary;
    }

    /// <summary>
    /// Slides the last completed trick toward the winning card's seat. Once a card gets within 0.1
    /// of the pile, sliding stops, the trick's objects are destroyed two seconds later, and play
    /// resumes after one second. gameObjectToDrag is cleared so no sweep card can be taken by the
    /// play-area check.
    /// </summary>
    private void translatePileOfCardsToWinningTeam()
    {
        if (translateToWinningTeam)
        {
            gameObjectToDrag = null;
            Vector3 targetPositionOfWinningTeam;

            Card winningCardFromTheLastRound = thuneeRulesEngine.getTheWinningCardInACompletedRound(thuneeGameState, thuneeGameState.getRoundCounter() - 1);
            string player = ThuneeRulesEngine.getThePlayerWithThisCard(winningCardFromTheLastRound, playerPositions, cardToPlayerWithTokenMapper);

            if (player.Equals("Team_1_Player_1"))
            {
                targetPositionOfWinningTeam = targetPositionForTeam1Player1WinningCards;
            }
            else if (player.Equals("Team_1_Player_2"))
            {
                targetPositionOfWinningTeam = targetPositionForTeam1Player2WinningCards;
            }
            else if (player.Equals("Team_2_Player_1"))
            {
                targetPositionOfWinningTeam = targetPositionForTeam2Player1WinningCards;
            }
            else
            {
                targetPositionOfWinningTeam = targetPositionForTeam2Player2WinningCards;
            }

            Card[] cardPlayedForThisRound = thuneeGameState.getCardsPlayedForThisRound(thuneeGameState.getRoundCounter() - 1);

            foreach (Card eachCardPlayed in cardPlayedForThisRound)
            {
                GameObject gameObjectForTheCardPlayedInThisRound = GameObject.FindGameObjectWithTag(eachCardPlayed.getCardName());
                Vector3 cardPlayedCurrentPosition = gameObjectForTheCardPlayedInThisRound.transform.position;

                if (Vector3.Distance(cardPlayedCurrentPosition, targetPositionOfWinningTeam) > 0.1f)
                {
					if (!this.sweepSoundPlayed)
                    {
						this.sweepSoundPlayed = true;
						GetComponent<AudioSource>().PlayOneShot(CardSweepAudioClip);
					}

                    moveGameObjectFromCurrentPositionToTargetPosition(targetPositionOfWinningTeam, cardPlayedCurrentPosition, gameObjectForTheCardPlayedInThisRound);
                }
                else
                {
                    this.translateToWinningTeam = false;
                    destroyCardsPlayedInRoundFromScreen(cardPlayedForThisRound);
					
					StartCoroutine(waitForOneSecondsBeforeAllowingPlay());
                }
            }
        }
    }

    /// <summary>
    /// Moves the chosen card toward the centre each frame. Within 0.1 of the target, the card is
    /// handed to updateCardInPlayArea through gameObjectToDrag, the same path a human drop takes.
    /// </summary>
    private void translateCardsToPlayArea()
    {
        if (translateToCenter)
        {
            translateToWinningTeam = false;

            GameObject gameObjectToTranslate = cardGameObjectForAI;
            Vector3 currentPosition = gameObjectToTranslate.transform.position;

            if (Vector3.Distance(currentPosition, centerTargetPosition) > 0.1f)
            {
                moveGameObjectFromCurrentPositionToTargetPosition(centerTargetPosition, currentPosition, gameObjectToTranslate);
            }
            else
            {
                translateToCenter = false;
                gameObjectToDrag = gameObjectToTranslate;

                if (!playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getCurrentPlayerToken()).Equals("Team_1_Player_1") && haveAllCardsBeenPassedOutToPlayers && canPlayCard && !doesAnyoneWantToMakeAnyCalls)
                {
                    //Processing jodhi and khanuck calls
                    callJodhForAIIfPossible();
                    callDoubleOrKhanuckForAI();
                }

                // Update the card to be played in the centre after calls have been processed to get colour coding right for D/K calls

                updateCardInPlayArea();
            }
        }
    }

    /// <summary>
    /// Moves at a steady speed regardless of distance: each frame covers speed times deltaTime.
    /// Example: 3.2 at 0.02 s per frame is 0.064 units.
    /// </summary>
    private void moveGameObjectFromCurrentPositionToTargetPosition(Vector3 targetPositionOfObject, Vector3 currentPositionOfGameObject, GameObject gameObjectToMove)
    {
        Vector3 direction = targetPositionOfObject - currentPositionOfGameObject;
        direction.Normalize();
        gameObjectToMove.transform.Translate(direction.x * speed * Time.deltaTime,
            direction.y * speed * Time.deltaTime,
            direction.z * speed * Time.deltaTime,
            Space.World);
    }

    /// <summary>
    /// Double tap plays a card; a single tap only records which card was chosen. Taps count only
    /// after all cards are dealt, while play is allowed and no call is pending.
    /// doubleClickStartTime of -1 becomes 0 after Update's +1, so a third quick tap cannot count as
    /// another double tap.
    /// </summary>
    void OnMouseUp()
    {
        //Process double tapping of card first
        if (gameObjectToDrag != null && haveAllCardsBeenPassedOutToPlayers && canPlayCard && !doesAnyoneWantToMakeAnyCalls)
        {
            if (((Time.time - doubleClickStartTime) < .050f && nameOfSpriteSelected.Equals(gameObjectToDrag.GetComponent<SpriteRenderer>().sprite.name)))
            {
                doubleClickStartTime = -1;
                //double clicked
                playCardFromHand(true);
            }
            else
            {
                doubleClickStartTime = Time.time;
                nameOfSpriteSelected = gameObjectToDrag.GetComponent<SpriteRenderer>().sprite.name;
            }
        }
    }

    void OnGUI()
    {
        // Font size is 3% of screen height using integer maths. Example: 1080 * 3 / 100 = 32.
        customGuiStyle.fontSize = Screen.height * 3 / 100;

        // Bidding takes priority over everything else. The window names the bidder and the seconds
        // left, and the latch makes sure the decision starts once per bidder.
        if (canWeShowCallToTrumpWindow)
        {
            if (playerPositions.getPlayerThatIsHoldingThisToken(ThuneeRulesEngine.getOpposingTeamPlayerTokens(thuneeGameState.getPlayerWithTokenKeepingTrump())[opposingTeamPlayerIndex]).Equals("Team_1_Player_1"))
            {
                callToTrumpWindow = GUI.Window(0, callToTrumpWindow, emptyChildWindowFunction, "Call to Trump? " + this.secondsToWait + " second(s) remaining.", customGuiStyle);
            } else
            {
                callToTrumpWindow = GUI.Window(0, callToTrumpWindow, emptyChildWindowFunction, playerNames[playerPositions.getPlayerThatIsHoldingThisToken(ThuneeRulesEngine.getOpposingTeamPlayerTokens(thuneeGameState.getPlayerWithTokenKeepingTrump())[opposingTeamPlayerIndex])] + " has " + this.secondsToWait + " second(s) to call for Trump.", customGuiStyle);
            }

            if (canTheNextPlayerCallForTrump)
            {
                canTheNextPlayerCallForTrump = false;
                decidingWhetherToCallForTrump();
            }
        }
        else if(thuneeGameState != null)
        {
            activatePlay();

            if (showGenericPopupWindow)
            {
                callToTrumpWindow = GUI.Window(0, callToTrumpWindow, emptyChildWindowFunction, messageForPopupWindow + " " + this.secondsToWait + " second(s) remaining...", customGuiStyle);
            } else if (showGenericPopupWindowWithoutCountdown)
            {
                callToTrumpWindow = GUI.Window(0, callToTrumpWindow, emptyChildWindowFunction, messageForPopupWindow, customGuiStyle);
            }
        }
    }

	void Update(){
        // Per-frame order: trump display, bubble hiding, mouse-up double tap, Escape to leave,
        // centre animation, trick sweep, and then touch input. Mouse input only supports double
        // tap; dragging needs touches.
        if (thuneeGameState != null && thuneeGameState.getNumberOFCardsPlayedInRound() == 1)
        {
            showTrumpCard();
        }

        if (removeSpeechBubble)
        {
            StartCoroutine(TimeDelayOnSpeechBubbles());
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Adds one second to the stored tap time before OnMouseUp checks it. This widens the
            // double-tap window, as traced in the doubleClickStartTime field comment.
            doubleClickStartTime += 1;
            OnMouseUp();
        }
        
        if (Input.GetKeyDown(KeyCode.Escape))
            ButtonBack();

        translateCardsToPlayArea();
        translatePileOfCardsToWinningTeam();
        
        foreach (Touch touch in Input.touches) {
			switch (touch.phase) {
				
				case TouchPhase.Began:
					//grab drag object                
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
					// Picking uses a 3D physics raycast, so cards need 3D colliders to be
					// touchable.
					if (Physics.Raycast(ray, out hit)) {
						gameObjectToDrag = hit.collider.gameObject;
						positionSet = gameObjectToDrag.GetComponent<PositionSetting>();
						dragObjectOriginal = gameObjectToDrag.transform.position;
						touchWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
						offset = touchWorldPos - dragObjectOriginal;

                        SpriteRenderer cgSpriteRenderer = gameObjectToDrag.GetComponent<SpriteRenderer>();
                        // Dragging starts only when play is on and the rules engine allows this
                        // card for this player. Other cards flash red, except trump options, which
                        // stay selectable by tap.
                        if (canPlayCard && thuneeRulesEngine.allowedToSelectCard(cgSpriteRenderer, thuneeGameState, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper, playerPositions, isTutorialMode))
                        {
                            draggingMode = true;
                        } else if (!gameObjectToDrag.tag.Equals("TrumpCard"))
                        {
                            cgSpriteRenderer.color = Color.red;
                        }
					} else {
						gameObjectToDrag = null;
					}
					break;
				
				case TouchPhase.Moved:
					// Drag the object
					if (draggingMode) {
						touchWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
                        updateCardBeingDragged();
					}
					break;
				
				case TouchPhase.Ended:
					// Ending the touch stops dragging and lets cardUpdate decide between trump
					// selection, playing the card and snapping it back.
					draggingMode = false;
                    cardUpdate();
					break;
			}
		}
	}
}
