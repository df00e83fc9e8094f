/*
 * Runs the on-screen table for a four-player networked Thunee match: it deals and draws cards,
 * runs trump calling and selection, Jodhi, Double, Khanuck, Thunee and four-ball calls, animates
 * played cards, and keeps each team's ball-card score piles. The host alone holds the deal state
 * (multiplayerGameState) and the match state, shuffles, deals, judges each round and sends results
 * through ThuneeMultiplayerManager; the public static methods redraw the screen on any device and
 * guard every state change with isTheHost. Static handlers cannot start coroutines, so they raise
 * static flags that Update turns into coroutines or per-frame animations on the next frame. A deal
 * runs from SetupThuneeBoard through resetGameStateAndDealCards, trump calling, play by touch drag
 * and round sweeps to processingGameCompleted and processTeamThatWonTheMatch, which either queues
 * a redeal or ends the match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace Assets.Scripts.Multiplayer
{  
    /// <summary>
    /// Start copies the inspector-assigned assets below into static fields, and most of the logic
    /// lives in static methods that read those copies, so no static drawing or sound code works
    /// until Start has run. Instance methods are reached from Update, from the coroutines it starts
    /// and from UI button handlers.
    /// </summary>
    class MultiplayerGuiScript : MonoBehaviour
    {

        /// <summary>
        /// Inspector-assigned assets. Start copies the sounds into the my* statics and picks either
        /// the Standard or the ThuneeLeague sprite set by deck preference; the chosen ball-card
        /// list is read at indexes 0 to 3 by createBallCards.
        /// </summary>
        public  AudioClip PassingOutCardsAudioClip;
		public  AudioClip PlaceCardInCenterAudioClip;
		public  AudioClip PressButtonSoundAudioClip;
		public  AudioClip TeamWinsMatchAudioClip;
        public  List<Sprite> StandardBallCardSprites = new List<Sprite>();
        public  List<Sprite> StandardCardSprites = new List<Sprite>();
        public  Sprite StandardCardBackSprite = new Sprite();
        public  Sprite StandardUnknownSprite = new Sprite();     
        public  List<Sprite> ThuneeLeagueBallCardSprites = new List<Sprite>();
        public  List<Sprite> ThuneeLeagueCardSprites = new List<Sprite>();
        public  Sprite ThuneeLeagueCardBackSprite = new Sprite();
        public  Sprite ThuneeLeagueUnknownSprite = new Sprite();
        public  Sprite DealerChipSprite = new Sprite();
		public Canvas GenericButtonCanvas = new Canvas();
        public Canvas ButtonCanvasForJodhiCalls = new Canvas();
        public  AudioClip CardChoiceAudioClip;
        public  AudioClip CardSweepAudioClip;
		
		/// <summary>
		/// Static copies of the clips and of this object's AudioSource, set in Start, so static
		/// handlers can play sounds without an instance reference.
		/// </summary>
		public  static AudioClip myPassingOutCardsAudioClip;
		public  static AudioClip myPlaceCardInCenterAudioClip;
		public  static AudioClip myPressButtonSoundAudioClip;
		public  static AudioClip myTeamWinsMatchAudioClip;
        public  static AudioClip myCardChoiceAudioClip;
        public  static AudioClip myCardSweepAudioClip; 
		public static AudioSource _audioSource;

        /// <summary>
        /// Sprites of the deck style chosen in Start. getCardSpriteFromCardName matches card names
        /// against myCardSprites by sprite name, so a card name with no sprite of exactly that name
        /// is drawn with no sprite.
        /// </summary>
        private static List<Sprite> myCardSprites;
        private static List<Sprite> myBallCardSprites;
        public static Sprite myCardBackSprite;
        private static Sprite myUnknownSprite;
        private static Sprite myDealerChipSprite;      
        private static Canvas myGenericButtonCanvas;
        private static Canvas myButtonCanvasForJodhiCalls;
        
        /// <summary>
        /// Copied to myEmojiSprites in Start; enableEmojiDisplay picks the sprite whose name equals
        /// the received emoji tag.
        /// </summary>
        public  List<Sprite> emojiSprites;
        private static GameObject emojiCanvas;
        private static GameObject emojiPanel;
        private static List<Sprite> myEmojiSprites;

        private static GameObject playAgainCanvas;
        /// <summary>
        /// Scores across the whole match. The host replaces it in SetupThuneeBoard for each new
        /// match, and createMultiplayerGameState snapshots its ball-card counts at each deal so
        /// processTeamThatWonTheMatch can see which team gained.
        /// </summary>
        private static MultiplayerMatchState thuneeMultiplayerMatchState = new MultiplayerMatchState();
        /// <summary>
        /// State of the current deal, held authoritatively on the host. createMultiplayerGameState
        /// builds a new object every deal; Update's host branch skips round processing while it is
        /// still null, and the new reference is what re-arms the once-per-deal trump display in
        /// displayTrumpCardSelectedForThuneeCall.
        /// </summary>
        public static MultiplayerGameState multiplayerGameState;
        private ThuneeRulesEngine thuneeRulesEngine = ThuneeRulesEngine.getInstanceOfThuneeRulesEngine();
        public static MultiplayerGameState sInstanceMultiplayerGameState
        {
            get { return multiplayerGameState; }
            set { multiplayerGameState = value; }
        }

        /// <summary>
        /// Maps player names to seating tokens and tracks the dealer; displayDealerChip is given
        /// the token-D player, and processTeamThatWonTheMatch moves the dealer on.
        /// </summary>
        public static MultiplayerPlayerPositions playerPositions = new MultiplayerPlayerPositions();

        public static MultiplayerPlayerPositions sInstanceMultiplayerPlayerPositions
        {
            get { return playerPositions; }
        } 

        /// <summary>
        /// Built in Start from the standard sprites whatever the deck preference; initialiseGame
        /// draws a freshly shuffled list from it at every deal.
        /// </summary>
        public static ThuneeDeck thuneeDeck;
        /// <summary>
        /// Shuffled deck of the current deal. updateCardsMappedToEachPlayer reads indexes 0 to 23,
        /// so the shuffled list needs at least 24 cards.
        /// </summary>
        private static List<Card> cardDeck = new List<Card>();
        /// <summary>
        /// Host-only lookups rebuilt by initialiseGame and filled by updateCardsMappedToEachPlayer.
        /// Their formats differ: cardToPlayerWithTokenMapper maps a card name to a value like
        /// Player_With_Token_A_1, while playerWithTokenToCardMapper is keyed like
        /// Player_With_Token_A1, with no underscore before the count.
        /// </summary>
        private static Dictionary<string, string> cardToPlayerWithTokenMapper;
        private static Dictionary<string, Card> playerWithTokenToCardMapper;
        /// <summary>
        /// This device's six cards in dealt order. Indexes 0 to 3 are drawn at the deal and 4 to 5
        /// after trump is chosen; the first four feed the trump selection screen and the last one
        /// is the Last_Card_Trump choice. A card's playable flag is cleared once it is played.
        /// </summary>
        private static List<Card> myCards;
        public static List<Card> MyCards
        {
            get { return myCards; }
            set { myCards = value; }
        }
        /// <summary>
        /// Cards drawn with scaleDownCards get 0.065; a card placed in the centre, played here or
        /// arriving from another player, is enlarged to 0.08.
        /// </summary>
        private static Vector3 scaledDownVector = new Vector3(
            0.065f, 0.065f, 1.0f);

        private static Vector3 scaledUpVector = new Vector3(
            0.08f, 0.08f, 1.0f);
        private const string CARD_PREFAB_PATH = "Prefabs/Card";
        private static List<GameObject> cardGameObjects = new List<GameObject>();
        public GUIStyle customGuiStyle = new GUIStyle();
        Rect statusBar;
        private const string TRUMP_CANVAS = "TrumpCanvas";
        private const string TRUMP_CARD_PREFAB_PATH = "Prefabs/TrumpCard";
        /// <summary>
        /// Every card on the trump selection screen carries this tag, which is how cardUpdate tells
        /// a trump choice from a card being played.
        /// </summary>
        private const string TRUMP_CARD_TAG = "TrumpCard";
        private const string DEALER_CHIP_PREFAB_PATH = "Prefabs/DealerChip";

        /// <summary>
        /// Gate on dragging cards and on the Jodhi and Double/Khanuck buttons. It is cleared by
        /// waitBeforeSweepingCardsAway, processEndOfThuneeRound and the host's deal, and set again
        /// by waitBeforeAllowingPlay one second after a sweep finishes.
        /// </summary>
        public static bool canPlayCard = false;
        public static bool myTurn = false;
        /// <summary>
        /// Player name, not participant id, whose turn it is; set by UpdateTheCurrentPlayersTurn
        /// and compared with this device's player name to enable buttons and dragging.
        /// </summary>
        public static string currentPlayersTurn;
        /// <summary>
        /// While true, Update calls translatePileOfCardsToWinningTeam every frame;
        /// waitBeforeSweepingCardsAway sets it after its delay and the sweep clears it once all
        /// four cards have arrived.
        /// </summary>
        public static bool translateToWinningTeam;
        /// <summary>
        /// Lets static code request a sweep: Update clears it and starts
        /// waitBeforeSweepingCardsAway(3).
        /// </summary>
        public static bool enableTranslateToWinningTeamCoroutine;
        /// <summary>
        /// Card travel speed in world units per second for
        /// moveGameObjectFromCurrentPositionToTargetPosition; at 60 frames per second each frame
        /// moves a card 3.2 / 60 ≈ 0.053 units.
        /// </summary>
        public static float speed = 3.2f;
        public static bool processThuneeMatch;
        /// <summary>
        /// Centre slot the other player's card travels to; playCardFromHand sets it from that
        /// player's seat on this screen.
        /// </summary>
        private static Vector3 centerTargetPosition = new Vector3(0, 0, 0);
        /// <summary>
        /// Trump card name, stored on every device by displayTrumpSelected or
        /// updateTrumpCardWhenPlayerCalledThunee and drawn face up by
        /// showTheTrumpCardThatWasSelected.
        /// </summary>
        private static String selectedTrumpCard;
        /// <summary>
        /// Host-side index into the two opposing-team tokens during trump calling: 0 asks the first
        /// player, 1 the second, and 2 means both passed. Reset to 0 at each deal and after each
        /// raise.
        /// </summary>
        private static int opposingTeamPlayerIndex = 0;
        /// <summary>
        /// Running count of cards placed on the table: each placed card takes the next sortingOrder
        /// so it draws above earlier ones, and showTheTrumpCardThatWasSelected reveals trump only
        /// once it is at least 1.
        /// </summary>
        private static int counterForCardsPlayed = 0;
        /// <summary>
        /// The four cards of the last completed round; the sweep finds their scene objects through
        /// their card-name tags.
        /// </summary>
        public static Card[] cardsPlayedInRound = new Card[4];
        /// <summary>
        /// Keeps the sweep sound to once per sweep rather than once per frame;
        /// waitBeforeAllowingPlay resets it.
        /// </summary>
        private bool sweepSoundPlayed = false;
        /// <summary>
        /// Raised by static code; Update turns it into a five-second wait that then invokes
        /// handleNoCallsForThunee by name.
        /// </summary>
        public static bool enableCountdownTimerForThuneeCallsCoroutine = false;
        #region Variables for Dragging

        /// <summary>
        /// Object hit by the current touch. It is null when the raycast misses and is cleared after
        /// a trump choice, at the start of each sweep frame and in DestroyObjects, so a touch end
        /// does not act on a stale object.
        /// </summary>
        private static GameObject gameObjectToDrag;
        private PositionSetting positionSet;
        /// <summary>
        /// True only when the touched card passed the turn and card checks at touch start; only
        /// then do Moved events drag it.
        /// </summary>
        private bool draggingMode = false;
        /// <summary>
        /// Offset from the card's position to the touch point, kept so the card does not jump to
        /// sit centred under the finger.
        /// </summary>
        private Vector3 offset;
        private Vector3 v3target;
        private Vector3 touchWorldPos;
        /// <summary>
        /// Slot the dragged card returns to if dropped outside the play area;
        /// rearrangeCardsIfPossible replaces it with the slot of a card it swaps with.
        /// </summary>
        private Vector3 dragObjectOriginal;
        private RaycastHit hit;

        /// <summary>
        /// Bounds of the central play area: a card is played when x and y are both strictly between
        /// -0.6 and 0.6, so (0.5, -0.2) counts and (0.6, 0) does not.
        /// </summary>
        private const float x1 = -0.6f;
        private const float x2 = 0.6f;
        private const float y1 = -0.6f;
        private const float y2 = 0.6f;

        #endregion
        /// <summary>
        /// Tags of the face-down backings under each team's ball-card pile; createBallCards builds
        /// the piles only when one of these is missing.
        /// </summary>
        private const string team1Cardback = "Team1_CardBack";
        private const string team2Cardback = "Team2_CardBack";
        private const string spritesGamebg = "Sprites/MultiplayerBG";
        /// <summary>
        /// The one card currently gliding from another player's seat to the centre; each
        /// playCardFromHand call points it at the newest card.
        /// </summary>
        private static GameObject cardGameObjectForOtherPlayer;
        /// <summary>
        /// Raised by static code when a new deal is due; Update turns it into
        /// waitTimeBeforeDealingAgain, which redeals after five seconds.
        /// </summary>
        private static bool dealAgainTrigger;
        /// <summary>
        /// While true, Update moves cardGameObjectForOtherPlayer toward centerTargetPosition each
        /// frame.
        /// </summary>
        private static bool translateToCenter;
        private static GameObject backgroundGameObject;
        
        public static MultiplayerGuiLoad guiLoad;

        /// <summary>
        /// Set when this device's player may call for trump; Update clears it and shows the Call to
        /// Trump buttons, because decidingWhetherToCallForTrump is an instance method.
        /// </summary>
        public static bool canTheNextPlayerCallForTrump = false;
        /// <summary>
        /// Per-seat bubbles, lights and emoji displays, looked up by tag in Start; this device's
        /// own player always sits at Bottom_Player.
        /// </summary>
        private static GameObject bottomPlayerSpeechBubble;
        private static GameObject topPlayerSpeechBubble;
        private static GameObject rightPlayerSpeechBubble;
        private static GameObject leftPlayerSpeechBubble;

        private static GameObject bottomPlayerLight;
        private static GameObject rightPlayerLight;
        private static GameObject leftPlayerLight;
        private static GameObject topPlayerLight;

        private static GameObject bottomPlayerEmoji;
        private static GameObject rightPlayerEmoji;
        private static GameObject leftPlayerEmoji;
        private static GameObject topPlayerEmoji;

        private static Text bottomPlayerSpeechBubbleText;
        private static Text topSpeechBubbleText;
        private static Text rightPlayerSpeechBubbleText;
        private static Text leftSpeechBubbleText;

        private static Text genericButtonText;
        private static Text genericButtonText2;
        private static GameObject genericButton2;
        private static Sprite playerOneSprite;

        /// <summary>
        /// Name of the player who won the last round; the host sets it before sweeping, and
        /// translatePileOfCardsToWinningTeam reads it to pick the pile position on this screen.
        /// </summary>
        public static string playerWithTheWinningCard;
        private static GameObject StatusBarGameObject;
        public static Text StatusBarText;

        /// <summary>
        /// Handle of the running waitBeforeProcessingResults, kept so a four-ball claim can stop it
        /// through enableStopCoroutine before the deal is scored.
        /// </summary>
        IEnumerator coroutine;
        /// <summary>
        /// Flags that let static methods control coroutines, which need the instance: on the frame
        /// after each is raised, Update stops all coroutines, stops the stored one, or starts
        /// waitBeforeProcessingResults.
        /// </summary>
        private static bool enableStopCoroutine;
        private static bool enableStopAllCoroutines;
        private static bool enableStartCoroutine;
        /// <summary>
        /// Game-state object for which the Thunee trump was last shown; compared by reference in
        /// displayTrumpCardSelectedForThuneeCall.
        /// </summary>
        private static MultiplayerGameState gameStateWithTheThuneeTrumpShown;
        
		
        public static MultiplayerMessageHelper multiplayerMessageHelper;

        void Start ()
        {
			PlayerPreferencesUtility.updateSoundAccordingToPreference();

            // If no active object carries a tag, FindGameObjectWithTag returns null and the
            // following member access throws; the same holds for every lookup in Start.
            StatusBarGameObject = GameObject.FindGameObjectWithTag("StatusBarText");
            StatusBarText = StatusBarGameObject.GetComponent<Text>();
            StatusBarText.text = "Invite friends to play or check your inbox for any expected invitations.";
            fixAspectRatioAccordingToScreenDimensions();
            // Keeps the display on while waiting through other players' turns, when there may be
            // no touch input for a long time.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            statusBar = new Rect(0, Screen.height - Screen.height / 10f, Screen.width / 6.5f, Screen.height * 0.0952381f);
            // The deck is built from the standard sprites whatever the preference; only the
            // sprites drawn on screen follow the preference chosen below.
            thuneeDeck = new ThuneeDeck(StandardCardSprites);
            
            

            backgroundGameObject = GameObject.FindGameObjectWithTag("Background");
            // Preference 0 picks the standard set; any other value picks the ThuneeLeague set.
            if (PlayerPreferencesUtility.getDeckPrefValue() == 0)
            {
                myCardSprites = StandardCardSprites;
                myCardBackSprite = StandardCardBackSprite;
                myBallCardSprites = StandardBallCardSprites;
                myUnknownSprite = StandardUnknownSprite;
            }
            else
            {
                myCardSprites = ThuneeLeagueCardSprites;
                myCardBackSprite = ThuneeLeagueCardBackSprite;
                myBallCardSprites = ThuneeLeagueBallCardSprites;
                myUnknownSprite = ThuneeLeagueUnknownSprite; 
            }
            myDealerChipSprite = DealerChipSprite;
            // MultiplayerGuiLoad must sit on this same GameObject; setupGuiScreen and
            // displayPlayersHand draw names, avatars, labels and the trump card back through it.
            guiLoad = gameObject.GetComponent<MultiplayerGuiLoad>();


            #region Generic Button Setup
            myGenericButtonCanvas = GenericButtonCanvas;
            myButtonCanvasForJodhiCalls = ButtonCanvasForJodhiCalls;

            #endregion 
            
            #region Player Speech Bubble Set-up
            bottomPlayerSpeechBubble = GameObject.FindGameObjectWithTag("SpeechBubbleTeam1Player1");
            topPlayerSpeechBubble = GameObject.FindGameObjectWithTag("SpeechBubbleTeam1Player2");
            rightPlayerSpeechBubble = GameObject.FindGameObjectWithTag("SpeechBubbleTeam2Player1");
            leftPlayerSpeechBubble = GameObject.FindGameObjectWithTag("SpeechBubbleTeam2Player2");

            // Bubbles start hidden; only activateSpeechBubble shows one.
            bottomPlayerSpeechBubble.GetComponent<Renderer>().enabled = false;
            topPlayerSpeechBubble.GetComponent<Renderer>().enabled = false;
            rightPlayerSpeechBubble.GetComponent<Renderer>().enabled = false;
            leftPlayerSpeechBubble.GetComponent<Renderer>().enabled = false;
            #endregion
            #region Player Lights
            bottomPlayerLight = GameObject.FindGameObjectWithTag("Bottom_Player_Light");
            rightPlayerLight = GameObject.FindGameObjectWithTag("Right_Player_Light");
            leftPlayerLight = GameObject.FindGameObjectWithTag("Left_Player_Light");
            topPlayerLight = GameObject.FindGameObjectWithTag("Top_Player_Light");
            bottomPlayerLight.GetComponent<Light>().enabled = false;
            rightPlayerLight.GetComponent<Light>().enabled = false;
            leftPlayerLight.GetComponent<Light>().enabled = false;
            topPlayerLight.GetComponent<Light>().enabled = false;
            #endregion
            #region Player Emoji Set-up
            bottomPlayerEmoji = GameObject.FindGameObjectWithTag("Bottom_Emoji_Display");
            rightPlayerEmoji = GameObject.FindGameObjectWithTag("Right_Emoji_Display");
            leftPlayerEmoji = GameObject.FindGameObjectWithTag("Left_Emoji_Display");
            topPlayerEmoji = GameObject.FindGameObjectWithTag("Top_Emoji_Display");
            #endregion
            #region Text Set-up
            bottomPlayerSpeechBubbleText = GameObject.FindGameObjectWithTag("SpeechBubbleTeam1Player1Text").GetComponent<Text>();
            topSpeechBubbleText = GameObject.FindGameObjectWithTag("SpeechBubbleTeam1Player2Text").GetComponent<Text>();
            rightPlayerSpeechBubbleText = GameObject.FindGameObjectWithTag("SpeechBubbleTeam2Player1Text").GetComponent<Text>();
            leftSpeechBubbleText = GameObject.FindGameObjectWithTag("SpeechBubbleTeam2Player2Text").GetComponent<Text>();

            genericButtonText = GameObject.FindGameObjectWithTag("GenericButtonText").GetComponent<Text>();
            genericButtonText2 = GameObject.FindGameObjectWithTag("GenericButtonText2").GetComponent<Text>();
            genericButton2 = GameObject.FindGameObjectWithTag("GenericButton2");
            // The generic buttons start hidden; activateGenericButtons shows them again with new
            // labels.
            deactivateGenericButtonCanvas();
            myEmojiSprites = emojiSprites;

            // Both canvases are cached before SetActive(false) because FindGameObjectWithTag
            // returns only active objects; these static references are how setupGuiScreen and
            // updateStatusText reach them later.
            emojiCanvas = GameObject.FindGameObjectWithTag("EmojiCanvas");
            emojiPanel = GameObject.FindGameObjectWithTag("EmojiCanvasPanel");
            emojiCanvas.SetActive(false);
            playAgainCanvas = GameObject.FindGameObjectWithTag("PlayAgainCanvas");
            // Shown again by updateStatusText when a team wins the match.
            playAgainCanvas.SetActive(false);
            #endregion

            //Audio Clips

            myPassingOutCardsAudioClip =  PassingOutCardsAudioClip;
			myPlaceCardInCenterAudioClip =  PlaceCardInCenterAudioClip;
			myPressButtonSoundAudioClip =  PressButtonSoundAudioClip;
			myTeamWinsMatchAudioClip = TeamWinsMatchAudioClip;
			myCardChoiceAudioClip = CardChoiceAudioClip;
			myCardSweepAudioClip = CardSweepAudioClip;
			_audioSource = GetComponent<AudioSource>();


            // Objects tagged TempButton and the logger box are hidden at start; the logger box
            // lookup throws if no active object carries its tag.
            GameObject[] tempObjects = GameObject.FindGameObjectsWithTag("TempButton");
            foreach (GameObject gob in tempObjects)
            {
                gob.SetActive(false);
            }
            GameObject.FindGameObjectWithTag("LogggerInfoBox").SetActive(false);
        }

        /// <summary>
        /// Letterboxes or pillarboxes the parent camera to a 16:9 viewport. On a 4:3 screen
        /// windowAspect is 1.333 and scaleHeight 1.333 / 1.778 = 0.75, so the viewport is full
        /// width, 0.75 high and starts at y = 0.125. On a 21:9 screen (2.333) scaleHeight is
        /// 1.3125, scalewidth ≈ 0.762 and x ≈ 0.119. An exact 16:9 screen takes the else branch
        /// with a full viewport.
        /// </summary>
        private void fixAspectRatioAccordingToScreenDimensions()
        {
            float targetAspect = 16.0f / 9.0f;
            float windowAspect = (float)Screen.width / (float)Screen.height;
            float scaleHeight = windowAspect / targetAspect;
            Camera camera = GetComponentInParent<Camera>();
            if (scaleHeight < 1.0f)
            {  
                Rect rect = camera.rect;

                rect.width = 1.0f;
                rect.height = scaleHeight;
                rect.x = 0;
                rect.y = (1.0f - scaleHeight) / 2.0f;
                camera.rect = rect;
            }
            else 
            {
                float scalewidth = 1.0f / scaleHeight;

                Rect rect = camera.rect;

                rect.width = scalewidth;
                rect.height = 1.0f;
                rect.x = (1.0f - scalewidth) / 2.0f;
                rect.y = 0;
                camera.rect = rect;
            }
        }
        #region Methods for Thunee Board Set-up

        /// <summary>
        /// Starts a new match on this device: removes old cards and the dealer chip, switches to
        /// the table, then on the host alone replaces the match scores and deals. Other devices get
        /// their hands by message from the host. invokePlayGameAgainDecision triggers this through
        /// messageOutToAll_SetupThuneeBoard once every player agrees.
        /// </summary>
        public static void SetupThuneeBoard() 
        {
            ThuneeMultiplayerManager.UpdateInfoLog("Setting up Thunee Board");
            DestroyObjects();
            setupGuiScreen();
            multiplayerMessageHelper = new MultiplayerMessageHelper(ThuneeMultiplayerManager.GetOtherThuneePlayers());

            if (ThuneeMultiplayerManager.isTheHost())
            {
                ThuneeMultiplayerManager.UpdateInfoLog("I am the host");
                thuneeMultiplayerMatchState = new MultiplayerMatchState();
                resetGameStateAndDealCards();
            }
            ThuneeMultiplayerManager.UpdateInfoLog("I am " + ThuneeMultiplayerManager.GetSelf().DisplayName);
            StatusBarText.text = "Get ready to play!";
        }

        /// <summary>
        /// Each tag lookup returns a single active object, so this removes at most one object per
        /// card sprite name, plus one dealer chip.
        /// </summary>
        private static void DestroyObjects()
        {
            //Destroy the cards
            foreach (Sprite cardSprite in myCardSprites)
            {
                var card = GameObject.FindGameObjectWithTag(cardSprite.name);
                Destroy(card);
            }

            var dealerChip = GameObject.FindGameObjectWithTag(myDealerChipSprite.name);
            Destroy(dealerChip);
            // Clears the drag target so a touch ending after these objects are destroyed does not
            // act on a destroyed card.
            gameObjectToDrag = null;
        }

        public static void deactivateGenericButtonCanvas()
        {
            myGenericButtonCanvas.enabled = false;
        }

        /// <summary>
        /// Shows the two-button canvas with the given labels; a second label equal to string.Empty
        /// hides the second button, though each caller shown passes two labels.
        /// genericButtonProcessor dispatches on these label texts, so the strings here and there
        /// must match exactly.
        /// </summary>
        private static void activateGenericButtons(string genericButtonTextString, string genericButtonText2String)
        {
            myGenericButtonCanvas.enabled = true;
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

        /// <summary>
        /// Both generic buttons call this with their own identity: "GenericButton" means the first
        /// button, any other value the second. It reads the label currently on that button, so one
        /// pair of buttons serves the trump, Double/Khanuck and Thunee prompts.
        /// </summary>
        public void genericButtonProcessor(string whichGenericButtonAmI)
        {
            Text whichButtonWasClicked;
            if (whichGenericButtonAmI.Equals("GenericButton"))
            {
                whichButtonWasClicked = genericButtonText;
            }
            else
            {
                whichButtonWasClicked = genericButtonText2;
            }
            
            // Trump answers go to the host only, which picks the next player to ask in
            // invokeCallDecision; Double and Khanuck are sent to all players.
            if (whichButtonWasClicked.text.Equals("Call to Trump"))
            {
                GetComponent<AudioSource>().PlayOneShot(PressButtonSoundAudioClip);
                ThuneeMultiplayerManager.messageOutToHost_CallForTrumpDecision("Yes");
            }
            else if (whichButtonWasClicked.text.Equals("Don't call to Trump"))
            {
                GetComponent<AudioSource>().PlayOneShot(PressButtonSoundAudioClip);
                ThuneeMultiplayerManager.messageOutToHost_CallForTrumpDecision("No");
            }
            else if(whichButtonWasClicked.text.Equals("Call Double"))
            {
                GetComponent<AudioSource>().PlayOneShot(PressButtonSoundAudioClip);
                ThuneeMultiplayerManager.messageOutToAll_CallForDoubleOrKhanuck("Call Double");
            }
            else if (whichButtonWasClicked.text.Equals("Call Khanuck"))
            {
                GetComponent<AudioSource>().PlayOneShot(PressButtonSoundAudioClip);
                ThuneeMultiplayerManager.messageOutToAll_CallForDoubleOrKhanuck("Call Khanuck");
            }
            else if (whichButtonWasClicked.text.Equals("Call Thunee"))
            {
                GetComponent<AudioSource>().PlayOneShot(PressButtonSoundAudioClip);
                // Thunee is raised by participant id; CallThunee turns it into this player's name
                // before messaging.
                CallThunee(ThuneeMultiplayerManager.GetSelf().ParticipantId);
            }
            else if(whichButtonWasClicked.text.Equals("Do not call Thunee"))
            {
                GetComponent<AudioSource>().PlayOneShot(PressButtonSoundAudioClip);
                // Declining Thunee only hides the buttons here; if no one calls, the host's
                // five-second countdown ends the prompt through handleNoCallsForThunee.
                deactivateGenericButtonCanvas();
            }
        }

        /// <summary>
        /// Four-ball button handler: hides the button, shows this player's call in every bubble,
        /// then sends the claim so every device runs handleFourBallClaim, where only the host
        /// judges it.
        /// </summary>
        public void FourBall()
        {
			_audioSource.PlayOneShot(myPressButtonSoundAudioClip);
            GameObject.FindGameObjectWithTag("4BallCanvas").GetComponent<Canvas>().enabled = false;
            string myPlayer = MultiplayerRulesEngine.getPlayerByParticipantId(ThuneeMultiplayerManager.GetSelf().ParticipantId, ThuneeMultiplayerManager.GetThuneePlayers());
            ThuneeMultiplayerManager.messageOutToAll_CallOutSpeechBubble(myPlayer, "Four balled!!!");

            ThuneeMultiplayerManager.messageOutToAll_FourBallClaim(myPlayer);
        }

        /// <summary>
        /// Hides the four-ball button on every device. On the host, only the first claim of a deal
        /// is judged, guarded by HasFourBallBeenCalled. A claim stands when the opposing team
        /// played an illegal card or made an illegal call, and the claiming team is scored 4;
        /// otherwise the opposing team is scored 4 for the false claim. Either way the deal is
        /// settled at once through processTeamThatWonTheMatch.
        /// </summary>
        public static void handleFourBallClaim(string playerWhoClaimedFourBall)
        {
            GameObject.FindGameObjectWithTag("4BallCanvas").GetComponent<Canvas>().enabled = false;
            if (ThuneeMultiplayerManager.isTheHost() && !multiplayerGameState.HasFourBallBeenCalled)
            {
                multiplayerGameState.HasFourBallBeenCalled = true;
                // Stops the ten-second waitBeforeProcessingResults if it is running, so a deal
                // settled by four-ball is not scored a second time when that wait ends.
                enableStopCoroutine = true;
                if (MultiplayerRulesEngine.didOpposingTeamPlayAnIllegalCard(playerWhoClaimedFourBall, multiplayerGameState) ||
                    MultiplayerRulesEngine.didOpposingTeamMakeAnIllegalCall(playerWhoClaimedFourBall, multiplayerGameState))
                {
                    ThuneeMultiplayerManager.messageOutToAll_CallOutSpeechBubble(playerWhoClaimedFourBall, "Open 4!!!");
                    MultiplayerRulesEngine.processScoresForTeamThatWon(thuneeMultiplayerMatchState, ThuneeUtility.playerToTeamMapping[playerWhoClaimedFourBall], 4);
                    processTeamThatWonTheMatch();
                }
                else
                {
                    string whichTeam = MultiplayerThuneeUtility.playerToTeamMapping[playerWhoClaimedFourBall];
                    string opposingTeam = ThuneeRulesEngine.getOpposingTeam(whichTeam);
                    // The false-claim bubble appears at the opposing team's main player, and that
                    // team is the one scored.
                    ThuneeMultiplayerManager.messageOutToAll_CallOutSpeechBubble(MultiplayerRulesEngine.getMainPlayerInTeam(opposingTeam), "Invalid Four ball claim!!!");
                    MultiplayerRulesEngine.processScoresForTeamThatWon(thuneeMultiplayerMatchState, opposingTeam, 4);
                    processTeamThatWonTheMatch();
                }
            }
        }

        /// <summary>
        /// Used by the device whose player chose trump: shows the choice here, then broadcasts it
        /// to the other players.
        /// </summary>
        private static void updateTrumpSelected(string playerThatIsHoldingTheTrumpCard, string cardSelectedForTrump)
        {            
            displayTrumpSelected(playerThatIsHoldingTheTrumpCard, cardSelectedForTrump);
            ThuneeMultiplayerManager.messageOutToAll_UpdateCardChosenByPlayerForTrump(playerThatIsHoldingTheTrumpCard, cardSelectedForTrump);
        }

        /// <summary>
        /// Runs on every device once trump is chosen. The host records the trump card, gives the
        /// turn to the player keeping trump and announces it; each device then labels who chose
        /// trump, stores the card name and draws the last two hand cards. Finally the host opens
        /// the Thunee prompt for everyone.
        /// </summary>
        public static void displayTrumpSelected(string playerThatIsHoldingTheTrumpCard, string cardSelectedForTrump)
        {
            clearSpeechBubbles();
            if (ThuneeMultiplayerManager.isTheHost())
            {
                ThuneeRulesEngine.updateTrumpCardSelected(multiplayerGameState, new Card(cardSelectedForTrump));

                multiplayerGameState.updateToNextPlayer(multiplayerGameState.getPlayerWithTokenKeepingTrump());
                ThuneeMultiplayerManager.messageOut_WhoCurrentPlayerIs();
            }
            Participant participant = MultiplayerRulesEngine.getParticipantByPlayer(playerThatIsHoldingTheTrumpCard, 
                                                                                    ThuneeMultiplayerManager.GetThuneePlayers());
            Text trumpCardSelectedText = GameObject.FindGameObjectWithTag("TrumpCardSelectedText").GetComponent<Text>();
            trumpCardSelectedText.text = "Trump card selected by " + participant.DisplayName;
            selectedTrumpCard = cardSelectedForTrump;
            // With (4, 5) the last two cards go to the Bottom_Player5 and Bottom_Player6 slots at
            // depths -0.4 and -0.5.
            displayPlayersHand(4, 5);

            if (ThuneeMultiplayerManager.isTheHost())
            {
                ThuneeMultiplayerManager.messageOutToAll_CheckIfPlayersWantToCallThunee(); 
            }
        }

        /// <summary>
        /// Thunee-mode counterpart of displayTrumpSelected: no hand cards are drawn and the turn is
        /// not moved; the label names the Thunee caller, and the trump image is updated at once
        /// through showTheTrumpCardThatWasSelected, which shows it only after a card has been
        /// placed.
        /// </summary>
        public static void updateTrumpCardWhenPlayerCalledThunee(string playerThatIsHoldingTheTrumpCard, string cardSelectedForTrump)
        {
            clearSpeechBubbles();
            if (ThuneeMultiplayerManager.isTheHost())
            {
                ThuneeRulesEngine.updateTrumpCardSelected(multiplayerGameState, new Card(cardSelectedForTrump));
            }

            Participant participant = MultiplayerRulesEngine.getParticipantByPlayer(playerThatIsHoldingTheTrumpCard, 
                                                                                    ThuneeMultiplayerManager.GetThuneePlayers());
            Text trumpCardSelectedText = GameObject.FindGameObjectWithTag("TrumpCardSelectedText").GetComponent<Text>();
            trumpCardSelectedText.text = "Trump card selected for the Thunee call made by " + participant.DisplayName;
            selectedTrumpCard = cardSelectedForTrump;
            showTheTrumpCardThatWasSelected();
        }

        /// <summary>
        /// Shows a Double by this player on every screen and hides everyone's prompt; the state
        /// change itself happens only on the host in setDoubleCallState.
        /// </summary>
        public static void callDouble(string player)
        {
            clearSpeechBubbles();
            ThuneeMultiplayerManager.messageOutToAll_CallOutSpeechBubble(player, "Double!!!");
            ThuneeMultiplayerManager.messageOutToAll_deactivateGenericButtonCanvas();
            setDoubleCallState(player);
        }

        /// <summary>
        /// Host-only: stores the Double with the caller's token, which processingGameCompleted
        /// turns back into a team to score with value 2.
        /// </summary>
        public static void setDoubleCallState(string playerWhoCalledDouble)
        {
            if (ThuneeMultiplayerManager.isTheHost())
            {
                multiplayerGameState.setDoubleCall(true, playerPositions.getThisPlayersToken(playerWhoCalledDouble));
            }
        }
        /// <summary>
        /// Khanuck counterpart of callDouble; processingGameCompleted scores the caller's team with
        /// value 3.
        /// </summary>
        public static void callKhanuck(string player)
        {
            clearSpeechBubbles();
            ThuneeMultiplayerManager.messageOutToAll_CallOutSpeechBubble(player, "Khanuck!!!");
            ThuneeMultiplayerManager.messageOutToAll_deactivateGenericButtonCanvas();
            
            setKhanuckCallState(player);
        }

        public static void setKhanuckCallState(string playerWhoCalledKhanuck)
        {
            if (ThuneeMultiplayerManager.isTheHost())
            {
                multiplayerGameState.setKhanuckCall(true, playerPositions.getThisPlayersToken(playerWhoCalledKhanuck));
            }
        }

        /// <summary>
        /// Host handles a Yes from the opposing player being asked. The call value comes from
        /// trumpCallValues at the current trump call counter, and the caller's team becomes the
        /// team keeping trump. If the other side may still raise, asking restarts at index 0, now
        /// on the team that just lost trump; otherwise the caller is sent the trump selection
        /// screen.
        /// </summary>
        private static void callToTrump()
        {
            if (ThuneeMultiplayerManager.isTheHost())
            {
                string playerWithTokenKeepingTrump = multiplayerGameState.getPlayerWithTokenKeepingTrump();

                List<string> opposingTeamPlayerTokens = ThuneeRulesEngine.getOpposingTeamPlayerTokens(playerWithTokenKeepingTrump);
                string callingPlayerToken = opposingTeamPlayerTokens[opposingTeamPlayerIndex];
                string callingPlayer = playerPositions.getPlayerThatIsHoldingThisToken(callingPlayerToken);
                int trumpCallCounter = multiplayerGameState.getTrumpCallCounter();
                int points = ThuneeUtility.trumpCallValues[trumpCallCounter];
                
                ThuneeMultiplayerManager.messageOut_CallOutForTrumpSpeechBubble(callingPlayer, trumpCallCounter);
                ThuneeRulesEngine.updateTeamKeepingTrump(callingPlayerToken, points, multiplayerGameState, playerPositions);
                
                if (ThuneeRulesEngine.canOpposingTeamCallToTrump(multiplayerGameState))
                {
                    opposingTeamPlayerIndex = 0;
                    ThuneeMultiplayerManager.messageOut_CheckIfPlayerWantsToCallTrump("Yes");
                }
                else
                {
                    ThuneeMultiplayerManager.messageOut_CheckIfPlayerWantsToCallTrump("No");
                    ThuneeMultiplayerManager.messageOut_BringUpTrumpSelectionScreen(callingPlayerToken);
                }
            }
        }

        private static void doNotCallToTrump()
        {
            if (ThuneeMultiplayerManager.isTheHost())
            {
                string playerWithTokenKeepingTrump = multiplayerGameState.getPlayerWithTokenKeepingTrump();

                List<string> opposingTeamPlayerTokens = ThuneeRulesEngine.getOpposingTeamPlayerTokens(playerWithTokenKeepingTrump);
                string callingPlayerToken = opposingTeamPlayerTokens[opposingTeamPlayerIndex];
                string callingPlayer = playerPositions.getPlayerThatIsHoldingThisToken(callingPlayerToken);

                ThuneeMultiplayerManager.messageOut_CallOutForTrumpSpeechBubble(callingPlayer, -1);
                opposingTeamPlayerIndex++;
                
                // The opposing team has two tokens, so 2 means both have passed.
                if (opposingTeamPlayerIndex == 2)
                {
                    ThuneeMultiplayerManager.messageOut_CheckIfPlayerWantsToCallTrump("No");
                    ThuneeMultiplayerManager.messageOut_BringUpTrumpSelectionScreen(playerWithTokenKeepingTrump);
                }
                else
                {
                    ThuneeMultiplayerManager.messageOut_CheckIfPlayerWantsToCallTrump("Yes");
                }
            }
        }

        private static void CallThunee(string participantId)
        {
            string playerWhoCalledThunee = MultiplayerRulesEngine.getPlayerByParticipantId(participantId, ThuneeMultiplayerManager.GetThuneePlayers());
            handleCallForThuneeDecisionMessaging(playerWhoCalledThunee);
        }

        /// <summary>
        /// Host-only and first call only: later Thunee calls in the same deal are ignored by the
        /// getThuneeCallMode guard. The caller becomes the current player and every device is told
        /// cards may be played.
        /// </summary>
        public static void callForThuneeSetup(string playerWhoCalledThunee)
        {
            if(ThuneeMultiplayerManager.isTheHost() && !multiplayerGameState.getThuneeCallMode())
            {  
                multiplayerGameState.setThuneeCallMode(true);
                multiplayerGameState.setCurrentPlayerToken(playerPositions.getThisPlayersToken(playerWhoCalledThunee));
                ThuneeMultiplayerManager.messageOut_WhoCurrentPlayerIs();
                ThuneeMultiplayerManager.messageOutToAll_CanPlayCards();
            }
        }
        /// <summary>
        /// Hides every device's buttons, shows the call in the caller's bubble, and asks the host
        /// to switch the deal to Thunee mode.
        /// </summary>
        private static void handleCallForThuneeDecisionMessaging(string playerWhoCalledThunee)
        {
            ThuneeMultiplayerManager.messageOutToAll_deactivateGenericButtonCanvas();
            ThuneeMultiplayerManager.messageOutToAll_CallOutSpeechBubble(playerWhoCalledThunee, "Thunee!");
            ThuneeMultiplayerManager.messageOutToHost_CallThunee(playerWhoCalledThunee);
        }

        /// <summary>
        /// Invoked by name from waitBeforeRemovingWindowAndInvokingMethod five seconds after the
        /// Thunee prompt opens, so renaming it breaks that string lookup. On the host it closes the
        /// prompt on every device and opens play.
        /// </summary>
        private void handleNoCallsForThunee()
        {
            if (ThuneeMultiplayerManager.isTheHost())
            {
                ThuneeMultiplayerManager.messageOutToAll_deactivateGenericButtonCanvas();
                ThuneeMultiplayerManager.messageOutToAll_CanPlayCards();
            }
        }

        
        /// <summary>
        /// Invoke resolves the method by its string name on this MonoBehaviour, so the name passed
        /// in must match an instance method here exactly.
        /// </summary>
        private IEnumerator waitBeforeRemovingWindowAndInvokingMethod(string methodToInvoke, int secondsToWait)
        {
            yield return new WaitForSeconds(secondsToWait);
            Invoke(methodToInvoke, 0);
        }

        /// <summary>
        /// Jodhi button handler: the button passes its call as a key of
        /// jodhiStringToCallValueMapper. The canvas is hidden until activateInteractiveButtons
        /// shows it again on a later turn change, and the call is sent to everyone.
        /// </summary>
        public void CallingTheseJodhiValues(string jodhiCalledStringValue)
        {
            GetComponent<AudioSource>().PlayOneShot(PressButtonSoundAudioClip);
            myButtonCanvasForJodhiCalls.enabled = false;
            string myPlayer = MultiplayerRulesEngine.getPlayerByParticipantId(ThuneeMultiplayerManager.GetSelf().ParticipantId, ThuneeMultiplayerManager.GetThuneePlayers());
            ThuneeMultiplayerManager.messageOut_JodhisCalled(jodhiCalledStringValue, myPlayer);
        }

        /// <summary>
        /// Runs on every device: shows the call in the caller's bubble; only the host validates and
        /// scores it.
        /// </summary>
        public static void updateJodhiCalled(string jodhiCalledStringValue, string playerThatCalledJodhis)
        {
            callOutToSpeechBubble(playerThatCalledJodhis, "Calling " + jodhiCalledStringValue + " Jodhi");
            updateJodhisCalledToGameState(jodhiCalledStringValue, playerThatCalledJodhis);
            
        }


        /// <summary>
        /// Host-only. Validity is checked against the hand of the current player's token, which is
        /// the caller's because the Jodhi buttons show only on that player's own turn. An invalid
        /// call is still added to the team's points and is also recorded as illegal, the kind of
        /// record handleFourBallClaim checks through didOpposingTeamMakeAnIllegalCall. The player
        /// is marked as having called Jodhis either way.
        /// </summary>
        private static void updateJodhisCalledToGameState (string jodhiCalledStringValue, string playerThatCalledJodhis)
        {
            if (ThuneeMultiplayerManager.isTheHost())
            {
                // Dictionary lookup: a call string that is not a key throws KeyNotFoundException.
                int[] jodhiCalls = ThuneeUtility.jodhiStringToCallValueMapper[jodhiCalledStringValue];
                bool isJodhiCallValid = ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(multiplayerGameState, playerPositions, cardToPlayerWithTokenMapper, playerWithTokenToCardMapper,
                                                    multiplayerGameState.getCurrentPlayerToken(), jodhiCalls);
                
                if (!isJodhiCallValid)
                {
                    multiplayerGameState.addIllegalCallsMadeByPlayer(playerThatCalledJodhis, "Illegal Jodhis called");
                }

                ThuneeRulesEngine.addJodhiCallsToTeam(multiplayerGameState, playerThatCalledJodhis, jodhiCalls.Sum());
                multiplayerGameState.JodhisCalledByPlayers[playerThatCalledJodhis] = true;
            }
        }

        /// <summary>
        /// Runs on every device at each turn change. Outside Thunee mode the Jodhi canvas shows
        /// only on this player's own turn, while cards may be played, Jodhis are still allowed and
        /// the round is not 1, 6 or 7; so it can show in round 3 but not in round 6. Double/Khanuck
        /// appear only in round 6 for the player whose turn it is; the four-ball button is enabled
        /// from round 2 on, and always in Thunee mode.
        /// </summary>
        public static void activateInteractiveButtons(bool canCurrentPlayerCallJodhis, bool canCallDouble, bool canCallKhanuck, bool thuneeCallMode, int currentRound)
        {
            if (!thuneeCallMode)
            {
                string myPlayer = MultiplayerRulesEngine.getPlayerByParticipantId(ThuneeMultiplayerManager.GetSelf().ParticipantId, ThuneeMultiplayerManager.GetThuneePlayers());
                if (myPlayer.Equals(currentPlayersTurn) && canPlayCard && canCurrentPlayerCallJodhis &&
                    currentRound != 1 && currentRound != 6 && currentRound != 7)
                {
                    myButtonCanvasForJodhiCalls.enabled = true;
                }
                else
                {
                    myButtonCanvasForJodhiCalls.enabled = false;
                }

                if (myPlayer.Equals(currentPlayersTurn) && currentRound == 6 && canCallDouble && canCallKhanuck && canPlayCard)
                {
                    activateCallKhanuckOrDoubleButton();
                }
                else if (currentRound == 6 && !myPlayer.Equals(currentPlayersTurn) || currentRound == 7)
                {
                    // The condition reads as (round 6 and not my turn) or round 7, since && binds
                    // tighter than ||: other players lose the prompt in round 6 and everyone loses
                    // it in round 7.
                    deactivateGenericButtonCanvas();
                }
                if (currentRound > 1)
                {
                    GameObject.FindGameObjectWithTag("4BallCanvas").GetComponent<Canvas>().enabled = true;
                }

            }
            else
            {
                GameObject.FindGameObjectWithTag("4BallCanvas").GetComponent<Canvas>().enabled = true;
            }
        }

        private static void activateCallKhanuckOrDoubleButton()
        {
            activateGenericButtons("Call Double", "Call Khanuck");
        }

        public static void activateCallThuneeButton()
        {
            activateGenericButtons("Call Thunee", "Do not call Thunee");
        }

        /// <summary>
        /// Instance method reached through the canTheNextPlayerCallForTrump flag in Update, which
        /// choiceForTrumpCall sets.
        /// </summary>
        private void decidingWhetherToCallForTrump()
        {
            activateGenericButtons("Call to Trump", "Don't call to Trump");
        }

        /// <summary>
        /// Hides all four bubbles and blanks their text; callOutToSpeechBubble clears before
        /// drawing, so a new call replaces whatever bubble was showing.
        /// </summary>
        public static void clearSpeechBubbles()
        {
            bottomPlayerSpeechBubble.GetComponent<Renderer>().enabled = false;
            topPlayerSpeechBubble.GetComponent<Renderer>().enabled = false;
            rightPlayerSpeechBubble.GetComponent<Renderer>().enabled = false;
            leftPlayerSpeechBubble.GetComponent<Renderer>().enabled = false;


            bottomPlayerSpeechBubbleText.text = string.Empty;
            topSpeechBubbleText.text = string.Empty;
            rightPlayerSpeechBubbleText.text = string.Empty;
            leftSpeechBubbleText.text = string.Empty;  
        }

        public static void callOutToSpeechBubble(string player, int trumpCallCounter)
        {
            clearSpeechBubbles();
            string speechText;
            if (trumpCallCounter >= 0)
            {
                speechText = ThuneeUtility.trumpCallValues[trumpCallCounter] + " to trump!";
            }
            else
            {
                speechText = "I'll pass";
            }
            callOutToSpeechBubble(player, speechText);
        }

        /// <summary>
        /// Picks the bubble by the player's seat on this screen, which the mapper works out
        /// relative to this device's participant, so the same player appears in different seats on
        /// different devices. A player missing from the mapper throws KeyNotFoundException; a
        /// location outside the four seats shows nothing.
        /// </summary>
        public static void callOutToSpeechBubble(string player, string speechText)
        {
            var currentParticipantId = ThuneeMultiplayerManager.GetSelf().ParticipantId;
            var participants = ThuneeMultiplayerManager.GetThuneePlayers();

            Dictionary<string, string> playerToLocationOfPlayerOnScreenMapper = MultiplayerRulesEngine
                .getPlayerToLocationOfPlayerOnScreenMapper(currentParticipantId, participants);

            var location = playerToLocationOfPlayerOnScreenMapper[player];
            

            if (location.Equals("Bottom_Player"))
            {
                activateSpeechBubble(bottomPlayerSpeechBubble, bottomPlayerSpeechBubbleText, speechText);
            }
            else if (location.Equals("Top_Player"))
            {
                activateSpeechBubble(topPlayerSpeechBubble, topSpeechBubbleText, speechText);
            }
            else if (location.Equals("Right_Player"))
            {
                activateSpeechBubble(rightPlayerSpeechBubble, rightPlayerSpeechBubbleText, speechText);
            }
            else if (location.Equals("Left_Player"))
            {
                activateSpeechBubble(leftPlayerSpeechBubble, leftSpeechBubbleText, speechText);
            }
            
        }

        private static void activateSpeechBubble(GameObject playerSpeechBubble, Text playerSpeechBubbleText, string playerSpeechText)
        {
            playerSpeechBubble.GetComponent<Renderer>().enabled = true;
            playerSpeechBubbleText.text = playerSpeechText;
        }

        /// <summary>
        /// Host-side start of every deal: clears every device's cards and bubbles, builds a new
        /// game state, then shuffles and deals. Called from SetupThuneeBoard and, five seconds
        /// after a deal that did not end the match, from waitTimeBeforeDealingAgain.
        /// </summary>
        private static void resetGameStateAndDealCards()
        {
            StatusBarText.text = "Game commencing.";
            ThuneeMultiplayerManager.messageOutToAll_ClearCardsAndBubbleText();
            counterForCardsPlayed = 0; //This is used to place the last layed card at the highest z value of all cards
            createMultiplayerGameState();
            dealCardsToPlayers();
        }

        

        /// <summary>
        /// Order matters: initialiseGame makes new empty card maps before
        /// updateCardsMappedToEachPlayer fills them, and hands must be mapped before
        /// messageOut_PassCardsToPlayer sends them. Trump asking restarts at the first opposing
        /// player, and the dealer chip is drawn for the token-D player.
        /// </summary>
        private static void dealCardsToPlayers()
        {
            if (ThuneeMultiplayerManager.isTheHost())
            {
                opposingTeamPlayerIndex = 0;
                initialiseGame();
			    ThuneeMultiplayerManager.messageOut_WhoCurrentPlayerIs();
                updateCardsMappedToEachPlayer();
                messageOut_PassCardsToPlayer();
                ThuneeMultiplayerManager.UpdateInfoLog(" Line 587");
                ThuneeMultiplayerManager.messageOut_CheckIfPlayerWantsToCallTrump("Yes");
                ThuneeMultiplayerManager.UpdateInfoLog(" Line 589");
                ThuneeRulesEngine.canOpposingTeamCallToTrump(multiplayerGameState);
                displayDealerChip(playerPositions.getPlayerWithTokenD());
            }
        }

        /// <summary>
        /// Redraws the dealer chip at the dealer's seat: the old chip, found by the chip sprite's
        /// name, is destroyed first. The host also passes the dealer's player name to the others so
        /// each device resolves its own seat. The new chip sits at depth -2, unscaled and tagged
        /// with the chip sprite's name, the tag this method and DestroyObjects look up.
        /// </summary>
        public static void displayDealerChip(string playerWhoIsTheDealer)
        {

            //delete the dealer chip if it already exists.
            var dealerChip = GameObject.FindGameObjectWithTag(myDealerChipSprite.name);
            Destroy(dealerChip);

            if (ThuneeMultiplayerManager.isTheHost())
            {
                ThuneeMultiplayerManager.messageOut_DisplayDealerChip(playerWhoIsTheDealer);   
            }

            string playerLocation = MultiplayerRulesEngine.getLocationOfPlayer(playerWhoIsTheDealer);

            float xCoordinate = MultiplayerThuneeUtility.dealerChipXCoordinatesForPlayers[playerLocation];
            float yCoordinate = MultiplayerThuneeUtility.dealerChipYCoordinatesForPlayers[playerLocation];

            displaySpriteOnScreen(xCoordinate,
                                                               yCoordinate,
                                                               -2,
                                                               myDealerChipSprite,
                                                               DEALER_CHIP_PREFAB_PATH,
                                                               myDealerChipSprite.name,
                                                               false,
                                                               false);
        }

        /// <summary>
        /// Host-only. Pairs participant i with MultiplayerRulesEngine.Players[i]:
        /// participantIdByPlayerName maps participant id to player name, and playerByParticipantId
        /// maps player name to participant id. A failure for one participant, such as a repeated id
        /// or more participants than player names, is logged and that participant is left unmapped.
        /// </summary>
        private static void createMultiplayerGameState()
        {
            if (ThuneeMultiplayerManager.isTheHost())
            {
                ThuneeMultiplayerManager.UpdateInfoLog("createMultiplayerGameState!");
                Dictionary<string, string> participantIdByPlayerName = new Dictionary<string, string>();
                Dictionary<string, string> playerByParticipantId = new Dictionary<string, string>();

                List<Participant> participants = ThuneeMultiplayerManager.GetThuneePlayers();
                #region We are informing each other of the order of playing.
                for (var i = 0; i < participants.Count; i++)
                {
                    try
                    {
                        var p = participants[i];
                        ThuneeMultiplayerManager.UpdateInfoLog(p.DisplayName + " has joined the room!");
                        participantIdByPlayerName.Add(p.ParticipantId, MultiplayerRulesEngine.Players[i]);
                        playerByParticipantId.Add(MultiplayerRulesEngine.Players[i], p.ParticipantId);
                    }
                    catch(Exception e)
                    {
                        ThuneeMultiplayerManager.UpdateInfoLog("Unable to create game state.");
                        ThuneeMultiplayerManager.UpdateInfoLog(e.StackTrace);
                    }
                }
                #endregion
                multiplayerGameState = new MultiplayerGameState(participantIdByPlayerName, playerByParticipantId, playerPositions);

                // These snapshots are what processTeamThatWonTheMatch compares against to decide
                // which team gained in this deal.
                thuneeMultiplayerMatchState.InitialTeamOneScore = thuneeMultiplayerMatchState.getTeamOneBallCards();
                thuneeMultiplayerMatchState.InitialTeamTwoScore = thuneeMultiplayerMatchState.getTeamTwoBallCards();
            }
        }

        /// <summary>
        /// Switches this device from the lobby to the table: hides the multiplayer button canvas if
        /// one is active, shows the emoji area with its panel closed, loads the table background
        /// from Resources, has MultiplayerGuiLoad draw names, avatars, labels and the trump card
        /// back, and builds or resets the ball-card piles.
        /// </summary>
        private static void setupGuiScreen()
        {
            GameObject MultiplayerButtonCanvas = GameObject.FindGameObjectWithTag("MulitplayerButtonCanvas");
            if (MultiplayerButtonCanvas != null)
            {
                MultiplayerButtonCanvas.SetActive(false);
            }
            emojiCanvas.SetActive(true);
            emojiPanel.SetActive(false);
            backgroundGameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spritesGamebg);

			#region Displaying Team Avatars

			MultiplayerGuiLoad.InitialListOfThuneePlayersConnected = ThuneeMultiplayerManager.GetThuneePlayers();
			guiLoad.displayThuneePlayerNamesOnRespectiveLabels();
			guiLoad.displayThuneePlayerAvatars();
			
			#endregion


			#region Display Player Cards


			guiLoad.displayLabelForTeamBallCards();
			guiLoad.displayTrumpCardBack();
			guiLoad.switchExitDialogBox(false);
            #endregion
            createBallCards(myBallCardSprites, myCardBackSprite, CARD_PREFAB_PATH);
        }

        /// <summary>
        /// Draws a new shuffled deck and replaces both card maps, so
        /// updateCardsMappedToEachPlayer's Add calls start from empty maps and do not collide with
        /// card names from the previous deal.
        /// </summary>
        private static void initialiseGame()
        {
            cardDeck = thuneeDeck.GetShuffledCards();
            cardToPlayerWithTokenMapper = new Dictionary<string, string>();
            playerWithTokenToCardMapper = new Dictionary<string, Card>();
        }
        #endregion
        /// <summary>
        /// Builds each team's ball-card pile once: two sixes and a face-down backing per team, team
        /// 1 at y -0.6 and team 2 at y 0.9, stacked at depths -1, -2 and -3. When both backings
        /// already exist, as on a repeat match, both piles are reset to score 0 instead, which also
        /// tells the other players.
        /// </summary>
        public static void createBallCards(List<Sprite> sprites, Sprite cardBackSprite, string prefabPath)
        {
            if (GameObject.FindGameObjectsWithTag(team1Cardback).Length == 0 || GameObject.FindGameObjectsWithTag(team2Cardback).Length == 0)
            {
                // sprites[0], [1], [2] and [3] are tagged Club_Six, Diamond_Six, Heart_Six and
                // Spade_Six; Heart_Six and Diamond_Six are the cards updateTeamBallCards later
                // moves to show the score.
                displaySpriteOnScreen(-2.25f, -0.6f, -1f, sprites[0], prefabPath, "Club_Six", false, true); // 6C
                displaySpriteOnScreen(-2.25f, -0.6f, -2f, sprites[2], prefabPath, "Heart_Six", false, true); // 6H
                displaySpriteOnScreen(-2.25f, -0.6f, -3f, cardBackSprite, prefabPath, team1Cardback, true, true); // CardBack
                displaySpriteOnScreen(-2.25f, 0.9f, -1f, sprites[3], prefabPath, "Spade_Six", false, true);  // 6S
                displaySpriteOnScreen(-2.25f, 0.9f, -2f, sprites[1], prefabPath, "Diamond_Six", false, true); // 6D
                displaySpriteOnScreen(-2.25f, 0.9f, -3f, cardBackSprite, prefabPath, team2Cardback, true, true); // CardBack
            }
            else 
            {
                updateBallCards("Team_1", 0);
                updateBallCards("Team_2", 0);
            }
        }

        /// <summary>
        /// Shows the trump canvas and lays out this player's first four cards as TrumpCard objects
        /// at y -0.5 and depth -5. If those four all have different suits, a fifth option with the
        /// unknown sprite follows, at x -2, -1, 0, 1 and 2; otherwise the four are centred at x
        /// -1.5, -0.5, 0.5 and 1.5. cardUpdate reads the tapped object's sprite name as the choice.
        /// </summary>
        public static void showTrumpSelectionScreen()
        {
            GameObject.FindGameObjectWithTag(TRUMP_CANVAS).GetComponent<Canvas>().enabled = true;

            List<Card> playerCards = myCards;
            if (ThuneeRulesEngine.checkIfFirstFourCardsAreAUniqueSuit(playerCards))
            {
                float startingXCoord = -2;
                for (int i = 0; i < 4; i++)
                {
                    displaySpriteOnScreen(startingXCoord, -0.5f, -5,
                        getCardSpriteFromCardName(playerCards[i].getCardName()),
                        TRUMP_CARD_PREFAB_PATH, TRUMP_CARD_TAG, true, false);
                    startingXCoord += 1f;
                }
                displaySpriteOnScreen(startingXCoord, -0.5f, -5,
                        myUnknownSprite,
                        TRUMP_CARD_PREFAB_PATH, TRUMP_CARD_TAG, true, false);
            }
            else
            {
                float startingXCoord = -2.5f;
                for (int i = 0; i < 4; i++)
                {
                    startingXCoord += 1f;
                    displaySpriteOnScreen(startingXCoord, -0.5f, -5,
                        getCardSpriteFromCardName(playerCards[i].getCardName()),
                        TRUMP_CARD_PREFAB_PATH, TRUMP_CARD_TAG, true, false);
                }
            }
            
        }

        #region Update Team Ball Card Images
        /// <summary>
        /// Redraws a team's ball-card pile for a new score and tells the other devices;
        /// reallignBallCards runs before updateTeamBallCards, as its note below requires.
        /// </summary>
        public static void updateBallCards(string team, int newScore)
        {
            reallignBallCards(newScore, team);
            updateTeamBallCards(newScore, team);
            ThuneeMultiplayerManager.messageOut_UpdateBallCards(team, newScore);
        }

        /* 
         * reallignBallCards should be invoked before repositioning the GUI backings. 
         * This method ensures that the GUI backing is always below the actual team ball cards
         */
        public static void reallignBallCards(int newScore, string team)
        {
            if(team.Equals("Team_1"))
            {

                GameObject backingTeamOne = GameObject.FindGameObjectWithTag(team1Cardback);
                GameObject updatedCard = GameObject.FindGameObjectWithTag("Heart_Six");

                updatedCard.transform.rotation = new Quaternion(0,0,0,0);
                backingTeamOne.transform.rotation = new Quaternion(0, 0, 0, 0);
                
                    
                if (newScore >= 6)
                {
                    //The player has moved into the second pile Initially the player was in the first pile
                    updatedCard.transform.position = new Vector3(-2.25f, -0.6f, -3);
                    backingTeamOne.transform.position = new Vector3(-2.25f, -0.6f, 1);
                }
                else 
                {
                    //The player has moved into the first pile Initially the player was in the second pile
                    updatedCard.transform.position = new Vector3(-2.25f, -0.6f, 1);
                    backingTeamOne.transform.position = new Vector3(-2.25f, -0.6f, -3);
                }
            }
            else
            {
                GameObject backingTeamTwo = GameObject.FindGameObjectWithTag(team2Cardback);
                GameObject updatedCard = GameObject.FindGameObjectWithTag("Diamond_Six");
                backingTeamTwo.transform.rotation = new Quaternion(0, 0, 0, 0);
                updatedCard.transform.rotation = new Quaternion(0, 0, 0, 0);


                if (newScore >= 6)
                {
                    //The player has moved into the second pile Initially the player was in the first pile
                    updatedCard.transform.position = new Vector3(-2.25f, 0.9f, -3);
                    backingTeamTwo.transform.position = new Vector3(-2.25f, 0.9f, 1);
                }
                else 
                {
                    //The player has moved into the first pile Initially the player was in the second pile
                    updatedCard.transform.position = new Vector3(-2.25f, 0.9f, 1);
                    backingTeamTwo.transform.position = new Vector3(-2.25f, 0.9f, -3);
                }
            }
        }

        /// <summary>
        /// Places the team's moving six card by score from that team's coordinate dictionary at
        /// depth -2.5 and moves the backing to its score position; a score of 0 changes nothing.
        /// The backing goes to depth 1 at scores of 6 and above and -3 below 6. At scores 1 and 7
        /// both are also turned -45 degrees about z and shifted by (-0.13, -0.05). Example: Team_1
        /// at 7 places Heart_Six from teamOneBallCardDictionary[7], the backing at depth 1, then
        /// turns both.
        /// </summary>
        public static void updateTeamBallCards(int newScore, string team)
        {
            if (newScore > 0)
            {
                GameObject teamCardBack;
                GameObject newImage;
                if ("Team_1".Equals(team))
                {
                    teamCardBack = GameObject.FindGameObjectWithTag(team1Cardback);

                    newImage = GameObject.FindGameObjectWithTag("Heart_Six");
                    updateTheBallCardOnTopTransformPosition(newImage, MultiplayerThuneeUtility.teamOneBallCardDictionary, newScore);


                }
                else
                {
                    teamCardBack = GameObject.FindGameObjectWithTag(team2Cardback);
                    newImage = GameObject.FindGameObjectWithTag("Diamond_Six");
                    updateTheBallCardOnTopTransformPosition(newImage, MultiplayerThuneeUtility.teamTwoBallCardDictionary, newScore);
                }
                if (newScore >= 6)
                {
                    teamCardBack.transform.position = new Vector3(
                        MultiplayerThuneeUtility.getXCoordinateCardBacking(team, newScore),
                        MultiplayerThuneeUtility.getYCoordinateCardBacking(team, newScore), 1);
                }
                else
                {
                    teamCardBack.transform.position = new Vector3(
                        MultiplayerThuneeUtility.getXCoordinateCardBacking(team, newScore),
                        MultiplayerThuneeUtility.getYCoordinateCardBacking(team, newScore), -3);
                }
                if (newScore == 1)
                {
                    teamCardBack.transform.Rotate(new Vector3(0f, 0f, -45.0f));
                    teamCardBack.transform.position = new Vector3(teamCardBack.transform.position.x - 0.13f,
                        teamCardBack.transform.position.y - 0.05f, teamCardBack.transform.position.z);
                    newImage.transform.Rotate(new Vector3(0f, 0f, -45.0f));
                    newImage.transform.position = new Vector3(newImage.transform.position.x - 0.13f,
                        newImage.transform.position.y - 0.05f, newImage.transform.position.z);
                }
                else if (newScore == 7)
                {
                    teamCardBack.transform.Rotate(new Vector3(0f, 0f, -45.0f));
                    teamCardBack.transform.position = new Vector3(teamCardBack.transform.position.x - 0.13f,
                        teamCardBack.transform.position.y - 0.05f, teamCardBack.transform.position.z);
                    newImage.transform.Rotate(new Vector3(0f, 0f, -45.0f));
                    newImage.transform.position = new Vector3(newImage.transform.position.x - 0.13f,
                        newImage.transform.position.y - 0.05f, newImage.transform.position.z);
                }
                
            }
        }

        /// <summary>
        /// A score with no entry in the dictionary throws KeyNotFoundException; depth -2.5 lies
        /// between the backing's two depths of -3 and 1.
        /// </summary>
        private static void updateTheBallCardOnTopTransformPosition(GameObject theBallCardOnTop,
            Dictionary<int, float[]> teamBallCardDictionary,
            int newScore)
        {
            
            var xCoordinate = teamBallCardDictionary[newScore][0];
            var yCoordinate = teamBallCardDictionary[newScore][1];
            theBallCardOnTop.transform.position = new Vector3(xCoordinate, yCoordinate, -2.5f);
        }


        /// <summary>
        /// Linear search of the chosen deck's sprites by exact name; returns null when none
        /// matches, and a renderer given null shows no image.
        /// </summary>
        private static Sprite getCardSpriteFromCardName(string cardName)
        {
            Sprite cardSprite = null;
            bool cardFound = false;
            byte counter = 0;
            while(!cardFound && counter<myCardSprites.Count)
            {
                if (myCardSprites[counter].name.Equals(cardName))
                {
                    cardSprite = myCardSprites[counter];
                    cardFound = true;
                }
                else 
                {
                    counter++;
                }
            }
            return cardSprite;
        }

        #endregion

        /// <summary>
        /// Spawns a prefab from Resources, gives it the sprite and position, tags it and returns
        /// the tag. The tag is the sprite's name unless overrideSpriteNameWithPlayer asks for the
        /// player argument; cards are found again later only through these tags, and Unity rejects
        /// a tag not declared in the project. Example: playCardFromHand passes "Left_Player" with
        /// override false, so the card is tagged with its own name but turned 90 degrees for a side
        /// seat.
        /// </summary>
        public static string displaySpriteOnScreen(float x, float y, float z, Sprite sprite, string prefabPath, string player, bool overrideSpriteNameWithPlayer, bool scaleDownCards)
        {

            GameObject obj = (GameObject)Instantiate(Resources.Load(prefabPath));
            SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
            renderer.sprite = sprite;

            string spriteName;
            if (overrideSpriteNameWithPlayer)
            {
                spriteName = player;
            }
            else
            {
                spriteName = renderer.sprite.name;
            }

            var transform = obj.GetComponent<Transform>();
            transform.position = new Vector3(x, y, z);

            // The player argument doubles as a seat name here: side seats get their card turned on
            // its edge.
            if (player.Equals("Right_Player") || player.Equals("Left_Player"))
            {
                Transform t = obj.GetComponent<Transform>();
                t.Rotate(new Vector3(0f, 0f, 90.0f));
            }

            if (scaleDownCards)
            {
                transform.localScale = scaledDownVector;
			}
			
            cardGameObjects.Add(obj);
			obj.tag = spriteName;
            return spriteName;
        }

		/// <summary>
		/// Leaves the real-time room in both cases; only when no multiplayer manager exists does
		/// this also load the Main Menu scene.
		/// </summary>
		public void ExitGame()
		{
			_audioSource.PlayOneShot(myPressButtonSoundAudioClip);
            if(ThuneeMultiplayerManager.Instance == null)
            {
                /// I am assuming when the instance is null the user is not connected to 
                /// to a multiplayer games there by I am only having to deal with single player games.
                PlayGamesPlatform.Instance.RealTime.LeaveRoom();
			    SceneManager.LoadScene("Main Menu");
            }
            else
            {
                PlayGamesPlatform.Instance.RealTime.LeaveRoom();
            }
		}

		/// <summary>
		/// Play-again button: shows this player's choice as an emoji on every screen, then tells
		/// the host, which starts a new match once all players agree in
		/// invokePlayGameAgainDecision.
		/// </summary>
		public void PlayGameAgain()
		{
			_audioSource.PlayOneShot(myPressButtonSoundAudioClip);
            sendPlayAgainChoice();
            string playerThatMadeDecision = 
                MultiplayerRulesEngine.getPlayerByParticipantId(ThuneeMultiplayerManager.GetSelf().ParticipantId, 
                                                                ThuneeMultiplayerManager.GetThuneePlayers());
            ThuneeMultiplayerManager.messageOutToHost_PlayGameAgainDecision(playerThatMadeDecision);
		}

		/// <summary>
		/// Declining also broadcasts the choice emoji before leaving the room, so the others see
		/// it.
		/// </summary>
		public void DoNotPlayGameAgainExitGame()
		{
			_audioSource.PlayOneShot(myPressButtonSoundAudioClip);
            sendPlayAgainChoice();
            ExitGame();
		}

        /// <summary>
        /// The play-again canvas is hidden, then the tag of the button just pressed, read from the
        /// EventSystem, is sent as the emoji name; the buttons' tags must match emoji sprite names
        /// for anything to appear.
        /// </summary>
        private static void sendPlayAgainChoice()
        {
            playAgainCanvas.SetActive(false);
            string playAgainDecisionEmojiTag = EventSystem.current.currentSelectedGameObject.tag;
            string playerThatIsProcessing = MultiplayerRulesEngine.getPlayerByParticipantId(
                                                ThuneeMultiplayerManager.GetSelf().ParticipantId,
                                                ThuneeMultiplayerManager.GetThuneePlayers());
            ThuneeMultiplayerManager.messageOutToAll_EmojiUpdate(playAgainDecisionEmojiTag, playerThatIsProcessing);
        }

		private void OnGUI()
        {
        }

        /// <summary>
        /// Per-frame driver. Static code cannot start or stop coroutines, so it raises flags that
        /// are handled here in a fixed order; stopping all coroutines comes first, so a start flag
        /// raised in the same frame is still honoured by the later branches. The host judges rounds
        /// every frame, then touches are handled.
        /// </summary>
        void Update()
        {
            /* A new deal was dealt: nothing of the old deal may run on into it */
            if (enableStopAllCoroutines)
            {
                enableStopAllCoroutines = false;
                StopAllCoroutines();
            }
            // Round judging is host-only and repeats every frame; other devices learn its results
            // only by message.
            if (ThuneeMultiplayerManager.isTheHost() && multiplayerGameState != null)
            {
                if (multiplayerGameState.getThuneeCallMode())
                {
                    processThuneeCallRound();
                }
                else 
                {
                    processNormalThuneeRound();
                }
            }
            if (canTheNextPlayerCallForTrump)
            {
                canTheNextPlayerCallForTrump = false;
                decidingWhetherToCallForTrump();
            }
            if (enableTranslateToWinningTeamCoroutine)
            {
                enableTranslateToWinningTeamCoroutine = false;
                StartCoroutine(waitBeforeSweepingCardsAway(3));
            }
            // Starts the five-second countdown that ends the Thunee prompt through
            // handleNoCallsForThunee.
            if (enableCountdownTimerForThuneeCallsCoroutine)
            {
                enableCountdownTimerForThuneeCallsCoroutine = false;
                StartCoroutine(waitBeforeRemovingWindowAndInvokingMethod("handleNoCallsForThunee", 5));
            }
            // Per-frame animations: the round sweep and another player's card gliding in; each
            // stops itself by clearing its flag.
            if (translateToWinningTeam)
            {
                translatePileOfCardsToWinningTeam();
            }
            if (translateToCenter)
            {
                translateCardsToPlayArea();
            }
            if (dealAgainTrigger)
            {
                dealAgainTrigger = false;
                StartCoroutine(waitTimeBeforeDealingAgain());
                
            }
            // Stop is handled before start, so when both are raised in one frame the old results
            // wait ends before a new one begins.
            if (enableStopCoroutine)
            {
                enableStopCoroutine = false;
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                }
            }
            if (enableStartCoroutine)
            {
                enableStartCoroutine = false;
                coroutine = waitBeforeProcessingResults();
                StartCoroutine(coroutine);
            }
            #region Thunee Multiplayer Drag and Drop

            // Touch handling: Began picks a card by 3D raycast and decides whether it may be
            // dragged, Moved drags it, Ended drops or selects it. Every touch writes the same drag
            // fields, so two fingers at once share one drag target.
            foreach (Touch touch in Input.touches)
            {
                switch (touch.phase)
                {
                    case TouchPhase.Began:

                        var ray = Camera.main.ScreenPointToRay(touch.position);
                        /**
                         * UI elements don't count here, since Unity keeps that in a different Layer, 
                         * so this will _only_ collide with e.g. a player sprite (if you use orthographic camera)
                         * and you use this Raycast method.
                         * */
                        if (Physics.Raycast(ray, out hit))
                        {
                            // A hit object is recorded even when it may not be dragged, so Ended
                            // can still select a trump card or restore its colour.
                            gameObjectToDrag = hit.collider.gameObject;
                            positionSet = gameObjectToDrag.GetComponent<PositionSetting>();
                            dragObjectOriginal = gameObjectToDrag.transform.position;

                            touchWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
                            offset = touchWorldPos - dragObjectOriginal;

                            SpriteRenderer objectSpriteRenderer = gameObjectToDrag.GetComponent<SpriteRenderer>();

                            // Dragging needs three things: play is open, isAllowedToPlay matches
                            // the current turn to this device's participant, and the card's sprite
                            // name is a playable card in this hand. Anything else turns red with a
                            // status message, except trump-screen cards, which are chosen by tap.
                            if (canPlayCard && 
                                MultiplayerRulesEngine.isAllowedToPlay(currentPlayersTurn,
                                                                       ThuneeMultiplayerManager.GetSelf(),
                                                                       ThuneeMultiplayerManager.GetThuneePlayers()) &&
                                MultiplayerRulesEngine.isAllowedToPlayThisCard(myCards, 
                                                                               objectSpriteRenderer.sprite.name))
                            {
                                draggingMode = true;
                            }
                            else if (gameObjectToDrag.tag != TRUMP_CARD_TAG)
                            {
                                objectSpriteRenderer.color = Color.red;
                                StatusBarText.text = "Currently not allowed to play card.";
                            }
                        }
                        else
                        {
                            // A miss clears the target so Ended does nothing with the previous
                            // object.
                            gameObjectToDrag = null;
                        }
                        break;
                    #region dragging
                    case TouchPhase.Moved:
                        if (draggingMode)
                        {
                            touchWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
                            updateCardBeingDragged();
                        }
                        break;
                    #endregion
                    // Ended always runs cardUpdate, so a tap with no drag still chooses trump or
                    // puts a card back; the status line is restored if it still holds the red-card
                    // warning.
                    case TouchPhase.Ended:
                        draggingMode = false;
                        cardUpdate();
                        statusTextCurrentPlayersTurnUpdate(currentPlayersTurn);
                        break;
                }
            }
            #endregion
        }

        /// <summary>
        /// Sets the status line and lights the current player's avatar blue with the others off; on
        /// this device's own turn (Bottom_Player) enableLightOnAvatar turns every light off
        /// instead.
        /// </summary>
        public static void switchLightOnCurrentPlayersTurn(string currentPlayer)
        {
            string currentParticipantId = ThuneeMultiplayerManager.GetSelf().ParticipantId;
            List<Participant> participants = ThuneeMultiplayerManager.GetThuneePlayers();

            string location = MultiplayerRulesEngine.getPlayerLocationOnScreen(currentPlayer,
                                                                                currentParticipantId,
                                                                                participants);

            string participantName = MultiplayerRulesEngine.getParticipantByPlayer(currentPlayer,
                                                                                participants).DisplayName;

            if("Bottom_Player".Equals(location))
            {
                StatusBarText.text = "Your turn to play.";
            }
            else 
            {
                StatusBarText.text = "Waiting for " + participantName + " to play."; 
            }
            enableLightOnAvatar (location, Color.blue, true);
        }

        /// <summary>
        /// For a top or side seat that light turns on in the given colour and the other three are
        /// set to !disableOtherLights, so Right_Player with true lights only the right avatar.
        /// Bottom_Player switches all four off whatever the other arguments; an unknown location
        /// changes nothing.
        /// </summary>
        public static void enableLightOnAvatar(string playerLocation, Color color, bool disableOtherLights)
        {
            ThuneeMultiplayerManager.UpdateInfoLog("enableLightOnAvatar L1496");
            ThuneeMultiplayerManager.UpdateInfoLog("playerLocation = " + playerLocation);

            if ("Bottom_Player".Equals(playerLocation))
            {
                ThuneeMultiplayerManager.UpdateInfoLog("enableLightOnAvatar L1501");
                bottomPlayerLight.GetComponent<Light>().enabled = false;
                rightPlayerLight.GetComponent<Light>().enabled = false;
                leftPlayerLight.GetComponent<Light>().enabled = false;
                topPlayerLight.GetComponent<Light>().enabled = false;
               
                ThuneeMultiplayerManager.UpdateInfoLog("enableLightOnAvatar L1507");
            }
            else if ("Top_Player".Equals(playerLocation))
            {
                ThuneeMultiplayerManager.UpdateInfoLog("enableLightOnAvatar L1511");
                bottomPlayerLight.GetComponent<Light>().enabled = !disableOtherLights;
                rightPlayerLight.GetComponent<Light>().enabled = !disableOtherLights;
                leftPlayerLight.GetComponent<Light>().enabled = !disableOtherLights;
                topPlayerLight.GetComponent<Light>().enabled = true;
                topPlayerLight.GetComponent<Light>().color = color;
                ThuneeMultiplayerManager.UpdateInfoLog("enableLightOnAvatar L1516");
            }
            else if ("Right_Player".Equals(playerLocation))
            {
                ThuneeMultiplayerManager.UpdateInfoLog("enableLightOnAvatar L1523");
                bottomPlayerLight.GetComponent<Light>().enabled = !disableOtherLights;
                rightPlayerLight.GetComponent<Light>().enabled = true;
                rightPlayerLight.GetComponent<Light>().color = color;
                leftPlayerLight.GetComponent<Light>().enabled = !disableOtherLights;
                topPlayerLight.GetComponent<Light>().enabled = !disableOtherLights;
                ThuneeMultiplayerManager.UpdateInfoLog("enableLightOnAvatar L1529");
            }
            else if ("Left_Player".Equals(playerLocation))
            {
                ThuneeMultiplayerManager.UpdateInfoLog("enableLightOnAvatar L1533");
                bottomPlayerLight.GetComponent<Light>().enabled = !disableOtherLights;
                rightPlayerLight.GetComponent<Light>().enabled = !disableOtherLights;
                leftPlayerLight.GetComponent<Light>().enabled = true;
                leftPlayerLight.GetComponent<Light>().color = color;
                topPlayerLight.GetComponent<Light>().enabled = !disableOtherLights;
                
                ThuneeMultiplayerManager.UpdateInfoLog("enableLightOnAvatar L1539");
            }
        }

        /// <summary>
        /// Replaces the text only while it still shows the red-card warning, so any other status
        /// message set in the meantime is kept.
        /// </summary>
        public static void statusTextCurrentPlayersTurnUpdate(string currentPlayer)
        {
            string currentParticipantId = ThuneeMultiplayerManager.GetSelf().ParticipantId;
            List<Participant> participants = ThuneeMultiplayerManager.GetThuneePlayers();

            Dictionary<string, string> playerToLocationOfPlayerOnScreenMapper = MultiplayerRulesEngine
                                    .getPlayerToLocationOfPlayerOnScreenMapper(currentParticipantId, participants);

            string location = playerToLocationOfPlayerOnScreenMapper[currentPlayer];

            string participantName = MultiplayerRulesEngine.getParticipantByPlayer(currentPlayer,
                                                                                participants).DisplayName;

            if ("Currently not allowed to play card.".Equals(StatusBarText.text)) 
            {
                if ("Bottom_Player".Equals(location))
                {
                    StatusBarText.text = "Your turn to play.";
                }
                else
                {
                    StatusBarText.text = "Waiting for " + participantName + " to play.";
                }
            }

        }

        /// <summary>
        /// Turns a status byte from the host into the status line and the four-ball button state.
        /// Either match-win value shows the play-again canvas, and only the winning side plays the
        /// win sound and updates its leaderboard. Waiting for four-ball claims enables the button;
        /// the win and processing states disable it. A value matching none of these changes
        /// nothing.
        /// </summary>
        public static void updateStatusText(byte statusSwitch)
        {
            string myTeamName = MultiplayerRulesEngine.getMyTeamName(ThuneeMultiplayerManager.GetSelf().ParticipantId,
                                                                     ThuneeMultiplayerManager.GetThuneePlayers());
            Canvas fourBallCanvas = GameObject.FindGameObjectWithTag("4BallCanvas").GetComponent<Canvas>();
            if (statusSwitch.Equals((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.TEAM_1_WINS_MATCH) || statusSwitch.Equals((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.TEAM_2_WINS_MATCH))
            {
                playAgainCanvas.SetActive(true);
            }

            if (statusSwitch.Equals((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.TEAM_1_WINS_MATCH))
            //all team matches won by team 1
            {
                fourBallCanvas.enabled = false;
                if (myTeamName.Equals("Team_1"))
                {
                    StatusBarText.text = "Your team wins the match. Congratulations :)";
                    _audioSource.PlayOneShot(myTeamWinsMatchAudioClip);
                    GooglePlayUtility.updateMultiplayerLeaderboard();
                }
                else
                {
					StatusBarText.text = "You are not defeated when you lose. You are defeated when you quit.";
                }
            }
            else if (statusSwitch.Equals((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.TEAM_2_WINS_MATCH))
            {
                fourBallCanvas.enabled = false;
                if (myTeamName.Equals("Team_2"))
                {
                    StatusBarText.text = "Your team wins the match. Congratulations :)";
                    _audioSource.PlayOneShot(myTeamWinsMatchAudioClip);
                    GooglePlayUtility.updateMultiplayerLeaderboard();
				}
                else
                {
					StatusBarText.text = "You are not defeated when you lose. You are defeated when you quit.";
                }
            }
            
            else if (statusSwitch.Equals((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.TEAM_1_WINS_ROUND))
            //statusSwitch = 0 => win this match for team 1
            {
                fourBallCanvas.enabled = false;
                StatusBarText.text = myTeamName.Equals("Team_1") ? "Your team wins this round." : "Opponent team wins this round.";
            }
            else if (statusSwitch.Equals((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.TEAM_2_WINS_ROUND))
            //statusSwitch = 1 => win this match for team 2
            {
                fourBallCanvas.enabled = false;
                StatusBarText.text = myTeamName.Equals("Team_2") ? "Your team wins this round." : "Opponent team wins this round.";
            }
            else if (statusSwitch.Equals((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.WAIT_FOR_ANY_FOURBALL_CALLS))
            //statusSwitch = 4 => blind 4 ball
            {
                fourBallCanvas.enabled = true;
                StatusBarText.text = "10 seconds to 4 ball...";
            }
            else if (statusSwitch.Equals((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.PROCESSING_GAME_COMPLETE))
            //statusSwitch = 5 => processing game completed
            {
                GameObject.FindGameObjectWithTag("4BallCanvas").GetComponent<Canvas>().enabled = false;
                StatusBarText.text = "Processing game complete.";
            }
        }

        #region Update Methods

        /// <summary>
        /// Keeps the card under the finger at depth -5 and sortingOrder 5 so it draws over the
        /// hand, then colours it by play-area position and lets it swap places with a hand card it
        /// passes over.
        /// </summary>
        private void updateCardBeingDragged()
        {
            v3target = touchWorldPos - offset;
            gameObjectToDrag.transform.position = new Vector3(v3target.x, v3target.y, -5);
            gameObjectToDrag.GetComponent<SpriteRenderer>().sortingOrder = 5;
            updateColorOfPlayableAreaCard(gameObjectToDrag.GetComponent<SpriteRenderer>());
            rearrangeCardsIfPossible();
        }

        /// <summary>
        /// Green inside the play area, where its sortingOrder becomes one above the last placed
        /// card so it shows on top of the pile; grey anywhere else.
        /// </summary>
        private void updateColorOfPlayableAreaCard(SpriteRenderer objectSpriteRenderer)
        {
            if (gameObjectToDrag.transform.position.x > x1 &&
                    gameObjectToDrag.transform.position.x < x2 &&
                    gameObjectToDrag.transform.position.y > y1 &&
                    gameObjectToDrag.transform.position.y < y2)
            {
                objectSpriteRenderer.color = Color.green;
                objectSpriteRenderer.sortingOrder = counterForCardsPlayed + 1;
            }
            else
            {
                objectSpriteRenderer.color = Color.gray;
            }
        }

        /// <summary>
        /// Lets the player reorder the hand by dragging. The dragged card is left out of the list;
        /// if it enters another hand card's hit box, that card moves to the dragged card's saved
        /// slot and the dragged card will return to the other card's slot if dropped outside the
        /// play area. At most one card swaps per frame.
        /// </summary>
        private void rearrangeCardsIfPossible()
        {
            List<Card> myActiveCards = MultiplayerRulesEngine.getActivePlayableCardsInDeck(myCards);
            myActiveCards.Remove(new Card(gameObjectToDrag.tag));

            Dictionary<string, float[]> cardCoordinates = getCoordinatesForEachCard(myActiveCards);

            foreach (string cardName in cardCoordinates.Keys)
            {
                GameObject cardObject = GameObject.FindGameObjectWithTag(cardName);
                Vector3 temp = cardObject.transform.position;
                if (gameObjectToDrag.transform.position.x > cardCoordinates[cardName][0] &&
                    gameObjectToDrag.transform.position.x < cardCoordinates[cardName][1] &&
                    gameObjectToDrag.transform.position.y > cardCoordinates[cardName][2] &&
                    gameObjectToDrag.transform.position.y < cardCoordinates[cardName][3])
                {
                    cardObject.transform.position = dragObjectOriginal;
                    dragObjectOriginal = temp;
                    break;
                }
            }
        }

        /// <summary>
        /// Hit box per card: x from the card's x to x + 0.2 and y from its y - 0.2 to its y, so a
        /// card at (1.0, -2.0) gives x 1.0 to 1.2 and y -2.2 to -2.0. The locals x1 to y2 hide the
        /// play-area constants of the same names inside this method.
        /// </summary>
        private Dictionary<string, float[]> getCoordinatesForEachCard(List<Card> cardsHeldByPlayer)
        {
            Dictionary<string, float[]> coordinatesOfCards = new Dictionary<string, float[]>();
            foreach (Card card in cardsHeldByPlayer)
            {
                GameObject cardObject = GameObject.FindGameObjectWithTag(card.getCardName());
                float x1 = cardObject.transform.position.x;
                float x2 = cardObject.transform.position.x + 0.2f;
                float y1 = cardObject.transform.position.y - 0.2f;
                float y2 = cardObject.transform.position.y;
                coordinatesOfCards.Add(card.getCardName(),
                    new float[] { x1, x2, y1, y2 });
            }
            return coordinatesOfCards;
        }

        /// <summary>
        /// Touch-end handler: the colour goes back to white, a TrumpCard-tagged object is read as a
        /// trump choice, and an object named Card(Clone), the name Unity gives instances of the
        /// card prefab, is treated as a card being played or put back. Any other hit object is only
        /// recoloured.
        /// </summary>
        private void cardUpdate()
        {
            if (gameObjectToDrag != null)
            {
                SpriteRenderer objectSpriteRenderer = gameObjectToDrag.GetComponent<SpriteRenderer>();
                objectSpriteRenderer.color = Color.white;
                if (gameObjectToDrag.tag.Equals(TRUMP_CARD_TAG))
                {
                    updateTrumpCardChosenFromSelectionScreen(objectSpriteRenderer);
                }
                else if (gameObjectToDrag.name.Equals("Card(Clone)"))
                {
                    updateCardInPlayArea();
                }
            }
        }

        /// <summary>
        /// Tapping any trump-screen card commits the choice at once: the card name comes from the
        /// tapped sprite, or for the Last_Card_Trump sprite from the last card in this hand; the
        /// choice is shown here and sent to everyone, and the drag target is cleared.
        /// </summary>
        private void updateTrumpCardChosenFromSelectionScreen(SpriteRenderer objectSpriteRenderer)
        {
            if (objectSpriteRenderer.sprite.name.Equals("Last_Card_Trump"))
            {
                //Beyond Contract - Going to assume that the last card of the hand(dealer sorts this hand before passing it out)
                //is the card of the suit we wish to play.
                string cardSelectedForTrump = myCards[myCards.Count - 1].getCardName();
                string playerThatIsHoldingTheTrumpCard = MultiplayerRulesEngine.getPlayerByParticipantId(ThuneeMultiplayerManager.GetSelf().ParticipantId, ThuneeMultiplayerManager.GetThuneePlayers());
                updateTrumpSelected(playerThatIsHoldingTheTrumpCard, cardSelectedForTrump);

            }
            else
            {
                string cardSelectedForTrump = gameObjectToDrag.GetComponent<SpriteRenderer>().sprite.name;
                string playerThatIsHoldingTheTrumpCard = MultiplayerRulesEngine.getPlayerByParticipantId(ThuneeMultiplayerManager.GetSelf().ParticipantId, ThuneeMultiplayerManager.GetThuneePlayers());
                updateTrumpSelected(playerThatIsHoldingTheTrumpCard, cardSelectedForTrump);
            }
            gameObjectToDrag = null;
        }

        /// <summary>
        /// A drop inside the play area plays the card at its enlarged scale; anywhere else puts it
        /// back in its slot.
        /// </summary>
        private void updateCardInPlayArea()
        {
            if (gameObjectToDrag != null)
            {
                if (isCardInActivePlayArea())
                {
					_audioSource.PlayOneShot(myPlaceCardInCenterAudioClip);
                    gameObjectToDrag.transform.localScale = scaledUpVector;
                    Card currentlySelectedCard =
                        retrieveCardInstanceFromSpriteName(gameObjectToDrag.GetComponent<SpriteRenderer>().tag);

                    playCardFromMyHand(currentlySelectedCard);
                }
                else
                {
                    transformCardBackToOriginalState();
                }
            }
        }
        /// <summary>
        /// Matches the dropped card against the hand with isTheSameCard and plays it only while
        /// still playable, so touching a card already in the centre cannot play it twice, and other
        /// players' cards there match nothing in this hand. The card snaps to the Bottom_Player
        /// centre slot, takes the next sortingOrder and is announced.
        /// </summary>
        private void playCardFromMyHand(Card currentlySelectedCard)
        {   
            foreach (Card cardInHand in myCards)
            {
                if (currentlySelectedCard.isTheSameCard(cardInHand) && cardInHand.getCardPlayableStatus())
                {
                    gameObjectToDrag.transform.position = MultiplayerThuneeUtility.playerLocationToCenterCardPosition["Bottom_Player"];
                    gameObjectToDrag.GetComponent<SpriteRenderer>().sortingOrder = ++counterForCardsPlayed;
                    cardInHand.setCardPlayableStatus(false);
                    messageOut_letPlayersKnowTheCardChosenToPlay(currentlySelectedCard);
                }
            }
        }

        #endregion
        #region Thunee processing methods
        /// <summary>
        /// Host's per-frame step in Thunee mode: reveal trump after the first card, check whether
        /// the Thunee caller was caught, settle full rounds, queue end-of-deal scoring once
        /// complete, and check for a trumpless deal. Nothing runs once the deal is complete.
        /// </summary>
        private void processThuneeCallRound()
        {
            if(ThuneeMultiplayerManager.isTheHost() && !multiplayerGameState.isGameCompleted())
			{
                displayTrumpCardSelectedForThuneeCall();
                processCardsPlayedForThuneeCallRound();
                checkGameComplete();
                checkIfTrumplessGame();
            }
        }

        /// <summary>
        /// Once two or more cards are out, the latest card is compared with the round's first card
        /// under the trump; if it beats it, the Thunee call is caught, that card's holder shows
        /// "Caught" and the deal is marked complete. Because this runs every frame, the same
        /// comparison repeats until the next card arrives or the deal ends.
        /// </summary>
        private void processCardsPlayedForThuneeCallRound()
        {
            if (multiplayerGameState.getNumberOFCardsPlayedInRound() > 1)
            {
                Card[] cardsPlayed = multiplayerGameState.getCardsPlayedInRound();
                Card firstCardToBePlayed = cardsPlayed[0];
                Card lastCardPlayed = cardsPlayed[multiplayerGameState.getNumberOFCardsPlayedInRound() - 1];

                bool thuneeCallCaught = ThuneeRulesEngine.doesCurrentCardBeatWinningCard(firstCardToBePlayed, lastCardPlayed,
                                                                    multiplayerGameState.getCardSelectedForTrump());


                if (thuneeCallCaught)
                {
                    string token = ThuneeUtility.getTokenHeldByPlayerWithThisCard(cardToPlayerWithTokenMapper, lastCardPlayed.getCardName());
                    ThuneeMultiplayerManager.messageOutToAll_CallOutSpeechBubble(playerPositions.getPlayerThatIsHoldingThisToken(token), "Caught");
                    multiplayerGameState.updateGameIndicatorToComplete();
                    multiplayerGameState.HasBeenCaughtWhenCallingThunee = true;
                }

                if (!multiplayerGameState.isGameCompleted())
                {
                    processEndOfThuneeRound();
                }   
            }        
        }

        /// <summary>
        /// At four cards the host scores the round in Thunee mode, blocks play, announces the next
        /// player and starts the sweep.
        /// </summary>
        private void processEndOfThuneeRound()
        {
            if (multiplayerGameState.getCardsPlayedInRoundCounter() == 4)
            {
                thuneeRulesEngine.processingThuneeCallRound(thuneeMultiplayerMatchState, multiplayerGameState);
                canPlayCard = false;
                ThuneeMultiplayerManager.messageOut_WhoCurrentPlayerIs();
                messageOutToAll_TranslateCardsToPlayerWithTheWinningHand();
            }
        }

        /// <summary>
        /// Sets the trump for the Thunee deal, makes the trump holder's team the team keeping trump
        /// at 0 points, and sends everyone the holder and the first card played so they can display
        /// it.
        /// </summary>
        private void displayTrumpCardSelectedForThuneeCall()
        {
            /* Runs on every frame while the first card lies alone: the trump is shown once a deal */
            if (multiplayerGameState.getRoundCounter() == 1 && multiplayerGameState.getNumberOFCardsPlayedInRound() == 1 &&
                gameStateWithTheThuneeTrumpShown != multiplayerGameState)
            {
                // The guard compares references; because each deal gets a new game state object,
                // it re-arms without any reset.
                gameStateWithTheThuneeTrumpShown = multiplayerGameState;
                thuneeRulesEngine.setTrumpForTheThuneeCalledInGame(multiplayerGameState);
                string tokenOfPlayerHoldingTrump = ThuneeUtility.getTokenHeldByPlayerWithThisCard(cardToPlayerWithTokenMapper,
                                                        multiplayerGameState.getCardSelectedForTrump().getCardName());
                ThuneeRulesEngine.updateTeamKeepingTrump(tokenOfPlayerHoldingTrump, 0, multiplayerGameState, playerPositions);
                string playerHoldingTrump = playerPositions.getPlayerThatIsHoldingThisToken(tokenOfPlayerHoldingTrump);
                Card[] cardsPlayed = multiplayerGameState.getCardsPlayedInRound();
                Card firstCardPlayed = cardsPlayed[0];
                ThuneeMultiplayerManager.messageOutToAll_ShowCardChosenByPlayerForTrumpWhenCallingThunee(playerHoldingTrump, firstCardPlayed.getCardName());
            }
        }

        /// <summary>
        /// Host's per-frame step outside Thunee mode: at four cards in the round it scores the
        /// round, announces the next player, starts the sweep and checks for the end of the deal;
        /// the trumpless check runs every frame either way.
        /// </summary>
        private void processNormalThuneeRound()
        {
            if (ThuneeMultiplayerManager.isTheHost())
            {
                if (multiplayerGameState != null &&
                    multiplayerGameState.getCardsPlayedInRoundCounter() == 4)
                {
                    ThuneeRulesEngine.processingNormalThuneeRound(multiplayerGameState, playerPositions, cardToPlayerWithTokenMapper);
                    ThuneeMultiplayerManager.messageOut_WhoCurrentPlayerIs();
                    messageOutToAll_TranslateCardsToPlayerWithTheWinningHand();
                    checkGameComplete();
                }
                checkIfTrumplessGame();
            }
        }

		/// <summary>
		/// End-of-deal window: every device is told to enable the four-ball button with a
		/// ten-second warning, then the deal is scored. A four-ball claim in that window stops this
		/// coroutine before processingGameCompleted runs.
		/// </summary>
		private static IEnumerator waitBeforeProcessingResults()
        {

            ThuneeMultiplayerManager.messageOutToAll_GameStatus((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.WAIT_FOR_ANY_FOURBALL_CALLS);
            yield return new WaitForSeconds(10);
            processingGameCompleted();
        }

        /// <summary>
        /// Only raises a flag: Update starts waitBeforeProcessingResults and keeps its handle so a
        /// four-ball claim can stop it.
        /// </summary>
        private static void checkGameComplete()
        {
            if (ThuneeMultiplayerManager.isTheHost() && multiplayerGameState.isGameCompleted())
            {
                enableStartCoroutine = true; 
            }
        }
        /// <summary>
        /// Host scoring of a finished deal. Outside Thunee mode a Double is checked first and
        /// passes the caller's team with value 2 to processScoreForTeamWhoMadeACall, then a Khanuck
        /// with value 3; with neither, the rules engine picks the winning team. In Thunee mode a
        /// caught call first scores the team opposing the team keeping trump, then the round
        /// processing runs. Both paths settle the deal through processTeamThatWonTheMatch.
        /// </summary>
        private static void processingGameCompleted()
        {
			if (ThuneeMultiplayerManager.isTheHost()) 
			{
                ThuneeMultiplayerManager.messageOutToAll_GameStatus((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.PROCESSING_GAME_COMPLETE);
                
                if (!multiplayerGameState.getThuneeCallMode())
                {
                    if (multiplayerGameState.getDoubleCall())
                    {
                        string playerWhoCalledDouble = playerPositions.getPlayerThatIsHoldingThisToken(multiplayerGameState.getPlayerWithTokenThatCalledDouble());
                        string teamName = ThuneeUtility.playerToTeamMapping[playerWhoCalledDouble];
                        ThuneeMultiplayerManager.messageOutToAll_CallOutSpeechBubble(MultiplayerRulesEngine.getMainPlayerInTeam(teamName), "Open 2!!!");
                        ThuneeRulesEngine.processScoreForTeamWhoMadeACall(thuneeMultiplayerMatchState, teamName, 2);
                    }
                    else if (multiplayerGameState.getKhanuckCall())
                    {
                        string playerWhoCalledKhanuck = playerPositions.getPlayerThatIsHoldingThisToken(multiplayerGameState.getPlayerWithTokenThatCalledKhanuck());
                        string teamName = ThuneeUtility.playerToTeamMapping[playerWhoCalledKhanuck];
                        ThuneeMultiplayerManager.messageOutToAll_CallOutSpeechBubble(MultiplayerRulesEngine.getMainPlayerInTeam(teamName), "Open 3!!!");
                        ThuneeRulesEngine.processScoreForTeamWhoMadeACall(thuneeMultiplayerMatchState, teamName, 3);
                    }
                    else
                    {
                        ThuneeRulesEngine.updateWinningTeam(multiplayerGameState, thuneeMultiplayerMatchState, playerPositions);
                    }
                    processTeamThatWonTheMatch();
                }
                else
                {
					if(multiplayerGameState.HasBeenCaughtWhenCallingThunee)
					{
						ThuneeRulesEngine.processThuneeCallTeamScores(thuneeMultiplayerMatchState,
							ThuneeRulesEngine.getOpposingTeam(multiplayerGameState.getTeamThatIsKeepingTrump()));
                        MultiplayerRulesEngine.processingThuneeCallRound(thuneeMultiplayerMatchState, multiplayerGameState);
					}
					else
					{
						MultiplayerRulesEngine.processingThuneeCallRound(thuneeMultiplayerMatchState, multiplayerGameState);
					}
                    processTeamThatWonTheMatch(); 
                }

            }
		}

        /// <summary>
        /// Decides the deal's winner by whether team one's ball-card count rose since the deal
        /// began: initial 3 and now 5 gives Team_1; initial 3 and now 3 gives Team_2, whose pile is
        /// redrawn at its current count. Only the winner's pile is redrawn. Unless the match is
        /// complete a redeal is queued, otherwise the match winner is announced.
        /// </summary>
        private static void processTeamThatWonTheMatch()
        {
            bool hasTeamOneWonTheRound = false;
            int newScoreForTeamOne = thuneeMultiplayerMatchState.getTeamOneBallCards();
            int newScoreForTeamTwo = thuneeMultiplayerMatchState.getTeamTwoBallCards();

            if ((newScoreForTeamOne - thuneeMultiplayerMatchState.InitialTeamOneScore) > 0)
            {
                hasTeamOneWonTheRound = true;
                updateBallCards("Team_1", newScoreForTeamOne);
                ThuneeMultiplayerManager.messageOutToAll_GameStatus((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.TEAM_1_WINS_ROUND);
            }
            else 
            {
                hasTeamOneWonTheRound = false;
                updateBallCards("Team_2", newScoreForTeamTwo);
                ThuneeMultiplayerManager.messageOutToAll_GameStatus((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.TEAM_2_WINS_ROUND);
            }
            if (!ThuneeRulesEngine.checkIfMatchIsComplete(thuneeMultiplayerMatchState))
            {
                dealAgainTrigger = true;
            }
            else
            {
                if (hasTeamOneWonTheRound)
                {
                    ThuneeMultiplayerManager.messageOutToAll_GameStatus((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.TEAM_1_WINS_MATCH);
                }
                else
                {
                    ThuneeMultiplayerManager.messageOutToAll_GameStatus((byte)MultiplayerMessageMapper.GAME_STATUS_MESSAGES.TEAM_2_WINS_MATCH);
                }
            }
            
            // The queued redeal starts only on a later frame and after five seconds, so this
            // dealer change is in place before resetGameStateAndDealCards draws the new dealer's
            // chip.
            if (ThuneeRulesEngine.dealerShouldBeChanged(multiplayerGameState, thuneeMultiplayerMatchState, playerPositions))
            {
                playerPositions.UpdateToNextDealer();
            }            

        }
        /// <summary>
        /// The table stays as it is for five seconds, then resetGameStateAndDealCards clears it and
        /// deals again.
        /// </summary>
        private static IEnumerator waitTimeBeforeDealingAgain()
        {
            yield return new WaitForSeconds(5);
            resetGameStateAndDealCards(); 
        }

        /// <summary>
        /// True when Team_1_Player_1 has played at least one illegal card and the rules engine
        /// decides to four-ball the opponent; the game state then records an illegal card. Only
        /// that player's list is read here.
        /// </summary>
        public static bool checkIfGameShouldEndForIllegalCardPlayed()
        {
            if (multiplayerGameState.getIllegalCardsPlayedByPlayer("Team_1_Player_1").Count > 0 &&
                ThuneeRulesEngine.decideWhetherToFourBallOpponent(multiplayerGameState))
            {
                multiplayerGameState.setDidPlayerPlayAnIllegalCard(true);
                return true;
            }
            return false;
        }
        #endregion
        #region Process Methods
        /// <summary>
        /// Blocks play at once, then after the given seconds starts the per-frame sweep; static, so
        /// both the host's round wrap-up and Update's flag path can start it.
        /// </summary>
        public static IEnumerator waitBeforeSweepingCardsAway(int seconds)
        {
            canPlayCard = false; 
            yield return new WaitForSeconds(seconds);
            translateToWinningTeam = true;
           
        }
       
        /// <summary>
        /// Each frame moves every card of the round toward the winner's pile, playing the sweep
        /// sound on the first move. When the loop meets a card already within 0.1 units and all
        /// four are there, the sweep stops, the cards are destroyed two seconds later, bubbles
        /// clear and play reopens one second later. The winner's seat is resolved on this device,
        /// so each screen sweeps toward its own view of that player.
        /// </summary>
        private void translatePileOfCardsToWinningTeam()
        {
            // Cancels any drag so a touch ending during the sweep does not move or play a card.
            gameObjectToDrag = null; 
            //Get the position of the winning player on screen (use playerPositions & set-up method with a dictionary)
            Vector3 targetPositionOfObject;
            string location = MultiplayerRulesEngine.getLocationOfPlayer(playerWithTheWinningCard);
            targetPositionOfObject = MultiplayerThuneeUtility.playerLocationToWinningPileOfCardsPosition[location];

            
            Card[] cardsPlayed = cardsPlayedInRound;
            foreach (Card cardInRound in cardsPlayed)
            {

                GameObject cardGameObject = GameObject.FindGameObjectWithTag(cardInRound.getCardName());
                Vector3 currentPositionOfGameObject = cardGameObject.transform.position;
                
                if (Vector3.Distance(currentPositionOfGameObject, targetPositionOfObject) > 0.1f)
                {
                    if (!sweepSoundPlayed)
                    {
                        sweepSoundPlayed = true;
                        _audioSource.PlayOneShot(myCardSweepAudioClip);
                    }

                    moveGameObjectFromCurrentPositionToTargetPosition(targetPositionOfObject, currentPositionOfGameObject, cardGameObject);
                }
                else if (cardsPlayed.All(card => Vector3.Distance(GameObject.FindGameObjectWithTag(card.getCardName()).transform.position, targetPositionOfObject) <= 0.1f))
                {
                    translateToWinningTeam = false;
                    destroyCardsPlayedInRoundFromScreen(cardsPlayed);
                    clearSpeechBubbles();
                    StartCoroutine(waitBeforeAllowingPlay(1));
                    break;
                }
            }            
        }

        /// <summary>
        /// Reopens play and re-arms the sweep sound for the next round.
        /// </summary>
        private IEnumerator waitBeforeAllowingPlay(int secondsToWait)
        {
            yield return new WaitForSeconds(secondsToWait);
            canPlayCard = true;
            sweepSoundPlayed = false;
        }

        /// <summary>
        /// Destroy waits two seconds, and until then the objects stay in the scene and remain
        /// findable by tag.
        /// </summary>
        public static void destroyCardsPlayedInRoundFromScreen(Card[] cardsPlayedInRound)
        {
            foreach (Card card in cardsPlayedInRound)
            {
                string cardName = card.getCardName();
                var cardObj = GameObject.FindGameObjectWithTag(cardName);
                Destroy(cardObj, 2f);
                
            }
        }

        /// <summary>
        /// Removes every card named in cardNamesDictionary at once, stops the sweep, and asks
        /// Update to stop all coroutines so no pending sweep, countdown or redeal acts on the
        /// following deal.
        /// </summary>
        public static void destroyAllPlayableCards()
        {
            translateToWinningTeam = false;
            enableStopAllCoroutines = true;
            foreach (string cardName in MultiplayerThuneeUtility.cardNamesDictionary.Values)
            {
                var cardObj = GameObject.FindGameObjectWithTag(cardName);
                Destroy(cardObj, 0);
            } 
        }

        /// <summary>
        /// Host check from the third card of a round on: when the rules engine finds the deal
        /// trumpless, both players of the team opposing the trump keeper announce it and a redeal
        /// is queued.
        /// </summary>
        private void checkIfTrumplessGame()
        {
            if (ThuneeMultiplayerManager.isTheHost() && multiplayerGameState.getCardsPlayedInRoundCounter() >= 3 &&
                thuneeRulesEngine.trumplessGameCheck(multiplayerGameState, playerWithTokenToCardMapper))
            {
                string playerWithFirstTokenFromOpposingTeam = playerPositions
                    .getPlayerThatIsHoldingThisToken(ThuneeRulesEngine
                        .getOpposingTeamPlayerTokens(multiplayerGameState.getPlayerWithTokenKeepingTrump())[0]);

                string playerWithSecondTokenFromOpposingTeam = playerPositions
                    .getPlayerThatIsHoldingThisToken(ThuneeRulesEngine
                        .getOpposingTeamPlayerTokens(multiplayerGameState.getPlayerWithTokenKeepingTrump())[1]);

                ThuneeMultiplayerManager.messageOutToAll_CallOutSpeechBubble(playerWithFirstTokenFromOpposingTeam, "Trumpless game...");
                ThuneeMultiplayerManager.messageOutToAll_CallOutSpeechBubble(playerWithSecondTokenFromOpposingTeam, "Trumpless game...");
                dealAgainTrigger = true;
            }
        }

        #endregion

        #region Methods that affect me.
        /// <summary>
        /// Shows a card played by another player: finds that player's seat on this screen, creates
        /// the card at the seat's first card slot (the seat name plus "1", e.g. Left_Player1),
        /// turned for side seats, layers it above earlier cards and lets Update glide it to the
        /// seat's centre slot. Trump is revealed once a card is on the table.
        /// </summary>
        public static void playCardFromHand(string cardPlayedByOtherPlayer, string participantIdOfPlayerThatPlayedCard)
        {
            string playerName = MultiplayerRulesEngine.getPlayerByParticipantId(participantIdOfPlayerThatPlayedCard, 
                                                             ThuneeMultiplayerManager.GetThuneePlayers());
            string playerLocation = MultiplayerRulesEngine.getPlayerToLocationOfPlayerOnScreenMapper(ThuneeMultiplayerManager.GetSelf().ParticipantId,
                ThuneeMultiplayerManager.GetThuneePlayers())[playerName];

            float xCoordinate = MultiplayerThuneeUtility.cardXCoordinatesForPlayers[playerLocation + "1"];
            float yCoordinate = MultiplayerThuneeUtility.cardYCoordinatesForPlayers[playerLocation + "1"];

            displaySpriteOnScreen(xCoordinate,
                                                               yCoordinate,
                                                               -0.0001f,
                                                               getCardSpriteFromCardName(cardPlayedByOtherPlayer),
                                                               CARD_PREFAB_PATH,
                                                               playerLocation, false, false);

            // Found by card name because displaySpriteOnScreen tagged it with its sprite name,
            // override being false.
            cardGameObjectForOtherPlayer = GameObject.FindGameObjectWithTag(cardPlayedByOtherPlayer);
            cardGameObjectForOtherPlayer.GetComponent<SpriteRenderer>().sortingOrder = ++counterForCardsPlayed;

            translateToCenter = true;
            centerTargetPosition = MultiplayerThuneeUtility.playerLocationToCenterCardPosition[playerLocation];
            showTheTrumpCardThatWasSelected();

        }

        /// <summary>
        /// Per-frame glide of the other player's card; within 0.1 units it stops and plays the
        /// placing sound, leaving the card where it stopped rather than snapping it to the slot.
        /// </summary>
        private void translateCardsToPlayArea()
        {
            Vector3 currentPositionOfGameObject = cardGameObjectForOtherPlayer.transform.position;
            if (Vector3.Distance(currentPositionOfGameObject, centerTargetPosition) > 0.1f)
            {
                moveGameObjectFromCurrentPositionToTargetPosition(centerTargetPosition, currentPositionOfGameObject,
                    cardGameObjectForOtherPlayer);
                cardGameObjectForOtherPlayer.transform.localScale = scaledUpVector;
            }
            else
            {
				_audioSource.PlayOneShot(myPlaceCardInCenterAudioClip);
                translateToCenter = false;
            }
        }

        /*To move my object in the same direction once I have calculated the orientation. */
        private static void moveGameObjectFromCurrentPositionToTargetPosition(Vector3 targetPositionOfObject,
                                                                          Vector3 currentPositionOfGameObject,
                                                                          GameObject gameObjectToMove)
        {
            // The direction is normalised, so each frame moves speed × deltaTime units whatever
            // the distance; callers stop once within 0.1 units.
            Vector3 orientation = targetPositionOfObject - currentPositionOfGameObject;
            orientation.Normalize();

            gameObjectToMove.transform.Translate(orientation.x * speed * Time.deltaTime,
                orientation.y * speed * Time.deltaTime, orientation.z * speed * Time.deltaTime, Space.World);
        }

        private bool isCardInActivePlayArea()
        {
            return (gameObjectToDrag.transform.position.x > x1 &&
                    gameObjectToDrag.transform.position.x < x2 &&
                    gameObjectToDrag.transform.position.y > y1 &&
                    gameObjectToDrag.transform.position.y < y2);
        }

        /// <summary>
        /// The caller passes the renderer's tag, which is its GameObject's tag and so the card name
        /// given by displaySpriteOnScreen.
        /// </summary>
        private Card retrieveCardInstanceFromSpriteName(string spriteName)
        {
            return new Card(spriteName);
        }
        /// <summary>
        /// Returns a dropped card to its slot with sortingOrder 1; the choice sound plays only when
        /// the card actually moved, so a plain tap is silent.
        /// </summary>
        private void transformCardBackToOriginalState()
        {
            if(gameObjectToDrag.transform.position.x != dragObjectOriginal.x || 
                gameObjectToDrag.transform.position.y != dragObjectOriginal.y ||
                gameObjectToDrag.transform.position.z != dragObjectOriginal.z)
            {
                //The card has movement
                _audioSource.PlayOneShot(myCardChoiceAudioClip);
            }
            gameObjectToDrag.transform.position = dragObjectOriginal;
            gameObjectToDrag.GetComponent<SpriteRenderer>().sortingOrder = 1;
        }

        /// <summary>
        /// Draws hand cards startIndex to endIndex at Bottom_Player slots numbered from startIndex
        /// + 1, because startIndex is incremented before each lookup: (0, 3) uses slots 1 to 4 at
        /// depths 0, -0.1, -0.2 and -0.3, and (4, 5) uses slots 5 and 6 at -0.4 and -0.5. It also
        /// hides the four-ball button, shows the trump card back and plays the dealing sound.
        /// </summary>
        public static void displayPlayersHand (int startIndex, int endIndex)
        {
			GameObject.FindGameObjectWithTag("4BallCanvas").GetComponent<Canvas>().enabled = false;
            StatusBarText.text = "Passing out cards.";
			_audioSource.PlayOneShot(myPassingOutCardsAudioClip);
            guiLoad.displayTrumpCardBack();

			int cardIndex = 0;
			
			for(cardIndex = startIndex; cardIndex <=  endIndex; cardIndex++) 
			{
				startIndex ++;
                var x = MultiplayerThuneeUtility.cardXCoordinatesForPlayers["Bottom_Player" + startIndex];
                var y = MultiplayerThuneeUtility.cardYCoordinatesForPlayers["Bottom_Player" + startIndex];

                displaySpriteOnScreen(x, y, cardIndex * -0.1f, 
                                                                    getCardSpriteFromCardName(MyCards[cardIndex].getCardName()),
                                                                    CARD_PREFAB_PATH,"Bottom_Player",
                                                                    false, false);
			}
		}

        /// <summary>
        /// Deals the first 24 deck cards: the game state's dealt count indexes cardOrderForThunee
        /// to name the next token, that token's own count goes up, and the card enters both maps
        /// under that count. Example: if the first order entry is Player_With_Token_A, deck card 0
        /// maps to Player_With_Token_A_1 and is stored under Player_With_Token_A1. A repeated card
        /// name or key throws on Add.
        /// </summary>
        private static void updateCardsMappedToEachPlayer()
        {
			ThuneeMultiplayerManager.UpdateInfoLog("updateCardsMappedToEachPlayer()");
            for (byte i = 0; i <= 23; ++i)
            {
                if (MultiplayerThuneeUtility.cardOrderForThunee[multiplayerGameState.getNumberOfCardsDealt()].Equals("Player_With_Token_A"))
                {
                    multiplayerGameState.incrementNumberOfCardsDealtToPlayerWithTokenA();
                    cardToPlayerWithTokenMapper.Add(cardDeck[i].getCardName(), "Player_With_Token_A_" + multiplayerGameState.getNumberOfCardsDealtToPlayerWithTokenA());
                    playerWithTokenToCardMapper.Add("Player_With_Token_A" + multiplayerGameState.getNumberOfCardsDealtToPlayerWithTokenA(), cardDeck[i]);
                }
                else if (MultiplayerThuneeUtility.cardOrderForThunee[multiplayerGameState.getNumberOfCardsDealt()].Equals("Player_With_Token_B"))
                {
                    multiplayerGameState.incrementNumberOfCardsDealtToPlayerWithTokenB();
                    cardToPlayerWithTokenMapper.Add(cardDeck[i].getCardName(), "Player_With_Token_B_" + multiplayerGameState.getNumberOfCardsDealtToPlayerWithTokenB());
                    playerWithTokenToCardMapper.Add("Player_With_Token_B" + multiplayerGameState.getNumberOfCardsDealtToPlayerWithTokenB(), cardDeck[i]);
                }
                else if (MultiplayerThuneeUtility.cardOrderForThunee[multiplayerGameState.getNumberOfCardsDealt()].Equals("Player_With_Token_C"))
                {
                    multiplayerGameState.incrementNumberOfCardsDealtToPlayerWithTokenC();
                    cardToPlayerWithTokenMapper.Add(cardDeck[i].getCardName(), "Player_With_Token_C_" + multiplayerGameState.getNumberOfCardsDealtToPlayerWithTokenC());
                    playerWithTokenToCardMapper.Add("Player_With_Token_C" + multiplayerGameState.getNumberOfCardsDealtToPlayerWithTokenC(), cardDeck[i]);
                }
                else if (MultiplayerThuneeUtility.cardOrderForThunee[multiplayerGameState.getNumberOfCardsDealt()].Equals("Player_With_Token_D"))
                {
                    multiplayerGameState.incrementNumberOfCardsDealtToPlayerWithTokenD();
                    cardToPlayerWithTokenMapper.Add(cardDeck[i].getCardName(), "Player_With_Token_D_" + multiplayerGameState.getNumberOfCardsDealtToPlayerWithTokenD());
                    playerWithTokenToCardMapper.Add("Player_With_Token_D" + multiplayerGameState.getNumberOfCardsDealtToPlayerWithTokenD(), cardDeck[i]);
                }
                multiplayerGameState.incrementNumberOfCardsDealt(); 
            }         
        }

        /// <summary>
        /// Host-only round wrap-up: finds the winning card of the round just processed, one below
        /// the round counter, and its holder, then sends everyone a 6-byte message of type, winner
        /// and the four cards in play order, each turned into bytes by the MultiplayerMessageMapper
        /// tables. A failed lookup is logged and nothing is sent, but the host still starts its own
        /// sweep.
        /// </summary>
        private void messageOutToAll_TranslateCardsToPlayerWithTheWinningHand(){
            if (ThuneeMultiplayerManager.isTheHost())
            {

                Card winningCard = thuneeRulesEngine.getTheWinningCardInACompletedRound(multiplayerGameState, multiplayerGameState.getRoundCounter() - 1);
                playerWithTheWinningCard = ThuneeRulesEngine.getThePlayerWithThisCard(winningCard, playerPositions, cardToPlayerWithTokenMapper);
                Card[] cardsPlayedInRound = multiplayerGameState.getCardsPlayedForThisRound(multiplayerGameState.getRoundCounter() - 1);

                //Tell others to move their cards to the winning player!!!
                byte[] byteMsg = new byte[6];
                try
                {
                    byteMsg[0] = MultiplayerMessageMapper.WINNING_PLAYER_AND_CARDS_MESSAGE;
                    byteMsg[1] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[playerWithTheWinningCard];
                    byteMsg[2] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardsPlayedInRound[0].getCardName()];
                    byteMsg[3] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardsPlayedInRound[1].getCardName()];
                    byteMsg[4] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardsPlayedInRound[2].getCardName()];
                    byteMsg[5] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardsPlayedInRound[3].getCardName()];
                    ThuneeMultiplayerManager.sendMessageToAll(byteMsg, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
                }
                catch (Exception e)
                {
                    ThuneeMultiplayerManager.UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                    ThuneeMultiplayerManager.UpdateInfoLog("Error Message: " + e.Message);
                }
                // Class-qualified because the local of the same name hides the static field; this
                // hands the round's cards to the sweep.
                MultiplayerGuiScript.cardsPlayedInRound = cardsPlayedInRound;
                StartCoroutine(waitBeforeSweepingCardsAway(3));
            }

        }

        /// <summary>
        /// Sends each other participant its six cards as a 7-byte message, type then six card
        /// bytes, going from participant id to player name to token to hand. The host takes the
        /// hand of MultiplayerRulesEngine.Players[0] as its own, draws the first four cards and
        /// keeps play closed.
        /// </summary>
        private static void messageOut_PassCardsToPlayer()
        {
            byte[] byteMsg = new byte[7];
			ThuneeMultiplayerManager.UpdateInfoLog("messageOut_PassCardsToPlayer()");
            var anotherThuneeParticipants = ThuneeMultiplayerManager.GetOtherThuneePlayers();
            foreach (Participant p in anotherThuneeParticipants)
            {
                string playerName = multiplayerGameState.getParticipantIdToPlayerMapper()[p.ParticipantId];
                List<Card> cardsHeldByPlayer = ThuneeUtility.getCardsHeldByPlayer(playerWithTokenToCardMapper, playerPositions.getThisPlayersToken(playerName));

                try
                {
                    byteMsg[0] = MultiplayerMessageMapper.PASS_CARD_MESSAGE;
                    byteMsg[1] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardsHeldByPlayer[0].getCardName()];
                    byteMsg[2] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardsHeldByPlayer[1].getCardName()];
                    byteMsg[3] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardsHeldByPlayer[2].getCardName()];
                    byteMsg[4] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardsHeldByPlayer[3].getCardName()];
                    byteMsg[5] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardsHeldByPlayer[4].getCardName()];
                    byteMsg[6] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardsHeldByPlayer[5].getCardName()];

                    ThuneeMultiplayerManager.sendMessageToParticipant(MultiplayerRulesEngine.getParticipantByPlayer(playerName, ThuneeMultiplayerManager.GetThuneePlayers()), byteMsg, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
                }
                catch (Exception e)
                {
                    ThuneeMultiplayerManager.UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                    ThuneeMultiplayerManager.UpdateInfoLog("Error Message: " + e.Message);
                }
            }

            if (ThuneeMultiplayerManager.isTheHost())
            {
                List<Card> cardsHeldByPlayer = ThuneeUtility.getCardsHeldByPlayer(playerWithTokenToCardMapper, playerPositions.getThisPlayersToken(MultiplayerRulesEngine.Players[0]));
                myCards = cardsHeldByPlayer;
                displayPlayersHand(0, 3);
                canPlayCard = false;
            }
        }

        /// <summary>
        /// Host-only: records the card as illegal when it breaks the rules, updates the deal state,
        /// then announces whose turn is next.
        /// </summary>
        public static void handlePlayingOfCardState(Card cardPlayed)
        {
            if (ThuneeMultiplayerManager.isTheHost())
            {
                MultiplayerRulesEngine.checkAndAddToListOfIllegalCardsPlayedByPlayer(playerPositions, multiplayerGameState, cardPlayed,
                                                                                     cardToPlayerWithTokenMapper, playerWithTokenToCardMapper);
                MultiplayerRulesEngine.updateThuneeGameState(cardPlayed, multiplayerGameState);

                ThuneeMultiplayerManager.messageOut_WhoCurrentPlayerIs();
            }
        }

        /// <summary>
        /// The host's state is updated before the card is sent, so the host counts its own card
        /// first; the 2-byte message is type then card byte.
        /// </summary>
        private static void messageOut_letPlayersKnowTheCardChosenToPlay(Card cardPlayed)
        {
            handlePlayingOfCardState(cardPlayed);
            ThuneeMultiplayerManager.UpdateInfoLog("I've played the  " + cardPlayed.getCardName());
            byte[] byteMsg = new byte[2];
            byteMsg[0] = MultiplayerMessageMapper.PLAY_CARD_MESSAGE;
            byteMsg[1] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardPlayed.getCardName()];

            ThuneeMultiplayerManager.sendMessageToAll(byteMsg, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            showTheTrumpCardThatWasSelected();
        }

        /// <summary>
        /// Trump stays face down until the first card is on the table; after that every call
        /// redraws it from selectedTrumpCard.
        /// </summary>
        private static void showTheTrumpCardThatWasSelected()
        {
            if (counterForCardsPlayed >= 1)
            {
                GameObject trumpCardSelectedObject = GameObject.FindGameObjectWithTag("CardSelectedForTrump");
                trumpCardSelectedObject.GetComponent<SpriteRenderer>().sprite = getCardSpriteFromCardName(selectedTrumpCard);
           }
        }

        /// <summary>
        /// The turn must be stored before activateInteractiveButtons compares it with this device's
        /// player.
        /// </summary>
        public static void UpdateTheCurrentPlayersTurn(string playerWhoseTurnItis, bool canCurrentPlayerCallJodhis, bool canCallDouble, bool canCallKhanuck, bool thuneeCallMode, int currentRound)
        {
            currentPlayersTurn = playerWhoseTurnItis;
            switchLightOnCurrentPlayersTurn(currentPlayersTurn);
            activateInteractiveButtons(canCurrentPlayerCallJodhis, canCallDouble, canCallKhanuck, thuneeCallMode, currentRound);
        }

        /// <summary>
        /// Name of the opposing player now being asked about trump, from the same index callToTrump
        /// and doNotCallToTrump use; the index must be 0 or 1 here.
        /// </summary>
        public static string NextPlayerWhoCanCallForTrump()
        {
            string playerWithTokenKeepingTrump = multiplayerGameState.getPlayerWithTokenKeepingTrump();

            List<string> opposingTeamPlayerTokens = ThuneeRulesEngine.getOpposingTeamPlayerTokens(playerWithTokenKeepingTrump);
            string callingPlayerToken = opposingTeamPlayerTokens[opposingTeamPlayerIndex];
            string callingPlayer = playerPositions.getPlayerThatIsHoldingThisToken(callingPlayerToken);

            return callingPlayer;
        }

        /// <summary>
        /// Yes queues the Call to Trump buttons for Update to show; any other choice hides the
        /// buttons.
        /// </summary>
        public static void choiceForTrumpCall(string choice)
        {
            if ("Yes".Equals(choice))
            {
                canTheNextPlayerCallForTrump = true;
            }
            else
            {
                canTheNextPlayerCallForTrump = false;
                deactivateGenericButtonCanvas();
            }
        }

        /// <summary>
        /// Host-only entry for trump answers; values other than Yes and No are ignored.
        /// </summary>
        public static void invokeCallDecision(string callDecision)
        {
            if (ThuneeMultiplayerManager.isTheHost())
            {
                if ("Yes".Equals(callDecision))
                {
                    callToTrump();
                }
                else if ("No".Equals(callDecision))
                {
                    doNotCallToTrump();
                }
            }
        }

        /// <summary>
        /// Host tally: marks the player and returns while any entry in
        /// PlayAgainDecisionsMadeByPlayers is still false; once all are true every device is told
        /// to set up a new board. SetupThuneeBoard then replaces the match state, which discards
        /// this tally.
        /// </summary>
        public static void invokePlayGameAgainDecision(string playerWhoMadeDecision)
        {
            if (ThuneeMultiplayerManager.isTheHost())
            {
                thuneeMultiplayerMatchState.PlayAgainDecisionsMadeByPlayers[playerWhoMadeDecision] = true;
                foreach (bool playerDecision in thuneeMultiplayerMatchState.PlayAgainDecisionsMadeByPlayers.Values)
                {
                    if (!playerDecision)
                    {
                        return;
                    }
                }
                ThuneeMultiplayerManager.messageOutToAll_SetupThuneeBoard();
            }
        }

        /// <summary>
        /// Emoji button handler: the pressed button's tag names the emoji, the panel closes, and
        /// the emoji is sent to all players.
        /// </summary>
        public void sendEmojiToOtherPlayers()
        {
            _audioSource.PlayOneShot(myPressButtonSoundAudioClip);
            string emojiTag = EventSystem.current.currentSelectedGameObject.tag;
            switchEmojiPanel();
            string playerSendingOutEmoji = MultiplayerRulesEngine.getPlayerByParticipantId(ThuneeMultiplayerManager.GetSelf().ParticipantId,
                                                                                           ThuneeMultiplayerManager.GetThuneePlayers());
            ThuneeMultiplayerManager.messageOutToAll_EmojiUpdate(emojiTag, playerSendingOutEmoji);
        }

        /// <summary>
        /// Shows the emoji at the sender's seat on this screen; a seat outside the four names shows
        /// nothing.
        /// </summary>
        public static void callOutToEmoji(string emojiTagName, string playerSendingOutEmoji)
        {
            string location = MultiplayerRulesEngine.getPlayerToLocationOfPlayerOnScreenMapper(ThuneeMultiplayerManager.GetSelf().ParticipantId,
                                                                                               ThuneeMultiplayerManager.GetThuneePlayers())[playerSendingOutEmoji];

            if (location.Equals("Bottom_Player"))
            {
                enableEmojiDisplay(bottomPlayerEmoji, emojiTagName);
            }
            else if (location.Equals("Top_Player"))
            {
                enableEmojiDisplay(topPlayerEmoji, emojiTagName);
            }
            else if (location.Equals("Right_Player"))
            {
                enableEmojiDisplay(rightPlayerEmoji, emojiTagName);
            }
            else if (location.Equals("Left_Player"))
            {
                enableEmojiDisplay(leftPlayerEmoji, emojiTagName);
            }
        }

        /// <summary>
        /// Thumbs_up and Thumbs_down get scale 5 and their own rotation, other emojis scale 25;
        /// when no emoji sprite has the given name the renderer is enabled with no sprite.
        /// </summary>
        private static void enableEmojiDisplay(GameObject emojiGameObject, string emojiTagName)
        {
            emojiGameObject.GetComponent<SpriteRenderer>().enabled = true;
            emojiGameObject.GetComponent<SpriteRenderer>().sprite = myEmojiSprites.Find(item => item.name.Equals(emojiTagName));
            if(emojiTagName.Equals("Thumbs_up") ||
               emojiTagName.Equals("Thumbs_down"))
            {
                //Thums Up or Thumbs down
                emojiGameObject.transform.localScale = new Vector3(5, 5, 1);
                emojiGameObject.transform.rotation = new Quaternion(0, 180, 0, 0);
            }
            else 
            {
                emojiGameObject.transform.localScale = new Vector3(25, 25, 1);
                emojiGameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
            }
            
        }

        /// <summary>
        /// Opens or closes the emoji panel; sendEmojiToOtherPlayers also calls it so the panel
        /// closes after a pick.
        /// </summary>
        public void switchEmojiPanel()
        {
            if (emojiPanel.activeSelf)
            {
                emojiPanel.SetActive(false);
            }
            else
            {
                emojiPanel.SetActive(true); 
            }
        }
        #endregion
    }
}
