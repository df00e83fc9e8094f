/*
 * Keeps the player's match counters in PlayerPreferencesUtility and sends them to Google Play
 * Games as achievement progress in per cent and as leaderboard scores. Each counting method first
 * increments its counter and then reads it back, so the value reported already includes the
 * current match. Counted achievements turn a counter into a percentage through
 * reportProgressTowards. One-off achievements report COMPLETE directly once their condition holds.
 * The run of wins in a row is shared by updateUnstoppableAchievement and
 * resetUnstoppableAchievement, so callers must reset it after a loss for it to count consecutive
 * wins.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;

namespace Assets.Scripts
{
    /*
     * Keeps the player's counters in PlayerPreferencesUtility and reports achievements (progress in per cent) and
     * leaderboards (matches won) to Google Play Games after games, matches and tutorials.
     */
    public static class GooglePlayUtility
    {
        /// <summary>
        /// Full progress on the per cent scale that ReportProgress takes; because it is a double,
        /// the progress division in reportProgressTowards stays in floating point.
        /// </summary>
        private const double COMPLETE = 100;
        /* Loyalist: finish 100 matches */
        private const int MATCHES_PLAYED_FOR_LOYALIST = 100;
        /* Unstoppable: win 5 matches in a row */
        private const int MATCHES_WON_IN_A_ROW_FOR_UNSTOPPABLE = 5;
        /* Immortality: win 50 matches */
        private const int MATCHES_WON_FOR_IMMORTALITY = 50;

        public static void UnlockAchievement(string achievementId, double progress)
        {
            // The callback ignores whether the report succeeded, so a failed report is not
            // surfaced here, while the stored counter keeps its value.
            PlayGamesPlatform.Instance.ReportProgress(achievementId, progress, (bool success) => { });
        }

        private static void reportProgressTowards(string achievementId, string playerPref, int countNeeded)
        {
            // Scales the stored counter to a share of countNeeded and caps it at 100. For example,
            // 3 wins in a row toward 5 gives 3 * 100 / 5 = 60, and 70 wins toward 50 gives 140,
            // which is reported as 100.
            UnlockAchievement(achievementId, Math.Min(COMPLETE, PlayerPreferencesUtility.getPrefValue(playerPref) * COMPLETE / countNeeded));
        }

        private static void reportScore(string playerPref, string leaderboardId)
        {
            // Incrementing before reading means the leaderboard receives the running total
            // including this win.
            PlayerPreferencesUtility.updatePrefValue(playerPref);
            PlayGamesPlatform.Instance.ReportScore(PlayerPreferencesUtility.getPrefValue(playerPref), leaderboardId, (bool success) => { });
        }

        public static void updateSinglePlayerLeaderboard()
        {
            reportScore(PlayerPreferencesUtility.LEADERBOARD_SCORE, GooglePlayGamesConstants.leaderboard_most_single_player_matches_won);
        }

        public static void updateMultiplayerLeaderboard()
        {
            reportScore(PlayerPreferencesUtility.MULTIPLAYER_LEADERBOARD_SCORE, GooglePlayGamesConstants.leaderboard_most_multiplayer_matches_won);
        }

        /*
         * Initiation: the first match finished. Loyalist: 100 matches finished.
         */
        public static void updateInitiationAndLoyalistAchievement()
        {
            // Every finished match is counted here. Initiation is reported complete on each call,
            // because the first call already meets its condition.
            PlayerPreferencesUtility.updatePrefValue(PlayerPreferencesUtility.MATCHES_PLAYED);
            UnlockAchievement(GooglePlayGamesConstants.achievement_initiation, COMPLETE);
            reportProgressTowards(GooglePlayGamesConstants.achievement_loyalist, PlayerPreferencesUtility.MATCHES_PLAYED, MATCHES_PLAYED_FOR_LOYALIST);
        }

        public static void updateUnstoppableAchievement()
        {
            PlayerPreferencesUtility.updatePrefValue(PlayerPreferencesUtility.NUMBER_OF_MATCHES_WON_IN_A_ROW);
            reportProgressTowards(GooglePlayGamesConstants.achievement_unstoppable, PlayerPreferencesUtility.NUMBER_OF_MATCHES_WON_IN_A_ROW, MATCHES_WON_IN_A_ROW_FOR_UNSTOPPABLE);
        }

        /*
         * A lost match breaks the run of matches won in a row
         */
        public static void resetUnstoppableAchievement()
        {
            // Zeroing restarts the run, so the next updateUnstoppableAchievement call reports 1 *
            // 100 / 5 = 20 per cent.
            PlayerPreferencesUtility.setPrefValue(PlayerPreferencesUtility.NUMBER_OF_MATCHES_WON_IN_A_ROW, 0);
        }

        public static void updateTheImmortalityAchievement()
        {
            PlayerPreferencesUtility.updatePrefValue(PlayerPreferencesUtility.MATCHES_WON);
            reportProgressTowards(GooglePlayGamesConstants.achievement_immortality, PlayerPreferencesUtility.MATCHES_WON, MATCHES_WON_FOR_IMMORTALITY);
        }

        /*
         * Clean sweep: the person's team won the match while the opponents have no ball card
         */
        public static void updateTheCleanSweepsAchievement(ThuneeGameState thuneeGameState, ThuneeMatchState thuneeMatchState)
        {
            // The win itself is not checked here, only team two's ball-card count, so this method
            // relies on being called after a won match.
            if (thuneeMatchState.getTeamTwoBallCards() == 0)
            {
                PlayerPreferencesUtility.updatePrefValue(PlayerPreferencesUtility.NUMBER_OF_TIMES_CLEAN_SWEEP_WON);
                UnlockAchievement(GooglePlayGamesConstants.achievement_clean_sweep, COMPLETE);
            }
        }

        /*
         * Risky behaviour: the person's team won the round keeping trump on a call of 104
         */
        public static void updateRiskyBehaviourAchievement(ThuneeGameState thuneeGameState, PlayerPositions playerPositions)
        {
            // Turns the token that keeps trump into a player name, then maps that player to a team
            // to see whether team one kept trump.
            string playerKeepingTrump = playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getPlayerWithTokenKeepingTrump());
            if (ThuneeUtility.TEAM_1.Equals(ThuneeUtility.playerToTeamMapping[playerKeepingTrump]) &&
                thuneeGameState.getTrumpCallValue() == ThuneeUtility.trumpCallValues[ThuneeUtility.trumpCallValues.Count])
            {
                PlayerPreferencesUtility.updatePrefValue(PlayerPreferencesUtility.NUMBER_OF_ROUNDS_WON_WITH_MAX_TRUMP_CALL);
                UnlockAchievement(GooglePlayGamesConstants.achievement_risky_behaviour, COMPLETE);
            }
        }

        /*
         * The chosen one: the person won the round with his own Thunee call
         */
        public static void updateTheChosenOneAchievement(ThuneeGameState thuneeGameState, PlayerPositions playerPositions, Dictionary<string, string> cardToPlayerWithTokenMapper)
        {
            // The round qualifies only in Thunee call mode and only when the card chosen for trump
            // belongs to TEAM_1_PLAYER_1, whom this check treats as the person.
            if (thuneeGameState.getThuneeCallMode() &&
                ThuneeUtility.TEAM_1_PLAYER_1.Equals(ThuneeRulesEngine.getThePlayerWithThisCard(thuneeGameState.getCardSelectedForTrump(), playerPositions, cardToPlayerWithTokenMapper)))
            {
                PlayerPreferencesUtility.updatePrefValue(PlayerPreferencesUtility.NUMBER_OF_TIMES_CALLED_THUNEE_AND_WON);
                UnlockAchievement(GooglePlayGamesConstants.achievement_the_chosen_one, COMPLETE);
            }
        }
    }
}
