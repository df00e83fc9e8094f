/*
 * Holds the static turn-order, seat-mapping and rule helpers for a four-player, two-team card
 * match. Seats live in one fixed order in which the teams alternate, and participant list indexes
 * 0 to 3 line up with that order. Most helpers turn a participant id or a name in Players into a
 * seat, screen position or team, and back again. Turn and round helpers change a passed-in game or
 * match state. Card and illegal-play helpers check a card against playable or allowed lists and
 * record or query illegal plays.
 */
using GooglePlayGames.BasicApi.Multiplayer;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using System;

namespace Assets.Scripts.Multiplayer
{
    /// <summary>
    /// Single eager instance behind a private constructor, returned by
    /// getInstanceOfMultiplayerRulesEngine; every other member is static and holds no instance
    /// state.
    /// </summary>
    public class MultiplayerRulesEngine
    {
        private static MultiplayerRulesEngine _multiplayerRulesEngine = new MultiplayerRulesEngine();
        /// <summary>
        /// Turn order; the teams alternate, so each seat's neighbours belong to the other team.
        /// Index i here matches index i in the participant lists the helpers receive.
        /// </summary>
        public static List<string> Players = new List<string>()
        {
            "Team_1_Player_1", "Team_2_Player_1", "Team_1_Player_2", "Team_2_Player_2"
        };
        private MultiplayerRulesEngine()
        {
            
        }

        /// <summary>
        /// Advances one seat in Players and wraps past the end. Example: Team_2_Player_2 is at
        /// index 3, 3 + 1 = 4 is not below Count 4, so Team_1_Player_1 is returned. A name not in
        /// Players comes back unchanged.
        /// </summary>
        public static string GetNextActivePlayer(string currentActivePlayer)
        {
            foreach (string player in Players)
            {
                if (currentActivePlayer.Equals(player))
                {
                    int index = Players.IndexOf(currentActivePlayer);
                    if(index + 1 >= Players.Count)
                    {
                        return Players[0];
                    }
                    else
                    {
                        return Players[index + 1];
                    }
                }
            }
            return currentActivePlayer;
        }

        public static MultiplayerRulesEngine getInstanceOfMultiplayerRulesEngine()
        {
            return _multiplayerRulesEngine;
        }

        /// <summary>
        /// Turns the current token into a player name through playerPositions, then returns the
        /// first participant whose id maps to that name. Returns null if none matches.
        /// </summary>
        public static Participant GetCurrentPlayerParticipant(List<Participant> thuneePlayers, MultiplayerGameState _multiplayerGameState, PlayerPositions playerPositions)
        {
            foreach(Participant p in thuneePlayers)
            {
                if (_multiplayerGameState.getParticipantIdToPlayerMapper()[p.ParticipantId].Equals( playerPositions.getPlayerThatIsHoldingThisToken(_multiplayerGameState.getCurrentPlayerToken())))
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// The loop starts at index 1, so the first byte of the message is never read as a card.
        /// Each later byte is cast to CARD_OPTIONS and looked up to build one Card, keeping message
        /// order.
        /// </summary>
        public static List<Card> convertCardsReceivedFromHost(byte[] message)
        {
            List<Card> initialisedCardDeck = new List<Card>();
            for(int i = 1; i < message.Length; i++)
            {
                initialisedCardDeck.Add(new Card(MultiplayerMessageMapper.cardByteToStringMapper[(MultiplayerMessageMapper.CARD_OPTIONS)message[i]]));
            }

            return initialisedCardDeck;
        }

        /// <summary>
        /// Rotates the table so the caller is always Bottom_Player, and the seats that follow in
        /// Players order sit Right, Top and Left. Example: for the participant at index 1
        /// (Team_2_Player_1), index 2 is Right, index 3 is Top and index 0 is Left. Only indexes 0
        /// to 2 are compared, so any other id, whether or not it is in the list, gets the index 3
        /// layout. The list must hold at least three entries.
        /// </summary>
        public static Dictionary<string, string> getPlayerToLocationOfPlayerOnScreenMapper(string myParticpantId, List<Participant> thuneePlayers)
        {
            Dictionary<string, string> mapper = new Dictionary<string, string>();

            if (myParticpantId.Equals(thuneePlayers[0].ParticipantId))
            {
                mapper.Add("Team_1_Player_1", "Bottom_Player");
                mapper.Add("Team_2_Player_1", "Right_Player");
                mapper.Add("Team_1_Player_2", "Top_Player");
                mapper.Add("Team_2_Player_2", "Left_Player");
            }
            else if (myParticpantId.Equals(thuneePlayers[1].ParticipantId))
            {
                mapper.Add("Team_2_Player_1", "Bottom_Player");
                mapper.Add("Team_1_Player_2", "Right_Player");
                mapper.Add("Team_2_Player_2", "Top_Player");
                mapper.Add("Team_1_Player_1", "Left_Player");
            }
            else if(myParticpantId.Equals(thuneePlayers[2].ParticipantId))
            {
                mapper.Add("Team_1_Player_2", "Bottom_Player");
                mapper.Add("Team_2_Player_2", "Right_Player");
                mapper.Add("Team_1_Player_1", "Top_Player");
                mapper.Add("Team_2_Player_1", "Left_Player");
            }
            else
            {
                mapper.Add("Team_2_Player_2", "Bottom_Player");
                mapper.Add("Team_1_Player_1", "Right_Player");
                mapper.Add("Team_2_Player_1", "Top_Player");
                mapper.Add("Team_1_Player_2", "Left_Player");
            }

            return mapper;
        }

        /// <summary>
        /// Even indexes are Team_1 and odd indexes are Team_2, following Players. An id matching
        /// none of the four falls through to Team_1.
        /// </summary>
        public static string getMyTeamName(string myParticpantId, List<Participant> thuneePlayers)
        {
            if (myParticpantId.Equals(thuneePlayers[0].ParticipantId))
            {
                return "Team_1";
            }
            else if (myParticpantId.Equals(thuneePlayers[1].ParticipantId))
            {
                return "Team_2";
            }
            else if (myParticpantId.Equals(thuneePlayers[2].ParticipantId))
            {
                return "Team_1";
            }
            else if (myParticpantId.Equals(thuneePlayers[3].ParticipantId))
            {
                return "Team_2";
            }
            else
            {
                return "Team_1";
            }
        }

        /// <summary>
        /// Builds a fresh screen mapper from the manager's own participant and player list on every
        /// call. Any name other than the first three checked is looked up as Team_2_Player_2.
        /// </summary>
        public static string getLocationOfPlayer(string player)
        {
            string location;
            if (player.Equals("Team_1_Player_1"))
            {
                location = getPlayerToLocationOfPlayerOnScreenMapper(ThuneeMultiplayerManager.GetSelf().ParticipantId, ThuneeMultiplayerManager.GetThuneePlayers())["Team_1_Player_1"];
            }
            else if (player.Equals("Team_1_Player_2"))
            {
                location = getPlayerToLocationOfPlayerOnScreenMapper(ThuneeMultiplayerManager.GetSelf().ParticipantId, ThuneeMultiplayerManager.GetThuneePlayers())["Team_1_Player_2"];
            }
            else if (player.Equals("Team_2_Player_1"))
            {
                location = getPlayerToLocationOfPlayerOnScreenMapper(ThuneeMultiplayerManager.GetSelf().ParticipantId, ThuneeMultiplayerManager.GetThuneePlayers())["Team_2_Player_1"];
            }
            else
            {
                location = getPlayerToLocationOfPlayerOnScreenMapper(ThuneeMultiplayerManager.GetSelf().ParticipantId, ThuneeMultiplayerManager.GetThuneePlayers())["Team_2_Player_2"];
            }

            return location;
        }

        /// <summary>
        /// Returns the seat name for the participant's list index, or null when the id matches none
        /// of indexes 0 to 3. getParticipantByPlayer does the reverse.
        /// </summary>
        public static string getPlayerByParticipantId(string participantId, List<Participant> thuneePlayers)
        {
            if (participantId.Equals(thuneePlayers[0].ParticipantId))
            {
                return "Team_1_Player_1";
            }
            else if (participantId.Equals(thuneePlayers[1].ParticipantId))
            {
                return "Team_2_Player_1";
            }
            else if (participantId.Equals(thuneePlayers[2].ParticipantId))
            {
                return "Team_1_Player_2";
            }
            else if (participantId.Equals(thuneePlayers[3].ParticipantId))
            {
                return "Team_2_Player_2";
            }

            return null;
        }

        public static Participant getParticipantByPlayer(string player, List<Participant> thuneePlayers)
        {
            if (player.Equals("Team_1_Player_1"))
            {
                return thuneePlayers[0];
            }
            else if (player.Equals("Team_2_Player_1"))
            {
                return thuneePlayers[1];
            }
            else if (player.Equals("Team_1_Player_2"))
            {
                return thuneePlayers[2];
            }
            else if (player.Equals("Team_2_Player_2"))
            {
                return thuneePlayers[3];
            }
            return null;
        }

        /// <summary>
        /// An exception raised inside the try, for example indexing a list shorter than four or a
        /// null argument, is logged with its stack trace and returns null. A caller therefore
        /// cannot tell that case from an unmatched id.
        /// </summary>
        public static Participant getParticipantByParticipantId(string participantId, List<Participant> thuneePlayers)
        {
            try
            {
                ThuneeMultiplayerManager.UpdateInfoLog("getParticipantByParticipantId Count of players : "+ thuneePlayers.Count);
                ThuneeMultiplayerManager.UpdateInfoLog("getParticipantByParticipantId participant ID : "+ participantId);
                if (participantId.Equals(thuneePlayers[0].ParticipantId))
                {
                    ThuneeMultiplayerManager.UpdateInfoLog("getParticipantByParticipantId L251");
                    return thuneePlayers[0];
                }

                ThuneeMultiplayerManager.UpdateInfoLog("getParticipantByParticipantId L261");
                if (participantId.Equals(thuneePlayers[1].ParticipantId))
                {
                    ThuneeMultiplayerManager.UpdateInfoLog("getParticipantByParticipantId L256");
                    return thuneePlayers[1];
                }
                ThuneeMultiplayerManager.UpdateInfoLog("getParticipantByParticipantId L269");
                if (participantId.Equals(thuneePlayers[2].ParticipantId))
                {
                    ThuneeMultiplayerManager.UpdateInfoLog("getParticipantByParticipantId L263");
                    return thuneePlayers[2];
                }
                ThuneeMultiplayerManager.UpdateInfoLog("getParticipantByParticipantId L277");
                if (participantId.Equals(thuneePlayers[3].ParticipantId))
                {
                    ThuneeMultiplayerManager.UpdateInfoLog("getParticipantByParticipantId L280");
                    return thuneePlayers[3];
                }
                ThuneeMultiplayerManager.UpdateInfoLog("getParticipantByParticipantId L285");
                return null;
            }
            catch(Exception ex)
            {
                ThuneeMultiplayerManager.UpdateInfoLog("Stack Trace for getParticipantByParticipantId: "+ ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// This method returns all the cards in the deck that are eligible to be played during the game round.
        /// </summary>
        public static List<Card> getActivePlayableCardsInDeck(List<Card> cards)
        {
            List<Card> cardsInDeckAllowedToBePlayed = new List<Card>();
            foreach (Card card in cards)
            {
                if (card.getCardPlayableStatus())
                {
                    cardsInDeckAllowedToBePlayed.Add(card);
                }
            }
            return cardsInDeckAllowedToBePlayed;
        }

        /// <summary>
        /// Compares card names only, so it does not depend on how Card defines equality.
        /// </summary>
        public static bool isMyCard(List<Card> myCards, string cardName)
        {
            foreach (Card card in myCards)
            {
                if (card.getCardName().Equals(cardName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// False when self's id is not among the participants, because the seat lookup then returns
        /// null and Equals(null) is false.
        /// </summary>
        public static bool isAllowedToPlay(string currentPlayer, Participant self, List<Participant> thuneeParticipants)
        {
            return currentPlayer.Equals(MultiplayerRulesEngine.getPlayerByParticipantId(self.ParticipantId, thuneeParticipants));
        }

        /// <summary>
        /// Filters to playable cards first, so a card the player holds is refused while it is
        /// marked not playable.
        /// </summary>
        public static bool isAllowedToPlayThisCard(List<Card> myCards, string cardName)
        {
            List<Card> effectiveListOfCards = MultiplayerRulesEngine.getActivePlayableCardsInDeck(myCards);
            return MultiplayerRulesEngine.isMyCard(effectiveListOfCards, cardName);
        }

        /// <summary>
        /// The token moves on before the card is recorded. The card is stored at the slot given by
        /// the counter as it stood before the increment, so with four plays the slots are 0, 1, 2
        /// and 3.
        /// </summary>
        public static void updateThuneeGameState(Card currentlySelectedCard, MultiplayerGameState multiplayerGameState)
        {
            multiplayerGameState.updateToNextPlayer(multiplayerGameState.getCurrentPlayerToken());
            multiplayerGameState.addCardPlayedInRound(multiplayerGameState.getCardsPlayedInRoundCounter(), currentlySelectedCard);
            multiplayerGameState.incrementCardsPlayedInRoundCounter();
        }

        /// <summary>
        /// Any value other than "Team_1" is treated as Team_2.
        /// </summary>
        public static string getMainPlayerInTeam(string team)
        {
            if ("Team_1".Equals(team))
            {
                return "Team_1_Player_1";
            }
            else
            {
                return "Team_2_Player_1";
            }
        }

        /// <summary>
        /// Resolves the card to the player through card → token → player. A card missing from the
        /// round's allowed list is only recorded against that player; the play itself is not
        /// blocked. The check uses List.Contains, so it relies on Card's equality.
        /// </summary>
        public static void checkAndAddToListOfIllegalCardsPlayedByPlayer(PlayerPositions playerPositions, MultiplayerGameState multiplayerGameState, Card currentlySelectedCard, Dictionary<string, string> cardToPlayerWithTokenMapper, Dictionary<string, Card> playerWithTokenToCardMapper)
        {
            string currentPlayer = playerPositions.getPlayerThatIsHoldingThisToken(ThuneeUtility.getTokenHeldByPlayerWithThisCard(cardToPlayerWithTokenMapper, currentlySelectedCard.getCardName()));
            List<Card> cardsAllowedToBePlayedForThisRound = ThuneeRulesEngine.cardsAllowedToBePlayedForThisRound(multiplayerGameState, playerWithTokenToCardMapper);
            if (!cardsAllowedToBePlayedForThisRound.Contains(currentlySelectedCard))
            {
               multiplayerGameState.addIllegalCardsPlayedByPlayer(currentPlayer, currentlySelectedCard);
            }
        }

        /// <summary>
        /// If 1 is (Team_1) the opposition team is Team_2 (2)
        /// </summary>
        public static List<string> getOpposingTeamPlayers(string player)
        {
            if (player.Equals("Team_1_Player_1") || player.Equals("Team_1_Player_2"))
            {
                return new List<string>()
                {
                    "Team_2_Player_1", "Team_2_Player_2"
                };
            }
            else
            {
                return new List<string>()
                {
                    "Team_1_Player_1", "Team_1_Player_2"
                };
            }
        }

        /// <summary>
        /// True as soon as either opposing player is flagged. An unknown claimer name is treated as
        /// Team_2, so Team_1 is checked.
        /// </summary>
        public static bool didOpposingTeamPlayAnIllegalCard(string playerWhoIsClaimingAnIllegalPlay, MultiplayerGameState multiplayerGameState)
        {
            List<string> opposingTeamPlayers = getOpposingTeamPlayers(playerWhoIsClaimingAnIllegalPlay);
            foreach (string playerName in opposingTeamPlayers)
            {
                if (multiplayerGameState.getDidPlayerPlayedAnIllegalCard(playerName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same any-of check as the illegal-card version, but against recorded illegal calls.
        /// </summary>
        public static bool didOpposingTeamMakeAnIllegalCall(string playerWhoClaimedFourBall, MultiplayerGameState multiplayerGameState)
        {
            List<string> opposingTeamPlayers = getOpposingTeamPlayers(playerWhoClaimedFourBall);
            foreach (string playerName in opposingTeamPlayers)
            {
                if (multiplayerGameState.getDidPlayerMakeAnIllegalCall(playerName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Any winningTeam other than "Team_1" credits team two.
        /// </summary>
        public static void processScoresForTeamThatWon(MultiplayerMatchState thuneeMultiplayerMatchState, string winningTeam, int score)
        {
            if ("Team_1".Equals(winningTeam))
            {
                thuneeMultiplayerMatchState.incrementTeamOneBallCards(score);
            }
            else
            {
                thuneeMultiplayerMatchState.incrementTeamTwoBallCards(score);
            }
        }



        /// <summary>
        /// Indexing the Dictionary throws KeyNotFoundException when currentPlayer is not one of the
        /// four seat names.
        /// </summary>
        public static string getPlayerLocationOnScreen(string currentPlayer, string myParticpantId, List<Participant> thuneePlayers)
        {
            Dictionary<string, string> map = getPlayerToLocationOfPlayerOnScreenMapper(myParticpantId, thuneePlayers);
            string location = map[currentPlayer];
            return location;
        }

        /// <summary>
        /// Does nothing until four cards are played. It then archives the round's cards under the
        /// current round number before clearing them, and increments the round afterwards. Doing
        /// these steps in another order would file the cards under the wrong round or archive an
        /// empty round.
        /// </summary>
        public static void processingThuneeCallRound(ThuneeMatchState thuneeMatchState, ThuneeGameState thuneeGameState)
        {
            if (thuneeGameState.getCardsPlayedInRoundCounter() == 4)
            {
                thuneeGameState.setCardsPlayedInRoundCounter(0);
                thuneeGameState.setRoundToCardMapperKeyValue(thuneeGameState.getRoundCounter(), thuneeGameState.getCardsPlayedInRound());
                thuneeGameState.initialiseCardsPlayedInRound();
                thuneeGameState.incrementRoundCounter();
            }
        }

    }
}
