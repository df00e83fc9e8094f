using System;
using System.Collections.Generic;

namespace Assets.Scripts.Multiplayer
{
    /*
     * The game state that the host of a multiplayer room keeps. Beside what ThuneeGameState holds, it knows which
     * participant plays which player, which players have called their jodhis, the illegal cards played and the
     * illegal calls made by each player (the other team may four-ball them), and whether a four-ball has been
     * claimed or a Thunee caller caught in this game.
     */
    public class MultiplayerGameState : ThuneeGameState
    {
        private Dictionary<string, string> participantIdToPlayerMapper;
        private Dictionary<string, List<Card>> illegalCardsPlayedByPlayers = new Dictionary<string, List<Card>>();
        private Dictionary<string, List<String>> illegalCallsMadeByPlayers = new Dictionary<string, List<String>>();
        private bool hasFourBallBeenCalled = false;
        private bool hasBeenCaughtWhenCallingThunee = false;

        private Dictionary<string, bool> jodhisCalledByPlayers = new Dictionary<string, bool>()
                {
                {"Team_1_Player_1", false },
                {"Team_1_Player_2", false },
                {"Team_2_Player_1", false },
                {"Team_2_Player_2", false }
                };

        public MultiplayerGameState(Dictionary<string, string> participantIdToPlayerMapper, Dictionary<string, string> playerToParticipantIdMapper, PlayerPositions playerPositions) : base(playerPositions)
        {
            this.participantIdToPlayerMapper = participantIdToPlayerMapper;
            foreach (string player in MultiplayerRulesEngine.Players)
            {
                illegalCardsPlayedByPlayers.Add(player, new List<Card>());
                illegalCallsMadeByPlayers.Add(player, new List<String>());
            }
        }

        public Dictionary<string, string> getParticipantIdToPlayerMapper()
        {
            return participantIdToPlayerMapper;
        }

        public Dictionary<string, bool> JodhisCalledByPlayers
        {
            get { return jodhisCalledByPlayers; }
        }

        public void addIllegalCardsPlayedByPlayer(string player, Card illegalCard)
        {
            illegalCardsPlayedByPlayers[player].Add(illegalCard);
        }

        public List<Card> getIllegalCardsPlayedByPlayer(string player)
        {
            return illegalCardsPlayedByPlayers[player];
        }

        public bool getDidPlayerPlayedAnIllegalCard(string player)
        {
            return illegalCardsPlayedByPlayers[player].Count > 0;
        }

        public void addIllegalCallsMadeByPlayer(string player, String illegalCall)
        {
            illegalCallsMadeByPlayers[player].Add(illegalCall);
        }

        public bool getDidPlayerMakeAnIllegalCall(string player)
        {
            return illegalCallsMadeByPlayers[player].Count > 0;
        }

        public bool HasFourBallBeenCalled
        {
            get { return hasFourBallBeenCalled; }
            set { hasFourBallBeenCalled = value; }
        }

        public bool HasBeenCaughtWhenCallingThunee
        {
            get { return hasBeenCaughtWhenCallingThunee; }
            set { hasBeenCaughtWhenCallingThunee = value; }
        }
    }
}
