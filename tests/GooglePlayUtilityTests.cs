using System.Collections.Generic;
using Assets.Scripts;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class GooglePlayUtilityTests
{
    private static PlayGamesPlatform reset()
    {
        PlayerPrefs.DeleteAll();
        PlayGamesPlatform.Instance.achievements.Clear();
        PlayGamesPlatform.Instance.leaderboards.Clear();
        return PlayGamesPlatform.Instance;
    }

    /* What GuiScript reports when a single player match ends */
    private static void finishMatch(bool won, ThuneeMatchState thuneeMatchState)
    {
        GooglePlayUtility.updateInitiationAndLoyalistAchievement();
        if (won)
        {
            GooglePlayUtility.updateSinglePlayerLeaderboard();
            GooglePlayUtility.updateUnstoppableAchievement();
            GooglePlayUtility.updateTheImmortalityAchievement();
            GooglePlayUtility.updateTheCleanSweepsAchievement(new ThuneeGameState(new PlayerPositions()), thuneeMatchState);
        }
        else
        {
            GooglePlayUtility.resetUnstoppableAchievement();
        }
    }

    private static ThuneeMatchState matchEndingAt(int teamOneBallCards, int teamTwoBallCards)
    {
        ThuneeMatchState thuneeMatchState = new ThuneeMatchState();
        thuneeMatchState.setTeamOneBallCards(teamOneBallCards);
        thuneeMatchState.setTeamTwoBallCards(teamTwoBallCards);
        return thuneeMatchState;
    }

    [Fact]
    public void FinishedMatchesMoveTheCountersAndReportTheirProgress()
    {
        PlayGamesPlatform platform = reset();

        finishMatch(true, matchEndingAt(12, 5));
        finishMatch(true, matchEndingAt(12, 3));
        Assert.Equal(2, PlayerPreferencesUtility.getPrefValue(PlayerPreferencesUtility.NUMBER_OF_MATCHES_WON_IN_A_ROW));
        Assert.Equal(40, platform.achievements[GooglePlayGamesConstants.achievement_unstoppable]);
        Assert.False(platform.achievements.ContainsKey(GooglePlayGamesConstants.achievement_clean_sweep));

        finishMatch(false, matchEndingAt(4, 12));
        Assert.Equal(3, PlayerPreferencesUtility.getPrefValue(PlayerPreferencesUtility.MATCHES_PLAYED));
        Assert.Equal(2, PlayerPreferencesUtility.getPrefValue(PlayerPreferencesUtility.MATCHES_WON));
        Assert.Equal(0, PlayerPreferencesUtility.getPrefValue(PlayerPreferencesUtility.NUMBER_OF_MATCHES_WON_IN_A_ROW));
        Assert.Equal(100, platform.achievements[GooglePlayGamesConstants.achievement_initiation]);
        Assert.Equal(3, platform.achievements[GooglePlayGamesConstants.achievement_loyalist]);
        Assert.Equal(4, platform.achievements[GooglePlayGamesConstants.achievement_immortality]);
        Assert.Equal(2, platform.leaderboards[GooglePlayGamesConstants.leaderboard_most_single_player_matches_won]);

        finishMatch(true, matchEndingAt(12, 0));
        Assert.Equal(1, PlayerPreferencesUtility.getPrefValue(PlayerPreferencesUtility.NUMBER_OF_TIMES_CLEAN_SWEEP_WON));
        Assert.Equal(100, platform.achievements[GooglePlayGamesConstants.achievement_clean_sweep]);
        Assert.Equal(20, platform.achievements[GooglePlayGamesConstants.achievement_unstoppable]);

        GooglePlayUtility.updateMultiplayerLeaderboard();
        Assert.Equal(1, platform.leaderboards[GooglePlayGamesConstants.leaderboard_most_multiplayer_matches_won]);
    }

    [Fact]
    public void ARoundWonOn104OrByThePersonsOwnThuneeUnlocksItsAchievement()
    {
        PlayGamesPlatform platform = reset();
        PlayerPositions playerPositions = new PlayerPositions();
        ThuneeGameState thuneeGameState = new ThuneeGameState(playerPositions);
        Dictionary<string, string> cardToPlayerWithTokenMapper = new Dictionary<string, string>
        {
            { "Spade_Jack", "Player_With_Token_A_1" }, { "Heart_Jack", "Player_With_Token_C_1" }
        };

        ThuneeRulesEngine.updateTeamKeepingTrump("Player_With_Token_C", 100, thuneeGameState, playerPositions);
        GooglePlayUtility.updateRiskyBehaviourAchievement(thuneeGameState, playerPositions);
        Assert.False(platform.achievements.ContainsKey(GooglePlayGamesConstants.achievement_risky_behaviour));
        ThuneeRulesEngine.updateTeamKeepingTrump("Player_With_Token_C", 104, thuneeGameState, playerPositions);
        GooglePlayUtility.updateRiskyBehaviourAchievement(thuneeGameState, playerPositions);
        Assert.Equal(100, platform.achievements[GooglePlayGamesConstants.achievement_risky_behaviour]);

        thuneeGameState.setThuneeCallMode(true);
        ThuneeRulesEngine.updateTrumpCardSelected(thuneeGameState, new Card("Heart_Jack"));
        GooglePlayUtility.updateTheChosenOneAchievement(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper);
        Assert.False(platform.achievements.ContainsKey(GooglePlayGamesConstants.achievement_the_chosen_one));
        ThuneeRulesEngine.updateTrumpCardSelected(thuneeGameState, new Card("Spade_Jack"));
        GooglePlayUtility.updateTheChosenOneAchievement(thuneeGameState, playerPositions, cardToPlayerWithTokenMapper);
        Assert.Equal(1, PlayerPreferencesUtility.getPrefValue(PlayerPreferencesUtility.NUMBER_OF_TIMES_CALLED_THUNEE_AND_WON));
        Assert.Equal(100, platform.achievements[GooglePlayGamesConstants.achievement_the_chosen_one]);
    }
}
