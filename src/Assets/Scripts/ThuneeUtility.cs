/*
 * Holds the game's lookup tables, all built once in the static constructor before the class is
 * first used. They cover card names by deck position, three other fixed card orders, point values
 * and suits per card, and which player token gets each deal position. They also hold screen
 * coordinates for hand cards, the dealer chip and ball cards, plus team membership, jodhi card
 * sets, trump call values and tutorial text. Player tokens are 19-character strings, and both
 * helper methods get a token by reading the first 19 characters of a longer key or value. A
 * duplicate key in any initializer makes the static constructor throw, and then every access to
 * the class fails.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts
{
    static class ThuneeUtility
    {
        /// <summary>
        /// Matches the 24 keys (0–23) of cardNamesDictionary and of each preselected dictionary:
        /// six ranks in four suits, with no sixes.
        /// </summary>
        public const byte MAX_DECK_SIZE = 24;
        /// <summary>
        /// Player identifiers; the card coordinate tables use these followed by a hand slot digit
        /// 1–6, e.g. TEAM_1_PLAYER_1 followed by "3" is the key "Team_1_Player_13".
        /// </summary>
        public const string TEAM_1_PLAYER_1 = "Team_1_Player_1";
        public const string TEAM_2_PLAYER_1 = "Team_2_Player_1";

        public const string TEAM_1_PLAYER_2 = "Team_1_Player_2";
        public const string TEAM_2_PLAYER_2 = "Team_2_Player_2";

        /// <summary>
        /// Each token is exactly 19 characters long, which is why both helper methods take
        /// Substring(0, 19) to read a token off the front of a longer string.
        /// </summary>
        public const string PLAYER_WITH_TOKEN_A = "Player_With_Token_A";
        public const string PLAYER_WITH_TOKEN_B = "Player_With_Token_B";
        public const string PLAYER_WITH_TOKEN_C = "Player_With_Token_C";
        public const string PLAYER_WITH_TOKEN_D = "Player_With_Token_D";

        public const string TEAM_1 = "Team_1";
        public const string TEAM_2 = "Team_2";

        /// <summary>
        /// Card names; the *_SIX constants appear only in cardSuitDictionary, never in the deck or
        /// value tables.
        /// </summary>
        public const string SPADE_JACK = "Spade_Jack";
        public const string SPADE_NINE = "Spade_Nine";
        public const string SPADE_ACE = "Spade_Ace";
        public const string SPADE_TEN = "Spade_Ten";
        public const string SPADE_KING = "Spade_King";
        public const string SPADE_QUEEN = "Spade_Queen";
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

        /// <summary>
        /// Suit names, used as the values of cardSuitDictionary and as the prefix of
        /// jodhiDictionary keys.
        /// </summary>
        public const string SPADE = "Spade";
        public const string CLUB = "Club";
        public const string DIAMOND = "Diamond";
        public const string HEART = "Heart";

        /// <summary>
        /// Offsets for placing ball cards: x moves right by 0.16, and y moves down by 0.125 or by
        /// 2.5 times that.
        /// </summary>
        private const float xBallCardShift = 0.16f;
        private const float yBallCardShift = 0.125f;

        /// <summary>
        /// Base point for team one's ball cards; team two uses the same x with a y that is 1.5
        /// higher.
        /// </summary>
        private const float xBallCardPositionTeamOne = -2.25F;
        private const float yBallCardPositionTeamOne = -0.600F;

        private const float xBallCardPositionTeamTwo = -2.25F;
        private const float yBallCardPositionTeamTwo = 0.900F;

        /// <summary>
        /// Deck position to card name, for positions 0 to MAX_DECK_SIZE − 1.
        /// </summary>
        public static Dictionary<byte, string> cardNamesDictionary;
        /// <summary>
        /// Alternative position orders, one per call named in the field; each holds the same 24
        /// cards as cardNamesDictionary.
        /// </summary>
        public static Dictionary<byte, string> cardNamesDictionaryPreselectedForAThuneeCall;
        public static Dictionary<byte, string> cardNamesDictionaryPreselectedForAKhanuckCall;
        public static Dictionary<byte, string> cardNamesDictionaryPreselectedForADoubleCall;
        /// <summary>
        /// Point value per card name; a byte is enough because the largest value is 30.
        /// </summary>
        public static Dictionary<string, byte> cardValuesDictionary;
        public static Dictionary<string, string> cardSuitDictionary;
        /// <summary>
        /// Deck position to the player token that receives it, in two different deal patterns.
        /// </summary>
        public static Dictionary<byte, string> cardOrderForBlackJack;
        public static Dictionary<byte, string> cardOrderForThunee;

        /// <summary>
        /// Screen coordinates of hand cards, keyed by player constant plus slot digit.
        /// </summary>
        public static Dictionary<string, float> cardXCoordinatesForPlayers;
        public static Dictionary<string, float> cardYCoordinatesForPlayers;
        /// <summary>
        /// Dealer chip coordinates, keyed by the bare player constants.
        /// </summary>
        public static Dictionary<string, float> dealerChipXCoordinatesForPlayers;
        public static Dictionary<string, float> dealerChipYCoordinatesForPlayers;
        public static Dictionary<string, string> playerToTeamMapping;
        /// <summary>
        /// Suit-plus-amount keys mapped to the card names that make up that jodhi.
        /// </summary>
        public static Dictionary<string, string[]> jodhiDictionary;

        /// <summary>
        /// Ball card {x, y} positions per team, keyed 1–17.
        /// </summary>
        public static Dictionary<int, float[]> teamOneBallCardDictionary;
        public static Dictionary<int, float[]> teamTwoBallCardDictionary;
        /// <summary>
        /// Trump call step mapped to its call value.
        /// </summary>
        public static Dictionary<int, int> trumpCallValues;

        /// <summary>
        /// Hyphen-joined jodhi strings mapped to their separate amounts.
        /// </summary>
        public static Dictionary<string, int[]> jodhiStringToCallValueMapper;

        /// <summary>
        /// Tutorial instruction text keyed by tutorial number.
        /// </summary>
        public static Dictionary<int, string> stepsForTutorialText;

        /// <summary>
        /// Runs once, before the first access to any member; the tables below are filled here, so a
        /// lookup made through this class never meets an unfilled table unless this constructor
        /// threw.
        /// </summary>
        static ThuneeUtility()
        {
            // Suit blocks of six in the order Spade, Club, Diamond, Heart, each ranked Jack, Nine,
            // Ace, Ten, King, Queen, which is falling point value; so suit = position / 6 and rank
            // = position mod 6, e.g. 14 / 6 = 2 gives Diamond and 14 mod 6 = 2 gives Ace.
            cardNamesDictionary = new Dictionary<byte, string>()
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

            // Keys 0–23 each appear exactly once, so this holds the same 24 cards as
            // cardNamesDictionary in a different fixed order; e.g. position 0 holds Diamond_King
            // here instead of Spade_Jack.
            cardNamesDictionaryPreselectedForAThuneeCall = new Dictionary<byte, string>()
            {
                {16, SPADE_JACK},
                {13, SPADE_NINE},
                {23, SPADE_ACE},
                {14, SPADE_TEN},
                {7, SPADE_KING},
                {19, SPADE_QUEEN},
                {9, CLUB_JACK},
                {3, CLUB_NINE},
                {17, CLUB_ACE},
                {18, CLUB_TEN},
                {11, CLUB_KING},
                {20, CLUB_QUEEN},
                {1, DIAMOND_JACK},
                {4, DIAMOND_NINE},
                {12, DIAMOND_ACE},
                {2, DIAMOND_TEN},
                {0, DIAMOND_KING},
                {8, DIAMOND_QUEEN},
                {5, HEART_JACK},
                {10, HEART_NINE},
                {21, HEART_ACE},
                {22, HEART_TEN},
                {15, HEART_KING},
                {6, HEART_QUEEN}
            };

            // Same rule: a one-to-one reordering of positions 0–23; here position 0 holds
            // Club_Jack.
            cardNamesDictionaryPreselectedForAKhanuckCall = new Dictionary<byte, string>()
            {
                {22, SPADE_JACK},
                {23, SPADE_NINE},
                {21, SPADE_ACE},
                {19, SPADE_TEN},
                {11, SPADE_KING},
                {20, SPADE_QUEEN},
                {0, CLUB_JACK},
                {8, CLUB_NINE},
                {4, CLUB_ACE},
                {3, CLUB_TEN},
                {1, CLUB_KING},
                {2, CLUB_QUEEN},
                {9, DIAMOND_JACK},
                {5, DIAMOND_NINE},
                {12, DIAMOND_ACE},
                {6, DIAMOND_TEN},
                {17, DIAMOND_KING},
                {16, DIAMOND_QUEEN},
                {7, HEART_JACK},
                {18, HEART_NINE},
                {15, HEART_ACE},
                {14, HEART_TEN},
                {10, HEART_KING},
                {13, HEART_QUEEN}
            };

            // Same rule again; here position 0 holds Heart_Jack.
            cardNamesDictionaryPreselectedForADoubleCall = new Dictionary<byte, string>()
            {
                {17, SPADE_JACK},
                {16, SPADE_NINE},
                {18, SPADE_ACE},
                {19, SPADE_TEN},
                {9, SPADE_KING},
                {15, SPADE_QUEEN},
                {10, CLUB_JACK},
                {11, CLUB_NINE},
                {20, CLUB_ACE},
                {22, CLUB_TEN},
                {21, CLUB_KING},
                {23, CLUB_QUEEN},
                {4, DIAMOND_JACK},
                {12, DIAMOND_NINE},
                {13, DIAMOND_ACE},
                {3, DIAMOND_TEN},
                {14, DIAMOND_KING},
                {5, DIAMOND_QUEEN},
                {0, HEART_JACK},
                {1, HEART_NINE},
                {8, HEART_ACE},
                {2, HEART_TEN},
                {7, HEART_KING},
                {6, HEART_QUEEN}
            };

            // Each suit totals 30 + 20 + 11 + 10 + 3 + 2 = 76 points, so the 24-card deck totals
            // 304. The sixes have no entry, so indexing one throws KeyNotFoundException.
            cardValuesDictionary = new Dictionary<string, byte>()
            {
                {SPADE_JACK, 30},
                {SPADE_NINE, 20},
                {SPADE_ACE, 11},
                {SPADE_TEN, 10},
                {SPADE_KING, 3},
                {SPADE_QUEEN, 2},

                {CLUB_JACK, 30},
                {CLUB_NINE, 20},
                {CLUB_ACE, 11},
                {CLUB_TEN, 10},
                {CLUB_KING, 3},
                {CLUB_QUEEN, 2},

                {DIAMOND_JACK, 30},
                {DIAMOND_NINE, 20},
                {DIAMOND_ACE, 11},
                {DIAMOND_TEN, 10},
                {DIAMOND_KING, 3},
                {DIAMOND_QUEEN, 2},

                {HEART_JACK, 30},
                {HEART_NINE, 20},
                {HEART_ACE, 11},
                {HEART_TEN, 10},
                {HEART_KING, 3},
                {HEART_QUEEN, 2}
            };

            // Has 28 entries, the 24 deck cards plus the four sixes, so a suit lookup works for a
            // six even though a value lookup does not.
            cardSuitDictionary = new Dictionary<string, string>()
            {
                {SPADE_JACK, SPADE},
                {SPADE_NINE, SPADE},
                {SPADE_ACE, SPADE},
                {SPADE_TEN, SPADE},
                {SPADE_KING, SPADE},
                {SPADE_QUEEN, SPADE},
                {SPADE_SIX, SPADE},

                {CLUB_JACK, CLUB},
                {CLUB_NINE, CLUB},
                {CLUB_ACE, CLUB},
                {CLUB_TEN, CLUB},
                {CLUB_KING, CLUB},
                {CLUB_QUEEN, CLUB},
                {CLUB_SIX, CLUB},

                {DIAMOND_JACK, DIAMOND},
                {DIAMOND_NINE, DIAMOND},
                {DIAMOND_ACE, DIAMOND},
                {DIAMOND_TEN, DIAMOND},
                {DIAMOND_KING, DIAMOND},
                {DIAMOND_QUEEN, DIAMOND},
                {DIAMOND_SIX, DIAMOND},

                {HEART_JACK, HEART},
                {HEART_NINE, HEART},
                {HEART_ACE, HEART},
                {HEART_TEN, HEART},
                {HEART_KING, HEART},
                {HEART_QUEEN, HEART},
                {HEART_SIX, HEART}
            };

            // Position i goes to token i mod 4, cycling A, B, C, D one card at a time; e.g.
            // position 9 gives 9 mod 4 = 1, so token B. Each token gets six positions.
            cardOrderForBlackJack = new Dictionary<byte, string>()
            {
                {0, PLAYER_WITH_TOKEN_A},
                {1, PLAYER_WITH_TOKEN_B},
                {2, PLAYER_WITH_TOKEN_C},
                {3, PLAYER_WITH_TOKEN_D},
                {4, PLAYER_WITH_TOKEN_A},
                {5, PLAYER_WITH_TOKEN_B},
                {6, PLAYER_WITH_TOKEN_C},
                {7, PLAYER_WITH_TOKEN_D},
                {8, PLAYER_WITH_TOKEN_A},
                {9, PLAYER_WITH_TOKEN_B},
                {10, PLAYER_WITH_TOKEN_C},
                {11, PLAYER_WITH_TOKEN_D},
                {12, PLAYER_WITH_TOKEN_A},
                {13, PLAYER_WITH_TOKEN_B},
                {14, PLAYER_WITH_TOKEN_C},
                {15, PLAYER_WITH_TOKEN_D},
                {16, PLAYER_WITH_TOKEN_A},
                {17, PLAYER_WITH_TOKEN_B},
                {18, PLAYER_WITH_TOKEN_C},
                {19, PLAYER_WITH_TOKEN_D},
                {20, PLAYER_WITH_TOKEN_A},
                {21, PLAYER_WITH_TOKEN_B},
                {22, PLAYER_WITH_TOKEN_C},
                {23, PLAYER_WITH_TOKEN_D}
            };

            // Positions 0–15 go to A, B, C, D four at a time, then 16–23 go two at a time in the
            // same order, so each token gets 4 + 2 = 6 positions; e.g. position 17 goes to A and
            // position 21 to C.
            cardOrderForThunee = new Dictionary<byte, string>()
            {
                {0, PLAYER_WITH_TOKEN_A},
                {1, PLAYER_WITH_TOKEN_A},
                {2, PLAYER_WITH_TOKEN_A},
                {3, PLAYER_WITH_TOKEN_A},
                {4, PLAYER_WITH_TOKEN_B},
                {5, PLAYER_WITH_TOKEN_B},
                {6, PLAYER_WITH_TOKEN_B},
                {7, PLAYER_WITH_TOKEN_B},
                {8, PLAYER_WITH_TOKEN_C},
                {9, PLAYER_WITH_TOKEN_C},
                {10, PLAYER_WITH_TOKEN_C},
                {11, PLAYER_WITH_TOKEN_C},
                {12, PLAYER_WITH_TOKEN_D},
                {13, PLAYER_WITH_TOKEN_D},
                {14, PLAYER_WITH_TOKEN_D},
                {15, PLAYER_WITH_TOKEN_D},
                {16, PLAYER_WITH_TOKEN_A},
                {17, PLAYER_WITH_TOKEN_A},
                {18, PLAYER_WITH_TOKEN_B},
                {19, PLAYER_WITH_TOKEN_B},
                {20, PLAYER_WITH_TOKEN_C},
                {21, PLAYER_WITH_TOKEN_C},
                {22, PLAYER_WITH_TOKEN_D},
                {23, PLAYER_WITH_TOKEN_D}
            };

            // Team_1_Player_1 slots spread from x −1.00 to 1.00 in 0.40 steps, and Team_1_Player_2
            // slots from −0.5 to 0.5 in 0.2 steps. Each Team_2 player keeps one x (−1.42 or 1.42)
            // for all six slots, so those cards line up in a column.
            cardXCoordinatesForPlayers = new Dictionary<string, float>()
            {
                {"Team_2_Player_21", -1.42f},
                {"Team_2_Player_22", -1.42f},
                {"Team_2_Player_23", -1.42f},
                {"Team_2_Player_24", -1.42f},
                {"Team_2_Player_25", -1.42f},
                {"Team_2_Player_26", -1.42f},

                {"Team_1_Player_21", -0.5f},
                {"Team_1_Player_22", -0.3f},
                {"Team_1_Player_23", -0.1f},
                {"Team_1_Player_24", 0.1f},
                {"Team_1_Player_25",  0.3f},
                {"Team_1_Player_26",  0.5f},

                {"Team_2_Player_11", 1.42f},
                {"Team_2_Player_12", 1.42f},
                {"Team_2_Player_13", 1.42f},
                {"Team_2_Player_14", 1.42f},
                {"Team_2_Player_15", 1.42f},
                {"Team_2_Player_16", 1.42f},

                {"Team_1_Player_11", -1.00f},
                {"Team_1_Player_12", -0.60f},
                {"Team_1_Player_13", -0.20f},
                {"Team_1_Player_14",  0.20f},
                {"Team_1_Player_15",  0.60f},
                {"Team_1_Player_16",  1.00f}
            };

            // The reverse of the x table: each Team_1 player keeps one y (−1.05 or +0.90) for a
            // row. Team_2 slots step down by 0.10, from slot 1 at 0.10 to slot 6 at −0.40. Listing
            // slot 6 first has no effect on lookups.
            cardYCoordinatesForPlayers = new Dictionary<string, float>()
            {
                {"Team_2_Player_26", -0.40f},
                {"Team_2_Player_25", -0.30f},
                {"Team_2_Player_24", -0.20f},
                {"Team_2_Player_23", -0.10f},
                {"Team_2_Player_22", 0.00f},
                {"Team_2_Player_21", 0.10f},

                {"Team_1_Player_21", +0.90f},
                {"Team_1_Player_22", +0.90f},
                {"Team_1_Player_23", +0.90f},
                {"Team_1_Player_24", +0.90f},
                {"Team_1_Player_25", +0.90f},
                {"Team_1_Player_26", +0.90f},

                {"Team_2_Player_16", -0.40f},
                {"Team_2_Player_15", -0.30f},
                {"Team_2_Player_14", -0.20f},
                {"Team_2_Player_13", -0.10f},
                {"Team_2_Player_12", 0.0f},
                {"Team_2_Player_11", 0.10f},

                {"Team_1_Player_11", -1.050f},
                {"Team_1_Player_12", -1.050f},
                {"Team_1_Player_13", -1.050f},
                {"Team_1_Player_14", -1.050f},
                {"Team_1_Player_15", -1.050f},
                {"Team_1_Player_16", -1.050f}
            };

            // Keys are the bare player constants, not the slot-suffixed card keys. The x and y
            // tables hold the same four keys, so a player found in one is found in the other.
            dealerChipXCoordinatesForPlayers = new Dictionary<string, float>()
            {
                {TEAM_2_PLAYER_2, -1.786f},
                {TEAM_1_PLAYER_2, -0.789f},
                {TEAM_2_PLAYER_1, 1.813f},
                {TEAM_1_PLAYER_1, 1.465f}
            };

            dealerChipYCoordinatesForPlayers = new Dictionary<string, float>()
            {
                {TEAM_2_PLAYER_2, -0.021f},
                {TEAM_1_PLAYER_2, 0.95f},
                {TEAM_2_PLAYER_1, -0.021f},
                {TEAM_1_PLAYER_1, -0.962f}
            };

            // Puts two players in each team, keyed by the same constants as the dealer chip
            // tables.
            playerToTeamMapping = new Dictionary<string, string>()
            {
                {TEAM_1_PLAYER_1, TEAM_1},
                {TEAM_1_PLAYER_2, TEAM_1},
                {TEAM_2_PLAYER_1, TEAM_2},
                {TEAM_2_PLAYER_2, TEAM_2},
            };

            // The number in the key is not computed from the cards: the 20 and 40 entries list the
            // same Queen and King of a suit, and the 30 and 50 entries the same Queen, King and
            // Jack.
            jodhiDictionary = new Dictionary<string, string[]>()
            {
                {"Spade20", new []{SPADE_QUEEN, SPADE_KING}},
                {"Club20", new []{CLUB_QUEEN, CLUB_KING}},
                {"Diamond20", new []{DIAMOND_QUEEN, DIAMOND_KING}},
                {"Heart20", new []{HEART_QUEEN, HEART_KING}},

                {"Spade30", new []{SPADE_QUEEN, SPADE_KING, SPADE_JACK}},
                {"Club30", new []{CLUB_QUEEN, CLUB_KING, CLUB_JACK}},
                {"Diamond30", new []{DIAMOND_QUEEN, DIAMOND_KING, DIAMOND_JACK}},
                {"Heart30", new []{HEART_QUEEN, HEART_KING, HEART_JACK}},

                {"Spade40", new []{SPADE_QUEEN, SPADE_KING}},
                {"Club40", new []{CLUB_QUEEN, CLUB_KING}},
                {"Diamond40", new []{DIAMOND_QUEEN, DIAMOND_KING}},
                {"Heart40", new []{HEART_QUEEN, HEART_KING}},

                {"Spade50", new []{SPADE_QUEEN, SPADE_KING, SPADE_JACK}},
                {"Club50", new []{CLUB_QUEEN, CLUB_KING, CLUB_JACK}},
                {"Diamond50", new []{DIAMOND_QUEEN, DIAMOND_KING, DIAMOND_JACK}},
                {"Heart50", new []{HEART_QUEEN, HEART_KING, HEART_JACK}}
            };

            // Keys map to {x, y}; e.g. key 1 = {−2.25 + 0.16, −0.6} = {−2.09, −0.6}, and key 4 =
            // {−2.25, −0.6 − 2.5 × 0.125} = {−2.25, −0.9125}.
            teamOneBallCardDictionary = new Dictionary<int, float[]>();
            teamOneBallCardDictionary.Add(1, new float[] { xBallCardPositionTeamOne + xBallCardShift, yBallCardPositionTeamOne });
            teamOneBallCardDictionary.Add(2, new float[] { xBallCardPositionTeamOne, yBallCardPositionTeamOne - yBallCardShift });
            teamOneBallCardDictionary.Add(3, new float[] { xBallCardPositionTeamOne + xBallCardShift, yBallCardPositionTeamOne });
            teamOneBallCardDictionary.Add(4, new float[] { xBallCardPositionTeamOne, yBallCardPositionTeamOne - (2.5F * yBallCardShift) });
            teamOneBallCardDictionary.Add(5, new float[] { xBallCardPositionTeamOne + xBallCardShift, yBallCardPositionTeamOne - (2.5F * yBallCardShift) });
            // Key 6 sits exactly at the base point, and keys 7–11 repeat the offsets of keys 1–5.
            teamOneBallCardDictionary.Add(6, new float[] { xBallCardPositionTeamOne, yBallCardPositionTeamOne });
            teamOneBallCardDictionary.Add(7, new float[] { xBallCardPositionTeamOne + xBallCardShift, yBallCardPositionTeamOne });
            teamOneBallCardDictionary.Add(8, new float[] { xBallCardPositionTeamOne, yBallCardPositionTeamOne - yBallCardShift });
            teamOneBallCardDictionary.Add(9, new float[] { xBallCardPositionTeamOne + xBallCardShift, yBallCardPositionTeamOne });
            teamOneBallCardDictionary.Add(10, new float[] { xBallCardPositionTeamOne, yBallCardPositionTeamOne - (2.5F * yBallCardShift) });
            teamOneBallCardDictionary.Add(11, new float[] { xBallCardPositionTeamOne + xBallCardShift, yBallCardPositionTeamOne - (2.5F * yBallCardShift) });
            // Keys 12–17 share one spot; −1.0375 is the base y −0.6 minus 3.5 × 0.125.
            teamOneBallCardDictionary.Add(12, new float[] { xBallCardPositionTeamOne, -1.0375F });
            teamOneBallCardDictionary.Add(13, new float[] { xBallCardPositionTeamOne, -1.0375F });
            teamOneBallCardDictionary.Add(14, new float[] { xBallCardPositionTeamOne, -1.0375F });
            teamOneBallCardDictionary.Add(15, new float[] { xBallCardPositionTeamOne, -1.0375F });
            teamOneBallCardDictionary.Add(16, new float[] { xBallCardPositionTeamOne, -1.0375F });
            teamOneBallCardDictionary.Add(17, new float[] { xBallCardPositionTeamOne, -1.0375F });

            // Same offsets as team one applied to base y 0.9, so each team-two position is 1.5
            // higher than team one's position with the same key.
            teamTwoBallCardDictionary = new Dictionary<int, float[]>();
            teamTwoBallCardDictionary.Add(1, new float[] { xBallCardPositionTeamTwo + xBallCardShift, yBallCardPositionTeamTwo });
            teamTwoBallCardDictionary.Add(2, new float[] { xBallCardPositionTeamTwo, yBallCardPositionTeamTwo - yBallCardShift });
            teamTwoBallCardDictionary.Add(3, new float[] { xBallCardPositionTeamTwo + xBallCardShift, yBallCardPositionTeamTwo });
            teamTwoBallCardDictionary.Add(4, new float[] { xBallCardPositionTeamTwo, yBallCardPositionTeamTwo - (2.5F * yBallCardShift) });
            teamTwoBallCardDictionary.Add(5, new float[] { xBallCardPositionTeamTwo + xBallCardShift, yBallCardPositionTeamTwo - (2.5F * yBallCardShift) });
            teamTwoBallCardDictionary.Add(6, new float[] { xBallCardPositionTeamTwo, yBallCardPositionTeamTwo });
            teamTwoBallCardDictionary.Add(7, new float[] { xBallCardPositionTeamTwo + xBallCardShift, yBallCardPositionTeamTwo });
            teamTwoBallCardDictionary.Add(8, new float[] { xBallCardPositionTeamTwo, yBallCardPositionTeamTwo - yBallCardShift });
            teamTwoBallCardDictionary.Add(9, new float[] { xBallCardPositionTeamTwo + xBallCardShift, yBallCardPositionTeamTwo });
            teamTwoBallCardDictionary.Add(10, new float[] { xBallCardPositionTeamTwo, yBallCardPositionTeamTwo - (2.5F * yBallCardShift) });
            teamTwoBallCardDictionary.Add(11, new float[] { xBallCardPositionTeamTwo + xBallCardShift, yBallCardPositionTeamTwo - (2.5F * yBallCardShift) });
            // 0.46249998 is within float rounding of 0.9 − 3.5 × 0.125 = 0.4625, the matching spot
            // to team one's −1.0375.
            teamTwoBallCardDictionary.Add(12, new float[] { xBallCardPositionTeamTwo, 0.46249998F });
            teamTwoBallCardDictionary.Add(13, new float[] { xBallCardPositionTeamTwo, 0.46249998F });
            teamTwoBallCardDictionary.Add(14, new float[] { xBallCardPositionTeamTwo, 0.46249998F });
            teamTwoBallCardDictionary.Add(15, new float[] { xBallCardPositionTeamTwo, 0.46249998F });
            teamTwoBallCardDictionary.Add(16, new float[] { xBallCardPositionTeamTwo, 0.46249998F });
            teamTwoBallCardDictionary.Add(17, new float[] { xBallCardPositionTeamTwo, 0.46249998F });

            // Keys 1–10 map to ten times the key, and key 11 maps to 104 instead of 110; indexing
            // any key outside 1–11 throws KeyNotFoundException.
            trumpCallValues = new Dictionary<int, int>()
            {
                {1, 10},
                {2, 20},
                {3, 30},
                {4, 40},
                {5, 50},
                {6, 60},
                {7, 70},
                {8, 80},
                {9, 90},
                {10, 100},
                {11, 104}
            };

            // Values repeat the key's amounts as integers, e.g. "20-30" gives {20, 30}. Only these
            // nine strings exist, so a reversed order such as "30-20" has no entry.
            jodhiStringToCallValueMapper = new Dictionary<string, int[]>()
            {
                {"20", new[] {20}},
                {"20-20", new[] {20, 20}},
                {"20-30", new[] {20, 30}},
                {"20-40", new[] {20, 40}},
                {"20-50", new[] {20, 50}},
                {"30", new[] {30}},
                {"30-40", new[] {30, 40}},
                {"40", new[] {40}},
                {"50", new[] {50}}
            };

            // Keys 1, 2 and 3 hold the steps for the Thunee, Khanuck and Double call tutorials.
            stepsForTutorialText = new Dictionary<int, string>()
            {
                {1, "***Steps to complete this 'Thunee Call' tutorial***\n" +
                    "1) Call for Thunee when prompted\n" +
                    "2) Successfully win the game by taking all hands \n\n\n\n\n" +
                    "**Press the Play button on the bottom left of your screen to start the tutorial\n" +
                    "You may at any time press the Pause Button to view these steps again**"},
                {2, "***Steps to complete this 'Khanuck Call' tutorial***\n" +
                    "1) Call to Trump and choose your Trump card wisely\n" +
                    "2) Call Jodhis when you possibly can\n" +
                    "3) Ensure the opponent takes a hand that is lower in value to the total Jodhis " +
                        "(ie. your team Total Jodhis minus opponent team Total Jodhis), plus 10 for the last hand\n" +
                    "4) Win the last hand by pressing the Khanuck button \n" +
                    "**Press the Play button on the bottom left of your screen to start the tutorial\n" +
                    "You may at any time press the Pause Button to view these steps again**"},
                {3, "***Steps to complete this 'Double Call' tutorial***\n" +
                    "1) Call to Trump and choose your Trump card wisely\n" +
                    "2) Ensure your team wins all the hands\n" +
                    "3) Take the last hand by pressing the Double button \n\n\n\n" +
                    "**Press the Play button on the bottom left of your screen to start the tutorial\n" +
                    "You may at any time press the Pause Button to view these steps again**"}
            };
        }

        /// <summary>
        /// Returns the first 19 characters of the string stored for cardName, which is the length
        /// of a PLAYER_WITH_TOKEN_* constant, so a stored value that begins with a token yields
        /// only that token. Throws KeyNotFoundException if cardName is absent and
        /// ArgumentOutOfRangeException if the stored value is shorter than 19 characters.
        /// </summary>
        public static string getTokenHeldByPlayerWithThisCard(Dictionary<string, string> playersCards, string cardName)
        {
            return playersCards[cardName].Substring(0, 19);
        }

        /// <summary>
        /// Collects every Card whose key begins with playerToken, in the dictionary's enumeration
        /// order, and returns an empty list when nothing matches. A key shorter than 19 characters
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static List<Card> getCardsHeldByPlayer(Dictionary<string, Card> playerWithTokenToCardMapper, string playerToken)
        {
            List<Card> cards = new List<Card>();
            foreach (string playerWithToken in playerWithTokenToCardMapper.Keys)
            {
                // string.Equals here is ordinal and case-sensitive, so a playerToken that is not
                // exactly 19 characters long never matches any key.
                if (playerWithToken.Substring(0, 19).Equals(playerToken))
                {
                    cards.Add(playerWithTokenToCardMapper[playerWithToken]);
                }
            }
            return cards;
        }
    }
}
