namespace Assets.Scripts{
	/*
	 * This class holds a shared instance, which contains information about the game. This mostly makes sense in a context
	 * where there are multiple matches being played from start to finish. For example, for a game of thunee,
	 * each team starts with 0 points for the ball card. If a team wins the match ball card will +2, so at the end of the match we can
	 * get a state of ball card. This class also reinitialises ball card to 0 when the function playNewMatch
	 * is called.
	 */

	public class ThuneeMatchState{
		
		private int team_1_BallCards, team_2_BallCards;
		private int maxBallScore;
		/// <summary>
		/// This shared instance is created once per type load. Instances made with the public
		/// constructor are separate and do not share its scores.
		/// </summary>
		private static ThuneeMatchState thuneeMatchState = new ThuneeMatchState();

		public ThuneeMatchState(){
			this.team_1_BallCards = 0;
			this.team_2_BallCards = 0;
			// The default cap is 12, and playNewMatch restores it.
			this.maxBallScore = 12;
		}

		/*
		 * Get this ThuneeMatchState instance. Will come really useful, where we need to track values
		 * for more than one game
		 */
		public static ThuneeMatchState getThuneeMatchStateInstance(){

			return thuneeMatchState;
		}

		/*
		 * Get the ball cards for team one. Maybe this makes more sense if you have 4 players. You calculate what
		 * the other teams ball cards are and you won't have to write this function
		 */
		public int getTeamOneBallCards(){
			return this.team_1_BallCards;
		}

		/*
		 * Increment team one ball cards by this value
		 */
		public void incrementTeamOneBallCards(int value){
			// The value is added with no cap at maxBallScore, and a negative value subtracts.
			this.team_1_BallCards = this.team_1_BallCards + value;
		}

		/*
		 * Set team one ball card value to something explicitly. When incrementing ball card isnt good
		 * to go with, this function can be used to explicitly set point values
		 */
		public void setTeamOneBallCards(int value){
			this.team_1_BallCards = value;
		}

		/*
		 * Get value of ball card of team two. Same as above, maybe this is not needed if you have 4 players
		 * as you can calculate team 2 ball card by yourself if you know what team ones is.
		 */
		public int getTeamTwoBallCards(){
			return this.team_2_BallCards;
		}

		/*
		 * Same as function for team one, put for team two.
		 */
		public void incrementTeamTwoBallCards(int value){
			this.team_2_BallCards = this.team_2_BallCards + value;
		}

		/*
		 * Same as function for team one, put for team two
		 */
		public void setTeamTwoBallCards(int value){
			this.team_2_BallCards = value;
		}

		/*
		 * Whenever new game is started, call this function to make all ball cards zero, so as to get fresh start.
		 * If we don't call this function we get the same points that each team has been allocated from previous match.
		 */
		public void playNewMatch(){
			// Resetting also restores maxBallScore to 12, discarding any value set through
			// setMaxBallScore.
			this.team_1_BallCards = 0;
			this.team_2_BallCards = 0;
			this.maxBallScore = 12;
		}

		public int getMaxBallScore(){
			return this.maxBallScore;
		}
		public void setMaxBallScore(int newMaxBallScore){
			this.maxBallScore = newMaxBallScore;
		}
	}
}
