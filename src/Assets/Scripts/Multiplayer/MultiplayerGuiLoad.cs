using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Multiplayer
{
    /*
     * Sets up the multiplayer table for the players in the room: each player's name on the label of his place on
     * this screen, the avatars of the places that have a player, the labels of the two ball-card piles (team 1's
     * pile is the lower one), the back of the trump card and the exit dialog.
     */
    public class MultiplayerGuiLoad : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before any display method runs, because each of them reads it.
        /// setupGuiScreen sets it through the property just before calling them.
        /// </summary>
        public static List<Participant> initialListOfThuneePlayersConnected;

        public static List<Participant> InitialListOfThuneePlayersConnected
        {
            set { initialListOfThuneePlayersConnected = value; }
        }

        /// <summary>
        /// The locations are worked out from this device's own participant, so the same player
        /// lands on a different label on each device.
        /// </summary>
        private static Dictionary<string, string> getPlayerToLocationOfPlayerOnMyScreen()
        {
            return MultiplayerRulesEngine.getPlayerToLocationOfPlayerOnScreenMapper(ThuneeMultiplayerManager.GetSelf().ParticipantId, initialListOfThuneePlayersConnected);
        }

        public void displayThuneePlayerNamesOnRespectiveLabels()
        {
            Dictionary<string, string> playerToLocation = getPlayerToLocationOfPlayerOnMyScreen();
            // Every participant needs an entry in the location map, or the dictionary indexer
            // throws KeyNotFoundException. The tag is the location plus "_Name", for example
            // "Top_Player_Name".
            foreach (Participant participant in initialListOfThuneePlayersConnected)
            {
                string player = MultiplayerRulesEngine.getPlayerByParticipantId(participant.ParticipantId, initialListOfThuneePlayersConnected);
                GameObject.FindGameObjectWithTag(playerToLocation[player] + "_Name").GetComponent<Text>().text = participant.DisplayName;
            }
        }

        public void displayThuneePlayerAvatars()
        {
            Dictionary<string, string> playerToLocation = getPlayerToLocationOfPlayerOnMyScreen();
            // This walks the locations rather than the participants. A location whose player has
            // no participant gets its avatar hidden instead of left showing.
            foreach (string player in playerToLocation.Keys)
            {
                GameObject.FindGameObjectWithTag(playerToLocation[player] + "_Avatar").GetComponent<Image>().enabled =
                    MultiplayerRulesEngine.getParticipantByPlayer(player, initialListOfThuneePlayersConnected) != null;
            }
        }

        public void displayLabelForTeamBallCards()
        {
            // The labels are relative to this device: on a Team_2 device the lower pile reads
            // "Opponents" and the upper one "Your team".
            string myTeam = MultiplayerRulesEngine.getMyTeamName(ThuneeMultiplayerManager.GetSelf().ParticipantId, initialListOfThuneePlayersConnected);
            GameObject.FindGameObjectWithTag("Team1_BallCards_Label").GetComponent<Text>().text = "Team_1".Equals(myTeam) ? "Your team" : "Opponents";
            GameObject.FindGameObjectWithTag("Team2_BallCards_Label").GetComponent<Text>().text = "Team_2".Equals(myTeam) ? "Your team" : "Opponents";
        }

        public void displayTrumpCardBack()
        {
            GameObject.FindGameObjectWithTag("CardSelectedForTrump").GetComponent<SpriteRenderer>().sprite = MultiplayerGuiScript.myCardBackSprite;
        }

        public void switchExitDialogBox(bool showExitDialog)
        {
            GameObject.FindGameObjectWithTag("ExitDialogCanvas").GetComponent<Canvas>().enabled = showExitDialog;
        }
    }
}
