using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace Assets.Scripts.Multiplayer
{
    /*
     * Sets up the multiplayer table's labels, avatars, trump card back and exit dialog for the players in the room.
     */
    public class MultiplayerGuiLoad : MonoBehaviour
    {
        private const string GUI_LOAD_ISSUE = "MultiplayerGuiLoad is issue #6";

        public static List<Participant> initialListOfThuneePlayersConnected;

        public static List<Participant> InitialListOfThuneePlayersConnected
        {
            get { return initialListOfThuneePlayersConnected; }
            set { initialListOfThuneePlayersConnected = value; }
        }

        public void displayThuneePlayerNamesOnRespectiveLabels() { throw new NotImplementedException(GUI_LOAD_ISSUE); }
        public void displayThuneePlayerAvatars() { throw new NotImplementedException(GUI_LOAD_ISSUE); }
        public void displayLabelForTeamBallCards() { throw new NotImplementedException(GUI_LOAD_ISSUE); }
        public void displayTrumpCardBack() { throw new NotImplementedException(GUI_LOAD_ISSUE); }
        public void switchExitDialogBox(bool showExitDialog) { throw new NotImplementedException(GUI_LOAD_ISSUE); }
    }
}
