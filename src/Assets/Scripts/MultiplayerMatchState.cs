/*
 * Extends the shared match state with multiplayer data: both teams' starting scores and each
 * seat's play-again decision.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Multiplayer
{
    public class MultiplayerMatchState : ThuneeMatchState
    {

        private int initialTeamOneScore = 0;
        private int initialTeamTwoScore = 0;

        /// <summary>
        /// The map is keyed by four fixed seat names, all starting false. The setter replaces the
        /// whole map, so lookups by these names work only if a new map keeps the same keys.
        /// </summary>
        private Dictionary<String, bool> playAgainDecisionsMadeByPlayers = new Dictionary<string, bool>()
                {
                {"Team_1_Player_1", false },
                {"Team_1_Player_2", false },
                {"Team_2_Player_1", false },
                {"Team_2_Player_2", false }
                };


        public int InitialTeamOneScore
        {
            get { return initialTeamOneScore; }
            set { initialTeamOneScore = value; }
        }

        public int InitialTeamTwoScore
        {
            get { return initialTeamTwoScore; }
            set { initialTeamTwoScore = value; }
        }

        public Dictionary<string, bool> PlayAgainDecisionsMadeByPlayers
        {
            get { return playAgainDecisionsMadeByPlayers; }
            set { playAgainDecisionsMadeByPlayers = value; }
        }

    }
}
