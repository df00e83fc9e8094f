using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts{

	/*
	 * This class contains information about what is going on currently in the game. Its working are explained below.
	 * The class contains information on how many cards have been currently dealt and points about who gets to play next.
	 * The information in this class is mostly used to write custom pieces of game logic as it is available in the context
	 * of the current game being played. A new instance of this class starts a new game from a blank slate.
	 */

	public class ThuneeGameState{

		/// <summary>
		/// These byte counters wrap from 255 to 0 without an error in the default unchecked
		/// context. The getter for A widens to int, while B, C and D return byte.
		/// </summary>
		private byte numberOfCardsDealtToPlayerWithTokenA, numberOfCardsDealtToPlayerWithTokenB, numberOfCardsDealtToPlayerWithTokenC, numberOfCardsDealtToPlayerWithTokenD;
		private byte numberOfCardsDealt;
		private Card[] cardsPlayedInRound = new Card[4];
		private int cardsPlayedInRoundCounter;
		/// <summary>
		/// Rounds are numbered from 1, so the keys in roundToCardMapper and roundsWonByEachTeam
		/// start at 1.
		/// </summary>
		private int roundCounter = 1;
		private Dictionary<int, Card[]> roundToCardMapper;
		private string currentPlayer;
		private int team_1_game_total, team_2_game_total;
		private Dictionary<int, string> roundsWonByEachTeam;
		private Card cardSelectedForTrump;
		private int trumpCallValue;
		private int team_1_jodhi_calls, team_2_jodhi_calls;
		private bool isGameComplete;
		private string[] nonTrumpSuits;
		private bool thuneeCallMode;
		private bool isDoubleCalled;
		private string playerWithThisTokenThatCalledDouble;
		private bool isKhanuckCalled;
		private string playerWithThisTokenThatCalledKhanuck;

		private string playerWithThisTokenKeepingTrump;
		private string teamKeepingTrump;
		private int trumpCallCounter;

		/*
		 * List which will be filled with cards that the user is supposed to play when he has the option to play 2 valid cards at a given
		 * point. For example, he needs to play spade card and has spades J and spades 5. Both of them are valid ones. Load this list
		 * with these valid cards that the player should ideally play. If the player does break this rule, then your Declare winner function will
		 * not consider his score and put it as a 0.
		 */
		private List<Card> validCardsThatShouldHaveBeenPlayedByUser;

		/* 
		 * Boolean that will indicate that the player has played an illegal card. Do not set to "false" in any condition so that the declare winner
		 * is not considered
		 */
		private bool didPlayerPlayAnIllegalCard;

		public ThuneeGameState(PlayerPositions playerPositions){
			this.numberOfCardsDealtToPlayerWithTokenA = 0;
			this.numberOfCardsDealtToPlayerWithTokenB = 0;
			this.numberOfCardsDealtToPlayerWithTokenC = 0;
			this.numberOfCardsDealtToPlayerWithTokenD = 0;
			this.numberOfCardsDealt = 0;
			this.cardsPlayedInRound = new Card[4];
			this.cardsPlayedInRoundCounter = 0;
			this.roundCounter = 1;
			// B leads because B follows A, the initial trump keeper, in the turn order of
			// updateToNextPlayer.
			this.currentPlayer = "Player_With_Token_B";
			this.roundToCardMapper = new Dictionary<int, Card[]>();
			this.roundsWonByEachTeam = new Dictionary<int, string>();
			this.team_1_game_total = 0;
			this.team_2_game_total = 0;
			this.isGameComplete = false;
			this.trumpCallValue = 0;
			this.team_1_jodhi_calls = 0;
			this.team_2_jodhi_calls = 0;
			// This holds three nulls until a trump card is set through setCardSelectedForTrump.
			this.nonTrumpSuits = new String[3];
			this.thuneeCallMode = false;
			this.isDoubleCalled = false;
			this.playerWithThisTokenThatCalledDouble = String.Empty;
			this.isKhanuckCalled = false;
			this.playerWithThisTokenThatCalledKhanuck = String.Empty;
			this.playerWithThisTokenKeepingTrump = "Player_With_Token_A";
			// The trump team is looked up from the holder of the token, so playerPositions must
			// already map "Player_With_Token_A" to a player.
			this.teamKeepingTrump = ThuneeUtility.playerToTeamMapping[playerPositions.getPlayerThatIsHoldingThisToken(playerWithThisTokenKeepingTrump)];
			this.trumpCallCounter = 0;
			this.validCardsThatShouldHaveBeenPlayedByUser = new List<Card>();
			this.didPlayerPlayAnIllegalCard = false;
		}

		/*
		 * Takes the current player and calculates the next player based on him. For example, if it is player A, then the 
		 * next player has to be player B.
		 */
		public void updateToNextPlayer(string oldCurrentPlayer){
			// The turn order is A, B, C, D, then back to A. Any other string, including a misspelt
			// token, moves the turn to A. A null argument throws NullReferenceException.
			if(oldCurrentPlayer.Equals("Player_With_Token_A")){
				this.setCurrentPlayerToken("Player_With_Token_B");
			}else if(oldCurrentPlayer.Equals("Player_With_Token_B")){
				this.setCurrentPlayerToken("Player_With_Token_C");
			}else if(oldCurrentPlayer.Equals("Player_With_Token_C")){
				this.setCurrentPlayerToken("Player_With_Token_D");
			}else{
				this.setCurrentPlayerToken("Player_With_Token_A");
			}
		}

		/* 
		 * This function creates the non trumpsuits in the ThuneeGame object. This will be used when the player announced a trumpsuit. Based
		 * on that, this function will add the other 3 suits to the array
		 */
		public void createNonTrumpSuits(){
			// cardSelectedForTrump must be set first, or this throws NullReferenceException. Any
			// suit other than Spade, Club or Diamond is treated as Heart. The remaining suits
			// follow the cycle Spade, Club, Diamond, Heart, starting after trump; for example,
			// Diamond gives Heart, Spade, Club.
			if(cardSelectedForTrump.getCardSuit().Equals("Spade")){
				this.nonTrumpSuits = new string[]{"Club", "Diamond", "Heart"};
			}else if(cardSelectedForTrump.getCardSuit().Equals("Club")){
				this.nonTrumpSuits = new string[]{"Diamond", "Heart", "Spade"};
			}else if(cardSelectedForTrump.getCardSuit().Equals("Diamond")){
				this.nonTrumpSuits = new string[]{"Heart", "Spade", "Club"};
			}else{
				this.nonTrumpSuits = new string[]{"Spade", "Club", "Diamond"};
			}
		}

		/*
		 * Similar to the other get card played for this round, only this function gets the cards played
		 * for the current ongoing round
		 */
		public Card[] getCardsPlayedForThisCurrentRound(){
			// This throws KeyNotFoundException unless the current round was stored with
			// setRoundToCardMapperKeyValue before roundCounter was incremented.
			return this.getRoundToCardMapper()[this.getRoundCounter()];
		}

		/*
		 * Get the set of cards for this specific round using the round. E.g. if I play round 2, I will give
		 * an argument 2, and I will get back the array of 4 cards corresponding to that round.
		 * Always makes sense to use this function after this round counter has been incremented, because
		 * the round counter will be incremented only when the round is complete. 
		 */
		public Card[] getCardsPlayedForThisRound(int round){
			// This throws KeyNotFoundException for a round that has not been stored yet.
			return this.getRoundToCardMapper()[round];
		}

		public void incrementNumberOfCardsDealtToPlayerWithTokenA(){
			this.numberOfCardsDealtToPlayerWithTokenA++;
		}

		public int getNumberOfCardsDealtToPlayerWithTokenA(){
			return this.numberOfCardsDealtToPlayerWithTokenA;
		}

		public void incrementNumberOfCardsDealtToPlayerWithTokenB(){
			this.numberOfCardsDealtToPlayerWithTokenB++;
		}

		public byte getNumberOfCardsDealtToPlayerWithTokenB(){
			return this.numberOfCardsDealtToPlayerWithTokenB;
		}

		public void incrementNumberOfCardsDealtToPlayerWithTokenC(){
			this.numberOfCardsDealtToPlayerWithTokenC++;
		}

		public byte getNumberOfCardsDealtToPlayerWithTokenC(){
			return this.numberOfCardsDealtToPlayerWithTokenC;
		}

		public void incrementNumberOfCardsDealtToPlayerWithTokenD(){
			this.numberOfCardsDealtToPlayerWithTokenD++;
		}

		public byte getNumberOfCardsDealtToPlayerWithTokenD(){
			return this.numberOfCardsDealtToPlayerWithTokenD;
		}

		public void incrementNumberOfCardsDealt(){
			this.numberOfCardsDealt++;
		}

		public byte getNumberOfCardsDealt(){
			return this.numberOfCardsDealt;
		}

		/*
		 * Get who has to play the card in the current cycle. 
		 */
		public string getCurrentPlayerToken(){
			return this.currentPlayer;
		}

		/*
		 * At the end of every cycle, we change the current player to the one who gets to play next
		 */
		public void setCurrentPlayerToken(string newCurrentPlayer){
			this.currentPlayer = newCurrentPlayer;
		}

		/*
		 * Get the 4 cards played in the current round.
		 */
		public Card[] getCardsPlayedInRound(){
			// This returns the live array, so writes by the caller change the state.
			return this.cardsPlayedInRound;
		}

		/*
		 * Get how many cards are currently played in the round. This is helpful to check before we can tally the cards
		 * and check who will play first 
		 */
		public int getNumberOFCardsPlayedInRound(){
			// This counts filled slots, not cardsPlayedInRoundCounter, and the caller must keep
			// the two in step. For example, cards in slots 0 and 2 give 2.
			return cardsPlayedInRound.Count(s => s != null);
		}

		/*
		 * Add card played in round at a particular index. 
		 */
		public void addCardPlayedInRound(int index, Card cardPlayed){
			// The index must be 0 to 3, or this throws IndexOutOfRangeException. A card already in
			// that slot is overwritten.
			this.cardsPlayedInRound[index] = cardPlayed;
		}

		/*
		 * This function is to get a fresh slate for cards played in round
		 */
		public void initialiseCardsPlayedInRound(){
			// A new array is created rather than clearing the old one, so an array already stored
			// for a round keeps its cards.
			this.cardsPlayedInRound = new Card[4];
		}

		/*
		 * Get the number of cards played in the round
		 */
		public int getCardsPlayedInRoundCounter(){
			return this.cardsPlayedInRoundCounter;
		}

		/*
		 * Set by the finite state machine to set it to number of cards played in round.
		 */
		public void setCardsPlayedInRoundCounter(int value){
			this.cardsPlayedInRoundCounter = value;
		}

		/*
		 * Increment the number of cards played in the round
		 */
		public void incrementCardsPlayedInRoundCounter(){
			this.cardsPlayedInRoundCounter++;
		}

		/* 
		 * Get the round counter
		 */
		public int getRoundCounter(){
			return this.roundCounter;
		}

		/*
		 * Use this counter to increment the round counter
		 */
		public void incrementRoundCounter(){
			this.roundCounter++;
		}

		/*
		 * Get the dictionary that stores the key value pair
		 * Key is the round number, value will be the card distribution of that round
		 */
		public Dictionary<int, Card[]> getRoundToCardMapper(){
			return this.roundToCardMapper;
		}

		/*
		 * Creates the dictionary key value pair, using a round number and card distribution.
		 */
		public void setRoundToCardMapperKeyValue(int key, Card[] value){
			// The indexer overwrites an existing round instead of throwing on a duplicate key.
			this.roundToCardMapper[key] = value;
		}

		/*
		 * We have a dictionary, that contains the round to the team that have won the rounds. Using this function
		 * we can get that dictionary is needed.
		 */
		public Dictionary<int, string> getRoundsWonByEachTeam(){
			return this.roundsWonByEachTeam;
		}

		/*
		 * We provide a key and a value to create a dictionary of round number to the team that have won the round (might be helpful for
		 * some more complex game logic. E.g. Thunee)
		 */
		public void setTheRoundWonByATeam(int key, string value){
			// A second result for the same round replaces the first.
			this.roundsWonByEachTeam[key] = value;
		}

		/*
		 * Add the value to team one game total. This will be used when we figure out how many cards
		 * has each team won.
		 */
		public void addToTeamOneGameTotal(int valueToAddToTeamTotal){
			// There is no range check, so a negative value lowers the total.
			this.team_1_game_total = this.team_1_game_total + valueToAddToTeamTotal;
		}

		/*
		 * Get the team total for team one.
		 */
		public int getTeamOneGameTotal(){
			return this.team_1_game_total;
		}

		/*
		 * Add the value to team two game total. This will be used when we figure out how many cards has 
		 * each team played.
		 */
		public void addToTeamTwoGameTotal(int valueToAddToTeamTotal){
			this.team_2_game_total = this.team_2_game_total + valueToAddToTeamTotal;
		}

		/*
		 * Get the team total for team two
		 */
		public int getTeamTwoGameTotal(){
			return this.team_2_game_total;
		}

		/*
		 * Get whichever card has been selected for trump. Returns a card object, which has been selected for trump
		 */
		public Card getCardSelectedForTrump(){
			return this.cardSelectedForTrump;
		}
		/* 
	 	 * Save whichever card has been selected for trump. Takes a card object as an input,  which has been selected for trump
		 */
		public void setCardSelectedForTrump(Card trumpCard){
			this.cardSelectedForTrump = trumpCard;
			// The non-trump suits are recomputed on every trump change. A null card is stored
			// before createNonTrumpSuits throws on it.
			this.createNonTrumpSuits();
		}

		public int getTotalJodhiCallByTeamOne(){
			return this.team_1_jodhi_calls;
		}

		public void addJodhiCallToTeamOneTotal(int jodhiCallMadeByPlayer){
			this.team_1_jodhi_calls = this.team_1_jodhi_calls + jodhiCallMadeByPlayer;
		}

		public int getTotalJodhiCallByTeamTwo(){
			return this.team_2_jodhi_calls;
		}

		/*
		 * Takes the jodhi calls made by the players in the current round and saves it in their total till date
		 */
		public void addJodhiCallToTeamTwoTotal(int jodhiCallMadeByPlayer){
			this.team_2_jodhi_calls = this.team_2_jodhi_calls + jodhiCallMadeByPlayer;
		}

		public bool isGameCompleted(){
			return this.isGameComplete;
		}

		public void updateGameIndicatorToComplete(){
			this.isGameComplete = true;
		}

		public int getTrumpCallValue(){
			return this.trumpCallValue;
		}

		public void setTrumpCallValue(int trumpCallValueMadeByPlayer){
			this.trumpCallValue = trumpCallValueMadeByPlayer;
		}

		public string[] getNonTrumpSuits(){
			return this.nonTrumpSuits;
		}

		/*
		 * Specific function in Thunee, to get the anouncement whether thunee is called or not
		 * just a wrapper over the standard get and set functions
		 */
		public bool getThuneeCallMode(){
			return this.thuneeCallMode;
		}

		/*
		 * Specific function in Thunee to get the whether double is called or not
		 * only a wrapper over the standard get and set methods
		 */
		public bool getDoubleCall(){
			return this.isDoubleCalled;
		}

		/// <summary>
		/// The flag and the caller are stored together, so clearing the flag keeps whatever token
		/// is passed in.
		/// </summary>
		public void setDoubleCall(bool doubleCalled, string playerWithThisTokenThatMadeTheCall){
			this.isDoubleCalled = doubleCalled;
			this.playerWithThisTokenThatCalledDouble = playerWithThisTokenThatMadeTheCall;
		}

		public string getPlayerWithTokenThatCalledDouble(){
			return this.playerWithThisTokenThatCalledDouble;
		}

		public void setThuneeCallMode(bool thuneeCalled){
			this.thuneeCallMode = thuneeCalled;
		}

		public bool getKhanuckCall(){
			return this.isKhanuckCalled;
		}

		public void setKhanuckCall(bool khanuckCalled, string playerWithThisTokenThatMadeTheCall){
			this.isKhanuckCalled = khanuckCalled;
			this.playerWithThisTokenThatCalledKhanuck = playerWithThisTokenThatMadeTheCall;
		}

		public string getPlayerWithTokenThatCalledKhanuck(){
			return this.playerWithThisTokenThatCalledKhanuck;
		}

		public string getPlayerWithTokenKeepingTrump(){
			return this.playerWithThisTokenKeepingTrump;
		}

		public void setPlayerWithThisTokenToKeepTrump(string playerToken, PlayerPositions playerPositions){
			this.playerWithThisTokenKeepingTrump = playerToken;
			// The team is derived when the keeper changes, so it only stays in step if the keeper
			// is always set through this method.
			this.teamKeepingTrump = ThuneeUtility.playerToTeamMapping[playerPositions.getPlayerThatIsHoldingThisToken(playerWithThisTokenKeepingTrump)];
		}

		/*
		 * Gives the team that is keeping trump, as stored when the player keeping
		 * trump is set. This will be used mostly across the program.
		 */
		public string getTeamThatIsKeepingTrump(){
			return this.teamKeepingTrump;
		}

		public int getTrumpCallCounter(){
			return this.trumpCallCounter;
		}
		public void incrementTrumpCallCounter(){
			this.trumpCallCounter++;
		}

		public void addValidCardsThatShouldHaveBeenPlayed(List<Card> validCardsThatShouldHaveBeenPlayed){
			// AddRange throws ArgumentNullException on a null list.
			this.validCardsThatShouldHaveBeenPlayedByUser.AddRange(validCardsThatShouldHaveBeenPlayed);

			// Distinct compares cards with Card's Equals and GetHashCode, which is reference
			// equality unless Card overrides them. A new list replaces the old one, so a list
			// obtained earlier from the getter does not see later additions.
			this.validCardsThatShouldHaveBeenPlayedByUser = this.validCardsThatShouldHaveBeenPlayedByUser.Distinct().ToList<Card>();
		}

		public List<Card> getValidCardsThatShouldHaveBeenPlayedByUser(){
			return this.validCardsThatShouldHaveBeenPlayedByUser;
		}

		public void setDidPlayerPlayAnIllegalCard(bool didPlayerPlayAnIllegalCard){
			this.didPlayerPlayAnIllegalCard = didPlayerPlayAnIllegalCard;
		}

		public bool getDidPlayerPlayAnIllegalCard(){
			return this.didPlayerPlayAnIllegalCard;
		}
	}
}
