/*
 * Defines the one-byte vocabulary that multiplayer messages use on the wire. The MESSAGE enum
 * gives each message type its leading byte, and the byte constants repeat those values for the
 * message handlers. Smaller byte enums encode payload fields such as seats, cards, choices, jodhi
 * calls, trump-call steps, emojis, booleans and small integers. Most payload enums are paired with
 * two static dictionaries, one from the game's string, bool or int form to the enum and one back,
 * so a value can travel as a single byte and be restored on the other side. All tables are built
 * once, in static initializers, when the class is first used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Multiplayer
{
    /// <summary>
    /// Holds only enums, constants and static tables. Every sender and receiver shares the same
    /// table instances, because the fields are static.
    /// </summary>
    public static class MultiplayerMessageMapper
    {
        //Make sure don't move any messages around after release
        public enum MESSAGE : byte
        {
            /// <summary>
            /// UPDATE_PLAYER_STATE is the only message type with no matching byte constant below.
            /// Code that needs its byte must cast MESSAGE.UPDATE_PLAYER_STATE itself.
            /// </summary>
            UPDATE_PLAYER_STATE = 0,
            PASS_CARDS = 1,
            TEXT_MESSAGE = 2,
            PLAY_CARD = 3,
            PLAYER_WITH_WINNING_HAND = 4,
            CURRENT_PLAYER = 5,
            PING_CURRENT_PLAYER=6,

            /// <summary>
            /// TEAM_1 and TEAM_2 share this enum's number space with the message types, and
            /// teamToMessageByteMapper uses them as team markers. A new message type given 7 or 8
            /// could not be told apart from a team byte.
            /// </summary>
            TEAM_1=7,
            TEAM_2 = 8,
            UPDATE_BALL_CARDS = 9,
            UPDATE_TRUMP_CARD_SELECTED = 10,
            SHOW_TRUMP_CARD_SELECTED_THUNEE = 11,

            DISPLAY_DEALER_CHIP = 12,
            CAN_I_CALL_FOR_TRUMP = 13,
            CALL_FOR_TRUMP_DECISION = 14,
            CAN_PLAY_CARDS = 15,
            SPEECH_BUBBLE_TRUMP_CALL_OUT = 16,
            SPEECH_BUBBLE_CALL_OUT = 17,
            BRING_UP_TRUMP_SELECTION_SCREEN = 18,
            CALL_JODHI = 19,
            CALL_DOUBLE = 20,
            CALL_KHANUCK = 21,
            CALL_THUNEE_CHECK = 22,
            CALL_THUNEE_DECISION = 23,
            DEACTIVATE_GENERIC_BUTTONS = 24,
            GAME_STATUS = 25,
            CLEAR_TEXT_AND_CARDS = 26,
            FOUR_BALL_CLAIM = 27,
            ACKNOWLEDGE_MESSAGE = 28,
            MESSAGE_ACKNOWLEDGED = 29,
            EMOJI_MESSAGE =30,
            PLAY_AGAIN_DECISION=31,
            /// <summary>
            /// A new message type goes after this one with the next free value, 33. The byte
            /// underlying type allows values up to 255.
            /// </summary>
            SETUP_THUNEE_BOARD=32
        }

        //The first byte of each message, as the message handlers read it
        public const byte PASS_CARD_MESSAGE = (byte)MESSAGE.PASS_CARDS;
        /// <summary>
        /// Each constant is the enum member cast to byte, so the two always agree:
        /// PLAY_CARD_MESSAGE is 3 and CURRENT_PLAYER_MESSAGE is 5. C# inlines const values into the
        /// code that uses them, so a changed value needs every user rebuilt.
        /// </summary>
        public const byte TEXT_MESSAGE = (byte)MESSAGE.TEXT_MESSAGE;
        public const byte PLAY_CARD_MESSAGE = (byte)MESSAGE.PLAY_CARD;
        public const byte WINNING_PLAYER_AND_CARDS_MESSAGE = (byte)MESSAGE.PLAYER_WITH_WINNING_HAND;
        public const byte CURRENT_PLAYER_MESSAGE = (byte)MESSAGE.CURRENT_PLAYER;
        public const byte WHO_IS_CURRENT_PLAYER_MESSAGE = (byte)MESSAGE.PING_CURRENT_PLAYER;
        public const byte UPDATE_BALL_CARDS_MESSAGE = (byte)MESSAGE.UPDATE_BALL_CARDS;
        public const byte TRUMP_CARD_UDPATE_MESSAGE = (byte)MESSAGE.UPDATE_TRUMP_CARD_SELECTED;
        public const byte TRUMP_CARD_UPDATE_WHEN_CALLING_THUNEE_MESSAGE = (byte)MESSAGE.SHOW_TRUMP_CARD_SELECTED_THUNEE;
        public const byte DISPLAY_DEALER_CHIP = (byte)MESSAGE.DISPLAY_DEALER_CHIP;
        public const byte DO_I_WANT_TO_CALL_FOR_TRUMP_MESSAGE = (byte)MESSAGE.CAN_I_CALL_FOR_TRUMP;
        public const byte CALL_TO_TRUMP_DECISION_MESSAGE = (byte)MESSAGE.CALL_FOR_TRUMP_DECISION;
        public const byte ALLOW_THE_PLAYING_OF_CARDS_MESSAGE = (byte)MESSAGE.CAN_PLAY_CARDS;
        public const byte TRUMP_CALL_OUT_TO_SPEECH_BUBBLE = (byte)MESSAGE.SPEECH_BUBBLE_TRUMP_CALL_OUT;
        public const byte TRUMP_CALL_SPEECH_BUBBLE = (byte)MESSAGE.SPEECH_BUBBLE_CALL_OUT;
        public const byte BRING_UP_TRUMP_SELECTION_SCREEN = (byte)MESSAGE.BRING_UP_TRUMP_SELECTION_SCREEN;
        public const byte JODHIS_CALLED = (byte)MESSAGE.CALL_JODHI;
        public const byte DOUBLE_CALL_MESSAGE = (byte)MESSAGE.CALL_DOUBLE;
        public const byte KHANUCK_CALL_MESSAGE = (byte)MESSAGE.CALL_KHANUCK;
        public const byte CALL_THUNEE_CHECK_MESSAGE = (byte)MESSAGE.CALL_THUNEE_CHECK;
        public const byte CALL_TO_THUNEE = (byte)MESSAGE.CALL_THUNEE_DECISION;
        public const byte DEACTIVATE_GENERIC_BUTTONS_MESSAGE = (byte)MESSAGE.DEACTIVATE_GENERIC_BUTTONS;
        /// <summary>
        /// GAME_STATUS is message byte 25. Its payload values sit in GAME_STATUS_MESSAGES, which
        /// starts again at 0, so the reader must know which field it is decoding.
        /// </summary>
        public const byte GAME_STATUS = (byte)MESSAGE.GAME_STATUS;
        public const byte CLEAR_CARDS_MESSAGE = (byte)MESSAGE.CLEAR_TEXT_AND_CARDS;
        public const byte FOUR_BALL_CLAIM = (byte)MESSAGE.FOUR_BALL_CLAIM;
        /// <summary>
        /// ACKNOWLEDGE_MESSAGE (28) and MESSAGE_ACKNOWLEDGED (29) are separate bytes, despite their
        /// similar names.
        /// </summary>
        public const byte ACKNOWLEDGE_MESSAGE = (byte)MESSAGE.ACKNOWLEDGE_MESSAGE;
        public const byte MESSAGE_ACKNOWLEDGED = (byte)MESSAGE.MESSAGE_ACKNOWLEDGED;
        public const byte EMOJI_MESSAGE = (byte)MESSAGE.EMOJI_MESSAGE;
        public const byte PLAY_AGAIN_DECISION = (byte)MESSAGE.PLAY_AGAIN_DECISION;
        public const byte SETUP_THUNEE_BOARD = (byte)MESSAGE.SETUP_THUNEE_BOARD;

        /// <summary>
        /// Has a single member, RELIABLE = 15. Unlike every other enum here, it is backed by short,
        /// not byte, so it does not fit in one byte.
        /// </summary>
        public enum MessagePriority : short
        {
            RELIABLE = 15
        }

        /// <summary>
        /// These values restart at 0 and have no lookup table here. Round and match results take 0
        /// to 3, with team 1 on even values and team 2 on odd ones.
        /// </summary>
        public enum GAME_STATUS_MESSAGES : byte
        {
            TEAM_1_WINS_ROUND=0,
            TEAM_2_WINS_ROUND =1,
            TEAM_1_WINS_MATCH = 2,
            TEAM_2_WINS_MATCH = 3,
            WAIT_FOR_ANY_FOURBALL_CALLS = 4,
            PROCESSING_GAME_COMPLETE =5
        }
        /// <summary>
        /// Numbering groups seats by team: 0 and 1 are team 1, 2 and 3 are team 2. So value / 2
        /// gives the team index, for example TEAM_2_PLAYER_1 = 2, 2 / 2 = 1.
        /// </summary>
        public enum PLAYERS : byte
        {
            TEAM_1_PLAYER_1 = 0,
            TEAM_1_PLAYER_2 = 1,
            TEAM_2_PLAYER_1 = 2,
            TEAM_2_PLAYER_2 = 3,
        }

        /// <summary>
        /// The nine calls are numbered 0 to 8 as indexes, not points. For example, JODHI_30 is 5
        /// and JODHI_50 is 8; the point values live only in the text keys of
        /// jodhiStringToByteMapper.
        /// </summary>
        public enum JODHI_CALL_VALUES : byte
        {
            JODHI_20=0,
            JODHI_20_20=1,
            JODHI_20_30 =2,
            JODHI_20_40 =3,
            JODHI_20_50 =4,
            JODHI_30 =5,
            JODHI_30_40 =6,
            JODHI_40 =7,
            JODHI_50 =8
        }

        /// <summary>
        /// Values 0 to 12, and each one pairs with one display string in the two choice tables
        /// below. Adding a member means adding it to both tables.
        /// </summary>
        public enum CHOICE : byte
        {
            YES = 0,
            NO = 1,
            STILL_DECIDING = 2,
            CALLING_THUNEE=3,
            CALLING_DOUBLE=4,
            CALLING_KHANUCK=5,
            OPEN_TWO=6,
            OPEN_THREE=7,
            OPEN_FOUR=8,
            FOUR_BALLED=9,
            CAUGHT=10,
            TRUMPLESS=11,
            FOUR_BALL_CLAIM_INVALID=12
        }

        /// <summary>
        /// 24 cards, with ranks in each suit ordered Jack, Nine, Ace, Ten, King, Queen and suits
        /// ordered Diamond, Heart, Spade, Club. So value = suit × 6 + rank, for example SPADE_TEN =
        /// 2 × 6 + 3 = 15, and value / 6 gives the suit back.
        /// </summary>
        public enum CARD_OPTIONS : byte
        {
            DIAMOND_JACK = 0,
            DIAMOND_NINE = 1,
            DIAMOND_ACE = 2,
            DIAMOND_TEN = 3,
            DIAMOND_KING = 4,
            DIAMOND_QUEEN = 5,

            HEART_JACK = 6,
            HEART_NINE = 7,
            HEART_ACE = 8,
            HEART_TEN = 9,
            HEART_KING = 10,
            HEART_QUEEN = 11,

            SPADE_JACK = 12,
            SPADE_NINE = 13,
            SPADE_ACE = 14,
            SPADE_TEN = 15,
            SPADE_KING = 16,
            SPADE_QUEEN = 17,

            CLUB_JACK = 18,
            CLUB_NINE = 19,
            CLUB_ACE = 20,
            CLUB_TEN = 21,
            CLUB_KING = 22,
            CLUB_QUEEN = 23
        }

        /// <summary>
        /// Stored as 0x00 and 0x01. Any other byte cast to this enum is not a defined member and
        /// has no entry in messageByteToBooleanMapper.
        /// </summary>
        public enum BOOLEAN_VALUE : byte
        {
            FALSE = 0x00,
            TRUE = 0x01
        }

        /// <summary>
        /// Two options, 0 and 1, with no lookup table in this class.
        /// </summary>
        public enum UPDATE_PLAYER_STATE_OPTIONS : byte
        {
            UPDATE_TO_NEXT_PLAYER = 0,
            UPDATE_TO_NEXT_DEALER = 1
        }

        /// <summary>
        /// Each member's number equals the integer it names, from 0 to 17, so the two INT_VALUES
        /// tables below are identity maps.
        /// </summary>
        public enum INT_VALUES : byte
        {
            ZERO=0,
            ONE =1,
            TWO = 2,
            THREE = 3,
            FOUR = 4,
            FIVE= 5,
            SIX = 6,
            SEVEN = 7,
            EIGHT = 8,
            NINE = 9,
            TEN=10,
            ELEVEN=11,
            TWELVE=12,
            THIRTEEN=13,
            FOURTEEN=14,
            FIFTEEN=15,
            SIXTEEN=16,
            SEVENTEEN=17
        }

        /// <summary>
        /// Keys are the exact text forms of a call, and lookups compare every character and case.
        /// An unknown text makes the dictionary indexer throw KeyNotFoundException, while
        /// TryGetValue returns false. Example: "20-40" gives JODHI_20_40, which is byte 3.
        /// </summary>
        public static Dictionary<string, JODHI_CALL_VALUES> jodhiStringToByteMapper = new Dictionary<string, JODHI_CALL_VALUES>
        {
            {"20", JODHI_CALL_VALUES.JODHI_20 },
            {"20-20", JODHI_CALL_VALUES.JODHI_20_20 },
            {"20-30", JODHI_CALL_VALUES.JODHI_20_30 },
            {"20-40", JODHI_CALL_VALUES.JODHI_20_40 },
            {"20-50", JODHI_CALL_VALUES.JODHI_20_50 },
            {"30", JODHI_CALL_VALUES.JODHI_30 },
            {"30-40", JODHI_CALL_VALUES.JODHI_30_40 },
            {"40", JODHI_CALL_VALUES.JODHI_40 },
            {"50", JODHI_CALL_VALUES.JODHI_50 }
        };

        /// <summary>
        /// Reverse of jodhiStringToByteMapper. Both tables must hold the same nine pairs, or a call
        /// will not survive the trip from text to byte and back.
        /// </summary>
        public static Dictionary<JODHI_CALL_VALUES, string> messageByteToJodhiMapper = new Dictionary<JODHI_CALL_VALUES, string>
        {
            {JODHI_CALL_VALUES.JODHI_20,"20" },
            {JODHI_CALL_VALUES.JODHI_20_20,"20-20" },
            {JODHI_CALL_VALUES.JODHI_20_30,"20-30"},
            {JODHI_CALL_VALUES.JODHI_20_40,"20-40" },
            {JODHI_CALL_VALUES.JODHI_20_50,"20-50" },
            {JODHI_CALL_VALUES.JODHI_30,"30" },
            {JODHI_CALL_VALUES.JODHI_30_40,"30-40" },
            {JODHI_CALL_VALUES.JODHI_40,"40" },
            {JODHI_CALL_VALUES.JODHI_50,"50" }
        };

        /// <summary>
        /// Keys include their punctuation exactly: "Double!!!" has three marks and "Thunee!" has
        /// one. A string that differs in any character or in case has no entry. Example: "Open
        /// 3!!!" gives OPEN_THREE, which is byte 7.
        /// </summary>
        public static Dictionary<string, CHOICE> choiceToMessageByteMapper = new Dictionary<string, CHOICE>
        {
            {"Yes", CHOICE.YES},
            {"No" , CHOICE.NO},
            {"Still Deciding", CHOICE.STILL_DECIDING},
            {"Thunee!", CHOICE.CALLING_THUNEE},
            {"Double!!!", CHOICE.CALLING_DOUBLE},
            {"Khanuck!!!", CHOICE.CALLING_KHANUCK},
            {"Open 2!!!", CHOICE.OPEN_TWO},
            {"Open 3!!!", CHOICE.OPEN_THREE},
            {"Open 4!!!", CHOICE.OPEN_FOUR},
            {"Four balled!!!",CHOICE.FOUR_BALLED},
            {"Caught", CHOICE.CAUGHT},
            {"Trumpless game...", CHOICE.TRUMPLESS},
            {"Invalid Four ball claim!!!", CHOICE.FOUR_BALL_CLAIM_INVALID}
        };

        /// <summary>
        /// Reverse of choiceToMessageByteMapper, turning a received CHOICE back into the same text.
        /// For example, byte 10 cast to CHOICE gives "Caught".
        /// </summary>
        public static Dictionary<CHOICE,string> messageByteToChoiceMapper = new Dictionary<CHOICE,string>
        {
            {CHOICE.YES,"Yes"},
            {CHOICE.NO,"No"},
            {CHOICE.STILL_DECIDING,"Still Deciding"},
            {CHOICE.CALLING_THUNEE,"Thunee!"},
            {CHOICE.CALLING_DOUBLE,"Double!!!"},
            {CHOICE.CALLING_KHANUCK,"Khanuck!!!"},
            {CHOICE.OPEN_TWO,"Open 2!!!"},
            {CHOICE.OPEN_THREE,"Open 3!!!"},
            {CHOICE.OPEN_FOUR,"Open 4!!!"},
            {CHOICE.FOUR_BALLED,"Four balled!!!"},
            {CHOICE.CAUGHT,"Caught"},
            {CHOICE.TRUMPLESS,"Trumpless game..."},
            {CHOICE.FOUR_BALL_CLAIM_INVALID,"Invalid Four ball claim!!!"}
        };

        /// <summary>
        /// Converts a bool into its byte-backed value: true becomes 0x01 and false becomes 0x00.
        /// </summary>
        public static Dictionary<bool, BOOLEAN_VALUE> booleanToMessageByteMapper = new Dictionary<bool, BOOLEAN_VALUE>
        {
            {true, BOOLEAN_VALUE.TRUE },
            {false, BOOLEAN_VALUE.FALSE }
        };

        /// <summary>
        /// Reverse of booleanToMessageByteMapper. A received byte other than 0 or 1 has no key
        /// here.
        /// </summary>
        public static Dictionary<BOOLEAN_VALUE, bool> messageByteToBooleanMapper = new Dictionary<BOOLEAN_VALUE, bool>
        {
            {BOOLEAN_VALUE.TRUE , true},
            {BOOLEAN_VALUE.FALSE ,false}
        };

        /// <summary>
        /// The four names are read from MultiplayerRulesEngine.Players once, when this class is
        /// initialized; later changes to that array are not seen here. The names must be distinct,
        /// since a duplicate makes Add throw and the class initializer fail. Seats alternate teams:
        /// Players[1] maps to TEAM_2_PLAYER_1 (byte 2) and Players[2] maps to TEAM_1_PLAYER_2 (byte
        /// 1).
        /// </summary>
        public static Dictionary<string, PLAYERS> playerToMessageByteMapper = new Dictionary<string, PLAYERS>
        {
            {MultiplayerRulesEngine.Players[0], PLAYERS.TEAM_1_PLAYER_1 },
            {MultiplayerRulesEngine.Players[1], PLAYERS.TEAM_2_PLAYER_1 },
            {MultiplayerRulesEngine.Players[2], PLAYERS.TEAM_1_PLAYER_2 },
            {MultiplayerRulesEngine.Players[3], PLAYERS.TEAM_2_PLAYER_2 },
        };

        /// <summary>
        /// The same seat-to-byte pairing in reverse, so byte 2 decodes to Players[1] and byte 1 to
        /// Players[2]. It must stay consistent with playerToMessageByteMapper.
        /// </summary>
        public static Dictionary<PLAYERS, string> messageByteToPlayerMapper = new Dictionary<PLAYERS, string>
        {
            { PLAYERS.TEAM_1_PLAYER_1 , MultiplayerRulesEngine.Players[0]},
            {PLAYERS.TEAM_2_PLAYER_1 , MultiplayerRulesEngine.Players[1] },
            {PLAYERS.TEAM_1_PLAYER_2 , MultiplayerRulesEngine.Players[2] },
            {PLAYERS.TEAM_2_PLAYER_2 , MultiplayerRulesEngine.Players[3] },
        };

        /// <summary>
        /// Team values reuse MESSAGE members rather than a separate enum, so "Team_2" goes out as
        /// byte 8, not 1. The keys are case-sensitive and include the underscore.
        /// </summary>
        public static Dictionary<string, MESSAGE> teamToMessageByteMapper = new Dictionary<string, MESSAGE>
        {
            {"Team_1",MESSAGE.TEAM_1},
            {"Team_2",MESSAGE.TEAM_2 }
        };

        /// <summary>
        /// Reverse of teamToMessageByteMapper. Only bytes 7 and 8 have entries; any other MESSAGE
        /// value has no team.
        /// </summary>
        public static Dictionary<MESSAGE, string> messageByteToTeamMapper = new Dictionary<MESSAGE, string>
        {
            {MESSAGE.TEAM_1,"Team_1"},
            {MESSAGE.TEAM_2,"Team_2" }
        };

        /// <summary>
        /// Declared as IDictionary, so only interface members are available through this field.
        /// Each entry returns the member's own number, for example (INT_VALUES)12 gives 12.
        /// </summary>
        public static IDictionary<INT_VALUES,int> byteToIntValueMapper = new Dictionary<INT_VALUES, int>
        {
            {INT_VALUES.ZERO,0 },
            {INT_VALUES.ONE, 1 },
            {INT_VALUES.TWO, 2 },
            {INT_VALUES.THREE, 3 },
            {INT_VALUES.FOUR, 4 },
            {INT_VALUES.FIVE, 5 },
            {INT_VALUES.SIX, 6 },
            {INT_VALUES.SEVEN, 7 },
            {INT_VALUES.EIGHT, 8 },
            {INT_VALUES.NINE, 9 },
            {INT_VALUES.TEN, 10 },
            {INT_VALUES.ELEVEN, 11 },
            {INT_VALUES.TWELVE, 12 },
            {INT_VALUES.THIRTEEN, 13 },
            {INT_VALUES.FOURTEEN, 14 },
            {INT_VALUES.FIFTEEN, 15 },
            {INT_VALUES.SIXTEEN, 16 },
            {INT_VALUES.SEVENTEEN, 17 }
        };

        /// <summary>
        /// Keys cover only 0 to 17. An int such as 18, or any negative count, has no entry, so a
        /// value sent through this table must stay within that range.
        /// </summary>
        public static IDictionary<int,INT_VALUES> intValueToByteMapper = new Dictionary<int, INT_VALUES>
        {
            {0,INT_VALUES.ZERO },
            {1, INT_VALUES.ONE },
            {2, INT_VALUES.TWO },
            {3, INT_VALUES.THREE },
            {4, INT_VALUES.FOUR },
            {5, INT_VALUES.FIVE },
            {6, INT_VALUES.SIX },
            {7, INT_VALUES.SEVEN },
            {8, INT_VALUES.EIGHT },
            {9, INT_VALUES.NINE },
            {10, INT_VALUES.TEN },
            {11, INT_VALUES.ELEVEN },
            {12, INT_VALUES.TWELVE },
            {13, INT_VALUES.THIRTEEN },
            {14, INT_VALUES.FOURTEEN },
            {15, INT_VALUES.FIFTEEN },
            { 16, INT_VALUES.SIXTEEN },
            {17, INT_VALUES.SEVENTEEN }
        };

        /// <summary>
        /// Entries list clubs before spades, but each card's byte comes from CARD_OPTIONS, not from
        /// this listing order, so CLUB_JACK is still 18. Strings take the form Suit_Rank, with
        /// capital initials.
        /// </summary>
        public static IDictionary<CARD_OPTIONS, string> cardByteToStringMapper = new Dictionary<CARD_OPTIONS, string>
        {
            {CARD_OPTIONS.DIAMOND_JACK,"Diamond_Jack" },
            {CARD_OPTIONS.DIAMOND_NINE,"Diamond_Nine" },
            {CARD_OPTIONS.DIAMOND_ACE,"Diamond_Ace" },
            {CARD_OPTIONS.DIAMOND_TEN,"Diamond_Ten" },
            {CARD_OPTIONS.DIAMOND_KING,"Diamond_King" },
            {CARD_OPTIONS.DIAMOND_QUEEN,"Diamond_Queen" },

            {CARD_OPTIONS.HEART_JACK,"Heart_Jack" },
            {CARD_OPTIONS.HEART_NINE,"Heart_Nine" },
            {CARD_OPTIONS.HEART_ACE,"Heart_Ace" },
            {CARD_OPTIONS.HEART_TEN,"Heart_Ten" },
            {CARD_OPTIONS.HEART_KING,"Heart_King" },
            {CARD_OPTIONS.HEART_QUEEN,"Heart_Queen" },

            {CARD_OPTIONS.CLUB_JACK,"Club_Jack" },
            {CARD_OPTIONS.CLUB_NINE,"Club_Nine" },
            {CARD_OPTIONS.CLUB_ACE,"Club_Ace" },
            {CARD_OPTIONS.CLUB_TEN,"Club_Ten" },
            {CARD_OPTIONS.CLUB_KING,"Club_King" },
            {CARD_OPTIONS.CLUB_QUEEN,"Club_Queen" },

            {CARD_OPTIONS.SPADE_JACK,"Spade_Jack" },
            {CARD_OPTIONS.SPADE_NINE,"Spade_Nine" },
            {CARD_OPTIONS.SPADE_ACE,"Spade_Ace" },
            {CARD_OPTIONS.SPADE_TEN,"Spade_Ten" },
            {CARD_OPTIONS.SPADE_KING,"Spade_King" },
            {CARD_OPTIONS.SPADE_QUEEN,"Spade_Queen" },
        };

        /// <summary>
        /// Reverse of cardByteToStringMapper, and a card string must match exactly. For example,
        /// "Spade_Ten" gives SPADE_TEN (15), while "spade_ten" has no entry.
        /// </summary>
        public static IDictionary<string, CARD_OPTIONS> cardStringToByteMapper = new Dictionary<string, CARD_OPTIONS>
        {
            {"Diamond_Jack", CARD_OPTIONS.DIAMOND_JACK},
            {"Diamond_Nine",CARD_OPTIONS.DIAMOND_NINE},
            {"Diamond_Ace", CARD_OPTIONS.DIAMOND_ACE},
            {"Diamond_Ten", CARD_OPTIONS.DIAMOND_TEN},
            {"Diamond_King", CARD_OPTIONS.DIAMOND_KING},
            {"Diamond_Queen", CARD_OPTIONS.DIAMOND_QUEEN},

            {"Heart_Jack", CARD_OPTIONS.HEART_JACK},
            {"Heart_Nine", CARD_OPTIONS.HEART_NINE},
            { "Heart_Ace", CARD_OPTIONS.HEART_ACE},
            {"Heart_Ten", CARD_OPTIONS.HEART_TEN},
            {"Heart_King", CARD_OPTIONS.HEART_KING},
            {"Heart_Queen", CARD_OPTIONS.HEART_QUEEN},

            {"Club_Jack", CARD_OPTIONS.CLUB_JACK},
            {"Club_Nine",CARD_OPTIONS.CLUB_NINE},
            {"Club_Ace", CARD_OPTIONS.CLUB_ACE},
            {"Club_Ten", CARD_OPTIONS.CLUB_TEN},
            {"Club_King", CARD_OPTIONS.CLUB_KING},
            {"Club_Queen", CARD_OPTIONS.CLUB_QUEEN},

            {"Spade_Jack", CARD_OPTIONS.SPADE_JACK},
            {"Spade_Nine", CARD_OPTIONS.SPADE_NINE},
            {"Spade_Ace", CARD_OPTIONS.SPADE_ACE},
            {"Spade_Ten", CARD_OPTIONS.SPADE_TEN},
            {"Spade_King", CARD_OPTIONS.SPADE_KING},
            {"Spade_Queen", CARD_OPTIONS.SPADE_QUEEN}
        };

        /// <summary>
        /// Steps numbered 0 to 11 as indexes, not as the amounts in their names. For example,
        /// TRUMP_CALL_SEVENTY is 7, and the last step, ONE_HUNDRED_AND_FOUR, is 11.
        /// </summary>
        public enum TRUMP_CALL_VALUES : byte
        {
            TRUMP_CALL_ZERO=0,
            TRUMP_CALL_TEN =1,
            TRUMP_CALL_TWENTY =2,
            TRUMP_CALL_THIRTY = 3,
            TRUMP_CALL_FORTY =4,
            TRUMP_CALL_FIFTY =5,
            TRUMP_CALL_SIXTY =6,
            TRUMP_CALL_SEVENTY =7,
            TRUMP_CALL_EIGHTY =8,
            TRUMP_CALL_NINETY =9,
            TRUMP_CALL_HUNDRED =10,
            /// <summary>
            /// In the two int tables below, each step maps to its own index except TRUMP_CALL_ZERO,
            /// which maps to -1. So the int 0 has no entry, and byte 0 decodes to -1. Example: -1
            /// gives TRUMP_CALL_ZERO (byte 0), while 4 gives TRUMP_CALL_FORTY (byte 4).
            /// </summary>
            TRUMP_CALL_ONE_HUNDRED_AND_FOUR=11
        }

        //make sure to never change the order of this
        public static Dictionary<TRUMP_CALL_VALUES, int> messageByteToTrumpCallValuesMapper = new Dictionary<TRUMP_CALL_VALUES, int>
        {
            {TRUMP_CALL_VALUES.TRUMP_CALL_ZERO,-1},
            {TRUMP_CALL_VALUES.TRUMP_CALL_TEN,1 },
            {TRUMP_CALL_VALUES.TRUMP_CALL_TWENTY,2},
            {TRUMP_CALL_VALUES.TRUMP_CALL_THIRTY,3 },
            {TRUMP_CALL_VALUES.TRUMP_CALL_FORTY,4 },
            {TRUMP_CALL_VALUES.TRUMP_CALL_FIFTY,5 },
            {TRUMP_CALL_VALUES.TRUMP_CALL_SIXTY,6 },
            {TRUMP_CALL_VALUES.TRUMP_CALL_SEVENTY,7 },
            {TRUMP_CALL_VALUES.TRUMP_CALL_EIGHTY,8 },
            {TRUMP_CALL_VALUES.TRUMP_CALL_NINETY,9 },
            {TRUMP_CALL_VALUES.TRUMP_CALL_HUNDRED,10 },
            {TRUMP_CALL_VALUES.TRUMP_CALL_ONE_HUNDRED_AND_FOUR,11}
        };

        //make sure to never change the order of this
        public static Dictionary<int, TRUMP_CALL_VALUES> trumpCallValuesToMessageByteMapper = new Dictionary<int, TRUMP_CALL_VALUES>
        {
            {-1,TRUMP_CALL_VALUES.TRUMP_CALL_ZERO},
            {1,TRUMP_CALL_VALUES.TRUMP_CALL_TEN },
            {2,TRUMP_CALL_VALUES.TRUMP_CALL_TWENTY},
            {3,TRUMP_CALL_VALUES.TRUMP_CALL_THIRTY },
            {4,TRUMP_CALL_VALUES.TRUMP_CALL_FORTY },
            {5,TRUMP_CALL_VALUES.TRUMP_CALL_FIFTY },
            {6,TRUMP_CALL_VALUES.TRUMP_CALL_SIXTY },
            {7,TRUMP_CALL_VALUES.TRUMP_CALL_SEVENTY },
            {8,TRUMP_CALL_VALUES.TRUMP_CALL_EIGHTY },
            {9,TRUMP_CALL_VALUES.TRUMP_CALL_NINETY },
            {10,TRUMP_CALL_VALUES.TRUMP_CALL_HUNDRED },
            {11,TRUMP_CALL_VALUES.TRUMP_CALL_ONE_HUNDRED_AND_FOUR}
        };

        /// <summary>
        /// Eleven members from 0 to 10: nine numbered emojis, then THUMBS_UP (9) and THUMBS_DOWN
        /// (10). The string keys run from "Emoji_1" to "Emoji_9", so the number in a key is one
        /// more than its byte; "Emoji_3" is byte 2.
        /// </summary>
        public enum EMOJIS : byte
        {
          EMOJI_1=0,
          EMOJI_2=1,
          EMOJI_3=2,
          EMOJI_4=3,
          EMOJI_5=4,
          EMOJI_6=5,
          EMOJI_7=6,
          EMOJI_8=7,
          EMOJI_9=8,
          THUMBS_UP=9,
          /// <summary>
          /// A new emoji goes after THUMBS_DOWN with value 11. It needs an entry in both emoji
          /// string tables below, or it cannot make the round trip.
          /// </summary>
          THUMBS_DOWN=10

        }

        //make sure never to change the bytes below
        public static Dictionary<string,EMOJIS> emojiToMessageByteMapper = new Dictionary<string,EMOJIS>
        {
            {"Emoji_1",EMOJIS.EMOJI_1 },
            {"Emoji_2",EMOJIS.EMOJI_2 },
            {"Emoji_3",EMOJIS.EMOJI_3 },
            {"Emoji_4",EMOJIS.EMOJI_4 },
            {"Emoji_5",EMOJIS.EMOJI_5 },
            {"Emoji_6",EMOJIS.EMOJI_6 },
            {"Emoji_7",EMOJIS.EMOJI_7 },
            {"Emoji_8",EMOJIS.EMOJI_8 },
            {"Emoji_9",EMOJIS.EMOJI_9 },
            {"Thumbs_up",EMOJIS.THUMBS_UP},
            {"Thumbs_down",EMOJIS.THUMBS_DOWN }
        };

        //make sure never to change the bytes below
        public static Dictionary<EMOJIS,string> messageByteToEmojiMapper = new Dictionary<EMOJIS, string>
        {
            {EMOJIS.EMOJI_1,"Emoji_1" },
            {EMOJIS.EMOJI_2,"Emoji_2" },
            {EMOJIS.EMOJI_3,"Emoji_3" },
            {EMOJIS.EMOJI_4,"Emoji_4" },
            {EMOJIS.EMOJI_5,"Emoji_5" },
            {EMOJIS.EMOJI_6,"Emoji_6" },
            {EMOJIS.EMOJI_7,"Emoji_7" },
            {EMOJIS.EMOJI_8,"Emoji_8" },
            {EMOJIS.EMOJI_9,"Emoji_9" },
            {EMOJIS.THUMBS_UP,"Thumbs_up"},
            {EMOJIS.THUMBS_DOWN,"Thumbs_down" }

        }; 
    }
}
