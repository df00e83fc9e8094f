/*
 * Reads and writes the game's saved settings and statistics through Unity's PlayerPrefs: sound on
 * or off, deck choice, last dealer, ball-card scores and counters. Every write method calls
 * PlayerPrefs.Save straight after setting values. The sound methods also apply the setting to
 * scene objects tagged AudioSource, and each mute or unmute call stores the new preference as a
 * side effect. Getters supply defaults when a key is absent: sound on, Team_1_Player_1 as dealer,
 * zero scores and deck 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts {
    public class PlayerPreferencesUtility {
        /// <summary>
        /// Singleton returned by getInstance. Every member is static, so the instance carries no
        /// state of its own.
        /// </summary>
        private static PlayerPreferencesUtility playerPreferencesUtility = new PlayerPreferencesUtility();
        private const string SOUND_PREFERENCE = "SoundPreference";
        /// <summary>
        /// These strings are the stored PlayerPrefs keys. Changing a key's string value, not just
        /// the constant's name, leaves data saved earlier under the old key.
        /// </summary>
        public const string MATCHES_PLAYED = "MatchesPlayed";
        public const string MATCHES_WON = "MatchesWon";
        public const string MATCHES_LOST = "MatchesLost";
        public const string OPPONENT_BALL_CARDS_SCORE = "OpponentBallCardsScore";
        public const string MY_TEAM_BALL_CARDS_SCORE = "MyTeamBallCardsScore";
        public const string DEALER = "Dealer";
        public const string NUMBER_OF_TIMES_CALLED_THUNEE_AND_WON = "NumberOfTimesCalledThuneeAndWon";
        public const string NUMBER_OF_TIMES_CLEAN_SWEEP_WON = "NumberOfTimesCleanSweepWon";
        public const string NUMBER_OF_MATCHES_WON_IN_A_ROW = "NumberOfMatchesWonInARow";
        public const string NUMBER_OF_ROUNDS_WON_WITH_MAX_TRUMP_CALL = "NumberOfMatchesWonWithMaxTrumpCall";
        public const string NUMBER_OF_THUNEE_CALLS_WON = "NumberOfThuneeCallsWon";
        public const string LEADERBOARD_SCORE = "LeaderboardScore";
        public const string MULTIPLAYER_LEADERBOARD_SCORE = "MultiplayerLeaderboardScore";
        private const string DECK_PREFERENCE = "DeckPreference";

        private PlayerPreferencesUtility() { }

        public static PlayerPreferencesUtility getInstance() {
            return playerPreferencesUtility;
            }

        /// <summary>
        /// Applies the stored sound preference and returns it. A stored 0 mutes and returns 0, and
        /// any other stored value or a missing key unmutes and returns 1. Because unmuteSounds
        /// writes the preference, a first run leaves SoundPreference saved as 1.
        /// </summary>
        public static int updateSoundAccordingToPreference() {
            if (PlayerPrefs.HasKey(SOUND_PREFERENCE)) {
                int soundPreference = PlayerPrefs.GetInt(SOUND_PREFERENCE);
                
                if (soundPreference == 0) {
                    muteSounds();
                    return 0;
                    }
                else {
                    unmuteSounds();
                    return 1;
                    }   
                }
            else {
                 unmuteSounds();
                 return 1;
                 }
            }

        /// <summary>
        /// PlayerPrefs.GetInt returns 0 for a key never set, so a missing counter reads as zero.
        /// </summary>
        public static int getPrefValue(string playerPref) {
            return PlayerPrefs.GetInt(playerPref);
            }

        public static void updateSoundPreference(int soundPreference) {
            PlayerPrefs.SetInt(SOUND_PREFERENCE, soundPreference);
            PlayerPrefs.Save();
            }

        /// <summary>
        /// FindGameObjectsWithTag returns only active objects. Each one must carry an AudioSource,
        /// because GetComponent's result is used directly.
        /// </summary>
        public static void muteSounds() {
            GameObject[] objectsWithAudioSources =
                    GameObject.FindGameObjectsWithTag("AudioSource");
            foreach (GameObject objectWithAudioSource in objectsWithAudioSources) {
                AudioSource audioSource =
                        objectWithAudioSource.GetComponent<AudioSource>();
                audioSource.mute = true;
                }
            updateSoundPreference(0);
            }

        public static void unmuteSounds() {
            GameObject[] objectsWithAudioSources =
                        GameObject.FindGameObjectsWithTag("AudioSource");
            foreach (GameObject objectWithAudioSource in objectsWithAudioSources) {
                    AudioSource audioSource =
                            objectWithAudioSource.GetComponent<AudioSource>();
                    audioSource.mute = false;
                }
                updateSoundPreference(1);
            }

        /// <summary>
        /// Increments a stored counter. A missing key starts at 1; otherwise the value goes up by
        /// one, so 4 becomes 5.
        /// </summary>
        public static void updatePrefValue(string playerPref) {
            if (!PlayerPrefs.HasKey(playerPref)) {
                PlayerPrefs.SetInt(playerPref, 1);
                }
            else {
                int value = PlayerPrefs.GetInt(playerPref);
                PlayerPrefs.SetInt(playerPref, ++value);
                }
            PlayerPrefs.Save();
            }

        public static void setPrefValue(string playerPref, int value) {
            PlayerPrefs.SetInt(playerPref, value);
            PlayerPrefs.Save();
            }

        /// <summary>
        /// Both scores are set before a single Save, so they persist together.
        /// </summary>
        public static void saveBallCardState(int myTeamBallCardsScore, int opponentTeamBallCardsScore) {
            PlayerPrefs.SetInt(MY_TEAM_BALL_CARDS_SCORE, myTeamBallCardsScore);
            PlayerPrefs.SetInt(OPPONENT_BALL_CARDS_SCORE, opponentTeamBallCardsScore);
            PlayerPrefs.Save();
            }

        public static void saveWhoWasLastDealerState(string dealer) {
            PlayerPrefs.SetString(DEALER, dealer);
            PlayerPrefs.Save();
            }

        /// <summary>
        /// The default matches the seat PlayerPositions falls back to when given an unrecognised
        /// dealer.
        /// </summary>
        public static string getDealerState() {
            if (PlayerPrefs.HasKey(DEALER)) {
                return PlayerPrefs.GetString(DEALER);
                }
            else {
                return "Team_1_Player_1";
                }
            }

        /// <summary>
        /// Always returns two entries, this team first and the opponent second. If only one key
        /// exists, the other still reads 0 through GetInt's default.
        /// </summary>
        public static List<int> getBallCardScores() {
            List<int> ballCardScores = new List<int>();

            if (PlayerPrefs.HasKey(MY_TEAM_BALL_CARDS_SCORE) ||
                PlayerPrefs.HasKey(OPPONENT_BALL_CARDS_SCORE)) {
                     ballCardScores.Add(PlayerPrefs.GetInt(MY_TEAM_BALL_CARDS_SCORE));
                     ballCardScores.Add(PlayerPrefs.GetInt(OPPONENT_BALL_CARDS_SCORE));
                }
            else {
                ballCardScores.Add(0);
                ballCardScores.Add(0);
                }
            return ballCardScores;
            }

        /// <summary>
        /// SelectTrump treats 0 as the standard deck and any other value as the alternative set. A
        /// missing key is written as 0 and saved, so the first call persists the default.
        /// </summary>
        public static int getDeckPrefValue() {
            if (PlayerPrefs.HasKey(DECK_PREFERENCE)) {
                    return PlayerPrefs.GetInt(DECK_PREFERENCE);
                   }
              else {
                   PlayerPrefs.SetInt(DECK_PREFERENCE, 0);
                   PlayerPrefs.Save();
                   return 0;
                   }
            }

        public static void setDeckPrefValue(int deckPrefValue) {
            PlayerPrefs.SetInt(DECK_PREFERENCE, deckPrefValue);
            PlayerPrefs.Save();
            }
        }
}
