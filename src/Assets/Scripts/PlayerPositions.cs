/*
 * Tracks which of four seats (Team_1_Player_1, Team_2_Player_1, Team_1_Player_2, Team_2_Player_2)
 * holds each of the tokens A to D, with token D marking the dealer. Both update methods keep the
 * seats in the cycle T1P1, T2P1, T1P2, T2P2 and give token A to the seat after the dealer, so A,
 * B, C and D follow that cycle and end at the dealer. The lookup methods translate between token
 * names such as Player_With_Token_A and seat names, and each falls back to token D when nothing
 * matches.
 */
using System.Collections.Generic;

namespace Assets.Scripts {
    public class PlayerPositions {
        private string playerWithTokenA;
        private string playerWithTokenB;
        private string playerWithTokenC;
        private string playerWithTokenD;

        /// <summary>
        /// Starts with Team_2_Player_2 as dealer on token D, the same layout
        /// UpdatePositionOnTableOfDealer produces for that seat.
        /// </summary>
        public PlayerPositions() {
            playerWithTokenA = "Team_1_Player_1";
            playerWithTokenB = "Team_2_Player_1";
            playerWithTokenC = "Team_1_Player_2";
            playerWithTokenD = "Team_2_Player_2";
            }

        /// <summary>
        /// Makes the given seat dealer on token D and gives A, B and C to the next three seats in
        /// the cycle. Any other string, including Team_1_Player_1 or an unknown name, takes the
        /// final branch and makes Team_1_Player_1 dealer. A null argument throws on Equals.
        /// </summary>
        public void UpdatePositionOnTableOfDealer(string newDealerPosition) {
            if (newDealerPosition.Equals("Team_2_Player_1")) {
                setPlayerWithTokenA("Team_1_Player_2");
                setPlayerWithTokenB("Team_2_Player_2");
                setPlayerWithTokenC("Team_1_Player_1");
                setPlayerWithTokenD("Team_2_Player_1");
                }
            else if (newDealerPosition.Equals("Team_1_Player_2")) {
                setPlayerWithTokenA("Team_2_Player_2");
                setPlayerWithTokenB("Team_1_Player_1");
                setPlayerWithTokenC("Team_2_Player_1");
                setPlayerWithTokenD("Team_1_Player_2");
                }
            else if (newDealerPosition.Equals("Team_2_Player_2")) {
                setPlayerWithTokenA("Team_1_Player_1");
                setPlayerWithTokenB("Team_2_Player_1");
                setPlayerWithTokenC("Team_1_Player_2");
                setPlayerWithTokenD("Team_2_Player_2");
                }
            else {
                setPlayerWithTokenA("Team_2_Player_1");
                setPlayerWithTokenB("Team_1_Player_2");
                setPlayerWithTokenC("Team_2_Player_2");
                setPlayerWithTokenD("Team_1_Player_1");
                }
            }

        /// <summary>
        /// Reads the current dealer from token D, moves the deal one seat along the cycle and
        /// rewrites all four tokens. Example: from the constructor layout, D holds Team_2_Player_2,
        /// so the third branch runs, Team_1_Player_1 becomes dealer and Team_2_Player_1 takes A.
        /// </summary>
        public void UpdateToNextDealer() {
            string dealer = getPlayerWithTokenD();
            if (dealer.Equals("Team_2_Player_1"))
                {
                setPlayerWithTokenA("Team_2_Player_2");
                setPlayerWithTokenB("Team_1_Player_1");
                setPlayerWithTokenC("Team_2_Player_1");
                setPlayerWithTokenD("Team_1_Player_2");
                }
            else if (dealer.Equals("Team_1_Player_2")) {
                setPlayerWithTokenA("Team_1_Player_1");
                setPlayerWithTokenB("Team_2_Player_1");
                setPlayerWithTokenC("Team_1_Player_2");
                setPlayerWithTokenD("Team_2_Player_2");
                }
            else if (dealer.Equals("Team_2_Player_2")) {
                setPlayerWithTokenA("Team_2_Player_1");
                setPlayerWithTokenB("Team_1_Player_2");
                setPlayerWithTokenC("Team_2_Player_2");
                setPlayerWithTokenD("Team_1_Player_1");
                }
            else {
                // Reached when the dealer is Team_1_Player_1 or any unmatched value, so
                // Team_2_Player_1 deals next.
                setPlayerWithTokenA("Team_1_Player_2");
                setPlayerWithTokenB("Team_2_Player_2");
                setPlayerWithTokenC("Team_1_Player_1");
                setPlayerWithTokenD("Team_2_Player_1");
                }
           }

        /// <summary>
        /// Looks up which token received card number numberOfCardsPassedOut in the supplied deal
        /// order, then returns the seat holding that token. The indexer throws if that count has no
        /// entry, and any token name other than A, B or C resolves to D.
        /// </summary>
        public string getPlayerPositionOfWhereLastCardWasDealt(Dictionary<byte, string> cardOrderDictionary, byte numberOfCardsPassedOut) {
            string positionOfCurrentPlayer = cardOrderDictionary[numberOfCardsPassedOut];
            
            if (positionOfCurrentPlayer.Equals("Player_With_Token_A")) {
                return getPlayerWithTokenA();
                }
            else if (positionOfCurrentPlayer.Equals("Player_With_Token_B")) {
                return getPlayerWithTokenB();
                }
            else if (positionOfCurrentPlayer.Equals("Player_With_Token_C")) {
                return getPlayerWithTokenC();
                }
            else {
                return getPlayerWithTokenD();
                }
            }

        /// <summary>
        /// Compares the seat name against tokens A, B and C in turn, so a seat matching none of
        /// them, including an unknown name, is reported as token D.
        /// </summary>
        public string getThisPlayersToken(string playerName) {
            
            if (getPlayerWithTokenA().Equals(playerName)) {
                return "Player_With_Token_A";
                }
            else if (getPlayerWithTokenB().Equals(playerName)) {
                return "Player_With_Token_B";
                }
            else if (getPlayerWithTokenC().Equals(playerName)) {
                return "Player_With_Token_C";
                }
            else {
                return "Player_With_Token_D";
                }
            }

        /// <summary>
        /// Unrecognised token strings fall through to token D, and a null token throws on Equals.
        /// </summary>
        public string getPlayerThatIsHoldingThisToken(string token) {
            
            if (token.Equals("Player_With_Token_A")) {
                 return playerWithTokenA;
                }
            else if (token.Equals("Player_With_Token_B")) {
                 return playerWithTokenB;
                }
            else if (token.Equals("Player_With_Token_C")) {
                 return playerWithTokenC;
                }
            else {
                 return playerWithTokenD;
                }
            }

        public string getPlayerWithTokenA() {
            return playerWithTokenA;
            }

        /// <summary>
        /// The setters store any string unchecked. The update methods set all four tokens together,
        /// so no seat ends up on two tokens.
        /// </summary>
        public void setPlayerWithTokenA(string playerPosition) {
            playerWithTokenA = playerPosition;
            }

        public string getPlayerWithTokenB() {
            return playerWithTokenB;
            }

        public void setPlayerWithTokenB(string playerPosition) {
            playerWithTokenB = playerPosition;
            }

        public string getPlayerWithTokenC() {
            return playerWithTokenC;
            }

        public void setPlayerWithTokenC(string playerPosition) {
            playerWithTokenC = playerPosition;
            }

        public string getPlayerWithTokenD() {
            return playerWithTokenD;
            }

        public void setPlayerWithTokenD(string playerPosition) {
            playerWithTokenD = playerPosition;
        }
    }
}
