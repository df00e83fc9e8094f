namespace Assets.Scripts{

	/*
	 * A single playing card, known by its name (e.g. "Spade_Jack"). Its suit is looked up in the suit table of
	 * ThuneeUtility. A new card can be played; once it has been played its playable status is set to false.
	 * Two cards are equal when their names are, so lists of cards can be searched with a new card of that name.
	 */
	public class Card{

		private string cardName;
		private string cardSuit;
		private bool isCardPlayable;

		public Card(string cardName){
			this.cardName = cardName;
			this.cardSuit = ThuneeUtility.cardSuitDictionary[cardName];
			this.isCardPlayable = true;
		}

		public string getCardName(){
			return this.cardName;
		}

		public string getCardSuit(){
			return this.cardSuit;
		}

		public bool getCardPlayableStatus(){
			return this.isCardPlayable;
		}

		public void setCardPlayableStatus(bool isCardPlayable){
			this.isCardPlayable = isCardPlayable;
		}

		public bool isTheSameCard(Card otherCard){
			return otherCard != null && this.cardName.Equals(otherCard.getCardName());
		}

		/*
		 * The black jacks are the jacks of spades and clubs
		 */
		public bool IsCardBlackJack(){
			return this.cardName.Equals(ThuneeUtility.SPADE_JACK) || this.cardName.Equals(ThuneeUtility.CLUB_JACK);
		}

		public override bool Equals(object obj){
			Card otherCard = obj as Card;
			return otherCard != null && this.isTheSameCard(otherCard);
		}

		public override int GetHashCode(){
			return this.cardName.GetHashCode();
		}
	}
}
