/*
 * Drives the single-player table end to end through SingleTable, which runs frames and plays the
 * person's turns, and asserts on the text the table writes. That text includes popups as
 * "Window:", speech bubbles, button rows and shown hands. The tests also read the game and match
 * state, the PlayerPrefs counters and the achievement and leaderboard dictionaries of
 * PlayGamesPlatform.Instance. The match state comes from a shared instance and prefs persist
 * between tables, so each test clears prefs through start or by hand. Tutorials start paused, so
 * their helper unpauses them before running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SingleTableTests
{
    private static SingleTable start(int gameSwitch, int seed = 1)
    {
        // Prefs are cleared before the table is built, because construction reads any saved ball
        // state; resumeAndFinishMatch relies on that.
        PlayerPrefs.DeleteAll();
        return new SingleTable(gameSwitch, seed);
    }

    private static SingleTable startTutorial(int tutorial)
    {
        // The game switch doubles as the tutorial number.
        SingleTable table = start(tutorial);
        table.callToTrump = true;
        // A tutorial starts held, as the last test shows, so one click on the pause button starts
        // it.
        table.host.Execute("click ButtonPauseUnpause");
        return table;
    }

    private static bool popupSays(SingleTable table, string message)
    {
        // Output holds every line written since the table was built, so this matches any popup
        // shown so far, not only the current one.
        return table.Output.Contains("Window: " + message);
    }

    private static int ballsGiven(SingleTable table)
    {
        return table.Match.getTeamOneBallCards() + table.Match.getTeamTwoBallCards();
    }

    /* On this seed a card of the last deal was played for a computer player before the next deal was complete */
    [Fact]
    public void AMatchAgainstTheComputerIsPlayedToItsEndAndPlayedAgain()
    {
        SingleTable table = start(0, 5);
        table.callToTrump = true;
        HashSet<string> dealers = new HashSet<string>();
        Assert.True(table.RunUntil(() =>
        {
            // The dealer is recorded on every frame the condition is checked, so a count above one
            // shows the deal passed to another player at least once.
            dealers.Add(table.Positions.getPlayerWithTokenD());
            // The match ends with either of two popups, depending on which team won.
            return popupSays(table, "Your team wins the match") || popupSays(table, "You are not defeated");
        }, 10000));

        Assert.True(ThuneeRulesEngine.checkIfMatchIsComplete(table.Match));
        Assert.DoesNotContain("Exception", table.Output);
        Assert.True(dealers.Count > 1);
        foreach (string seen in new[] { "to trump!", "Card in the middle", "Hand total - ", "Opponent team wins this round", "Your team wins this round" })
        {
            Assert.Contains(seen, table.Output);
        }

        table.host.Execute("click playAgain");
        Assert.Equal(0, ballsGiven(table));
        // Balls are reset and the new deal already counts 16 cards dealt.
        Assert.Equal(16, table.State.getNumberOfCardsDealt());
    }

    [Fact]
    public void ThePersonsJodhiButtonsOfferOnlyHisValidCallsAndTheComputerCallsItsOwn()
    {
        SingleTable table = startTutorial(2);
        Assert.True(table.RunUntil(() => table.Output.Contains("[Jodhi 20]")));
        // The person's own calls are offered as buttons, including the combined 20-40 and 20-50.
        Assert.EndsWith("Buttons: [Jodhi 20] [Jodhi 20-40] [Jodhi 20-50] [Jodhi 40] [Jodhi 50]" + Environment.NewLine, table.Output);

        table.host.Execute("click CallingTheseJodhiValues 20-50");
        // The 20-50 call adds 70 to the team's jodhi total; the partner's 20 later raises it to
        // 90.
        Assert.Equal(70, table.State.getTotalJodhiCallByTeamOne());
        Assert.Contains("SpeechBubbleTeam1Player1Text: Calling 20-50 Jodhi", table.Output);
        Assert.True(table.RunUntil(() => table.Output.Contains("SpeechBubbleTeam1Player2Text: Calling 20 Jodhi")));
        Assert.Equal(90, table.State.getTotalJodhiCallByTeamOne());
    }

    [Fact]
    public void ADoubleOnTheLastHandCompletesTheDoubleTutorialAndUnlocksItsAchievement()
    {
        SingleTable table = startTutorial(3);
        // The buttons appear on the person's turn in the sixth hand.
        Assert.True(table.RunUntil(() => table.State.getRoundCounter() == 6 && table.PersonsTurnToPlay));
        Assert.EndsWith("Buttons: [Call Double] [Call Khanuck]" + Environment.NewLine, table.Output);

        // The first generic button is the first one listed, Call Double.
        table.host.Execute("click genericButtonProcessor GenericButton");
        Assert.True(table.RunUntil(() => popupSays(table, "Your team wins the match. Congratulations on completing this Tutorial")));
        Assert.Contains("Open 2!!!", table.Output);
        Assert.Equal(12, table.Match.getTeamOneBallCards());
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements[GooglePlayGamesConstants.achievement_double]);
    }

    [Fact]
    public void AKhanuckOnTheLastHandThatFailsIsFourBalledAndTheTutorialIsNotCompleted()
    {
        SingleTable table = startTutorial(2);
        Assert.True(table.RunUntil(() => table.State.getRoundCounter() == 6 && table.PersonsTurnToPlay));

        // The second generic button is Call Khanuck.
        table.host.Execute("click genericButtonProcessor GenericButton2");
        Assert.True(table.RunUntil(() => popupSays(table, ":( Unfortunately you did not succesfully complete the Tutorial")));
        Assert.Contains("Four balled!!!", table.Output);
        Assert.Equal(5 + 4, table.Match.getTeamTwoBallCards());
        // The failed call also raises the match target from 12 to 13.
        Assert.Equal(13, table.Match.getMaxBallScore());
    }

    [Fact]
    public void AThuneeCalledAndMadeCompletesTheThuneeTutorial()
    {
        SingleTable table = startTutorial(1);
        Assert.True(table.RunUntil(() => table.Output.Contains("[Call Thunee]")));
        Assert.Contains("Window: Call Thunee? ", table.Output);

        // After calling thunee the person leads every hand he takes, one card per hand. Dequeue
        // throws on an empty queue, so a seventh turn for him would fail the test.
        Queue<string> leads = new Queue<string>(new[] { "Diamond_Jack", "Club_Ace", "Club_Nine", "Spade_Jack", "Diamond_King", "Diamond_Ten" });
        // Allowed cards are ignored and the listed lead is played as is.
        table.choosePersonsCard = allowed => leads.Dequeue();
        table.host.Execute("click genericButtonProcessor GenericButton");
        Assert.True(table.RunUntil(() => popupSays(table, "Your team wins the match. Congratulations on completing this Tutorial")));
        // Team_1 won every hand of the deal.
        Assert.Equal(new[] { "Team_1" }, table.State.getRoundsWonByEachTeam().Values.Distinct());
        // The tutorial starts at 8 balls, as the last test shows, and the thunee adds four.
        Assert.Equal(8 + 4, table.Match.getTeamOneBallCards());
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements[GooglePlayGamesConstants.achievement_the_chosen_one]);
    }

    [Fact]
    public void AThuneeCaughtGivesTheOpponentsFourBalls()
    {
        SingleTable table = start(0, 3);
        Assert.True(table.RunUntil(() => table.Output.Contains("[Call Thunee]")));
        table.host.Execute("click genericButtonProcessor GenericButton");

        // The opponents must catch the thunee before the round goes to them.
        Assert.True(table.RunUntil(() => table.Output.Contains(": Caught")));
        Assert.True(table.RunUntil(() => popupSays(table, "Opponent team wins this round.")));
        Assert.Equal(4, table.Match.getTeamTwoBallCards());
    }

    /* The person plays one illegal card, in the fifth hand, as soon as he can */
    private static SingleTable playAnIllegalCardInTheFifthHand(int seed)
    {
        SingleTable table = start(0, seed);
        bool illegalCardPlayed = false;
        table.choosePersonsCard = allowed =>
        {
            List<Card> held = ThuneeRulesEngine.getRemainingCardsHeldByPlayer(table.State, table.Field<Dictionary<string, Card>>("playerWithTokenToCardMapper"), table.State.getCurrentPlayerToken());
            // Before the fifth hand, or once the illegal card is out, he plays his first allowed
            // card. Otherwise he plays the first card he holds that is not allowed, or an allowed
            // one when every card he holds is allowed.
            Card illegal = illegalCardPlayed || table.State.getRoundCounter() < 5 ? null : held.FirstOrDefault(card => !allowed.Contains(card));
            illegalCardPlayed = illegalCardPlayed || illegal != null;
            return (illegal ?? allowed[0]).getCardName();
        };
        Assert.True(table.RunUntil(() => illegalCardPlayed));
        // The claim is not made at the moment the card is played; it comes once the hand is over.
        Assert.DoesNotContain("Four Ball!", table.Output);
        return table;
    }

    [Fact]
    public void AnIllegalCardIsFourBalledOrMissedByTheComputerTeamOnceTheHandIsOver()
    {
        SingleTable claimed = playAnIllegalCardInTheFifthHand(5);
        // On seed 5 the computer team claims the foul and wins four balls.
        Assert.True(claimed.RunUntil(() => claimed.Output.Contains("SpeechBubbleTeam2Player1Text: Four Ball! Follow colour")));
        Assert.True(claimed.RunUntil(() => popupSays(claimed, "Opponent team wins this round.")));
        Assert.Equal(4, claimed.Match.getTeamTwoBallCards());

        SingleTable missed = playAnIllegalCardInTheFifthHand(4);
        // On seed 4 the deal ends with no claim, and the person's speech bubble remarks on it.
        Assert.True(missed.RunUntil(() => missed.State.isGameCompleted()));
        Assert.Contains("SpeechBubbleTeam1Player1Text: Didn't catch me there ;)", missed.Output);
        Assert.DoesNotContain("Four Ball!", missed.Output);
    }

    /* A match saved one ball from its end, as Back leaves it, resumed and played to its end */
    private static SingleTable resumeAndFinishMatch(int teamOneBallCards, int teamTwoBallCards, int seed)
    {
        // No prefs are cleared before construction, so the new table resumes from these saved
        // balls.
        PlayerPreferencesUtility.saveBallCardState(teamOneBallCards, teamTwoBallCards);
        SingleTable table = new SingleTable(0, seed);
        Assert.True(table.RunUntil(() => ThuneeRulesEngine.checkIfMatchIsComplete(table.Match)));
        return table;
    }

    [Fact]
    public void AWonMatchAndALostOneMoveThePersonsCountersAndReportHisAchievementsAndLeaderboardScore()
    {
        PlayerPrefs.DeleteAll();
        PlayGamesPlatform platform = PlayGamesPlatform.Instance;
        // The platform keeps achievements and leaderboards between tests, so both are emptied
        // before counting.
        platform.achievements.Clear();
        platform.leaderboards.Clear();

        SingleTable won = resumeAndFinishMatch(11, 0, 1);
        Assert.Equal(0, won.Match.getTeamTwoBallCards());
        // Only these five achievements are reported, and with exactly these values.
        Assert.Equal(new Dictionary<string, double>
        {
            { GooglePlayGamesConstants.achievement_initiation, 100 }, { GooglePlayGamesConstants.achievement_loyalist, 1 },
            { GooglePlayGamesConstants.achievement_unstoppable, 20 }, { GooglePlayGamesConstants.achievement_immortality, 2 },
            { GooglePlayGamesConstants.achievement_clean_sweep, 100 }
        }, platform.achievements);
        Assert.Equal(1, platform.leaderboards[GooglePlayGamesConstants.leaderboard_most_single_player_matches_won]);

        SingleTable lost = resumeAndFinishMatch(0, 11, 2);
        // The lost match still counts as played, so loyalist rises to 2, while the won-matches
        // leaderboard stays at 1.
        Assert.True(lost.Match.getTeamTwoBallCards() >= 12);
        Assert.Equal(2, platform.achievements[GooglePlayGamesConstants.achievement_loyalist]);
        Assert.Equal(1, platform.leaderboards[GooglePlayGamesConstants.leaderboard_most_single_player_matches_won]);
        // The prefs read back as two matches played, one won, and a winning streak reset to zero.
        Assert.Equal(new[] { 2, 1, 0 }, new[] { PlayerPreferencesUtility.MATCHES_PLAYED, PlayerPreferencesUtility.MATCHES_WON,
            PlayerPreferencesUtility.NUMBER_OF_MATCHES_WON_IN_A_ROW }.Select(PlayerPreferencesUtility.getPrefValue));
    }

    /* On this seed the tenth deal is trumpless, found while its first hand is still being played */
    [Fact]
    public void ATrumplessDealIsDealtAgain()
    {
        SingleTable table = start(0, 12);
        table.callToTrump = true;
        Assert.True(table.RunUntil(() => popupSays(table, "Trumpless game..."), 10000));
        // The reference to the trumpless deal's state is kept, so the wait below ends only when
        // the table holds a different game state.
        ThuneeGameState trumplessDeal = table.State;
        int balls = ballsGiven(table);

        Assert.Contains("No trump in hand", table.Output);
        Assert.True(table.RunUntil(() => table.State != trumplessDeal));
        // The void deal gives no balls.
        Assert.Equal(balls, ballsGiven(table));

        /* The new deal is played to its balls with nothing of the void deal left running into it */
        Assert.True(table.RunUntil(() => ballsGiven(table) != balls));
        // Exceptions are logged to the same output, so a clean log shows the new deal ran without
        // error.
        Assert.DoesNotContain("Exception", table.Output);
    }

    private static void runFrames(SingleTable table, int frames)
    {
        // Only frames run here; the person takes no turns.
        for (int frame = 0; frame < frames; frame++) table.host.RunFrame();
    }

    [Fact]
    public void PauseHoldsTheGameFastForwardRunsItFasterAndBackSavesTheMatchForTheNextStart()
    {
        string prefsFile = Path.GetTempFileName();
        // PlayerPrefs is pointed at a temporary file, so the save made by Back can be reloaded;
        // the finally block undoes this even when an assert fails.
        Environment.SetEnvironmentVariable(PlayerPrefs.FILE_SETTING, prefsFile);
        try
        {
            SingleTable table = start(0, 2);
            table.host.Execute("click ButtonPauseUnpause");
            Assert.Contains("Hold the game!", table.Output);
            runFrames(table, 1);
            // The window title is read after one frame, and 300 more frames leave it unchanged
            // while the game is held.
            string countdown = GUI.windowTitle;
            runFrames(table, 300);
            Assert.Equal(countdown, GUI.windowTitle);

            /* A second of frames runs the countdown down from 3 */
            table.host.Execute("click ButtonPauseUnpause");
            // Unpausing starts a countdown, and fast forward lets 100 frames bring it to one
            // second.
            table.host.Execute("click ButtonFastForwardSpeedUp");
            runFrames(table, 100);
            Assert.Contains(" 1 second(s)", table.Output);
            // Speed is returned to normal before the match runs on.
            table.host.Execute("click ButtonFastForwardSpeedDown");

            Assert.True(table.RunUntil(() => ballsGiven(table) > 0));
            int[] balls = { table.Match.getTeamOneBallCards(), table.Match.getTeamTwoBallCards() };
            // A condition that never holds advances six game seconds; the false result is ignored.
            table.RunUntil(() => false, 6);
            string dealer = table.Positions.getPlayerWithTokenD();
            table.host.Execute("click ButtonBack");
            // Back loads the main menu, and RunUntil stops once a scene is loaded.
            Assert.Equal("Main Menu", table.host.LoadedScene);

            // Prefs are reread from the file, so the next table sees what Back saved.
            PlayerPrefs.Reload();
            SingleTable nextStart = new SingleTable(0, 2);
            // The next start resumes with the same balls and the same dealer.
            Assert.Equal(balls, new[] { nextStart.Match.getTeamOneBallCards(), nextStart.Match.getTeamTwoBallCards() });
            Assert.Equal(dealer, nextStart.Positions.getPlayerWithTokenD());
        }
        finally
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FILE_SETTING, null);
            File.Delete(prefsFile);
        }
    }

    [Fact]
    public void ATutorialStartsPausedWithItsStepsAndItsPresetHand()
    {
        SingleTable table = start(1);
        Assert.Contains("SpeechBubbleTeam1Player1Text: Hold the game!", table.Output);
        Assert.Contains("TutorialPanelText: " + ThuneeUtility.stepsForTutorialText[1], table.Output);
        Assert.Equal(new[] { 8, 7 }, new[] { table.Match.getTeamOneBallCards(), table.Match.getTeamTwoBallCards() });

        // "show" prints the person's hand, which matches the tutorial's preset cards.
        table.host.Execute("show");
        Assert.Contains("Hand: Diamond_King Diamond_Jack Diamond_Ten Club_Nine" + Environment.NewLine, table.Output);
    }
}
