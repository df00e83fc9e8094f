using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    /*
     * The rules of Thunee, which both tables ask: who may call to trump and what a call is worth, which cards
     * a player may play, who wins a hand, a game and a match, whether a jodhi, double or khanuck call is valid,
     * the Thunee call, illegal cards and the trumpless deal. It also makes the choices of the three computer
     * players of the single player table. Players are known by their tokens (Player_With_Token_A to D, in
     * playing order); PlayerPositions says which player holds each token.
     */
    public class ThuneeRulesEngine
    {
        private static ThuneeRulesEngine _thuneeRulesEngine = new ThuneeRulesEngine();
        private const string LAST_CARD_TRUMP = "Last_Card_Trump";
        private const int LAST_ROUND = 6;
        private const int POINTS_FOR_THE_LAST_HAND = 10;
        private const int POINTS_NEEDED_BY_THE_COUNTING_TEAM = 105;
        private const int BALLS_FOR_A_THUNEE = 4;
        private const int CARDS_IN_A_DEAL = 24;

        /* The game state that has already been reported as a trumpless game */
        private ThuneeGameState trumplessGameState;

        private ThuneeRulesEngine()
        {

        }

        public static ThuneeRulesEngine getInstanceOfThuneeRulesEngine()
        {
            return _thuneeRulesEngine;
        }

        #region Teams, tokens and the match

        public static string getOpposingTeam(string team)
        {
            return ThuneeUtility.TEAM_1.Equals(team) ? ThuneeUtility.TEAM_2 : ThuneeUtility.TEAM_1;
        }

        /*
         * The tokens of the two players of the other team, in the order in which they may call to trump
         */
        public static List<string> getOpposingTeamPlayerTokens(string playerToken)
        {
            if (playerToken.Equals(ThuneeUtility.PLAYER_WITH_TOKEN_A) || playerToken.Equals(ThuneeUtility.PLAYER_WITH_TOKEN_C))
            {
                return new List<string>() { ThuneeUtility.PLAYER_WITH_TOKEN_B, ThuneeUtility.PLAYER_WITH_TOKEN_D };
            }
            return new List<string>() { ThuneeUtility.PLAYER_WITH_TOKEN_A, ThuneeUtility.PLAYER_WITH_TOKEN_C };
        }

        public static string getThePlayerWithThisCard(Card card, PlayerPositions playerPositions, Dictionary<string, string> cardToPlayerWithTokenMapper)
        {
            return playerPositions.getPlayerThatIsHoldingThisToken(ThuneeUtility.getTokenHeldByPlayerWithThisCard(cardToPlayerWithTokenMapper, card.getCardName()));
        }

        public static bool checkIfMatchIsComplete(ThuneeMatchState thuneeMatchState)
        {
            return thuneeMatchState.getTeamOneBallCards() >= thuneeMatchState.getMaxBallScore() ||
                   thuneeMatchState.getTeamTwoBallCards() >= thuneeMatchState.getMaxBallScore();
        }

        public static void processScoreForTeamWhoMadeACall(ThuneeMatchState thuneeMatchState, string team, int ballCards)
        {
            if (ThuneeUtility.TEAM_1.Equals(team))
            {
                thuneeMatchState.incrementTeamOneBallCards(ballCards);
            }
            else
            {
                thuneeMatchState.incrementTeamTwoBallCards(ballCards);
            }
        }

        public static void processThuneeCallTeamScores(ThuneeMatchState thuneeMatchState, string team)
        {
            processScoreForTeamWhoMadeACall(thuneeMatchState, team, BALLS_FOR_A_THUNEE);
        }

        /*
         * The dealer keeps dealing while his team has fewer ball cards than the other team
         */
        public static bool dealerShouldBeChanged(ThuneeGameState thuneeGameState, ThuneeMatchState thuneeMatchState, PlayerPositions playerPositions)
        {
            string dealersTeam = ThuneeUtility.playerToTeamMapping[playerPositions.getPlayerWithTokenD()];
            int dealersTeamBallCards = getBallCardsOfTeam(thuneeMatchState, dealersTeam);
            int otherTeamBallCards = getBallCardsOfTeam(thuneeMatchState, getOpposingTeam(dealersTeam));
            return dealersTeamBallCards >= otherTeamBallCards;
        }

        private static int getBallCardsOfTeam(ThuneeMatchState thuneeMatchState, string team)
        {
            return ThuneeUtility.TEAM_1.Equals(team) ? thuneeMatchState.getTeamOneBallCards() : thuneeMatchState.getTeamTwoBallCards();
        }

        #endregion

        #region Calling to trump and choosing trump

        /*
         * Moves the trump call counter on, so that the next call is worth the next value of ThuneeUtility.trumpCallValues,
         * and tells whether such a call is still possible (104 is the last value)
         */
        public static bool canOpposingTeamCallToTrump(ThuneeGameState thuneeGameState)
        {
            thuneeGameState.incrementTrumpCallCounter();
            return thuneeGameState.getTrumpCallCounter() <= ThuneeUtility.trumpCallValues.Count;
        }

        public static void updateTeamKeepingTrump(string playerToken, int trumpCallValue, ThuneeGameState thuneeGameState, PlayerPositions playerPositions)
        {
            thuneeGameState.setPlayerWithThisTokenToKeepTrump(playerToken, playerPositions);
            thuneeGameState.setTrumpCallValue(trumpCallValue);
        }

        public static void updateTrumpCardSelected(ThuneeGameState thuneeGameState, Card trumpCard)
        {
            thuneeGameState.setCardSelectedForTrump(trumpCard);
        }

        /*
         * When the first four cards are of four suits the keeper may take his last card for trump
         */
        public static bool checkIfFirstFourCardsAreAUniqueSuit(List<Card> cards)
        {
            return cards.Take(4).Select(card => card.getCardSuit()).Distinct().Count() == 4;
        }

        #endregion

        #region Playing a hand

        public static bool doesCurrentCardBeatWinningCard(Card winningCard, Card currentCard, Card trumpCard)
        {
            string trumpSuit = trumpCard == null ? null : trumpCard.getCardSuit();

            if (currentCard.getCardSuit().Equals(winningCard.getCardSuit()))
            {
                return getCardValue(currentCard) > getCardValue(winningCard);
            }
            return currentCard.getCardSuit().Equals(trumpSuit);
        }

        private static int getCardValue(Card card)
        {
            return ThuneeUtility.cardValuesDictionary[card.getCardName()];
        }

        private static Card getWinningCard(IEnumerable<Card> cardsInPlayingOrder, Card trumpCard)
        {
            Card winningCard = null;
            foreach (Card card in cardsInPlayingOrder)
            {
                if (winningCard == null || doesCurrentCardBeatWinningCard(winningCard, card, trumpCard))
                {
                    winningCard = card;
                }
            }
            return winningCard;
        }

        public Card getTheWinningCardInACompletedRound(ThuneeGameState thuneeGameState, int round)
        {
            return getWinningCard(thuneeGameState.getCardsPlayedForThisRound(round), thuneeGameState.getCardSelectedForTrump());
        }

        /*
         * The cards dealt to the player with this token that have not been played in this game so far
         */
        public static List<Card> getRemainingCardsHeldByPlayer(ThuneeGameState thuneeGameState, Dictionary<string, Card> playerWithTokenToCardMapper, string playerToken)
        {
            List<Card> cardsPlayed = thuneeGameState.getRoundToCardMapper().Values.SelectMany(cards => cards)
                .Concat(thuneeGameState.getCardsPlayedInRound()).Where(card => card != null).ToList();

            return ThuneeUtility.getCardsHeldByPlayer(playerWithTokenToCardMapper, playerToken)
                .Where(card => !cardsPlayed.Contains(card)).ToList();
        }

        /*
         * No card is played before all 24 cards are dealt. The current player must follow the suit that was led
         * when he still holds a card of it
         */
        public static List<Card> cardsAllowedToBePlayedForThisRound(ThuneeGameState thuneeGameState, Dictionary<string, Card> playerWithTokenToCardMapper)
        {
            if (thuneeGameState.getNumberOfCardsDealt() < CARDS_IN_A_DEAL)
            {
                return new List<Card>();
            }

            List<Card> cardsHeld = getRemainingCardsHeldByPlayer(thuneeGameState, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken());
            Card cardLed = thuneeGameState.getCardsPlayedInRound()[0];

            if (cardLed != null)
            {
                List<Card> cardsOfTheSuitLed = cardsHeld.Where(card => card.getCardSuit().Equals(cardLed.getCardSuit())).ToList();
                if (cardsOfTheSuitLed.Count > 0)
                {
                    return cardsOfTheSuitLed;
                }
            }
            return cardsHeld;
        }

        public void updateThuneeGameState(Card currentlySelectedCard, ThuneeGameState thuneeGameState)
        {
            thuneeGameState.updateToNextPlayer(thuneeGameState.getCurrentPlayerToken());
            thuneeGameState.addCardPlayedInRound(thuneeGameState.getCardsPlayedInRoundCounter(), currentlySelectedCard);
            thuneeGameState.incrementCardsPlayedInRoundCounter();
        }

        /*
         * With four cards on the table: the winner's team takes the points of the hand (and 10 more for the last hand),
         * the hand is stored, the table cleared and the winner leads the next hand. The sixth hand completes the game.
         */
        public static void processingNormalThuneeRound(ThuneeGameState thuneeGameState, PlayerPositions playerPositions, Dictionary<string, string> cardToPlayerWithTokenMapper)
        {
            if (thuneeGameState.getNumberOFCardsPlayedInRound() < 4)
            {
                return;
            }

            Card[] cardsPlayedInRound = thuneeGameState.getCardsPlayedInRound();
            int round = thuneeGameState.getRoundCounter();
            Card winningCard = getWinningCard(cardsPlayedInRound, thuneeGameState.getCardSelectedForTrump());
            string winningToken = ThuneeUtility.getTokenHeldByPlayerWithThisCard(cardToPlayerWithTokenMapper, winningCard.getCardName());
            string winningTeam = ThuneeUtility.playerToTeamMapping[playerPositions.getPlayerThatIsHoldingThisToken(winningToken)];

            int points = cardsPlayedInRound.Sum(card => getCardValue(card));
            if (round == LAST_ROUND)
            {
                points = points + POINTS_FOR_THE_LAST_HAND;
            }

            if (ThuneeUtility.TEAM_1.Equals(winningTeam))
            {
                thuneeGameState.addToTeamOneGameTotal(points);
            }
            else
            {
                thuneeGameState.addToTeamTwoGameTotal(points);
            }

            thuneeGameState.setTheRoundWonByATeam(round, winningTeam);
            storeRoundAndClearTheTable(thuneeGameState);
            thuneeGameState.setCurrentPlayerToken(winningToken);

            if (round == LAST_ROUND)
            {
                thuneeGameState.updateGameIndicatorToComplete();
            }
        }

        private static void storeRoundAndClearTheTable(ThuneeGameState thuneeGameState)
        {
            thuneeGameState.setRoundToCardMapperKeyValue(thuneeGameState.getRoundCounter(), thuneeGameState.getCardsPlayedInRound());
            thuneeGameState.initialiseCardsPlayedInRound();
            thuneeGameState.setCardsPlayedInRoundCounter(0);
            thuneeGameState.incrementRoundCounter();
        }

        public void initialiseCardsToBePlayable(List<Card> cards)
        {
            foreach (Card card in cards)
            {
                card.setCardPlayableStatus(true);
            }
        }

        public Sprite getCardSpriteFromCardName(string cardName, List<Sprite> cardSprites)
        {
            return cardSprites.FirstOrDefault(sprite => sprite.name.Equals(cardName));
        }

        /*
         * The person may pick up a card when the deal is complete, it is his turn and the card is one he still
         * holds; in a tutorial only a card that he may play now
         */
        public bool allowedToSelectCard(SpriteRenderer cardSpriteRenderer, ThuneeGameState thuneeGameState, Dictionary<string, string> cardToPlayerWithTokenMapper,
            Dictionary<string, Card> playerWithTokenToCardMapper, PlayerPositions playerPositions, bool isTutorialMode)
        {
            if (thuneeGameState == null || cardSpriteRenderer == null || cardSpriteRenderer.sprite == null || thuneeGameState.getNumberOfCardsDealt() < CARDS_IN_A_DEAL ||
                !ThuneeUtility.TEAM_1_PLAYER_1.Equals(playerPositions.getPlayerThatIsHoldingThisToken(thuneeGameState.getCurrentPlayerToken())))
            {
                return false;
            }

            List<Card> cardsThatCanBeSelected = isTutorialMode ?
                cardsAllowedToBePlayedForThisRound(thuneeGameState, playerWithTokenToCardMapper) :
                getRemainingCardsHeldByPlayer(thuneeGameState, playerWithTokenToCardMapper, thuneeGameState.getCurrentPlayerToken());

            return cardsThatCanBeSelected.Any(card => card.getCardName().Equals(cardSpriteRenderer.sprite.name));
        }

        /*
         * Single player: when the person did not follow suit while he could, keep the cards he should have chosen from
         */
        public void checkAndAddToListOfIllegalCardsPlayedByUser(PlayerPositions playerPositions, ThuneeGameState thuneeGameState, Card currentlySelectedCard,
            Dictionary<string, string> cardToPlayerWithTokenMapper, Dictionary<string, Card> playerWithTokenToCardMapper)
        {
            if (ThuneeUtility.TEAM_1_PLAYER_1.Equals(getThePlayerWithThisCard(currentlySelectedCard, playerPositions, cardToPlayerWithTokenMapper)))
            {
                List<Card> cardsAllowed = cardsAllowedToBePlayedForThisRound(thuneeGameState, playerWithTokenToCardMapper);
                if (!cardsAllowed.Contains(currentlySelectedCard))
                {
                    thuneeGameState.addValidCardsThatShouldHaveBeenPlayed(cardsAllowed);
                }
            }
        }

        /*
         * Each time a hand is complete after the person played an illegal card, the computer team decides whether
         * to claim the four-ball: it may miss it, as a player may
         */
        public static bool decideWhetherToFourBallOpponent(ThuneeGameState thuneeGameState)
        {
            return thuneeGameState.getValidCardsThatShouldHaveBeenPlayedByUser().Count > 0 &&
                   thuneeGameState.getNumberOFCardsPlayedInRound() == 0 && UnityEngine.Random.Range(0, 2) == 0;
        }

        /*
         * The counting team (the team not keeping trump) was dealt no card of the trump suit: the deal is played again.
         * Reported once for a game state.
         */
        public bool trumplessGameCheck(ThuneeGameState thuneeGameState, Dictionary<string, Card> playerWithTokenToCardMapper)
        {
            if (thuneeGameState == trumplessGameState || thuneeGameState.getRoundCounter() != 1 || thuneeGameState.getCardSelectedForTrump() == null)
            {
                return false;
            }

            string trumpSuit = thuneeGameState.getCardSelectedForTrump().getCardSuit();
            foreach (string playerToken in getOpposingTeamPlayerTokens(thuneeGameState.getPlayerWithTokenKeepingTrump()))
            {
                if (ThuneeUtility.getCardsHeldByPlayer(playerWithTokenToCardMapper, playerToken).Any(card => card.getCardSuit().Equals(trumpSuit)))
                {
                    return false;
                }
            }
            trumplessGameState = thuneeGameState;
            return true;
        }

        #endregion

        #region Winning a game

        /*
         * The counting team needs 105, plus the trump call, plus the trumping team's jodhis, less its own jodhis.
         * When it reaches that it wins 1 ball card, or 2 when the trumping team called to trump; otherwise the
         * trumping team wins 1 ball card.
         */
        public static void updateWinningTeam(ThuneeGameState thuneeGameState, ThuneeMatchState thuneeMatchState, PlayerPositions playerPositions)
        {
            string trumpingTeam = thuneeGameState.getTeamThatIsKeepingTrump();
            string countingTeam = getOpposingTeam(trumpingTeam);

            int pointsNeeded = POINTS_NEEDED_BY_THE_COUNTING_TEAM + thuneeGameState.getTrumpCallValue() +
                               getJodhiTotalOfTeam(thuneeGameState, trumpingTeam) - getJodhiTotalOfTeam(thuneeGameState, countingTeam);

            if (getGameTotalOfTeam(thuneeGameState, countingTeam) >= pointsNeeded)
            {
                processScoreForTeamWhoMadeACall(thuneeMatchState, countingTeam, thuneeGameState.getTrumpCallValue() > 0 ? 2 : 1);
            }
            else
            {
                processScoreForTeamWhoMadeACall(thuneeMatchState, trumpingTeam, 1);
            }
        }

        private static int getGameTotalOfTeam(ThuneeGameState thuneeGameState, string team)
        {
            return ThuneeUtility.TEAM_1.Equals(team) ? thuneeGameState.getTeamOneGameTotal() : thuneeGameState.getTeamTwoGameTotal();
        }

        private static int getJodhiTotalOfTeam(ThuneeGameState thuneeGameState, string team)
        {
            return ThuneeUtility.TEAM_1.Equals(team) ? thuneeGameState.getTotalJodhiCallByTeamOne() : thuneeGameState.getTotalJodhiCallByTeamTwo();
        }

        /*
         * Double: the caller's team won every hand and the caller won the last one himself
         */
        public static bool isValidDoubleCall(string player, ThuneeGameState thuneeGameState, PlayerPositions playerPositions, Dictionary<string, string> cardToPlayerWithTokenMapper)
        {
            string team = ThuneeUtility.playerToTeamMapping[player];
            return thuneeGameState.getRoundsWonByEachTeam().Count == LAST_ROUND &&
                   thuneeGameState.getRoundsWonByEachTeam().Values.All(teamThatWon => team.Equals(teamThatWon)) &&
                   didPlayerWinTheLastRound(player, thuneeGameState, playerPositions, cardToPlayerWithTokenMapper);
        }

        /*
         * Khanuck: the caller won the last hand himself, and the other team's points are below the difference of
         * the jodhis, plus 10
         */
        public static bool isValidKhanuckCall(ThuneeGameState thuneeGameState, string player, PlayerPositions playerPositions, Dictionary<string, string> cardToPlayerWithTokenMapper)
        {
            return didPlayerWinTheLastRound(player, thuneeGameState, playerPositions, cardToPlayerWithTokenMapper) &&
                   isKhanuckWithinReach(thuneeGameState, ThuneeUtility.playerToTeamMapping[player]);
        }

        private static bool isKhanuckWithinReach(ThuneeGameState thuneeGameState, string team)
        {
            string otherTeam = getOpposingTeam(team);
            return getGameTotalOfTeam(thuneeGameState, otherTeam) <
                   getJodhiTotalOfTeam(thuneeGameState, team) - getJodhiTotalOfTeam(thuneeGameState, otherTeam) + POINTS_FOR_THE_LAST_HAND;
        }

        private static bool didPlayerWinTheLastRound(string player, ThuneeGameState thuneeGameState, PlayerPositions playerPositions, Dictionary<string, string> cardToPlayerWithTokenMapper)
        {
            if (!thuneeGameState.getRoundToCardMapper().ContainsKey(LAST_ROUND))
            {
                return false;
            }
            Card winningCard = _thuneeRulesEngine.getTheWinningCardInACompletedRound(thuneeGameState, LAST_ROUND);
            return player.Equals(getThePlayerWithThisCard(winningCard, playerPositions, cardToPlayerWithTokenMapper));
        }

        #endregion

        #region Jodhi calls

        /*
         * Every number of the call needs a King and Queen (20, or 30 with the Jack) of its own suit other than trump,
         * or of the trump suit (40, or 50 with the Jack), dealt to this player; and his team must have won a hand.
         */
        public static bool isValidJodhiCallMadeByPlayer(ThuneeGameState thuneeGameState, PlayerPositions playerPositions, Dictionary<string, string> cardToPlayerWithTokenMapper,
            Dictionary<string, Card> playerWithTokenToCardMapper, string playerToken, int[] jodhiValues)
        {
            string team = ThuneeUtility.playerToTeamMapping[playerPositions.getPlayerThatIsHoldingThisToken(playerToken)];
            if (!thuneeGameState.getRoundsWonByEachTeam().ContainsValue(team))
            {
                return false;
            }

            List<string> cardsDealt = ThuneeUtility.getCardsHeldByPlayer(playerWithTokenToCardMapper, playerToken).Select(card => card.getCardName()).ToList();
            string trumpSuit = thuneeGameState.getCardSelectedForTrump() == null ? null : thuneeGameState.getCardSelectedForTrump().getCardSuit();
            return canJodhiValuesBeMadeInDifferentSuits(jodhiValues, 0, new List<string>(), cardsDealt, trumpSuit);
        }

        private static bool canJodhiValuesBeMadeInDifferentSuits(int[] jodhiValues, int index, List<string> suitsUsed, List<string> cardsDealt, string trumpSuit)
        {
            if (index == jodhiValues.Length)
            {
                return true;
            }

            bool isTrumpJodhi = jodhiValues[index] >= 40;
            foreach (string suit in new[] { ThuneeUtility.SPADE, ThuneeUtility.CLUB, ThuneeUtility.DIAMOND, ThuneeUtility.HEART })
            {
                string jodhiKey = suit + jodhiValues[index];
                if (suitsUsed.Contains(suit) || suit.Equals(trumpSuit) != isTrumpJodhi || !ThuneeUtility.jodhiDictionary.ContainsKey(jodhiKey))
                {
                    continue;
                }
                if (ThuneeUtility.jodhiDictionary[jodhiKey].All(cardsDealt.Contains) &&
                    canJodhiValuesBeMadeInDifferentSuits(jodhiValues, index + 1, suitsUsed.Concat(new[] { suit }).ToList(), cardsDealt, trumpSuit))
                {
                    return true;
                }
            }
            return false;
        }

        public static void addJodhiCallsToTeam(ThuneeGameState thuneeGameState, string player, int jodhiTotal)
        {
            if (ThuneeUtility.TEAM_1.Equals(ThuneeUtility.playerToTeamMapping[player]))
            {
                thuneeGameState.addJodhiCallToTeamOneTotal(jodhiTotal);
            }
            else
            {
                thuneeGameState.addJodhiCallToTeamTwoTotal(jodhiTotal);
            }
        }

        #endregion

        #region Thunee call

        /*
         * The first card that the Thunee caller plays becomes trump
         */
        public void setTrumpForTheThuneeCalledInGame(ThuneeGameState thuneeGameState)
        {
            Card firstCardPlayed = thuneeGameState.getCardsPlayedInRound()[0];
            if (thuneeGameState.getRoundCounter() == 1 && firstCardPlayed != null)
            {
                thuneeGameState.setCardSelectedForTrump(firstCardPlayed);
            }
        }

        /*
         * While Thunee stands every hand is won by the caller's team and he leads again. After the sixth hand the
         * Thunee is made: 4 ball cards to his team and the game is complete.
         */
        public void processingThuneeCallRound(ThuneeMatchState thuneeMatchState, ThuneeGameState thuneeGameState)
        {
            if (thuneeGameState.getNumberOFCardsPlayedInRound() < 4)
            {
                return;
            }

            int round = thuneeGameState.getRoundCounter();
            thuneeGameState.setTheRoundWonByATeam(round, thuneeGameState.getTeamThatIsKeepingTrump());
            storeRoundAndClearTheTable(thuneeGameState);
            thuneeGameState.setCurrentPlayerToken(thuneeGameState.getPlayerWithTokenKeepingTrump());

            if (round == LAST_ROUND)
            {
                processThuneeCallTeamScores(thuneeMatchState, thuneeGameState.getTeamThatIsKeepingTrump());
                thuneeGameState.updateGameIndicatorToComplete();
            }
        }

        #endregion

        #region Computer players

        /*
         * The call that a hand supports: the points of the suit in which the first four cards hold the most, less 10
         */
        public int getMagicNumberValueOfCardsHeldByPlayer(ThuneeGameState thuneeGameState, Dictionary<string, Card> playerWithTokenToCardMapper, string playerToken)
        {
            return ThuneeUtility.getCardsHeldByPlayer(playerWithTokenToCardMapper, playerToken).Take(4)
                .GroupBy(card => card.getCardSuit()).Max(suit => suit.Sum(card => getCardValue(card))) - 10;
        }

        /*
         * The keeper's highest card of his first four, or his last card when those four are of four suits and none
         * is a Jack or a Nine
         */
        public string getCardSelectedForTrumpByAI(Dictionary<string, Card> playerWithTokenToCardMapper, ThuneeGameState thuneeGameState)
        {
            List<Card> firstFourCards = ThuneeUtility.getCardsHeldByPlayer(playerWithTokenToCardMapper, thuneeGameState.getPlayerWithTokenKeepingTrump()).Take(4).ToList();
            Card highestCard = getHighestCard(firstFourCards);

            if (checkIfFirstFourCardsAreAUniqueSuit(firstFourCards) && getCardValue(highestCard) < ThuneeUtility.cardValuesDictionary[ThuneeUtility.SPADE_NINE])
            {
                return LAST_CARD_TRUMP;
            }
            return highestCard.getCardName();
        }

        private static Card getHighestCard(List<Card> cards)
        {
            return cards.OrderByDescending(card => getCardValue(card)).First();
        }

        private static Card getLowestCard(List<Card> cards)
        {
            return cards.OrderBy(card => getCardValue(card)).First();
        }

        /*
         * Leading, the highest card; following, the lowest when the partner is winning the hand, else the lowest card
         * that beats the card winning now, else the lowest
         */
        public string getMostOptimalCardToPlay(List<Card> cardsAllowedToBePlayed, ThuneeGameState thuneeGameState, string team, PlayerPositions playerPositions,
            Dictionary<string, string> cardToPlayerWithTokenMapper)
        {
            Card[] cardsOnTheTable = thuneeGameState.getCardsPlayedInRound().Where(card => card != null).ToArray();
            if (cardsOnTheTable.Length == 0)
            {
                return getHighestCard(cardsAllowedToBePlayed).getCardName();
            }

            Card trumpCard = thuneeGameState.getCardSelectedForTrump();
            Card winningCard = getWinningCard(cardsOnTheTable, trumpCard);
            string playerWinning = getThePlayerWithThisCard(winningCard, playerPositions, cardToPlayerWithTokenMapper);

            if (!team.Equals(ThuneeUtility.playerToTeamMapping[playerWinning]))
            {
                List<Card> cardsThatWin = cardsAllowedToBePlayed.Where(card => doesCurrentCardBeatWinningCard(winningCard, card, trumpCard)).ToList();
                if (cardsThatWin.Count > 0)
                {
                    return getLowestCard(cardsThatWin).getCardName();
                }
            }
            return getLowestCard(cardsAllowedToBePlayed).getCardName();
        }

        /*
         * The team won each of the first five hands
         */
        public bool shouldAIConsiderDoubleCall(ThuneeGameState thuneeGameState, string team)
        {
            return Enumerable.Range(1, LAST_ROUND - 1).All(round =>
                thuneeGameState.getRoundsWonByEachTeam().ContainsKey(round) && team.Equals(thuneeGameState.getRoundsWonByEachTeam()[round]));
        }

        public bool shouldAIConsiderKhanuckCall(ThuneeGameState thuneeGameState, string team)
        {
            return isKhanuckWithinReach(thuneeGameState, team);
        }

        /*
         * The card that the player still holds wins the last hand against the cards on the table and those that
         * the others still hold
         */
        public bool doesPlayerHaveTheBestCardInTheLastRound(ThuneeGameState thuneeGameState, Dictionary<string, Card> playerWithTokenToCardMapper, string playerToken,
            Dictionary<string, string> cardToPlayerWithTokenMapper)
        {
            List<Card> cardsHeld = getRemainingCardsHeldByPlayer(thuneeGameState, playerWithTokenToCardMapper, playerToken);
            if (cardsHeld.Count == 0)
            {
                return false;
            }

            Card playersCard = cardsHeld[0];
            List<Card> cardsInPlay = thuneeGameState.getCardsPlayedInRound().Where(card => card != null).ToList();
            cardsInPlay.Add(playersCard);
            foreach (string otherToken in new[] { ThuneeUtility.PLAYER_WITH_TOKEN_A, ThuneeUtility.PLAYER_WITH_TOKEN_B, ThuneeUtility.PLAYER_WITH_TOKEN_C, ThuneeUtility.PLAYER_WITH_TOKEN_D })
            {
                if (!otherToken.Equals(playerToken))
                {
                    cardsInPlay.AddRange(getRemainingCardsHeldByPlayer(thuneeGameState, playerWithTokenToCardMapper, otherToken));
                }
            }
            return playersCard.Equals(getWinningCard(cardsInPlay, thuneeGameState.getCardSelectedForTrump()));
        }

        #endregion
    }
}
