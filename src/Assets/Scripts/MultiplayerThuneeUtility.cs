/*
 * Gathers the static lookup data for a four-player Thunee table, plus three small helpers that
 * read it. Cards are identified both by a byte index from 0 to 23 and by a name string. The name
 * then keys into the value and suit tables, while the deal-order tables map the same positions 0
 * to 23 onto the four lettered player tokens. Other tables turn a seat direction, or a seat plus
 * slot number, into board coordinates, and turn trump-call counters and jodhi strings into
 * numbers. Every field is static, so all callers share one copy of each public dictionary and see
 * any change made to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
  /// <summary>
  /// Has no instance members: every member is static or const, so the class serves only as a home
  /// for shared constants, tables and lookup helpers.
  /// </summary>
  public class MultiplayerThuneeUtility
  {
    /// <summary>
    /// Matches the 24 entries of cardNamesDictionary and of each deal-order table, which is six
    /// cards per suit over four suits, or six cards per player over four players.
    /// </summary>
    public const byte MAX_DECK_SIZE = 24;

    //Tokens
    public const string TEAM_1_PLAYER_1= "Team_1_Player_1";
    /// <summary>
    /// The four team-player tokens are declared alternating Team_1 and Team_2; playerToTeamMapping
    /// is the lookup that turns each of them into its team string.
    /// </summary>
    public const string TEAM_2_PLAYER_1 = "Team_2_Player_1";
    public const string TEAM_1_PLAYER_2 = "Team_1_Player_2";
    public const string TEAM_2_PLAYER_2 = "Team_2_Player_2";
    /// <summary>
    /// Each lettered token is exactly 19 characters long, the same length
    /// getTokenHeldByPlayerWithThisCard cuts from the start of a stored value; both deal-order
    /// tables hand out only these four strings.
    /// </summary>
    public const string PLAYER_WITH_TOKEN_A = "Player_With_Token_A";
    public const string PLAYER_WITH_TOKEN_B = "Player_With_Token_B";
    public const string PLAYER_WITH_TOKEN_C = "Player_With_Token_C";
    public const string PLAYER_WITH_TOKEN_D = "Player_With_Token_D";
    public const string TEAM_1 = "Team_1";
    public const string TEAM_2 = "Team_2";

    //Cards
    public const string SPADE_JACK = "Spade_Jack";
    public const string SPADE_NINE = "Spade_Nine";
    public const string SPADE_ACE = "Spade_Ace";
    public const string SPADE_TEN = "Spade_Ten";
    public const string SPADE_KING = "Spade_King";
    public const string SPADE_QUEEN = "Spade_Queen";
    /// <summary>
    /// The Six names appear only in cardSuitDictionary; cardNamesDictionary, cardValuesDictionary
    /// and the three preselected tables have no Six entries, so a Six has no byte index or point
    /// value here.
    /// </summary>
    public const string SPADE_SIX = "Spade_Six";

    public const string CLUB_JACK = "Club_Jack";
    public const string CLUB_NINE = "Club_Nine";
    public const string CLUB_ACE = "Club_Ace";
    public const string CLUB_TEN = "Club_Ten";
    public const string CLUB_KING = "Club_King";
    public const string CLUB_QUEEN = "Club_Queen";
    public const string CLUB_SIX = "Club_Six";

    public const string DIAMOND_JACK = "Diamond_Jack";
    public const string DIAMOND_NINE = "Diamond_Nine";
    public const string DIAMOND_ACE = "Diamond_Ace";
    public const string DIAMOND_TEN = "Diamond_Ten";
    public const string DIAMOND_KING = "Diamond_King";
    public const string DIAMOND_QUEEN = "Diamond_Queen";
    public const string DIAMOND_SIX = "Diamond_Six";

    public const string HEART_JACK = "Heart_Jack";
    public const string HEART_NINE = "Heart_Nine";
    public const string HEART_ACE = "Heart_Ace";
    public const string HEART_TEN = "Heart_Ten";
    public const string HEART_KING = "Heart_King";
    public const string HEART_QUEEN = "Heart_Queen";
    public const string HEART_SIX = "Heart_Six";

    //Suits and player directions
    public const string SPADE = "Spade";
    /// <summary>
    /// These suit names are the values of cardSuitDictionary and the prefixes of every card name
    /// and of every jodhiDictionary key.
    /// </summary>
    public const string CLUB = "Club";
    public const string DIAMOND = "Diamond";
    public const string HEART = "Heart";

    /// <summary>
    /// Seat directions key the dealer-chip, center-card and winning-pile tables directly; the card
    /// coordinate tables append a slot number 1 to 6 to the same text, as in "Left_Player3".
    /// </summary>
    public const string BOTTOM_PLAYER = "Bottom_Player";
    public const string RIGHT_PLAYER = "Right_Player";
    public const string TOP_PLAYER = "Top_Player";
    public const string LEFT_PLAYER = "Left_Player";

    //Game declaration options
    public const string CHOICE_YES = "Yes";
    /// <summary>
    /// Three-way answer for a pending declaration, with a separate value for a player who has not
    /// chosen yet.
    /// </summary>
    public const string CHOICE_NO = "No";
    public const string CHOICE_STILL_DECIDING = "Still Deciding";

    //Player declaration options
    public const string CALLING_THUNEE = "Thunee!";
    /// <summary>
    /// Announcement texts for a declaration; they are different strings from the prompt texts
    /// further down, such as CALL_THUNEE, which carry no exclamation marks, so text comparisons
    /// must use the matching constant.
    /// </summary>
    public const string CALLING_DOUBLE = "Double!!!";
    public const string CALLING_KHANUCK = "Khanuck!!!";

    //Class constants
    public const string OPEN_TWO = "Open 2!!!";
    /// <summary>
    /// FOUR_BALL_CLAIM_INVALID and ILLEGAL_FOUR_BALL_CALL are two distinct strings, so code
    /// comparing or displaying one cannot stand in for the other.
    /// </summary>
    public const string OPEN_THREE = "Open 3!!!";
    public const string OPEN_FOUR = "Open 4!!!";
    public const string FOUR_BALLED = "Four balled!!!";
    public const string CAUGHT = "Caught";
    public const string TRUMPLESS = "Trumpless game...";
    public const string FOUR_BALL_CLAIM_INVALID = "Invalid Four ball claim!!!";
    
    /// <summary>
    /// Equals the gap between the only two x values used in the ball-card tables: -2.09 minus -2.25
    /// is 0.16.
    /// </summary>
    private const float xBallCardShift = 0.16f;

    /// <summary>
    /// The first step down in the ball-card y values, -0.6 to -0.725, and the last, -0.9125 to
    /// -1.0375, are both this 0.125; the middle step is 0.1875.
    /// </summary>
    private const float yBallCardShift = 0.125f;

    /// <summary>
    /// Both teams share the base x of -2.25 and differ only in y: team two's y values sit 1.5 above
    /// team one's, so -0.6 + 1.5 gives 0.9.
    /// </summary>
    private const float xBallCardPositionTeamOne = -2.25f;
    private const float yBallCardPositionTeamOne = -0.6f;

    private const float xBallCardPositionTeamTwo = -2.25f;
    private const float yBallCardPositionTeamTwo = 0.9f;

    /// <summary>
    /// Each JODHI string is a dash-separated list of values; jodhiStringToCallValueMapper splits it
    /// into an int array, and the single-value strings also match the numeric suffix of the
    /// jodhiDictionary keys.
    /// </summary>
    public const string JODHI_20 = "20";
    public const string JODHI_20_20 = "20-20";
    public const string JODHI_20_30 = "20-30";
    public const string JODHI_20_40 = "20-40";
    public const string JODHI_20_50 = "20-50";
    public const string JODHI_30 = "30";
    public const string JODHI_30_40 = "30-40";
    public const string JODHI_40 = "40";
    public const string JODHI_50 = "50";

    public const string NOT_ALLOWED_TO_PLAY_CARD = "Currently not allowed to play card.";
    public const string YOUR_TURN_TO_PLAY = "Your turn to play.";
    public const string YOUR_TEAM_WINS_ROUND = "Your team wins this round.";
    public const string YOUR_TEAM_LOSES_ROUND = "Opponent team wins this round.";
    public const string YOUR_TEAM_WINS_MATCH = "Your team wins the match. Congratulations :)";
    public const string YOUR_TEAM_LOSES_MATCH = "You are not defeated when you lose. You are defeated when you quit.";
    public const string ANYONE_WANTS_TO_CALL_4_BALL = "10 seconds to 4 ball...";
    public const string PROCESSING_GAME_COMPLETE = "Processing game complete.";
    public const string PASSING_OUT_CARDS = "Passing out cards.";
    public const string GAME_COMMENCING = "Game commencing.";
    public const string ILLEGAL_JODHI_CALL = "Illegal Jodhis called";
    public const string ILLEGAL_KHANUCK_CALL = "Illegal Khanuck called";
    public const string ILLEGAL_DOUBLE_CALL = "Illegal Double called";
    public const string ILLEGAL_FOUR_BALL_CALL = "Illegal Fourball called";
    public const string ILLEGAL_CARD_PLAYED = "Illegal card played";
    public const string CALL_TO_TRUMP = "Call to Trump";
    public const string DO_NOT_CALL_TO_TRUMP = "Don't call to Trump";
    public const string CALL_DOUBLE = "Call Double";
    public const string CALL_KHANUCK = "Call Khanuck";
    public const string CALL_THUNEE = "Call Thunee";
    public const string DO_NOT_CALL_THUNEE = "Do not call Thunee";

    /// <summary>
    /// Priority levels are ordered 1 &lt; 5 &lt; 10 &lt; 15; they are plain shorts, so any
    /// comparison between them is done by the caller.
    /// </summary>
    public const short MESSAGE_PRIORITY_LOW = 1;
    public const short MESSAGE_PRIORITY_MEDIUM = 5;
    public const short MESSAGE_PRIORITY_HIGH = 10;
    public const short MESSAGE_PRIORITY_CRITICAL = 15;

    /// <summary>
    /// Emoji identifiers numbered 1 to 9 plus two thumb names; this class holds them only as
    /// strings and no table here refers to them.
    /// </summary>
    public const string EMOJI_1 = "Emoji_1";
    public const string EMOJI_2 = "Emoji_2";
    public const string EMOJI_3 = "Emoji_3";
    public const string EMOJI_4 = "Emoji_4";
    public const string EMOJI_5 = "Emoji_5";
    public const string EMOJI_6 = "Emoji_6";
    public const string EMOJI_7 = "Emoji_7";
    public const string EMOJI_8 = "Emoji_8";
    public const string EMOJI_9 = "Emoji_9";
    public const string THUMBS_UP = "Thumbs_up";
    public const string THUMBS_DOWN = "Thumbs_down";


    /// <summary>
    /// Canonical byte index for each deck card: suits run Spade, Club, Diamond, Heart, and within a
    /// suit Jack, Nine, Ace, Ten, King, Queen, which is descending point value. So index = suit * 6
    /// + rank position; for example 14 = 2 * 6 + 2 is Diamond_Ace.
    /// </summary>
    public static Dictionary<byte, string> cardNamesDictionary = new Dictionary<byte, string>
    {
      {0, SPADE_JACK},
      {1, SPADE_NINE},
      {2, SPADE_ACE},
      {3, SPADE_TEN},
      {4, SPADE_KING},
      {5, SPADE_QUEEN},
      {6, CLUB_JACK},
      {7, CLUB_NINE},
      {8, CLUB_ACE},
      {9, CLUB_TEN},
      {10, CLUB_KING},
      {11, CLUB_QUEEN},
      {12, DIAMOND_JACK},
      {13, DIAMOND_NINE},
      {14, DIAMOND_ACE},
      {15, DIAMOND_TEN},
      {16, DIAMOND_KING},
      {17, DIAMOND_QUEEN},
      {18, HEART_JACK},
      {19, HEART_NINE},
      {20, HEART_ACE},
      {21, HEART_TEN},
      {22, HEART_KING},
      {23, HEART_QUEEN}
    };

    /// <summary>
    /// Uses every key 0 to 23 exactly once and every card name exactly once, so it is a reordering
    /// of the same 24 cards: byte 0 here names Diamond_King where cardNamesDictionary gives
    /// Spade_Jack. The keys are listed out of order, which does not affect lookup by key.
    /// </summary>
    public static Dictionary<byte, string> cardNamesDictionaryPreselectedForAThuneeCall = new Dictionary<byte, string>
    {
      {
        16,
        SPADE_JACK
      },
      {
        13,
        SPADE_NINE
      },
      {
        23,
        SPADE_ACE
      },
      {
        14,
        SPADE_TEN
      },
      {
        7,
        SPADE_KING
      },
      {
        19,
        SPADE_QUEEN
      },
      {
        9,
        CLUB_JACK
      },
      {
        3,
        CLUB_NINE
      },
      {
        17,
        CLUB_ACE
      },
      {
        18,
        CLUB_TEN
      },
      {
        11,
        CLUB_KING
      },
      {
        20,
        CLUB_QUEEN
      },
      {
        1,
        DIAMOND_JACK
      },
      {
        4,
        DIAMOND_NINE
      },
      {
        12,
        DIAMOND_ACE
      },
      {
        2,
        DIAMOND_TEN
      },
      {
        0,
        DIAMOND_KING
      },
      {
        8,
        DIAMOND_QUEEN
      },
      {
        5,
        HEART_JACK
      },
      {
        10,
        HEART_NINE
      },
      {
        21,
        HEART_ACE
      },
      {
        22,
        HEART_TEN
      },
      {
        15,
        HEART_KING
      },
      {
        6,
        HEART_QUEEN
      }
    };

    /// <summary>
    /// Also a one-to-one reordering of the same 24 cards over keys 0 to 23; for example key 0 is
    /// Club_Jack and key 22 is Spade_Jack.
    /// </summary>
    public static Dictionary<byte, string> cardNamesDictionaryPreselectedForAKhanuckCall = new Dictionary<byte, string>
    {
      {
        22,
        SPADE_JACK
      },
      {
        23,
        SPADE_NINE
      },
      {
        21,
        SPADE_ACE
      },
      {
        19,
        SPADE_TEN
      },
      {
        11,
        SPADE_KING
      },
      {
        20,
        SPADE_QUEEN
      },
      {
        0,
        CLUB_JACK
      },
      {
        8,
        CLUB_NINE
      },
      {
        4,
        CLUB_ACE
      },
      {
        3,
        CLUB_TEN
      },
      {
        1,
        CLUB_KING
      },
      {
        2,
        CLUB_QUEEN
      },
      {
        9,
        DIAMOND_JACK
      },
      {
        5,
        DIAMOND_NINE
      },
      {
        12,
        DIAMOND_ACE
      },
      {
        6,
        DIAMOND_TEN
      },
      {
        17,
        DIAMOND_KING
      },
      {
        16,
        DIAMOND_QUEEN
      },
      {
        7,
        HEART_JACK
      },
      {
        18,
        HEART_NINE
      },
      {
        15,
        HEART_ACE
      },
      {
        14,
        HEART_TEN
      },
      {
        10,
        HEART_KING
      },
      {
        13,
        HEART_QUEEN
      }
    };

    /// <summary>
    /// A third one-to-one reordering over keys 0 to 23; here key 0 is Heart_Jack and key 23 is
    /// Club_Queen.
    /// </summary>
    public static Dictionary<byte, string> cardNamesDictionaryPreselectedForADoubleCall = new Dictionary<byte, string>
    {
      {
        17,
        SPADE_JACK
      },
      {
        16,
        SPADE_NINE
      },
      {
        18,
        SPADE_ACE
      },
      {
        19,
        SPADE_TEN
      },
      {
        9,
        SPADE_KING
      },
      {
        15,
        SPADE_QUEEN
      },
      {
        10,
        CLUB_JACK
      },     
      {
        11,
        CLUB_NINE
      },
      {
        20,
        CLUB_ACE
      },
      {
        22,
        CLUB_TEN
      },
      {
        21,
        CLUB_KING
      },
      {
        23,
        CLUB_QUEEN
      },
      {
        4,
        DIAMOND_JACK
      },
      {
        12,
        DIAMOND_NINE
      },
      {
        13,
        DIAMOND_ACE
      },
      {
        3,
        DIAMOND_TEN
      },
      {
        14,
        DIAMOND_KING
      },
      {
        5,
        DIAMOND_QUEEN
      },
      {
        0,
        HEART_JACK
      },
      {
        1,
        HEART_NINE
      },
      {
        8,
        HEART_ACE
      },
      {
        2,
        HEART_TEN
      },
      {
        7,
        HEART_KING
      },
      {
        6,
        HEART_QUEEN
      }
    };

    /// <summary>
    /// Points per card, with the same six values in every suit: Jack 30, Nine 20, Ace 11, Ten 10,
    /// King 3, Queen 2. A suit therefore totals 76 and the 24-card deck 304. A name not listed,
    /// including any Six, throws KeyNotFoundException on lookup.
    /// </summary>
    public static Dictionary<string, byte> cardValuesDictionary = new Dictionary<string, byte>
    {
      {
        SPADE_JACK,
        30
      },
      {
        SPADE_NINE,
        20
      },
      {
        SPADE_ACE,
        11
      },
      {
        SPADE_TEN,
        10
      },
      {
        SPADE_KING,
        3
      },
      {
        SPADE_QUEEN,
        2
      },
      {
        CLUB_JACK,
        30
      },
      {
        CLUB_NINE,
        20
      },
      {
        CLUB_ACE,
        11
      },
      {
        CLUB_TEN,
        10
      },
      {
        CLUB_KING,
        3
      },
      {
        CLUB_QUEEN,
        2
      },
      {
        DIAMOND_JACK,
        30
      },
      {
        DIAMOND_NINE,
        20
      },
      {
        DIAMOND_ACE,
        11
      },
      {
        DIAMOND_TEN,
        10
      },
      {
        DIAMOND_KING,
        3
      },
      {
        DIAMOND_QUEEN,
        2
      },
      {
        HEART_JACK,
        30
      },
      {
        HEART_NINE,
        20
      },
      {
        HEART_ACE,
        11
      },
      {
        HEART_TEN,
        10
      },
      {
        HEART_KING,
        3
      },
      {
        HEART_QUEEN,
        2
      }
    };

    /// <summary>
    /// Unlike the value table, this one includes the four Six cards, 28 entries in all, so it
    /// returns the suit for every card name defined above.
    /// </summary>
    public static Dictionary<string, string> cardSuitDictionary = new Dictionary<string, string>
    {
      {
        SPADE_JACK, SPADE
      },
      {
        SPADE_NINE,
        SPADE
      },
      {
        SPADE_ACE,
        SPADE
      },
      {
        SPADE_TEN,
        SPADE
      },
      {
        SPADE_KING,
        SPADE
      },
      {
        SPADE_QUEEN,
        SPADE
      },
      {
        SPADE_SIX,
        SPADE
      },
      {
        CLUB_JACK,
        CLUB
      },
      {
        CLUB_NINE,
        CLUB
      },
      {
        CLUB_ACE,
        CLUB
      },
      {
        CLUB_TEN,
        CLUB
      },
      {
        CLUB_KING,
        CLUB
      },
      {
        CLUB_QUEEN,
        CLUB
      },
      {
        CLUB_SIX,
        CLUB
      },
      {
        DIAMOND_JACK,
        DIAMOND
      },
      {
        DIAMOND_NINE,
        DIAMOND
      },
      {
        DIAMOND_ACE,
        DIAMOND
      },
      {
        DIAMOND_TEN,
        DIAMOND
      },
      {
        DIAMOND_KING,
        DIAMOND
      },
      {
        DIAMOND_QUEEN,
        DIAMOND
      },
      {
        DIAMOND_SIX,
        DIAMOND
      },
      {
        HEART_JACK,
        HEART
      },
      {
        HEART_NINE,
        HEART
      },
      {
        HEART_ACE,
        HEART
      },
      {
        HEART_TEN,
        HEART
      },
      {
        HEART_KING,
        HEART
      },
      {
        HEART_QUEEN,
        HEART
      },
      {
        HEART_SIX,
        HEART
      }
    };

    /// <summary>
    /// Deals one card at a time around the table: position n goes to token A, B, C or D according
    /// to n mod 4. Position 9 therefore goes to B, and each token receives six of the 24 positions.
    /// </summary>
    public static Dictionary<byte, string> cardOrderForBlackJack = new Dictionary<byte, string>
    {
      {
        0,
        PLAYER_WITH_TOKEN_A
      },
      {
        1,
        PLAYER_WITH_TOKEN_B
      },
      {
        2,
        PLAYER_WITH_TOKEN_C
      },
      {
        3,
        PLAYER_WITH_TOKEN_D
      },
      {
        4,
        PLAYER_WITH_TOKEN_A
      },
      {
        5,
        PLAYER_WITH_TOKEN_B
      },
      {
        6,
        PLAYER_WITH_TOKEN_C
      },
      {
        7,
        PLAYER_WITH_TOKEN_D
      },
      {
        8,
        PLAYER_WITH_TOKEN_A
      },
      {
        9,
        PLAYER_WITH_TOKEN_B
      },
      {
        10,
        PLAYER_WITH_TOKEN_C
      },
      {
        11,
        PLAYER_WITH_TOKEN_D
      },
      {
        12,
        PLAYER_WITH_TOKEN_A
      },
      {
        13,
        PLAYER_WITH_TOKEN_B
      },
      {
        14,
        PLAYER_WITH_TOKEN_C
      },
      {
        15,
        PLAYER_WITH_TOKEN_D
      },
      {
        16,
        PLAYER_WITH_TOKEN_A
      },
      {
        17,
        PLAYER_WITH_TOKEN_B
      },
      {
        18,
        PLAYER_WITH_TOKEN_C
      },
      {
        19,
        PLAYER_WITH_TOKEN_D
      },
      {
        20,
        PLAYER_WITH_TOKEN_A
      },
      {
        21,
        PLAYER_WITH_TOKEN_B
      },
      {
        22,
        PLAYER_WITH_TOKEN_C
      },
      {
        23,
        PLAYER_WITH_TOKEN_D
      }
    };

    /// <summary>
    /// Deals in two passes. Positions 0 to 15 give four consecutive cards to A, then B, C and D,
    /// and positions 16 to 23 give two consecutive cards to each in the same order, so each token
    /// ends with six cards. For example, position 13 goes to D and position 19 goes to B.
    /// </summary>
    public static Dictionary<byte, string> cardOrderForThunee = new Dictionary<byte, string>
    {
      {
        0,
        PLAYER_WITH_TOKEN_A
      },
      {
        1,
        PLAYER_WITH_TOKEN_A
      },
      {
        2,
        PLAYER_WITH_TOKEN_A
      },
      {
        3,
        PLAYER_WITH_TOKEN_A
      },
      {
        4,
        PLAYER_WITH_TOKEN_B
      },
      {
        5,
        PLAYER_WITH_TOKEN_B
      },
      {
        6,
        PLAYER_WITH_TOKEN_B
      },
      {
        7,
        PLAYER_WITH_TOKEN_B
      },
      {
        8,
        PLAYER_WITH_TOKEN_C
      },
      {
        9,
        PLAYER_WITH_TOKEN_C
      },
      {
        10,
        PLAYER_WITH_TOKEN_C
      },
      {
        11,
        PLAYER_WITH_TOKEN_C
      },
      {
        12,
        PLAYER_WITH_TOKEN_D
      },
      {
        13,
        PLAYER_WITH_TOKEN_D
      },
      {
        14,
        PLAYER_WITH_TOKEN_D
      },
      {
        15,
        PLAYER_WITH_TOKEN_D
      },
      {
        16,
        PLAYER_WITH_TOKEN_A
      },
      {
        17,
        PLAYER_WITH_TOKEN_A
      },
      {
        18,
        PLAYER_WITH_TOKEN_B
      },
      {
        19,
        PLAYER_WITH_TOKEN_B
      },
      {
        20,
        PLAYER_WITH_TOKEN_C
      },
      {
        21,
        PLAYER_WITH_TOKEN_C
      },
      {
        22,
        PLAYER_WITH_TOKEN_D
      },
      {
        23,
        PLAYER_WITH_TOKEN_D
      }
    };

    /// <summary>
    /// Keys join a seat direction with a slot 1 to 6. Left, top and right use one x for all six
    /// slots, and the y table also gives each of them one y, so their six slots share a single
    /// point. Only the bottom seat spreads out: slot 2 reads yBallCardPositionTeamOne, which is
    /// -0.6, so the bottom x values run -1.0, -0.6, -0.2, 0.2, 0.6, 1.0, each 0.4 apart.
    /// </summary>
    public static Dictionary<string, float> cardXCoordinatesForPlayers = new Dictionary<string, float>
    {
      {
        "Left_Player1",
        -1.061f
      },
      {
        "Left_Player2",
        -1.061f
      },
      {
        "Left_Player3",
        -1.061f
      },
      {
        "Left_Player4",
        -1.061f
      },
      {
        "Left_Player5",
        -1.061f
      },
      {
        "Left_Player6",
        -1.061f
      },
      {
        "Top_Player1",
        0.0f
      },
      {
        "Top_Player2",
        0.0f
      },
      {
        "Top_Player3",
        0.0f
      },
      {
        "Top_Player4",
        0.0f
      },
      {
        "Top_Player5",
        0.0f
      },
      {
        "Top_Player6",
        0.0f
      },
      {
        "Right_Player1",
        1.094f
      },
      {
        "Right_Player2",
        1.094f
      },
      {
        "Right_Player3",
        1.094f
      },
      {
        "Right_Player4",
        1.094f
      },
      {
        "Right_Player5",
        1.094f
      },
      {
        "Right_Player6",
        1.094f
      },
      {
        "Bottom_Player1",
        -1.0f
      },
      {
        "Bottom_Player2",
        yBallCardPositionTeamOne
      },
      {
        "Bottom_Player3",
        -0.2f
      },
      {
        "Bottom_Player4",
        0.2f
      },
      {
        "Bottom_Player5",
        0.6f
      },
      {
        "Bottom_Player6",
        1.0f
      }
    };

    /// <summary>
    /// Has the same 24 keys as the x table, listed in a different order, which does not affect
    /// lookup; every bottom slot sits at y -1.05, every top slot at 0.7, and the side seats at 0.
    /// </summary>
    public static Dictionary<string, float> cardYCoordinatesForPlayers = new Dictionary<string, float>
    {
      {
        "Left_Player6",
        0.0f
      },
      {
        "Left_Player5",
        0.0f
      },
      {
        "Left_Player4",
        0.0f
      },
      {
        "Left_Player3",
        0.0f
      },
      {
        "Left_Player2",
        0.0f
      },
      {
        "Left_Player1",
        0.0f
      },
      {
        "Top_Player1",
        0.7f
      },
      {
        "Top_Player2",
        0.7f
      },
      {
        "Top_Player3",
        0.7f
      },
      {
        "Top_Player4",
        0.7f
      },
      {
        "Top_Player5",
        0.7f
      },
      {
        "Top_Player6",
        0.7f
      },
      {
        "Right_Player6",
        0.0f
      },
      {
        "Right_Player5",
        0.0f
      },
      {
        "Right_Player4",
        0.0f
      },
      {
        "Right_Player3",
        0.0f
      },
      {
        "Right_Player2",
        0.0f
      },
      {
        "Right_Player1",
        0.0f
      },
      {
        "Bottom_Player1",
        -1.05f
      },
      {
        "Bottom_Player2",
        -1.05f
      },
      {
        "Bottom_Player3",
        -1.05f
      },
      {
        "Bottom_Player4",
        -1.05f
      },
      {
        "Bottom_Player5",
        -1.05f
      },
      {
        "Bottom_Player6",
        -1.05f
      }
    };

    /// <summary>
    /// Dealer-chip x per seat direction, read together with the y table below; both tables have
    /// exactly the four direction keys, so any other text throws on lookup.
    /// </summary>
    public static Dictionary<string, float> dealerChipXCoordinatesForPlayers = new Dictionary<string, float>
    {
      {
        LEFT_PLAYER,
        -1.763f
      },
      {
        TOP_PLAYER,
        0.235f
      },
      {
        RIGHT_PLAYER,
        1.359f
      },
      {
        BOTTOM_PLAYER,
        -1.447f
      }
    };

    /// <summary>
    /// Left and right chips share the y value 0.182, so they sit level with each other, while top
    /// and bottom sit at 1.189 and -1.361.
    /// </summary>
    public static Dictionary<string, float> dealerChipYCoordinatesForPlayers = new Dictionary<string, float>
    {
      {
        LEFT_PLAYER,
        0.182f
      },
      {
        TOP_PLAYER,
        1.189f
      },
      {
        RIGHT_PLAYER,
        0.182f
      },
      {
        BOTTOM_PLAYER,
        -1.361f
      }
    };

    /// <summary>
    /// These private fields must stay above the dictionaries that read them. Static field
    /// initializers run in textual order, so a dictionary declared earlier would capture the
    /// default Vector3.zero instead. Each center position sits 0.2 from the origin toward its seat,
    /// at z -1.
    /// </summary>
    private static Vector3 TOP_PLAYER_CARD_CENTER_POSITION = new Vector3(0f, 0.2f, -1f);
    private static Vector3 BOTTOM_CARD_CENTER_POSITION = new Vector3(0f, -0.2f, -1f);
    private static Vector3 LEFT_PLAYER_CARD_CENTER_POSITION = new Vector3(-0.2f, 0f, -1f);
    private static Vector3 RIGHT_PLAYER_CARD_CENTER_POSITION = new Vector3(0.2f, 0f, -1f);

    /// <summary>
    /// Winning piles sit 3 units above or below the origin, or 3.7 to either side, at z 0 rather
    /// than the z of -1 used by the center positions.
    /// </summary>
    private static Vector3 BOTTOM_PLAYER_WINNING_CARDS_PILE_LOCATION = new Vector3(0f, -3f, 0.0f); 
    private static Vector3 TOP_PLAYER_WINNING_CARDS_PILE_LOCATION = new Vector3(0f, 3f, 0.0f);
    private static Vector3 RIGHT_PLAYER_WINNING_CARDS_PILE_LOCATION = new Vector3(3.7f, 0f, 0.0f);
    private static Vector3 LEFT_PLAYER_WINNING_CARDS_PILE_LOCATION = new Vector3(-3.7f, 0, 0.0f); 

    /// <summary>
    /// Vector3 is a struct, so this dictionary stores copies of the positions; reassigning one of
    /// the private fields later would not change these entries.
    /// </summary>
    public static Dictionary<string, Vector3> playerLocationToCenterCardPosition = new Dictionary<string, Vector3>
    {
      {LEFT_PLAYER, LEFT_PLAYER_CARD_CENTER_POSITION },
      {TOP_PLAYER, TOP_PLAYER_CARD_CENTER_POSITION},
      {RIGHT_PLAYER, RIGHT_PLAYER_CARD_CENTER_POSITION},
      {BOTTOM_PLAYER, BOTTOM_CARD_CENTER_POSITION }
    };

    /// <summary>
    /// Same four seat keys as the center-position table, so a seat that can play a card to the
    /// center also has a pile position to move won cards to.
    /// </summary>
    public static Dictionary<string, Vector3> playerLocationToWinningPileOfCardsPosition = new Dictionary<string, Vector3>
    {
      {LEFT_PLAYER, LEFT_PLAYER_WINNING_CARDS_PILE_LOCATION },
      {TOP_PLAYER, TOP_PLAYER_WINNING_CARDS_PILE_LOCATION},
      {RIGHT_PLAYER, RIGHT_PLAYER_WINNING_CARDS_PILE_LOCATION},
      {BOTTOM_PLAYER, BOTTOM_PLAYER_WINNING_CARDS_PILE_LOCATION}
    };

    /// <summary>
    /// Only the four team-player tokens are keys; the lettered token strings used by the deal-order
    /// tables have no entry here and throw KeyNotFoundException if looked up.
    /// </summary>
    public static Dictionary<string, string> playerToTeamMapping = new Dictionary<string, string>
    {
      {
        TEAM_1_PLAYER_1,
        TEAM_1
      },
      {
        TEAM_1_PLAYER_2,
        TEAM_1
      },
      {
        TEAM_2_PLAYER_1,
        TEAM_2
      },
      {
        TEAM_2_PLAYER_2,
        TEAM_2
      }
    };

    /// <summary>
    /// Keys are a suit name followed by a single-value JODHI string, such as HEART + JODHI_30 =
    /// "Heart30". The 20 and 40 entries list the suit's Queen and King, and the 30 and 50 entries
    /// add its Jack, so the 40 entry holds the same cards as the 20 entry and the 50 entry the same
    /// cards as the 30 entry.
    /// </summary>
    public static Dictionary<string, string[]> jodhiDictionary = new Dictionary<string, string[]>
    {
      {
        "Spade20",
        new[]
        {
          SPADE_QUEEN, SPADE_KING
        }
      },
      {
        "Club20",
        new[]
        {
          CLUB_QUEEN, CLUB_KING
        }
      },
      {
        "Diamond20",
        new[]
        {
          DIAMOND_QUEEN, DIAMOND_KING
        }
      },
      {
        "Heart20",
        new[]
        {
          HEART_QUEEN, HEART_KING
        }
      },
      {
        "Spade30",
        new[]
        {
          SPADE_QUEEN, SPADE_KING, SPADE_JACK
        }
      },
      {
        "Club30",
        new[]
        {
          CLUB_QUEEN, CLUB_KING, CLUB_JACK
        }
      },
      {
        "Diamond30",
        new[]
        {
          DIAMOND_QUEEN, DIAMOND_KING, DIAMOND_JACK
        }
      },
      {
        "Heart30",
        new[]
        {
          HEART_QUEEN, HEART_KING, HEART_JACK
        }
      },
      {
        "Spade40",
        new[]
        {
          SPADE_QUEEN, SPADE_KING
        }
      },
      {
        "Club40",
        new[]
        {
          CLUB_QUEEN, CLUB_KING
        }
      },
      {
        "Diamond40",
        new[]
        {
          DIAMOND_QUEEN, DIAMOND_KING
        }
      },
      {
        "Heart40",
        new[]
        {
          HEART_QUEEN, HEART_KING
        }
      },
      {
        "Spade50",
        new[]
        {
          SPADE_QUEEN, SPADE_KING, SPADE_JACK
        }
      },
      {
        "Club50",
        new[]
        {
          CLUB_QUEEN, CLUB_KING, CLUB_JACK
        }
      },
      {
        "Diamond50",
        new[]
        {
          DIAMOND_QUEEN, DIAMOND_KING, DIAMOND_JACK
        }
      },
      {
        "Heart50",
        new[]
        {
          HEART_QUEEN, HEART_KING, HEART_JACK
        }
      }
    };

    /// <summary>
    /// Maps a team score from 1 to 17 to an {x, y} pair for team one's ball card; any other score,
    /// such as 0 or 18, throws KeyNotFoundException in the getters below. Scores 7 to 11 repeat the
    /// positions of scores 1 to 5, and every score from 12 up uses (-2.25, -1.0375).
    /// </summary>
    public static Dictionary<int, float[]> teamOneBallCardDictionary = new Dictionary<int, float[]>
    {
      {
        1,
        new[] {-2.09f, yBallCardPositionTeamOne}
      },
      {
        2,
        new[] {-2.25f, -0.725f}
      },
      {
        3,
        new[] {-2.09f, yBallCardPositionTeamOne}
      },
      {
        4,
        new[] {-2.25f, -0.9125f}
      },
      {
        5,
        new[] {-2.09f, -0.9125f}
      },
      {
        6,
        new[] {-2.25f, yBallCardPositionTeamOne}
      },
      {
        7,
        new[] {-2.09f, yBallCardPositionTeamOne}
      },
      {
        8,
        new[] {-2.25f, -0.725f}
      },
      {
        9,
        new[] {-2.09f, yBallCardPositionTeamOne}
      },
      {
        10,
        new[] {-2.25f, -0.9125f}
      },
      {
        11,
        new[] {-2.09f, -0.9125f}
      },
      {
        12,
        new[] {-2.25f, -1.0375f}
      },
      {
        13,
        new[] {-2.25f, -1.0375f}
      },
      {
        14,
        new[] {-2.25f, -1.0375f}
      },
      {
        15,
        new[] {-2.25f, -1.0375f}
      },
      {
        16,
        new[] {-2.25f, -1.0375f}
      },
      {
        17,
        new[] {-2.25f, -1.0375f}
      }
    };

    /// <summary>
    /// Uses the same x values as team one for every score, with y raised by 1.5: for score 4,
    /// -0.9125 becomes 0.5875, and 0.46249998 equals -1.0375 + 1.5 to float precision.
    /// </summary>
    public static Dictionary<int, float[]> teamTwoBallCardDictionary = new Dictionary<int, float[]>
    {
      {
        1,
        new[]
        {
          -2.09f,
          yBallCardPositionTeamTwo
        }
      },
      {
        2,
        new[] {-2.25f, 0.775f}
      },
      {
        3,
        new[]
        {
          -2.09f,
          yBallCardPositionTeamTwo
        }
      },
      {
        4,
        new[] {-2.25f, 0.5875f}
      },
      {
        5,
        new[] {-2.09f, 0.5875f}
      },
      {
        6,
        new[] {-2.25f, yBallCardPositionTeamTwo}
      },
      {
        7,
        new[]
        {
          -2.09f,
          yBallCardPositionTeamTwo
        }
      },
      {
        8,
        new[] {-2.25f, 0.775f}
      },
      {
        9,
        new[]
        {
          -2.09f,
          yBallCardPositionTeamTwo
        }
      },
      {
        10,
        new[] {-2.25f, 0.5875f}
      },
      {
        11,
        new[] {-2.09f, 0.5875f}
      },
      {
        12,
        new[]
        {
          -2.25f,
          0.46249998f
        }
      },
      {
        13,
        new[]
        {
          -2.25f,
          0.46249998f
        }
      },
      {
        14,
        new[]
        {
          -2.25f,
          0.46249998f
        }
      },
      {
        15,
        new[]
        {
          -2.25f,
          0.46249998f
        }
      },
      {
        16,
        new[]
        {
          -2.25f,
          0.46249998f
        }
      },
      {
        17,
        new[]
        {
          -2.25f,
          0.46249998f
        }
      }
    };

    /// <summary>
    /// Turns a trump-call counter into its value: counters 1 to 10 give ten times the counter, and
    /// counter 11 gives 104 rather than 110.
    /// </summary>
    public static Dictionary<int, int> trumpCallValues = new Dictionary<int, int>
    {
      {
        1,
        10
      },
      {
        2,
        20
      },
      {
        3,
        30
      },
      {
        4,
        40
      },
      {
        5,
        50
      },
      {
        6,
        60
      },
      {
        7,
        70
      },
      {
        8,
        80
      },
      {
        9,
        90
      },
      {
        10,
        100
      },
      {
        11,
        104
      }
    };

    /// <summary>
    /// Exact inverse of trumpCallValues, so looking up trumpCallValues[n] here returns n for every
    /// n from 1 to 11; a value not on the list, such as 105, throws on lookup.
    /// </summary>
    public static Dictionary<int, int> trumpCallValuesToCounterMapper = new Dictionary<int, int>
    {
      {
        10,
        1
      },
      {
        20,
        2
      },
      {
        30,
        3
      },
      {
        40,
        4
      },
      {
        50,
        5
      },
      {
        60,
        6
      },
      {
        70,
        7
      },
      {
        80,
        8
      },
      {
        90,
        9
      },
      {
        100,
        10
      },
      {
        104,
        11
      }
    };

    /// <summary>
    /// Splits each JODHI string into its separate values, with one array element per dash-separated
    /// part: "20-30" gives {20, 30} and "50" gives {50}. The keys are exactly the nine JODHI
    /// constants, so any other text throws on lookup.
    /// </summary>
    public static Dictionary<string, int[]> jodhiStringToCallValueMapper = new Dictionary<string, int[]>
    {
      {
        JODHI_20,
        new[]
        {
          20
        }
      },
      {
        JODHI_20_20,
        new[]
        {
          20, 20
        }
      },
      {
        JODHI_20_30,
        new[]
        {
          20, 30
        }
      },
      {
        JODHI_20_40,
        new[]
        {
          20, 40
        }
      },
      {
        JODHI_20_50,
        new[]
        {
          20, 50
        }
      },
      {
        JODHI_30,
        new[]
        {
          30
        }
      },
      {
        JODHI_30_40,
        new[]
        {
          30, 40
        }
      },
      {
        JODHI_40,
        new[]
        {
          40
        }
      },
      {
        JODHI_50,
        new[]
        {
          50
        }
      }
    };

    /// <summary>
    /// Tutorial instructions keyed 1 to 3, one each for the Thunee, Khanuck and Double call
    /// tutorials in that order; each text is one string joined from literals, with embedded
    /// newlines for layout.
    /// </summary>
    public static Dictionary<int, string> stepsForTutorialText = new Dictionary<int, string>
    {
      {
        1,
        "***Steps to complete this 'Thunee Call' tutorial***\n" +
        "1) Call for Thunee when prompted\n" +
        "2) Successfully win the game by taking all hands \n\n\n\n\n" +
        "**Press the Play button on the bottom left of your screen to start the tutorial\n" +
        "You may at any time press the Pause Button to view these steps again**"
      },
      {
        2,
        "***Steps to complete this 'Khanuck Call' tutorial***\n" +
        "1) Call to Trump and choose your Trump card wisely\n" +
        "2) Call Jodhis when you possibly can\n" +
        "3) Ensure the opponent takes a hand that is lower in value to the total Jodhis (ie. your team Total Jodhis minus opponent team Total Jodhis), plus 10 for the last hand\n" +
        "4) Win the last hand by pressing the Khanuck button \n" +
        "**Press the Play button on the bottom left of your screen to start the tutorial\n" +
        "You may at any time press the Pause Button to view these steps again**"
      },
      {
        3,
        "***Steps to complete this 'Double Call' tutorial***\n" +
        "1) Call to Trump and choose your Trump card wisely\n" +
        "2) Ensure your team wins all the hands\n" +
        "3) Take the last hand by pressing the Double button \n\n\n\n" +
        "**Press the Play button on the bottom left of your screen to start the tutorial\n" +
        "You may at any time press the Pause Button to view these steps again**"
      }
    };

    /// <summary>
    /// Looks the card name up in playersCards and returns the first 19 characters of its value,
    /// which is the length of a lettered token. A value such as "Player_With_Token_C" followed by
    /// more text is returned as "Player_With_Token_C". A missing card name throws
    /// KeyNotFoundException, and a value shorter than 19 characters throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static string getTokenHeldByPlayerWithThisCard(Dictionary<string, string> playersCards, string cardName)
    {
      return playersCards[cardName].Substring(0, 19);
    }

    /// <summary>
    /// Returns element 0 of the team's entry for the new score. TEAM_1 is the receiver of Equals,
    /// so a null team is compared without throwing and, like "Team_2" or any other text, falls
    /// through to team two's table. For example, Team_1 with score 5 gives -2.09.
    /// </summary>
    public static float getXCoordinateCardBacking(string team, int newScore)
    {
      if (TEAM_1.Equals(team))
      {
        return teamOneBallCardDictionary[newScore][0];
      }

      return teamTwoBallCardDictionary[newScore][0];
    }

    /// <summary>
    /// Chooses the team table the same way as the x getter but returns element 1 of the pair. For
    /// example, Team_2 with score 12 gives 0.46249998 and Team_1 with score 2 gives -0.725.
    /// </summary>
    public static float getYCoordinateCardBacking(string team, int newScore)
    {
      if (TEAM_1.Equals(team))
      {
        return teamOneBallCardDictionary[newScore][1];
      }

      return teamTwoBallCardDictionary[newScore][1];
    }
  }
}
