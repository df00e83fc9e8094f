/*
 * Checks ThuneeRulesEngine against deals laid out by hand rather than shuffled. A Deal builds a
 * fresh game state, gives each listed card to its token in both lookup dictionaries, and counts it
 * as dealt. Its Play pushes cards one at a time through the same two engine calls the game uses,
 * so the state moves from hand to hand exactly as in play. The tests then read the state, match
 * and engine answers for winners, allowed cards, calls, balls and dealer changes. The last test
 * lets the computer players choose all twenty-four cards of a seeded deal.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using Xunit;

public class RulesEngineTests
{
    /*
     * A deal laid out by hand: the tokens A to D (in playing order) are held by Team_1_Player_1, Team_2_Player_1,
     * Team_1_Player_2 and Team_2_Player_2, and A keeps trump, as a new game state has it.
     */
    private class Deal
    {
        /// <summary>
        /// Shared by the game state built in the constructor and by every engine call that needs
        /// seats, so tokens and players stay consistent within one deal.
        /// </summary>
        public readonly PlayerPositions positions = new PlayerPositions();
        public readonly ThuneeGameState state;
        /// <summary>
        /// A fresh match per deal, so balls awarded by updateWinningTeam start from zero in each
        /// test.
        /// </summary>
        public readonly ThuneeMatchState match = new ThuneeMatchState();
        /// <summary>
        /// Keyed by card name, with values like "Player_With_Token_A_1" for the first card of A;
        /// Dictionary.Add throws if one card name is listed twice across the hands.
        /// </summary>
        public readonly Dictionary<string, string> cardToPlayerWithToken = new Dictionary<string, string>();
        /// <summary>
        /// Keyed without the underscore, so A's first card is stored under "Player_With_Token_A1";
        /// this is the map the allowed-card and trumpless checks read.
        /// </summary>
        public readonly Dictionary<string, Card> playerWithTokenToCard = new Dictionary<string, Card>();
        public readonly ThuneeRulesEngine engine = ThuneeRulesEngine.getInstanceOfThuneeRulesEngine();

        public Deal(string[] a, string[] b, string[] c, string[] d, string trump)
        {
            state = new ThuneeGameState(positions);
            // Hands may be shorter than six or empty; empty hands leave those tokens holding
            // nothing and lower the dealt count.
            string[][] hands = { a, b, c, d };
            for (int player = 0; player < 4; player++)
            {
                string token = "Player_With_Token_" + "ABCD"[player];
                for (int i = 0; i < hands[player].Length; i++)
                {
                    cardToPlayerWithToken.Add(hands[player][i], token + "_" + (i + 1));
                    playerWithTokenToCard.Add(token + (i + 1), new Card(hands[player][i]));
                    // Each card counts as dealt, so a full deal reaches 24 and the short deal in
                    // the second test stops at 18.
                    state.incrementNumberOfCardsDealt();
                }
            }
            // A null trump leaves the state with no trump selected, for tests that choose trump
            // later or never need it.
            if (trump != null)
            {
                ThuneeRulesEngine.updateTrumpCardSelected(state, new Card(trump));
            }
        }

        public void Lead(string token) { state.setCurrentPlayerToken("Player_With_Token_" + token); }

        /// <summary>
        /// Each card is recorded first and then the round is processed. That way, on the fourth
        /// card of a hand, the engine settles the winner and the next leader before the following
        /// card arrives.
        /// </summary>
        public void Play(params string[] cards)
        {
            foreach (string card in cards)
            {
                engine.updateThuneeGameState(new Card(card), state);
                ThuneeRulesEngine.processingNormalThuneeRound(state, positions, cardToPlayerWithToken);
            }
        }

        public List<string> Allowed()
        {
            return ThuneeRulesEngine.cardsAllowedToBePlayedForThisRound(state, playerWithTokenToCard).Select(card => card.getCardName()).ToList();
        }
    }

    private static readonly string[] A = { "Spade_Jack", "Spade_Nine", "Heart_King", "Heart_Queen", "Club_Ten", "Diamond_Ace" };
    private static readonly string[] B = { "Spade_Ace", "Spade_Ten", "Club_Jack", "Club_Nine", "Diamond_King", "Heart_Jack" };
    private static readonly string[] C = { "Spade_King", "Spade_Queen", "Heart_Ten", "Heart_Nine", "Diamond_Queen", "Club_Ace" };
    private static readonly string[] D = { "Diamond_Jack", "Diamond_Nine", "Diamond_Ten", "Club_King", "Club_Queen", "Heart_Ace" };

    [Fact]
    public void AHandIsWonByTheHighestCardOfTheSuitLedUnlessTrumpCutsAndTheHighestTrumpWins()
    {
        Deal deal = new Deal(A, B, C, D, "Heart_King");
        deal.Lead("B");

        // Play order is B, C, D, A, so the fourth card here is A's.
        deal.Play("Spade_Ace", "Spade_King", "Diamond_Jack", "Spade_Jack");   // A's jack of the suit led
        Assert.Equal("Player_With_Token_A", deal.state.getCurrentPlayerToken());
        deal.Play("Club_Ten", "Club_Jack", "Heart_Nine", "Club_King");        // C cuts with trump
        Assert.Equal("Player_With_Token_C", deal.state.getCurrentPlayerToken());
        deal.Play("Spade_Queen", "Heart_Ace", "Spade_Nine", "Heart_Jack");    // B's higher trump over D's

        // Rounds are recorded in the order they were won: the first two hands to Team_1 (A and C),
        // the third to Team_2 (B).
        Assert.Equal(new[] { "Team_1", "Team_1", "Team_2" }, deal.state.getRoundsWonByEachTeam().Values);
        // Rounds are numbered from 1, so 3 is the third hand, which B's Heart_Jack took.
        Assert.Equal("Heart_Jack", deal.engine.getTheWinningCardInACompletedRound(deal.state, 3).getCardName());
        Assert.Equal("Player_With_Token_B", deal.state.getCurrentPlayerToken());
        Assert.Equal(74 + 63, deal.state.getTeamOneGameTotal());
        Assert.Equal(63, deal.state.getTeamTwoGameTotal());
        // The counter reads one more than the hands played, so after three completed hands it
        // shows 4.
        Assert.Equal(4, deal.state.getRoundCounter());
        Assert.Equal(0, deal.state.getNumberOFCardsPlayedInRound());
    }

    [Fact]
    public void NoCardIsPlayedBeforeTheDealIsCompleteThenAPlayerFollowsTheSuitLedWhenHeHoldsItAndIsFreeWhenVoid()
    {
        // D's hand is empty, so only 18 cards count as dealt and the deal is not complete.
        Deal dealing = new Deal(A, B, C, new string[0], "Heart_King");
        dealing.Lead("A");
        SpriteRenderer personsCard = new GameObject("Card").AddComponent<SpriteRenderer>();
        // The card a person picks is identified by its sprite's name.
        personsCard.sprite = new Sprite("Spade_Jack");
        Assert.Empty(dealing.Allowed());
        Assert.False(dealing.engine.allowedToSelectCard(personsCard, dealing.state, dealing.cardToPlayerWithToken, dealing.playerWithTokenToCard, dealing.positions, false));

        Deal deal = new Deal(A, B, C, D, "Heart_King");
        deal.Lead("B");
        // The leader may play any card he holds.
        Assert.Equal(B, deal.Allowed());

        deal.Play("Spade_Ace");
        // C holds two spades, so only those follow the Spade_Ace.
        Assert.Equal(new[] { "Spade_King", "Spade_Queen" }, deal.Allowed());
        deal.Play("Spade_King");
        // D holds no spade, so his whole hand is allowed.
        Assert.Equal(D, deal.Allowed());
        deal.Play("Diamond_Jack", "Spade_Jack");

        // A won the hand with his Spade_Jack and now leads, so each of his five remaining cards is
        // allowed.
        Assert.Equal(A.Skip(1), deal.Allowed());
        personsCard.sprite = new Sprite("Club_Ten");
        Assert.True(deal.engine.allowedToSelectCard(personsCard, deal.state, deal.cardToPlayerWithToken, deal.playerWithTokenToCard, deal.positions, false));
    }

    [Fact]
    public void AJodhiNeedsKingAndQueenOfItsOwnSuitOffTrumpOrInTrumpAndAHandWon()
    {
        // A holds king and queen of spades together with the spade jack, and king and queen of
        // clubs; the other three hands are empty.
        string[] a = { "Spade_Jack", "Spade_King", "Spade_Queen", "Club_King", "Club_Queen", "Diamond_Ace" };
        Deal deal = new Deal(a, new string[0], new string[0], new string[0], "Diamond_Ace");
        // The lambda reads deal on every call, so the won round and the later trump change are
        // seen by the checks after them.
        System.Func<int[], bool> valid = values => ThuneeRulesEngine.isValidJodhiCallMadeByPlayer(deal.state, deal.positions,
            deal.cardToPlayerWithToken, deal.playerWithTokenToCard, "Player_With_Token_A", values);

        // No hand has been won by Team_1 yet, so even a single call of 20 is refused.
        Assert.False(valid(new[] { 20 }));
        deal.state.setTheRoundWonByATeam(1, "Team_1");
        Assert.True(valid(new[] { 20 }));
        Assert.True(valid(new[] { 30 }));
        Assert.True(valid(new[] { 20, 20 }));
        Assert.True(valid(new[] { 20, 30 }));
        Assert.False(valid(new[] { 30, 30 }));
        Assert.False(valid(new[] { 40 }));

        // With a spade as trump card instead of a diamond, the spade pair counts in trump, so 40
        // and 50 become valid and 30 and 20-20 no longer are.
        ThuneeRulesEngine.updateTrumpCardSelected(deal.state, new Card("Spade_Ace"));
        Assert.True(valid(new[] { 50 }));
        Assert.True(valid(new[] { 20, 40 }));
        Assert.True(valid(new[] { 20, 50 }));
        Assert.False(valid(new[] { 30 }));
        Assert.False(valid(new[] { 20, 20 }));
    }

    [Fact]
    public void TheCountingTeamNeedsTheTargetWithCallAndJodhisAndWinsTwoBallsAgainstACall()
    {
        Deal deal = new Deal(A, B, C, D, "Heart_King");
        // A's team keeps trump with a call of 30, which makes Team_2 the counting team.
        ThuneeRulesEngine.updateTeamKeepingTrump("Player_With_Token_A", 30, deal.state, deal.positions);
        ThuneeRulesEngine.addJodhiCallsToTeam(deal.state, "Team_1_Player_2", 40);
        ThuneeRulesEngine.addJodhiCallsToTeam(deal.state, "Team_2_Player_1", 20);

        deal.state.addToTeamTwoGameTotal(154);   // 105 + 30 + 40 - 20 = 155 needed
        // updateWinningTeam adds to the match without clearing it, so each assert below reads
        // running totals across the three calls.
        ThuneeRulesEngine.updateWinningTeam(deal.state, deal.match, deal.positions);
        Assert.Equal(new[] { 1, 0 }, new[] { deal.match.getTeamOneBallCards(), deal.match.getTeamTwoBallCards() });

        deal.state.addToTeamTwoGameTotal(1);
        ThuneeRulesEngine.updateWinningTeam(deal.state, deal.match, deal.positions);
        // One more point reaches the target, and Team_2 gains two balls because the trump was
        // called.
        Assert.Equal(new[] { 1, 2 }, new[] { deal.match.getTeamOneBallCards(), deal.match.getTeamTwoBallCards() });

        deal.state.setTrumpCallValue(0);
        // With the call value set to 0, the same total now earns Team_2 a single ball.
        ThuneeRulesEngine.updateWinningTeam(deal.state, deal.match, deal.positions);
        Assert.Equal(new[] { 1, 3 }, new[] { deal.match.getTeamOneBallCards(), deal.match.getTeamTwoBallCards() });
    }

    /* Five hands won by Team_1, then the last hand played with A winning it */
    private static Deal lastHandWonByA(int teamTwoPoints)
    {
        Deal deal = new Deal(A, B, C, D, "Heart_King");
        for (int round = 1; round <= 5; round++)
        {
            deal.state.setTheRoundWonByATeam(round, "Team_1");
            deal.state.incrementRoundCounter();
        }
        deal.state.addToTeamTwoGameTotal(teamTwoPoints);
        deal.Lead("A");
        // A leads the Spade_Jack and it wins the last hand, as it did in the first test.
        deal.Play("Spade_Jack", "Spade_Ace", "Spade_King", "Diamond_Jack");
        return deal;
    }

    [Fact]
    public void DoubleIsMadeByTheWinnerOfTheLastHandWhenHisTeamTookEveryHand()
    {
        Deal deal = lastHandWonByA(0);
        Assert.True(deal.state.isGameCompleted());
        Assert.True(deal.engine.shouldAIConsiderDoubleCall(deal.state, "Team_1"));
        // Only the player holding A, who won the last hand, can call double; his partner cannot.
        Assert.True(ThuneeRulesEngine.isValidDoubleCall("Team_1_Player_1", deal.state, deal.positions, deal.cardToPlayerWithToken));
        Assert.False(ThuneeRulesEngine.isValidDoubleCall("Team_1_Player_2", deal.state, deal.positions, deal.cardToPlayerWithToken));

        // Handing any one earlier hand to Team_2 makes the double invalid.
        deal.state.setTheRoundWonByATeam(3, "Team_2");
        Assert.False(ThuneeRulesEngine.isValidDoubleCall("Team_1_Player_1", deal.state, deal.positions, deal.cardToPlayerWithToken));
    }

    [Fact]
    public void KhanuckIsMadeWhenTheOtherTeamsPointsStayBelowTheJodhiDifferencePlusTen()
    {
        // With 40 of jodhi to Team_1 and none to Team_2, the limit is 40 + 10 = 50. Team_2's 45
        // stays below it, while 50 in the next deal does not.
        Deal made = lastHandWonByA(45);
        ThuneeRulesEngine.addJodhiCallsToTeam(made.state, "Team_1_Player_1", 40);
        Assert.True(made.engine.shouldAIConsiderKhanuckCall(made.state, "Team_1"));
        Assert.True(ThuneeRulesEngine.isValidKhanuckCall(made.state, "Team_1_Player_1", made.positions, made.cardToPlayerWithToken));
        Assert.False(ThuneeRulesEngine.isValidKhanuckCall(made.state, "Team_1_Player_2", made.positions, made.cardToPlayerWithToken));

        Deal failed = lastHandWonByA(50);
        ThuneeRulesEngine.addJodhiCallsToTeam(failed.state, "Team_1_Player_1", 40);
        Assert.False(failed.engine.shouldAIConsiderKhanuckCall(failed.state, "Team_1"));
        Assert.False(ThuneeRulesEngine.isValidKhanuckCall(failed.state, "Team_1_Player_1", failed.positions, failed.cardToPlayerWithToken));
    }

    private static readonly string[] Spades = { "Spade_Jack", "Spade_Nine", "Spade_Ace", "Spade_Ten", "Spade_King", "Spade_Queen" };
    private static readonly string[] Hearts = { "Heart_Jack", "Heart_Nine", "Heart_Ace", "Heart_Ten", "Heart_King", "Heart_Queen" };
    private static readonly string[] Clubs = { "Club_Jack", "Club_Nine", "Club_Ace", "Club_Ten", "Club_King", "Club_Queen" };
    private static readonly string[] Diamonds = { "Diamond_Jack", "Diamond_Nine", "Diamond_Ace", "Diamond_Ten", "Diamond_King", "Diamond_Queen" };

    [Fact]
    public void AThuneeIsMadeByTakingAllSixHandsAndCaughtByACardThatBeatsTheCallersCard()
    {
        // A holds every heart, B every club, C every spade and D every diamond, so no player can
        // follow another's suit.
        Deal deal = new Deal(Hearts, Clubs, Spades, Diamonds, "Club_Jack");
        deal.state.setThuneeCallMode(true);
        // C calls thunee and leads, so play runs C, D, A, B.
        deal.Lead("C");
        for (int round = 0; round < 6; round++)
        {
            foreach (string card in new[] { Spades[round], Diamonds[round], Hearts[round], Clubs[round] })
            {
                deal.engine.updateThuneeGameState(new Card(card), deal.state);
                // In thunee mode the trump is taken from play, and by the end it is the first card
                // C led (Spade_Jack).
                deal.engine.setTrumpForTheThuneeCalledInGame(deal.state);
                ThuneeRulesEngine.updateTeamKeepingTrump("Player_With_Token_C", 0, deal.state, deal.positions);
                // No card played by D, A or B ever beats C's lead card under the current trump.
                Assert.False(ThuneeRulesEngine.doesCurrentCardBeatWinningCard(deal.state.getCardsPlayedInRound()[0], new Card(card), deal.state.getCardSelectedForTrump()));
                Assert.False(deal.state.isGameCompleted());
                deal.engine.processingThuneeCallRound(deal.match, deal.state);
            }
            // C takes every hand and so leads the next one.
            Assert.Equal("Player_With_Token_C", deal.state.getCurrentPlayerToken());
        }
        Assert.Equal("Spade_Jack", deal.state.getCardSelectedForTrump().getCardName());
        Assert.True(deal.state.isGameCompleted());
        // C sits as Team_1_Player_2, so his thunee gives his team four balls.
        Assert.Equal(4, deal.match.getTeamOneBallCards());

        // The first argument is the card winning so far, the second the card just played, and the
        // third the trump. A spade beats a heart lead when spades are trump, and a higher heart
        // beats a lower one.
        Assert.True(ThuneeRulesEngine.doesCurrentCardBeatWinningCard(new Card("Heart_Ten"), new Card("Spade_Queen"), new Card("Spade_Jack")));
        Assert.True(ThuneeRulesEngine.doesCurrentCardBeatWinningCard(new Card("Heart_Ten"), new Card("Heart_Ace"), new Card("Spade_Jack")));
    }

    [Fact]
    public void TheCallToTrumpRunsFromTenTo104AndThenStops()
    {
        ThuneeGameState state = new ThuneeGameState(new PlayerPositions());
        List<int> calls = new List<int>();
        // Nothing in the loop body advances the counter, so each check must advance it itself for
        // the loop to end. The value read is the one the counter points at after that check.
        while (ThuneeRulesEngine.canOpposingTeamCallToTrump(state))
        {
            calls.Add(ThuneeUtility.trumpCallValues[state.getTrumpCallCounter()]);
        }
        Assert.Equal(new[] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 104 }, calls);
        Assert.Equal(new[] { "Player_With_Token_B", "Player_With_Token_D" }, ThuneeRulesEngine.getOpposingTeamPlayerTokens("Player_With_Token_C"));
        Assert.Equal(new[] { "Player_With_Token_A", "Player_With_Token_C" }, ThuneeRulesEngine.getOpposingTeamPlayerTokens("Player_With_Token_B"));
    }

    [Fact]
    public void ADealWithNoTrumpForTheCountingTeamIsReportedOnce()
    {
        // Trump is a heart and every heart sits with A, so B and D, the counting team, hold no
        // trump.
        Deal trumpless = new Deal(Hearts, Spades, Clubs, Diamonds, "Heart_King");
        Assert.True(trumpless.engine.trumplessGameCheck(trumpless.state, trumpless.playerWithTokenToCard));
        // A second check of the same deal reports false, so the trumpless deal is reported only
        // once.
        Assert.False(trumpless.engine.trumplessGameCheck(trumpless.state, trumpless.playerWithTokenToCard));

        Deal withTrump = new Deal(A, B, C, D, "Heart_King");
        // Here B holds Heart_Jack and D holds Heart_Ace, so the counting team has trump.
        Assert.False(withTrump.engine.trumplessGameCheck(withTrump.state, withTrump.playerWithTokenToCard));
    }

    [Fact]
    public void TheDealerKeepsDealingWhileHisTeamIsBehindAndTheMatchEndsAtTheBallTarget()
    {
        Deal deal = new Deal(A, B, C, D, null);
        deal.match.setTeamOneBallCards(3);
        deal.match.setTeamTwoBallCards(1);
        // At 3 balls to 1 the dealer stays; at 3 all he changes.
        Assert.False(ThuneeRulesEngine.dealerShouldBeChanged(deal.state, deal.match, deal.positions));
        deal.match.setTeamTwoBallCards(3);
        Assert.True(ThuneeRulesEngine.dealerShouldBeChanged(deal.state, deal.match, deal.positions));

        deal.match.setTeamOneBallCards(11);
        // With the default target, 11 balls do not end the match and 12 do; raising the target to
        // 13 makes 12 fall short again.
        Assert.False(ThuneeRulesEngine.checkIfMatchIsComplete(deal.match));
        deal.match.setTeamOneBallCards(12);
        Assert.True(ThuneeRulesEngine.checkIfMatchIsComplete(deal.match));
        deal.match.setMaxBallScore(13);
        Assert.False(ThuneeRulesEngine.checkIfMatchIsComplete(deal.match));
    }

    [Fact]
    public void ComputerPlayersPlayASeededDealToTheEndWithAllThePointsShared()
    {
        UnityEngine.Random.InitState(3);
        // The sprite list is empty, so only card names matter; the seed fixes the shuffle and
        // every choice drawn from UnityEngine.Random after it.
        List<Card> deck = new ThuneeDeck(new List<Sprite>()).GetShuffledCards();
        string[][] hands = new string[4][];
        for (int player = 0; player < 4; player++)
        {
            string token = "Player_With_Token_" + "ABCD"[player];
            // cardOrderForThunee maps each of the 24 deck positions, keyed by byte, to the token
            // that receives that card, so each hand follows the game's own dealing order.
            hands[player] = Enumerable.Range(0, 24).Where(i => ThuneeUtility.cardOrderForThunee[(byte)i].Equals(token)).Select(i => deck[i].getCardName()).ToArray();
        }
        Deal deal = new Deal(hands[0], hands[1], hands[2], hands[3], null);

        string trump = deal.engine.getCardSelectedForTrumpByAI(deal.playerWithTokenToCard, deal.state);
        // When the AI answers "Last_Card_Trump", A's sixth card is taken as trump.
        ThuneeRulesEngine.updateTrumpCardSelected(deal.state, new Card(trump.Equals("Last_Card_Trump") ? hands[0][5] : trump));
        // The player after the one keeping trump leads the first hand.
        deal.state.updateToNextPlayer(deal.state.getPlayerWithTokenKeepingTrump());

        for (int cardsPlayed = 0; cardsPlayed < 24; cardsPlayed++)
        {
            List<Card> allowed = ThuneeRulesEngine.cardsAllowedToBePlayedForThisRound(deal.state, deal.playerWithTokenToCard);
            // The current token is mapped to its seat and then to its team, so the AI chooses for
            // the side actually playing.
            string team = ThuneeUtility.playerToTeamMapping[deal.positions.getPlayerThatIsHoldingThisToken(deal.state.getCurrentPlayerToken())];
            string card = deal.engine.getMostOptimalCardToPlay(allowed, deal.state, team, deal.positions, deal.cardToPlayerWithToken);
            Assert.Contains(new Card(card), allowed);
            deal.Play(card);
        }

        Assert.True(deal.state.isGameCompleted());
        // Only the sum of both totals is checked, so the test holds whatever split the computer
        // players reach.
        Assert.Equal(304 + 10, deal.state.getTeamOneGameTotal() + deal.state.getTeamTwoGameTotal());
    }
}
