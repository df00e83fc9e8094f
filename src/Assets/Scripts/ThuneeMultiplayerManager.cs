/*
 * Runs one device's side of a four-player Thunee room on Google Play Games real-time multiplayer.
 * It creates or joins the room, tracks a small lifecycle state, ends the game when anyone leaves,
 * and turns game events into compact byte packets and back. AcceptFromInbox, AcceptInvitation and
 * CreateWithInvitationScreen each put a new manager on a new GameObject, store it as Instance, and
 * hand it to the platform as the room listener; the platform's callbacks then drive gameState and
 * the status bar. Incoming packets are dispatched on their first byte to small handlers, which
 * decode the remaining bytes through MultiplayerMessageMapper tables and call the static
 * MultiplayerGuiScript. The outgoing messageOut methods build the same byte layouts: many act only
 * on the host, and clients send their decisions to the host.
 */
using Assets.Scripts.Networking;
using GooglePlayGames;
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Multiplayer
{
    /// <summary>
    /// Being a MonoBehaviour gives the manager Update and coroutines, which the departure flow
    /// needs. Implementing RealTimeMultiplayerListener lets the same object receive the room
    /// callbacks below. Most members are static and read shared GUI state, so they work whether or
    /// not Instance is set.
    /// </summary>
    public class ThuneeMultiplayerManager : MonoBehaviour, RealTimeMultiplayerListener
    {
        /// <summary>
        /// Holds the last percentage reported by OnRoomSetupProgress. Nothing in this class reads
        /// it back.
        /// </summary>
        private float mRoomSetupProgress = 0.0f;
        /// <summary>
        /// Set by the static join and create methods and cleared on the paths that return to the
        /// main menu. Between games Instance is null, and Update then skips its state switch.
        /// </summary>
        private static ThuneeMultiplayerManager thuneeMultiplayerManagerInstance = null;
        /// <summary>
        /// Passed as both minimum and maximum opponents to CreateWithInvitationScreen, so a room
        /// has exactly three other players, four in total.
        /// </summary>
        private const int MinOpponents = 3;
        private const int MaxOpponents = 3;
        private const int GameVariant = 0;
        /// <summary>
        /// Static, so the state outlives a particular manager instance and is readable through
        /// State without one. OnRoomConnected, OnLeftRoom, Update and the abort coroutine write it.
        /// </summary>
        private static GameState gameState = GameState.SettingUp;
        /// <summary>
        /// Filled from GetSelf in OnRoomConnected. The static methods call GetSelf directly instead
        /// of reading this field.
        /// </summary>
        private string mMyParticipantId = string.Empty;
        /// <summary>
        /// OnPeersConnected adds every participant id it is given. A HashSet ignores an id that is
        /// added a second time.
        /// </summary>
        private HashSet<string> mGotFinalScore = new HashSet<string>();
        private Dictionary<string, int> mTeamScore = new Dictionary<string, int>();
        /// <summary>
        /// Guards OnRoomSetupProgress so ShowWaitingRoomUI is requested once per manager instance,
        /// however many progress callbacks arrive.
        /// </summary>
        private bool processed = false;
        /// <summary>
        /// Static flag set by forceAbort and consumed by Update. The platform callback only marks
        /// the abort, and the coroutine that leaves the room is started from Update on the manager.
        /// </summary>
        private static bool abortGame = false;
        /// <summary>
        /// With a private constructor, outside code cannot build the component with new. The static
        /// entry methods create it through AddComponent on a fresh GameObject instead.
        /// </summary>
        private ThuneeMultiplayerManager()
        {
        }
        /// <summary>
        /// Returns whatever the static field currently holds. It is null before any join or create
        /// call and again after either menu-return path clears it.
        /// </summary>
        public static ThuneeMultiplayerManager Instance
        {
            get
            {
                return ThuneeMultiplayerManager.thuneeMultiplayerManagerInstance;
            }
        }
        /// <summary>
        /// Update acts only on Aborted. SetupFailed is assigned by OnRoomConnected but is only
        /// exposed through State.
        /// </summary>
        public enum GameState
        {
            SettingUp = 0,
            Playing = 1,
            Finished = 2,
            SetupFailed = 3,
            Aborted = 4
        }
        public static GameState State
        {
            get { return gameState; }
        }

        /// <summary>
        /// Stops the device screen from dimming or sleeping while a real-time game is running.
        /// </summary>
        void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        // Update is called once per frame
        void Update()
        {
            // The Aborted switch runs only while a manager is registered as Instance.
            if (Instance != null)
            {
                switch (State)
                {
                    case GameState.Aborted:
                        // Finished is assigned before LeaveRoom runs. When the left-room callback
                        // arrives, OnLeftRoom then sees Finished and does not mark the game
                        // Aborted again. Clearing the instance before the scene load means the
                        // next join starts from a fresh manager.
                        gameState = GameState.Finished;
                        UpdateInfoLog("Aborting Game");
                        thuneeMultiplayerManagerInstance = null;
                        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
                        SceneManager.LoadScene("Main Menu");
                        break;
                }
            }

            // This check sits outside the Instance test, so a pending abort is still handled after
            // Instance has been cleared.
            if (abortGame)
            {
                UpdateInfoLog("abortGame L92");
                // The flag is reset before the coroutine starts, so one coroutine is started per
                // raised flag. If several peers drop in one callback, they still lead to a single
                // delayed exit.
                abortGame = false;
                UpdateInfoLog("abortGame L94");
                // Twenty seconds pass between the departure notice and leaving the room, so the
                // status text set by forceAbort stays visible to the remaining players.
                StartCoroutine(yieldBeforeAbortingGame(20));
                UpdateInfoLog("abortGame L96");
            }

        }
        /// <summary>
        /// Checks InvitationManager for a pending invitation and joins it. It returns quietly when
        /// no InvitationManager exists or no invitation is stored.
        /// </summary>
        public void UpdateInvitation()
        {
            if (InvitationManager.Instance == null) return;
            Invitation invitation = InvitationManager.Instance.Invitation;
            if (invitation != null)
            {
                MultiplayerGuiScript.StatusBarText.text = "Invitations to play have been received.";
                // The stored invitation is cleared before accepting, so a later call does not
                // accept the same invitation a second time.
                InvitationManager.Instance.Clear();
                // AcceptInvitation is static and creates a new manager on a new GameObject. That
                // new object, not the one running this method, becomes Instance and the room
                // listener.
                AcceptInvitation(invitation.InvitationId);
            }
        }
        /// <summary>
        /// Only asks the platform to leave the room. It does not touch gameState or Instance;
        /// OnLeftRoom and Update handle those once the platform reports the exit.
        /// </summary>
        public void CleanUp()
        {
            PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        }

        /// <summary>
        /// Platform callback during room creation. For example, a report of 50 shows "Room setup
        /// progress 50%" on the status bar.
        /// </summary>
        public void OnRoomSetupProgress(float percent)
        {
            mRoomSetupProgress = percent;
            MultiplayerGuiScript.StatusBarText.text = "Room setup progress " + percent + "%";
            // The first progress report opens the platform's waiting-room screen. Later reports
            // only refresh the status text.
            if (processed) return;
            processed = true;
            PlayGamesPlatform.Instance.RealTime.ShowWaitingRoomUI();
        }

        /// <summary>
        /// Platform callback reporting whether the room could be joined. Success moves the game to
        /// Playing and builds the board on this device; failure records SetupFailed.
        /// </summary>
        public void OnRoomConnected(bool success)
        {
            UpdateInfoLog("Entered OnRoomConnected");
            if (success)
            {
                // The state becomes Playing before the try block runs. If reading the participant
                // id or building the board throws, the game is still marked Playing, and the error
                // goes only to the log call.
                gameState = GameState.Playing;
                try
                {
                    MultiplayerGuiScript.StatusBarText.text = "Connected to Room.";
                    // Records this device's participant id for the game that is now starting.
                    mMyParticipantId = GetSelf().ParticipantId;
                    MultiplayerGuiScript.SetupThuneeBoard();
                }
                catch (Exception e)
                {
                    UpdateInfoLog("Get self Participation ID error!!!");
                    UpdateInfoLog(e.StackTrace);
                }
            }
            else
            {
                // Update has no case for SetupFailed, so this device stays in its current scene
                // until something else reads State.
                gameState = GameState.SetupFailed;
            }
        }

        /// <summary>
        /// Platform callback after this device leaves the room. Leaving is treated as an abort
        /// unless the game was already marked Finished, which Update sets before it leaves. Update
        /// then sends the player to the main menu on its next frame.
        /// </summary>
        public void OnLeftRoom()
        {
            if (gameState != GameState.Finished)
            {
                MultiplayerGuiScript.StatusBarText.text = "You have left the room.";
                gameState = GameState.Aborted;
            }
        }



        /// <summary>
        /// A participant leaving is handled the same way as a peer disconnecting: both go through
        /// forceAbort.
        /// </summary>
        public void OnParticipantLeft(Participant participant)
        {
            forceAbort(participant.ParticipantId);
        }

        /// <summary>
        /// Shows a countdown message, waits the given number of seconds, then leaves the room and
        /// loads the main menu. For example, 20 gives "Room will close in 20seconds." and a
        /// 20-second wait.
        /// </summary>
        private IEnumerator yieldBeforeAbortingGame(int seconds)
        {
            MultiplayerGuiScript.StatusBarText.text = "Room will close in " + seconds + "seconds.";
            yield return new WaitForSeconds(seconds);

            PlayGamesPlatform.Instance.RealTime.LeaveRoom();
            // Finished is assigned after LeaveRoom has been requested. OnLeftRoom only skips its
            // own abort handling if it runs after this line.
            gameState = GameState.Finished;
            thuneeMultiplayerManagerInstance = null;
            SceneManager.LoadScene("Main Menu");
        }

        /// <summary>
        /// Platform callback when peers join. Each id is stored in mGotFinalScore, and the status
        /// bar shows the size of this batch, not the room total. For example, ids for three peers
        /// show "3 peers have connected to the room.".
        /// </summary>
        public void OnPeersConnected(string[] participantIds)
        {
            UpdateInfoLog("Called OnPeersConnected before foreach.");
            foreach (string participantId in participantIds)
            {
                UpdateInfoLog("Called OnPeersConnected before foreach. Entered Foreach.");
                mGotFinalScore.Add(participantId);
                UpdateInfoLog(participantId + " peer connected to the room.");
            }

            MultiplayerGuiScript.StatusBarText.text = participantIds.Length + " peers have connected to the room.";
        }

        /// <summary>
        /// Platform callback when peers drop out. Every id in the batch goes through forceAbort, so
        /// a single disconnect ends the game for everyone still in the room.
        /// </summary>
        public void OnPeersDisconnected(string[] participantIds)
        {
            UpdateInfoLog("Before foreach statement in OnPeersDisconnected.");
            foreach (string participantId in participantIds)
            {
                UpdateInfoLog("Inside foreach statement in OnPeersDisconnected.");
                forceAbort(participantId);
            }
        }

        /// <summary>
        /// Announces who left, calls enableLightOnAvatar with red and false at that player's seat
        /// on this screen, and raises abortGame so Update starts the delayed exit. The seat is
        /// worked out in two steps: participant id to player slot, then slot to on-screen location
        /// relative to this device.
        /// </summary>
        private void forceAbort(string participantIdOfPlayerWhoLeft)
        {
            UpdateInfoLog("forceAbort L235 ");
            UpdateInfoLog("forceAbort ID L236: " + participantIdOfPlayerWhoLeft);
            // These lookups use MultiplayerGuiLoad.initialListOfThuneePlayersConnected, not the
            // live participant list that GetThuneePlayers queries.
            MultiplayerGuiScript.StatusBarText.text = MultiplayerRulesEngine.getParticipantByParticipantId(participantIdOfPlayerWhoLeft, MultiplayerGuiLoad.initialListOfThuneePlayersConnected).DisplayName + " has chosen to quit the game. Game has therefore aborted.";
            UpdateInfoLog("forceAbort L238");
            string playerWhoLeft = MultiplayerRulesEngine.getPlayerByParticipantId(participantIdOfPlayerWhoLeft, MultiplayerGuiLoad.initialListOfThuneePlayersConnected);
            UpdateInfoLog("forceAbort L243");
            // The seat is computed relative to GetSelf's id, because each device draws the table
            // from its own point of view.
            string playerLocationInMyScreen = MultiplayerRulesEngine.getPlayerLocationOnScreen(playerWhoLeft, GetSelf().ParticipantId, MultiplayerGuiLoad.initialListOfThuneePlayersConnected);
            UpdateInfoLog("forceAbort L244");
            MultiplayerGuiScript.enableLightOnAvatar(playerLocationInMyScreen, Color.red, false);
            UpdateInfoLog("forceAbort L247");
            // Only the flag is set here; the coroutine that leaves the room is started from
            // Update.
            abortGame = true;
            UpdateInfoLog("forceAbort L261");
        }

        /// <summary>
        /// Creates a fresh manager and registers it as both Instance and the listener before the
        /// platform's invitation inbox opens. Room callbacks from accepting an invitation there go
        /// to this object.
        /// </summary>
        public static void AcceptFromInbox()
        {
            thuneeMultiplayerManagerInstance = new GameObject("ThuneeMultiplayerManager").AddComponent<ThuneeMultiplayerManager>();
            PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(thuneeMultiplayerManagerInstance);
        }

        /// <summary>
        /// Joins a known invitation by id. The new manager replaces any previous Instance, because
        /// the static field is overwritten without checking it.
        /// </summary>
        public static void AcceptInvitation(string invitationId)
        {
            thuneeMultiplayerManagerInstance = new GameObject("ThuneeMultiplayerManager").AddComponent<ThuneeMultiplayerManager>();
            PlayGamesPlatform.Instance.RealTime.AcceptInvitation(invitationId, thuneeMultiplayerManagerInstance);
        }

        /// <summary>
        /// Starts a new room through the platform's invite screen. The fresh manager is registered
        /// before the request so it receives every setup callback.
        /// </summary>
        public static void CreateWithInvitationScreen()
        {
            thuneeMultiplayerManagerInstance = new GameObject("ThuneeMultiplayerManager").AddComponent<ThuneeMultiplayerManager>();
            // Opponents are fixed at three minimum and three maximum, so the room fills with
            // exactly four players. GameVariant 0 is passed to the platform unchanged.
            PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(MinOpponents, MaxOpponents, GameVariant, thuneeMultiplayerManagerInstance);
            // The waiting room is requested here and again on the first progress callback, which
            // uses the processed flag.
            PlayGamesPlatform.Instance.RealTime.ShowWaitingRoomUI();
        }

        #region static helper methods
        /// <summary>
        /// Its body is empty, so every message passed to it in this class, including the caught
        /// exception details, has no visible effect.
        /// </summary>
        public static void UpdateInfoLog(string message)
        {
        }

        /// <summary>
        /// Returns the platform's Participant for this device. forceAbort, isTheHost and the self
        /// checks compare its ParticipantId with others.
        /// </summary>
        public static Participant GetSelf()
        {
            return PlayGamesPlatform.Instance.RealTime.GetSelf();
        }

        /// <summary>
        /// Fetches the platform's list of connected participants on every call; nothing is cached
        /// between calls.
        /// </summary>
        public static List<Participant> GetThuneePlayers()
        {
            return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
        }

        /// <summary>
        /// Takes the connected list and removes this device's entry, which Remove matches through
        /// Participant.Equals. The result is the set of recipients that broadcasts are logged
        /// against for acknowledgements.
        /// </summary>
        public static List<Participant> GetOtherThuneePlayers()
        {
            List<Participant> participants = GetThuneePlayers();
            participants.Remove(GetSelf());
            return participants;
        }

        /// <summary>
        /// Scans the connected participants linearly and returns the first whose id matches, or
        /// null when none does. handleCardPlayedMessage reads DisplayName from the result; the
        /// dispatcher's try/catch absorbs the error if that result is null.
        /// </summary>
        public static Participant GetParticipantById(string id)
        {
            List<Participant> participants = GetThuneePlayers();
            foreach (Participant part in participants)
            {
                if (part.ParticipantId.Equals(id))
                {
                    return part;
                }
            }
            return null;
        }

        /// <summary>
        /// The host is whoever sits first in the connected participant list. Every device picks the
        /// same host only if they all see the list in the same order, and an empty list makes index
        /// 0 throw.
        /// </summary>
        public static bool isTheHost()
        {
            return GetThuneePlayers()[0].ParticipantId.Equals(GetSelf().ParticipantId);
        }
        /// <summary>
        /// Uses the same first-entry rule as isTheHost, so clients that send to this participant
        /// reach the device that considers itself host.
        /// </summary>
        public static Participant getTheHost()
        {
            return GetThuneePlayers()[0];
        }
        #endregion

        /// <summary>
        /// Decodes packets with the same branches as OnRealTimeMessageReceived, but it is static,
        /// so it can run without a live manager or platform callback. A change to the message
        /// protocol has to be made in both dispatchers.
        /// </summary>
        public static void OnRealTimeMessageReceivedMock(bool isReliable, string senderId, byte[] data)
        {
            UpdateInfoLog("Message Received.");
            // Byte 0 selects the message type, and the branches are tested in order until one
            // matches. A packet of unknown type falls through without effect. An empty packet
            // throws at data[0] before any branch is chosen.
            if (data[0].Equals(MultiplayerMessageMapper.PASS_CARD_MESSAGE))
            {
                UpdateInfoLog("Pass Card message received.");
                handleCardPassedMessage(senderId, data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.TEXT_MESSAGE))
            {
                UpdateInfoLog("Text message received.");
            }
            else if (data[0].Equals(MultiplayerMessageMapper.PLAY_CARD_MESSAGE))
            {
                UpdateInfoLog("Play Card message received.");
                /* Message Format
                 * Byte[1] => Card;
                 */
                try
                {
                    // This is the only branch with its own try/catch; errors from the other
                    // handlers propagate to the caller.
                    handleCardPlayedMessage(senderId, data);
                }
                catch(Exception e)
                {
                    UpdateInfoLog("Error stacktrace: " + e.StackTrace);
                    UpdateInfoLog("Error message: " + e.Message);
                }
            }
            else if (data[0].Equals(MultiplayerMessageMapper.WINNING_PLAYER_AND_CARDS_MESSAGE))
            {
                UpdateInfoLog("Player with winning hand message received.");
                /* Message Format
                 * Byte[0] => Message Type: WINNING_PLAYER_AND_CARDS_MESSAGE
                 * Byte[1] => Player with the Winning Hand: Team_1_Player_1, Team_1_Player_2, Team_2_Player_1 or Team_2_Player_2
                 * Byte[2] => First Card Played
                 * Byte[3] => Second Card Played
                 * Byte[4] => Third Card Played
                 * Byte[5] => Fourth Card Played
                 */
                handlePlayerWithWinningHand(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.CURRENT_PLAYER_MESSAGE))
            {
                UpdateInfoLog("Current player message received.");
                /* Message Format
                 * Byte[0] => CURRENT_PLAYER_MESSAGE, Byte[1] = Player; Byte [2] => Jodhi Called ? true : false; Byte [3] => Can Call Double ? true : false	
                 */
                handleCurrentPlayerMessage(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.WHO_IS_CURRENT_PLAYER_MESSAGE))
            {
                UpdateInfoLog("Ping current player message received.");
                /* Message Format
                 * Byte[0] => Message Type: WHO_IS_CURRENT_PLAYER_MESSAGE
                 */
                //Host now sends out a message with the id of the current player
                messageOut_WhoCurrentPlayerIs();
            }
            else if (data[0].Equals(MultiplayerMessageMapper.UPDATE_BALL_CARDS_MESSAGE))
            {
                UpdateInfoLog("Update Ball Cards message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.UPDATE_BALL_CARDS_MESSAGE 
                 * Byte[1] => Team Update for the Ball Cards: => Team_1 or Team_2
                 * Byte[2] => Integer to identify how many ball cards to show/hide: 0,1,2,3,4
                 */
                handleUpdateBallCardsMessage(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.TRUMP_CARD_UDPATE_MESSAGE))
            {
                UpdateInfoLog("Update for card selected for Trump message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.TRUMP_CARD_UDPATE_MESSAGE 
                 * Byte[1] => Player that has the Trump Card: => Team_1_Player_1, Team_1_Player_2, Team_2_Player_1 or Team_2_Player_2
                 * Byte[2] => Card to be shown to other 3 players: => MultiplayerMessageMapper.card_10_d, MultiplayerMessageMapper.card_10_c, MultiplayerMessageMapper.card_10_h, MultiplayerMessageMapper.card_10_s, MultiplayerMessageMapper.card_j_d, MultiplayerMessageMapper.card_j_c, MultiplayerMessageMapper.card_j_h, MultiplayerMessageMapper.card_j_s
                 */
                handleTrumpCardSelectedMessage(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.DISPLAY_DEALER_CHIP))
            {
                UpdateInfoLog("Display Dealer Chip message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.DISPLAY_DEALER_CHIP 
                 * Byte[1] => Player: => Team_1_Player_1, Team_1_Player_2, Team_2_Player_1 or Team_2_Player_2
                 */
                handleDisplayDealerChip(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.DO_I_WANT_TO_CALL_FOR_TRUMP_MESSAGE))
            {
                UpdateInfoLog("Do I want to call for trump message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.DO_I_WANT_TO_CALL_FOR_TRUMP_MESSAGE 
                 * Byte[1] => Choice: => yes, no
                 */
                handleCallForTrump(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.CALL_TO_TRUMP_DECISION_MESSAGE))
            {
                UpdateInfoLog("Call to Trump/Khanuck/Double/Thunee decision message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.CALL_TO_TRUMP_DECISION_MESSAGE 
                 * Byte[1] => Choice: => yes, no
                 */
                handleCallDecision(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.ALLOW_THE_PLAYING_OF_CARDS_MESSAGE))
            {
                UpdateInfoLog("Allow the playing of cards message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.ALLOW_THE_PLAYING_OF_CARDS_MESSAGE 
                 */
                MultiplayerGuiScript.canPlayCard = true;
            }
            else if (data[0].Equals(MultiplayerMessageMapper.TRUMP_CALL_OUT_TO_SPEECH_BUBBLE))
            {
                UpdateInfoLog("Call out to Speech Bubble for Trump values message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.TRUMP_CALL_OUT_TO_SPEECH_BUBBLE 
                 * Byte[1] => Player: 
                 */
                handleTrumpCallOutToSpeechBubble(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.BRING_UP_TRUMP_SELECTION_SCREEN))
            {
                UpdateInfoLog("Bring up trump selection screen message received.");
                MultiplayerGuiScript.showTrumpSelectionScreen();
            }
            else if (data[0].Equals(MultiplayerMessageMapper.JODHIS_CALLED))
            {
                UpdateInfoLog("Bring up trump selection screen message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.JODHIS_CALLED 
                 * Byte[1] => Jodhi chosen
                 * Byte[2] => Player
                 */
                handleJodhisCalled(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.DOUBLE_CALL_MESSAGE))
            {
                UpdateInfoLog("Double Call message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.DOUBLE_CALL_MESSAGE
                 * Byte[1] => Player
                 */
                handleDoubleCalled(data);
            }
            else if (data[0]
            .Equals(MultiplayerMessageMapper.KHANUCK_CALL_MESSAGE))
            {
                UpdateInfoLog("Khanuck Call message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.KHANUCK_CALL_MESSAGE
                 * Byte[1] => Player
                 */
                handleKhanuckCalled(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.CALL_THUNEE_CHECK_MESSAGE))
            {
                UpdateInfoLog("Call Thunee Check message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.CALL_THUNEE_CHECK_MESSAGE
                 */
                MultiplayerGuiScript.activateCallThuneeButton();
            }
            else if (data[0].Equals(MultiplayerMessageMapper.TRUMP_CALL_SPEECH_BUBBLE))
            {
                UpdateInfoLog("Call out to Speech Bubble for Trump values message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.TRUMP_CALL_SPEECH_BUBBLE
                 * Byte[1] => Player:
                 * Byte[2] => Choice
                 */
                handleCallOutToSpeechBubble(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.DEACTIVATE_GENERIC_BUTTONS_MESSAGE))
            {
                UpdateInfoLog("Deactivate generic buttons message received.");
                MultiplayerGuiScript.deactivateGenericButtonCanvas();
            }
            else if (data[0].Equals(MultiplayerMessageMapper.CALL_TO_THUNEE))
            {
                UpdateInfoLog("Call Thunee decision message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.CALL_TO_THUNEE
                 * Byte[1] => Player:
                 */
                handleThuneeCalled(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.GAME_STATUS))
            {
                UpdateInfoLog("Game status message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.GAME_STATUS
                 * Byte[1] => StatusMessage:
                 */
                MultiplayerGuiScript.updateStatusText(data[1]);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.TRUMP_CARD_UPDATE_WHEN_CALLING_THUNEE_MESSAGE))
            {
                UpdateInfoLog("Update for card selected for Trump message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.TRUMP_CARD_UPDATE_WHEN_CALLING_THUNEE_MESSAGE
                 * Byte[1] => Player that has the Trump Card: => Team_1_Player_1, Team_1_Player_2, Team_2_Player_1 or Team_2_Player_2
                 * Byte[2] => Card to be shown : => 
                 */
                handleUpdateCardSelectedForTrumpWhenCallingThuneeMessage(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.CLEAR_CARDS_MESSAGE))
            {
                UpdateInfoLog("Clear text and cards message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.CLEAR_CARDS_MESSAGE
                 */
                handleClearCardsMessage();
            }
            else if (data[0].Equals(MultiplayerMessageMapper.FOUR_BALL_CLAIM))
            {
                UpdateInfoLog("Four-ball claim message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.FOUR_BALL_CLAIM
                 * Byte[1] => playerID
                 */
                String player = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];
                MultiplayerGuiScript.handleFourBallClaim(player);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.ACKNOWLEDGE_MESSAGE))
            {
                UpdateInfoLog("ACKNOWLEDGE_MESSAGE message received.");
                /*
                 * We send out a packet with the message id back to the person who sent this message
                 */
                double messageId = BitConverter.ToDouble(data, 1);
                // The reply is the same length as the request, and only its first nine bytes are
                // written. For a nine-byte request, the reply is the type byte followed by the
                // same eight id bytes.
                byte[] messagePacket = new byte[data.Length];
                messagePacket[0] = MultiplayerMessageMapper.MESSAGE_ACKNOWLEDGED;
                byte[] messageIdBytes = BitConverter.GetBytes(messageId);
                Buffer.BlockCopy(messageIdBytes, 0, messagePacket, 1, messageIdBytes.Length);
                // Sent straight back to the sender through sendMessageToParticipant, which adds no
                // tracking entry, so an acknowledgement is not itself awaiting acknowledgement.
                sendMessageToParticipant(GetParticipantById(senderId), messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.MESSAGE_ACKNOWLEDGED))
            {
                UpdateInfoLog("MESSAGE_ACKNOWLEDGED message received.");
                // Marks this sender's copy of the message with this id as acknowledged, matching
                // the entry recorded when sendMessageToAll logged it per recipient.
                double messageId = BitConverter.ToDouble(data, 1);
                MultiplayerGuiScript.multiplayerMessageHelper.updateRecipientAckStatus(senderId, messageId, true);
            }
            else if(data[0].Equals(MultiplayerMessageMapper.EMOJI_MESSAGE))
            {
                UpdateInfoLog("EMOJI_MESSAGE message received.");
                handleEmojiMessage(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.PLAY_AGAIN_DECISION)){
                UpdateInfoLog("PLAY_AGAIN_DECISION message received.");
                handlePlayAgainDecision(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.SETUP_THUNEE_BOARD))
            {
                UpdateInfoLog("SETUP_THUNEE_BOARD message received.");
                MultiplayerGuiScript.SetupThuneeBoard();
            }
        }
        /// <summary>
        /// Platform callback for every packet received by this device. isReliable is not checked;
        /// byte 0 alone picks the branch, and later bytes follow the layout described in each
        /// branch.
        /// </summary>
        public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
        {
            UpdateInfoLog("Message Received.");
            // Branches are tested in order until one matches byte 0. A type with no branch is
            // ignored, and an empty packet throws at the first index.
            if (data[0].Equals(MultiplayerMessageMapper.PASS_CARD_MESSAGE))
            {
                UpdateInfoLog("Pass Card message received.");
                // The whole packet, type byte included, goes to convertCardsReceivedFromHost.
                handleCardPassedMessage(senderId, data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.TEXT_MESSAGE))
            {
                UpdateInfoLog("Text message received.");
            }
            else if (data[0].Equals(MultiplayerMessageMapper.PLAY_CARD_MESSAGE))
            {
                UpdateInfoLog("Play Card message received.");
                /* Message Format
                 * Byte[1] => Card;
                 */
                try
                {
                    // Wrapped so that an unknown sender or card byte is only passed to the log,
                    // without stopping the callback.
                    handleCardPlayedMessage(senderId, data);
                }
                catch(Exception e)
                {
                    UpdateInfoLog("Error stacktrace: " + e.StackTrace);
                    UpdateInfoLog("Error message: " + e.Message);
                }
            }
            else if (data[0].Equals(MultiplayerMessageMapper.WINNING_PLAYER_AND_CARDS_MESSAGE))
            {
                UpdateInfoLog("Player with winning hand message received.");
                /* Message Format
                 * Byte[0] => Message Type: WINNING_PLAYER_AND_CARDS_MESSAGE
                 * Byte[1] => Player with the Winning Hand: Team_1_Player_1, Team_1_Player_2, Team_2_Player_1 or Team_2_Player_2
                 * Byte[2] => First Card Played
                 * Byte[3] => Second Card Played
                 * Byte[4] => Third Card Played
                 * Byte[5] => Fourth Card Played
                 */
                handlePlayerWithWinningHand(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.CURRENT_PLAYER_MESSAGE))
            {
                UpdateInfoLog("Current player message received.");
                /* Message Format
                 * Byte[0] => CURRENT_PLAYER_MESSAGE, Byte[1] = Player; Byte [2] => Jodhi Called ? true : false; Byte [3] => Can Call Double ? true : false	
                 */
                handleCurrentPlayerMessage(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.WHO_IS_CURRENT_PLAYER_MESSAGE))
            {
                UpdateInfoLog("Ping current player message received.");
                /* Message Format
                 * Byte[0] => Message Type: WHO_IS_CURRENT_PLAYER_MESSAGE
                 */
                //Host now sends out a message with the id of the current player
                messageOut_WhoCurrentPlayerIs();
            }
            else if (data[0].Equals(MultiplayerMessageMapper.UPDATE_BALL_CARDS_MESSAGE))
            {
                UpdateInfoLog("Update Ball Cards message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.UPDATE_BALL_CARDS_MESSAGE 
                 * Byte[1] => Team Update for the Ball Cards: => Team_1 or Team_2
                 * Byte[2] => Integer to identify how many ball cards to show/hide: 0,1,2,3,4
                 */
                handleUpdateBallCardsMessage(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.TRUMP_CARD_UDPATE_MESSAGE))
            {
                UpdateInfoLog("Update for card selected for Trump message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.TRUMP_CARD_UDPATE_MESSAGE 
                 * Byte[1] => Player that has the Trump Card: => Team_1_Player_1, Team_1_Player_2, Team_2_Player_1 or Team_2_Player_2
                 * Byte[2] => Card to be shown to other 3 players: => MultiplayerMessageMapper.card_10_d, MultiplayerMessageMapper.card_10_c, MultiplayerMessageMapper.card_10_h, MultiplayerMessageMapper.card_10_s, MultiplayerMessageMapper.card_j_d, MultiplayerMessageMapper.card_j_c, MultiplayerMessageMapper.card_j_h, MultiplayerMessageMapper.card_j_s
                 */
                handleTrumpCardSelectedMessage(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.DISPLAY_DEALER_CHIP))
            {
                UpdateInfoLog("Display Dealer Chip message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.DISPLAY_DEALER_CHIP 
                 * Byte[1] => Player: => Team_1_Player_1, Team_1_Player_2, Team_2_Player_1 or Team_2_Player_2
                 */
                handleDisplayDealerChip(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.DO_I_WANT_TO_CALL_FOR_TRUMP_MESSAGE))
            {
                UpdateInfoLog("Do I want to call for trump message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.DO_I_WANT_TO_CALL_FOR_TRUMP_MESSAGE 
                 * Byte[1] => Choice: => yes, no
                 */
                handleCallForTrump(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.CALL_TO_TRUMP_DECISION_MESSAGE))
            {
                UpdateInfoLog("Call to Trump/Khanuck/Double/Thunee decision message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.CALL_TO_TRUMP_DECISION_MESSAGE 
                 * Byte[1] => Choice: => yes, no
                 */
                handleCallDecision(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.ALLOW_THE_PLAYING_OF_CARDS_MESSAGE))
            {
                UpdateInfoLog("Allow the playing of cards message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.ALLOW_THE_PLAYING_OF_CARDS_MESSAGE 
                 */
                MultiplayerGuiScript.canPlayCard = true;
            }
            else if (data[0].Equals(MultiplayerMessageMapper.TRUMP_CALL_OUT_TO_SPEECH_BUBBLE))
            {
                UpdateInfoLog("Call out to Speech Bubble for Trump values message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.TRUMP_CALL_OUT_TO_SPEECH_BUBBLE 
                 * Byte[1] => Player: 
                 */
                handleTrumpCallOutToSpeechBubble(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.BRING_UP_TRUMP_SELECTION_SCREEN))
            {
                UpdateInfoLog("Bring up trump selection screen message received.");
                MultiplayerGuiScript.showTrumpSelectionScreen();
            }
            else if (data[0].Equals(MultiplayerMessageMapper.JODHIS_CALLED))
            {
                UpdateInfoLog("Bring up trump selection screen message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.JODHIS_CALLED 
                 * Byte[1] => Jodhi chosen
                 * Byte[2] => Player
                 */
                handleJodhisCalled(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.DOUBLE_CALL_MESSAGE))
            {
                UpdateInfoLog("Double Call message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.DOUBLE_CALL_MESSAGE
                 * Byte[1] => Player
                 */
                handleDoubleCalled(data);
            }
            else if (data[0]
            .Equals(MultiplayerMessageMapper.KHANUCK_CALL_MESSAGE))
            {
                UpdateInfoLog("Khanuck Call message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.KHANUCK_CALL_MESSAGE
                 * Byte[1] => Player
                 */
                handleKhanuckCalled(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.CALL_THUNEE_CHECK_MESSAGE))
            {
                UpdateInfoLog("Call Thunee Check message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.CALL_THUNEE_CHECK_MESSAGE
                 */
                MultiplayerGuiScript.activateCallThuneeButton();
            }
            else if (data[0].Equals(MultiplayerMessageMapper.TRUMP_CALL_SPEECH_BUBBLE))
            {
                UpdateInfoLog("Call out to Speech Bubble for Trump values message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.TRUMP_CALL_SPEECH_BUBBLE
                 * Byte[1] => Player:
                 * Byte[2] => Choice
                 */
                handleCallOutToSpeechBubble(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.DEACTIVATE_GENERIC_BUTTONS_MESSAGE))
            {
                UpdateInfoLog("Deactivate generic buttons message received.");
                MultiplayerGuiScript.deactivateGenericButtonCanvas();
            }
            else if (data[0].Equals(MultiplayerMessageMapper.CALL_TO_THUNEE))
            {
                UpdateInfoLog("Call Thunee decision message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.CALL_TO_THUNEE
                 * Byte[1] => Player:
                 */
                handleThuneeCalled(data);
            }else if (data[0].Equals(MultiplayerMessageMapper.GAME_STATUS))
            {
                UpdateInfoLog("Game status message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.GAME_STATUS
                 * Byte[1] => StatusMessage:
                 */
                MultiplayerGuiScript.updateStatusText(data[1]);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.TRUMP_CARD_UPDATE_WHEN_CALLING_THUNEE_MESSAGE))
            {
                UpdateInfoLog("Update for card selected for Trump message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.TRUMP_CARD_UPDATE_WHEN_CALLING_THUNEE_MESSAGE
                 * Byte[1] => Player that has the Trump Card: => Team_1_Player_1, Team_1_Player_2, Team_2_Player_1 or Team_2_Player_2
                 * Byte[2] => Card to be shown : => 
                 */
                handleUpdateCardSelectedForTrumpWhenCallingThuneeMessage(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.CLEAR_CARDS_MESSAGE))
            {
                UpdateInfoLog("Clear text and cards message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.CLEAR_CARDS_MESSAGE
                 */
                handleClearCardsMessage();
            }
            else if (data[0].Equals(MultiplayerMessageMapper.FOUR_BALL_CLAIM))
            {
                UpdateInfoLog("Four-ball claim message received.");
                /* Message Format
                 * Byte[0] => MultiplayerMessageMapper.FOUR_BALL_CLAIM
                 * Byte[1] => playerID
                 */
                String player = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];
                MultiplayerGuiScript.handleFourBallClaim(player);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.ACKNOWLEDGE_MESSAGE))
            {
                UpdateInfoLog("ACKNOWLEDGE_MESSAGE message received.");
                /*
                 * We send out a packet with the message id back to the person who sent this message
                 */
                double messageId = BitConverter.ToDouble(data, 1);
                // The reply copies the request's length. Bytes 1 to 8 receive the id and anything
                // after them stays zero.
                byte[] messagePacket = new byte[data.Length];
                messagePacket[0] = MultiplayerMessageMapper.MESSAGE_ACKNOWLEDGED;
                byte[] messageIdBytes = BitConverter.GetBytes(messageId);
                Buffer.BlockCopy(messageIdBytes, 0, messagePacket, 1, messageIdBytes.Length);
                // The acknowledgement goes back to the sender with GetParticipantById, not to the
                // whole room.
                sendMessageToParticipant(GetParticipantById(senderId), messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.MESSAGE_ACKNOWLEDGED))
            {
                UpdateInfoLog("MESSAGE_ACKNOWLEDGED message received.");
                // Uses the same eight-byte id the sender logged, so the helper can match this
                // acknowledgement to that recipient's pending entry.
                double messageId = BitConverter.ToDouble(data, 1);
                MultiplayerGuiScript.multiplayerMessageHelper.updateRecipientAckStatus(senderId, messageId, true);
            }
            else if(data[0].Equals(MultiplayerMessageMapper.EMOJI_MESSAGE))
            {
                UpdateInfoLog("EMOJI_MESSAGE message received.");
                handleEmojiMessage(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.PLAY_AGAIN_DECISION)){
                UpdateInfoLog("PLAY_AGAIN_DECISION message received.");
                handlePlayAgainDecision(data);
            }
            else if (data[0].Equals(MultiplayerMessageMapper.SETUP_THUNEE_BOARD))
            {
                UpdateInfoLog("SETUP_THUNEE_BOARD message received.");
                // Builds the board on this device in response to the host's broadcast from
                // messageOutToAll_SetupThuneeBoard.
                MultiplayerGuiScript.SetupThuneeBoard();
            }
        }

        /// <summary>
        /// Byte 1 names the player holding the trump card and byte 2 the card. Each is cast to its
        /// mapper enum and turned into the strings that displayTrumpSelected expects.
        /// </summary>
        private static void handleTrumpCardSelectedMessage(byte[] data)
        {
            String cardPlayerPositionWithTrump = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];
            String trumpCardSelected = MultiplayerMessageMapper.cardByteToStringMapper[(MultiplayerMessageMapper.CARD_OPTIONS)data[2]];

            MultiplayerGuiScript.displayTrumpSelected(cardPlayerPositionWithTrump, trumpCardSelected);
        }

        /// <summary>
        /// Same layout as the trump-card update: byte 1 is the player and byte 2 the card. This
        /// version drives the GUI path used when Thunee has been called.
        /// </summary>
        private static void handleUpdateCardSelectedForTrumpWhenCallingThuneeMessage(byte[] data)
        {
            String cardPlayerPositionWithTrump = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];
            String trumpCardSelected = MultiplayerMessageMapper.cardByteToStringMapper[(MultiplayerMessageMapper.CARD_OPTIONS)data[2]];
            MultiplayerGuiScript.updateTrumpCardWhenPlayerCalledThunee(cardPlayerPositionWithTrump, trumpCardSelected);
        }
        /// <summary>
        /// Byte 1 is cast through the MESSAGE enum to find the team name, and byte 2 through
        /// INT_VALUES to get the count. For example, a count of 2 for a team realigns and then
        /// updates that team's ball cards to 2, in that order.
        /// </summary>
        private static void handleUpdateBallCardsMessage(byte[] data)
        {
            String team = MultiplayerMessageMapper.messageByteToTeamMapper[(MultiplayerMessageMapper.MESSAGE)data[1]];
            int newScore = MultiplayerMessageMapper.byteToIntValueMapper[(MultiplayerMessageMapper.INT_VALUES)data[2]];
            MultiplayerGuiScript.reallignBallCards(newScore, team);
            MultiplayerGuiScript.updateTeamBallCards(newScore, team);
        }

        /// <summary>
        /// Reads a seven-byte packet. Byte 1 is the player, bytes 2 to 5 are booleans for Jodhi,
        /// Double, Khanuck and Thunee call mode, and byte 6 is the round counter. This matches the
        /// layout built by messageOut_WhoCurrentPlayerIs and messageOut_AnnounceWhoseTurnItIs, and
        /// a shorter packet throws on the missing index.
        /// </summary>
        private static void handleCurrentPlayerMessage(byte[] data)
        {
            String player = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];
            bool jodhiCalled = MultiplayerMessageMapper.messageByteToBooleanMapper[(MultiplayerMessageMapper.BOOLEAN_VALUE)data[2]];
            bool canDouble = MultiplayerMessageMapper.messageByteToBooleanMapper[(MultiplayerMessageMapper.BOOLEAN_VALUE)data[3]];
            bool canKhanuck = MultiplayerMessageMapper.messageByteToBooleanMapper[(MultiplayerMessageMapper.BOOLEAN_VALUE)data[4]];
            bool canCallThunee = MultiplayerMessageMapper.messageByteToBooleanMapper[(MultiplayerMessageMapper.BOOLEAN_VALUE)data[5]];
            int roundCounter = MultiplayerMessageMapper.byteToIntValueMapper[(MultiplayerMessageMapper.INT_VALUES)data[6]];

            MultiplayerGuiScript.UpdateTheCurrentPlayersTurn(player, jodhiCalled, canDouble, canKhanuck, canCallThunee, roundCounter);
            UpdateInfoLog(player + " is the current player.");
        }

        /// <summary>
        /// Byte 1 names the winner, and bytes 2 to 5 fill the four trick slots in order. The
        /// coroutine flag is set only after all four cards are stored.
        /// </summary>
        private static void handlePlayerWithWinningHand(byte[] data)
        {
            MultiplayerGuiScript.playerWithTheWinningCard = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];
            MultiplayerGuiScript.cardsPlayedInRound[0] = new Card(MultiplayerMessageMapper.cardByteToStringMapper[(MultiplayerMessageMapper.CARD_OPTIONS)data[2]]);
            MultiplayerGuiScript.cardsPlayedInRound[1] = new Card(MultiplayerMessageMapper.cardByteToStringMapper[(MultiplayerMessageMapper.CARD_OPTIONS)data[3]]);
            MultiplayerGuiScript.cardsPlayedInRound[2] = new Card(MultiplayerMessageMapper.cardByteToStringMapper[(MultiplayerMessageMapper.CARD_OPTIONS)data[4]]);
            MultiplayerGuiScript.cardsPlayedInRound[3] = new Card(MultiplayerMessageMapper.cardByteToStringMapper[(MultiplayerMessageMapper.CARD_OPTIONS)data[5]]);
            MultiplayerGuiScript.enableTranslateToWinningTeamCoroutine = true;
        }

        /// <summary>
        /// The card byte is mapped to a card name. The card is removed from the sender's displayed
        /// hand by participant id and then passed to the GUI's card-play state handling.
        /// </summary>
        private static void handleCardPlayedMessage(string senderId, byte[] data)
        {
            Participant senderInfo = GetParticipantById(senderId);
            Card card = new Card(MultiplayerMessageMapper.cardByteToStringMapper[(MultiplayerMessageMapper.CARD_OPTIONS)data[1]]);
            // senderInfo is null when the sender is not in the connected list; reading DisplayName
            // then throws into the dispatcher's catch.
            UpdateInfoLog(senderInfo.DisplayName + " played the " + card.getCardName());
            MultiplayerGuiScript.playCardFromHand(card.getCardName(), senderId);
            MultiplayerGuiScript.handlePlayingOfCardState(card);
        }

        /// <summary>
        /// Accepts a dealt hand from the host. The packet becomes MyCards, displayPlayersHand runs
        /// with 0 and 3, and card play is switched off until an allow message arrives. Any failure,
        /// such as an unknown sender, only reaches the log call.
        /// </summary>
        private static void handleCardPassedMessage(string senderId, byte[] data)
        {
            try
            {
                Participant senderInfo = GetParticipantById(senderId);
                UpdateInfoLog(senderInfo.DisplayName + " has sent cards.");
                MultiplayerGuiScript.MyCards = MultiplayerRulesEngine.convertCardsReceivedFromHost(data);
                MultiplayerGuiScript.displayPlayersHand(0, 3);
                MultiplayerGuiScript.canPlayCard = false;
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error stacktrace: " + e.StackTrace);
                UpdateInfoLog("Error message: " + e.Message);
            }
        }

        /// <summary>
        /// Byte 1 gives the dealer's player slot for the chip display.
        /// </summary>
        private static void handleDisplayDealerChip(byte[] data)
        {
            String player = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];

            MultiplayerGuiScript.displayDealerChip(player);
        }
        /// <summary>
        /// Byte 1 is a choice byte, decoded into the choice string that choiceForTrumpCall expects.
        /// </summary>
        public static void handleCallForTrump(byte[] data)
        {
            String choice = MultiplayerMessageMapper.messageByteToChoiceMapper[(MultiplayerMessageMapper.CHOICE)data[1]];

            MultiplayerGuiScript.choiceForTrumpCall(choice);
        }
        /// <summary>
        /// Used on the host when a client reports its decision through
        /// messageOutToHost_CallForTrumpDecision; byte 1 is decoded with the same choice table.
        /// </summary>
        public static void handleCallDecision(byte[] data)
        {
            String choice = MultiplayerMessageMapper.messageByteToChoiceMapper[(MultiplayerMessageMapper.CHOICE)data[1]];

            MultiplayerGuiScript.invokeCallDecision(choice);
        }
        /// <summary>
        /// Byte 1 is the player and byte 2 a trump-call value, turned back into the integer counter
        /// that messageOut_CallOutForTrumpSpeechBubble encoded.
        /// </summary>
        private static void handleTrumpCallOutToSpeechBubble(byte[] data)
        {
            String player = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];
            int trumpCallCounterValue = MultiplayerMessageMapper.messageByteToTrumpCallValuesMapper[(MultiplayerMessageMapper.TRUMP_CALL_VALUES)data[2]];

            MultiplayerGuiScript.callOutToSpeechBubble(player, trumpCallCounterValue);
        }
        /// <summary>
        /// Byte 1 is the player and byte 2 a choice byte, so the bubble text can only be a string
        /// the choice table knows.
        /// </summary>
        private static void handleCallOutToSpeechBubble(byte[] data)
        {
            String player = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];
            String message = MultiplayerMessageMapper.messageByteToChoiceMapper[(MultiplayerMessageMapper.CHOICE)data[2]];

            MultiplayerGuiScript.callOutToSpeechBubble(player, message);
        }

        /// <summary>
        /// The Jodhi value comes first and the player second, the reverse of most other packets,
        /// matching messageOut_JodhisCalled.
        /// </summary>
        private static void handleJodhisCalled(byte[] data)
        {
            String jodhiCalledStringValue = MultiplayerMessageMapper.messageByteToJodhiMapper[(MultiplayerMessageMapper.JODHI_CALL_VALUES)data[1]];
            String playerThatCalledJodhis = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[2]];
            MultiplayerGuiScript.updateJodhiCalled(jodhiCalledStringValue, playerThatCalledJodhis);
        }
        /// <summary>
        /// Byte 1 is the player who called Double, and the GUI records that call state.
        /// </summary>
        private static void handleDoubleCalled(byte[] data)
        {
            String playerThatCalledDouble = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];
            MultiplayerGuiScript.setDoubleCallState(playerThatCalledDouble);
        }
        /// <summary>
        /// Byte 1 is the player who called Khanuck, and the GUI records that call state.
        /// </summary>
        private static void handleKhanuckCalled(byte[] data)
        {
            String playerThatCalledKhanuck = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];
            MultiplayerGuiScript.setKhanuckCallState(playerThatCalledKhanuck);
        }
        /// <summary>
        /// Byte 1 is the player who called Thunee. Clients send this to the host through
        /// messageOutToHost_CallThunee.
        /// </summary>
        private static void handleThuneeCalled(byte[] data)
        {
            String playerThatCalledThunee = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];
            MultiplayerGuiScript.callForThuneeSetup(playerThatCalledThunee);
        }
        /// <summary>
        /// The bubbles are cleared before the playable cards are destroyed, the same order
        /// messageOutToAll_ClearCardsAndBubbleText uses on the sending device.
        /// </summary>
        private static void handleClearCardsMessage()
        {
            MultiplayerGuiScript.clearSpeechBubbles();
            MultiplayerGuiScript.destroyAllPlayableCards();
        }

        #region msgOutMethods
        /// <summary>
        /// Logs a pending copy of the packet for every connected participant except this device, so
        /// each one can be acknowledged separately.
        /// </summary>
        public static void updateMultiplayerMessageStateForAllOtherPlayers(byte[] messagePacket, short messagePriority)
        {
            List<Participant> otherParticipants = GetOtherThuneePlayers();

            foreach (Participant participant in otherParticipants)
            {
                updateMultiplayerMessageState(participant, messagePacket, messagePriority);
            }
        }

        /// <summary>
        /// Stores the packet with its priority and recipient id, and with the acknowledged flag
        /// false until a MESSAGE_ACKNOWLEDGED for this id arrives from that recipient.
        /// </summary>
        public static void updateMultiplayerMessageState(Participant recipient, byte[] messagePacket, short messagePriority)
        {
            MultiplayerMessage message = new MultiplayerMessage(messagePriority, recipient.ParticipantId, false, messagePacket);
            MultiplayerGuiScript.multiplayerMessageHelper.addMessageSentToRecipient(recipient.ParticipantId, message);
        }

        /// <summary>
        /// Byte 1 is the emoji tag and byte 2 the player, matching messageOutToAll_EmojiUpdate.
        /// </summary>
        private static void handleEmojiMessage(byte[] data)
        {
            String emojiTagName = MultiplayerMessageMapper.messageByteToEmojiMapper[(MultiplayerMessageMapper.EMOJIS)data[1]];
            String player = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[2]];
            MultiplayerGuiScript.callOutToEmoji(emojiTagName, player);
        }

        /// <summary>
        /// Byte 1 is the player making the decision. The host receives this from clients through
        /// messageOutToHost_PlayGameAgainDecision.
        /// </summary>
        private static void handlePlayAgainDecision(byte[] data)
        {
            String playerMakingPlayAgainDecision = MultiplayerMessageMapper.messageByteToPlayerMapper[(MultiplayerMessageMapper.PLAYERS)data[1]];
            MultiplayerGuiScript.invokePlayGameAgainDecision(playerMakingPlayAgainDecision);
        }

        /// <summary>
        /// The first argument true requests reliable delivery whatever messagePriority holds; the
        /// priority is only stored in the tracking entries. Senders that also need the change on
        /// this device apply it locally themselves.
        /// </summary>
        public static void sendMessageToAll(byte[] messagePacket, short messagePriority)
        {
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, messagePacket);
            updateMultiplayerMessageStateForAllOtherPlayers(messagePacket, messagePriority);
        }

        /// <summary>
        /// Sends reliably to one participant by id. Unlike sendMessageToAll, it adds no tracking
        /// entry, and a null recipient throws when its id is read.
        /// </summary>
        public static void sendMessageToParticipant(Participant recipient, byte[] messagePacket, short messagePriority)
        {
            PlayGamesPlatform.Instance.RealTime.SendMessage(true, recipient.ParticipantId, messagePacket);
        }

        /// <summary>
        /// Only the host broadcasts ball-card counts. For example, Team_1 with 2 becomes
        /// [UPDATE_BALL_CARDS_MESSAGE, Team_1's byte, the byte for 2]. The host's own ball cards
        /// are not updated by this method.
        /// </summary>
        public static void messageOut_UpdateBallCards(String team, int newScore)
        {
            if (isTheHost())
            {
                //Set up the parameters we need for the message packet
                byte[] messagePacket = new byte[3];

                try
                {
                    //Message 1
                    messagePacket[0] = MultiplayerMessageMapper.UPDATE_BALL_CARDS_MESSAGE;
                    //Message 2
                    messagePacket[1] = (byte)MultiplayerMessageMapper.teamToMessageByteMapper[team];
                    //Message 3
                    messagePacket[2] = (byte)MultiplayerMessageMapper.intValueToByteMapper[newScore];
                    sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
                }
                catch (Exception e)
                {
                    UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                    UpdateInfoLog("Error Message: " + e.Message);
                }
            }
        }
        /// <summary>
        /// Broadcasts which player holds the trump card and which card it is. No host check is
        /// made, and this device's own display is not changed here.
        /// </summary>
        public static void messageOutToAll_UpdateCardChosenByPlayerForTrump(String playerThatIsHoldingTheTrumpCard, string cardSelectedForTrump)
        {
            //Set up the parameters we need for the message packet
            byte[] messagePacket = new byte[3];

            try
            {
                //Message 1
                messagePacket[0] = MultiplayerMessageMapper.TRUMP_CARD_UDPATE_MESSAGE;
                //Message 2
                messagePacket[1] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[playerThatIsHoldingTheTrumpCard];
                //Message 3
                messagePacket[2] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardSelectedForTrump];
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }

        }
        /// <summary>
        /// Updates this device first, then broadcasts, so the sender does not depend on a packet
        /// coming back to itself.
        /// </summary>
        public static void messageOutToAll_ShowCardChosenByPlayerForTrumpWhenCallingThunee(String playerThatIsHoldingTheTrumpCard, string cardSelectedForTrump)
        {
            MultiplayerGuiScript.updateTrumpCardWhenPlayerCalledThunee(playerThatIsHoldingTheTrumpCard, cardSelectedForTrump);
            //Set up the parameters we need for the message packet
            byte[] messagePacket = new byte[3];

            try
            {
                //Message 1
                messagePacket[0] = MultiplayerMessageMapper.TRUMP_CARD_UPDATE_WHEN_CALLING_THUNEE_MESSAGE;
                //Message 2
                messagePacket[1] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[playerThatIsHoldingTheTrumpCard];
                //Message 3
                messagePacket[2] = (byte)MultiplayerMessageMapper.cardStringToByteMapper[cardSelectedForTrump];
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }

        }
        /// <summary>
        /// Broadcasts the dealer as a two-byte packet, without a host check or a local display
        /// update.
        /// </summary>
        public static void messageOut_DisplayDealerChip(String playerWhoIsTheDealer)
        {
            byte[] messagePacket = new byte[2];

            try
            {
                //Message 1
                messagePacket[0] = MultiplayerMessageMapper.DISPLAY_DEALER_CHIP;
                //Message 2
                messagePacket[1] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[playerWhoIsTheDealer];
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }
        }
        /// <summary>
        /// Only the host runs this. The choice is encoded once, but how it is delivered depends on
        /// whether it is "No", an exact, case-sensitive match.
        /// </summary>
        public static void messageOut_CheckIfPlayerWantsToCallTrump(String canCallForTrump)
        {
            if (isTheHost())
            {
                byte[] messagePacket = new byte[2];

                messagePacket[0] = MultiplayerMessageMapper.DO_I_WANT_TO_CALL_FOR_TRUMP_MESSAGE;
                messagePacket[1] = (byte)MultiplayerMessageMapper.choiceToMessageByteMapper[canCallForTrump];

                // For "No", the turn passes to whoever holds the token that
                // getPlayerWithTokenKeepingTrump returns. The host applies the choice locally and
                // broadcasts it to everyone.
                if ("No".Equals(canCallForTrump))
                {

                    messageOut_AnnounceWhoseTurnItIs(MultiplayerGuiScript.playerPositions.getPlayerThatIsHoldingThisToken(MultiplayerGuiScript.multiplayerGameState.getPlayerWithTokenKeepingTrump()));
                    MultiplayerGuiScript.choiceForTrumpCall(canCallForTrump);
                    sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
                }
                else
                {
                    //Identify the id of the next client that is meant to Call for Trump.
                    String nextPlayerThatCanCallForTrump = MultiplayerGuiScript.NextPlayerWhoCanCallForTrump();
                    messageOut_AnnounceWhoseTurnItIs(nextPlayerThatCanCallForTrump);
                    // On the host, Team_1_Player_1 is handled locally instead of being sent, so
                    // this branch treats that slot as the host's own seat.
                    if (nextPlayerThatCanCallForTrump.Equals("Team_1_Player_1"))
                    {
                        MultiplayerGuiScript.choiceForTrumpCall(canCallForTrump);
                    }
                    else
                    {
                        try{
                            sendMessageToParticipant(MultiplayerRulesEngine.getParticipantByPlayer(nextPlayerThatCanCallForTrump, GetThuneePlayers()), messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
                        }
                        catch(Exception e)
                        {
                            UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                            UpdateInfoLog("Error Message: " + e.Message);
                        }
                    }
                }
            }
        }
        public static void messageOut_WhoCurrentPlayerIs()
        {
            if (isTheHost())
            {
                // Seven bytes: type, player, then booleans for Jodhi, Double, Khanuck and Thunee
                // mode, then the round counter. The receivers in handleCurrentPlayerMessage expect
                // exactly this order.
                byte[] messagePacket = new byte[7];

                messagePacket[0] = MultiplayerMessageMapper.CURRENT_PLAYER_MESSAGE;
                // The current player is the one holding the game state's current-player token.
                string currentPlayer = MultiplayerGuiScript.playerPositions.getPlayerThatIsHoldingThisToken(MultiplayerGuiScript.multiplayerGameState.getCurrentPlayerToken());
                messagePacket[1] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[currentPlayer];

                // Byte 2 carries the negation of the player's JodhisCalledByPlayers entry, not the
                // raw entry.
                bool jodhiCalledForCurrentPlayer = !MultiplayerGuiScript.multiplayerGameState.JodhisCalledByPlayers[currentPlayer];
                messagePacket[2] = (byte)MultiplayerMessageMapper.booleanToMessageByteMapper[jodhiCalledForCurrentPlayer];

                // Double is offered only if nobody has called Double and Thunee mode is off. For
                // example, no Double yet but Thunee mode on gives false.
                bool callDoubleForCurrentPlayer = !MultiplayerGuiScript.multiplayerGameState.getDoubleCall() && !MultiplayerGuiScript.multiplayerGameState.getThuneeCallMode();
                messagePacket[3] = (byte)MultiplayerMessageMapper.booleanToMessageByteMapper[callDoubleForCurrentPlayer];

                // Khanuck follows the same rule, using the Khanuck call flag and Thunee mode.
                bool callKhanuckForCurrentPlayer = !MultiplayerGuiScript.multiplayerGameState.getKhanuckCall() && !MultiplayerGuiScript.multiplayerGameState.getThuneeCallMode();
                messagePacket[4] = (byte)MultiplayerMessageMapper.booleanToMessageByteMapper[callKhanuckForCurrentPlayer];

                bool thuneeCallMode = MultiplayerGuiScript.multiplayerGameState.getThuneeCallMode();
                messagePacket[5] = (byte)MultiplayerMessageMapper.booleanToMessageByteMapper[thuneeCallMode];

                int roundCounter = MultiplayerGuiScript.multiplayerGameState.getRoundCounter();
                messagePacket[6] = (byte)MultiplayerMessageMapper.intValueToByteMapper[roundCounter];
                
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);

                // The host updates its own turn display with the values it just sent, keeping it
                // in step with the clients.
                MultiplayerGuiScript.UpdateTheCurrentPlayersTurn(currentPlayer, jodhiCalledForCurrentPlayer, callDoubleForCurrentPlayer, callKhanuckForCurrentPlayer, thuneeCallMode, roundCounter);
            }
        }
        //This is useful for updating all the players on whose turn it is at the beginning of a round
        public static void messageOut_AnnounceWhoseTurnItIs(String playerWhoseTurnItis)
        {
            // Same seven-byte layout as messageOut_WhoCurrentPlayerIs, but the player is given by
            // the caller instead of read from the current-player token.
            if (isTheHost())
            {
                byte[] messagePacket = new byte[7];

                messagePacket[0] = MultiplayerMessageMapper.CURRENT_PLAYER_MESSAGE;
                messagePacket[1] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[playerWhoseTurnItis];

                bool jodhiCalledForCurrentPlayer = !MultiplayerGuiScript.multiplayerGameState.JodhisCalledByPlayers[playerWhoseTurnItis];
                messagePacket[2] = (byte)MultiplayerMessageMapper.booleanToMessageByteMapper[jodhiCalledForCurrentPlayer];

                // Unlike messageOut_WhoCurrentPlayerIs, Thunee mode is ignored here. With no
                // Double called and Thunee mode on, this sends true where that method sends false;
                // Khanuck below works the same way.
                bool callDoubleForCurrentPlayer = !MultiplayerGuiScript.multiplayerGameState.getDoubleCall();
                messagePacket[3] = (byte)MultiplayerMessageMapper.booleanToMessageByteMapper[callDoubleForCurrentPlayer];

                bool callKhanuckForCurrentPlayer = !MultiplayerGuiScript.multiplayerGameState.getKhanuckCall();
                messagePacket[4] = (byte)MultiplayerMessageMapper.booleanToMessageByteMapper[callKhanuckForCurrentPlayer];

                bool thuneeCallMode = MultiplayerGuiScript.multiplayerGameState.getThuneeCallMode(); ;
                messagePacket[5] = (byte)MultiplayerMessageMapper.booleanToMessageByteMapper[thuneeCallMode];

                int roundCounter = MultiplayerGuiScript.multiplayerGameState.getRoundCounter();
                messagePacket[6] = (byte)MultiplayerMessageMapper.intValueToByteMapper[roundCounter];

                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
                MultiplayerGuiScript.UpdateTheCurrentPlayersTurn(playerWhoseTurnItis, jodhiCalledForCurrentPlayer, callDoubleForCurrentPlayer, callKhanuckForCurrentPlayer, thuneeCallMode, roundCounter);
            }
        }
        /// <summary>
        /// Only the host shows the trump-call bubble and broadcasts it. The integer counter is
        /// encoded through trumpCallValuesToMessageByteMapper, so only counters that table holds
        /// can be sent.
        /// </summary>
        public static void messageOut_CallOutForTrumpSpeechBubble(String player, int trumpCallCounter)
        {
            if (isTheHost())
            {
                // The bubble appears on the host before encoding. If encoding then throws, the
                // catch absorbs it after the host has already shown the bubble.
                MultiplayerGuiScript.callOutToSpeechBubble(player, trumpCallCounter);
                //Set up the parameters we need for the message packet
                byte[] messagePacket = new byte[3];

                try
                {
                    //Message 1
                    messagePacket[0] = MultiplayerMessageMapper.TRUMP_CALL_OUT_TO_SPEECH_BUBBLE;
                    //Message 2
                    messagePacket[1] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[player];
                    //Message 3
                    messagePacket[2] = (byte)MultiplayerMessageMapper.trumpCallValuesToMessageByteMapper[trumpCallCounter];
                    sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
                }
                catch (Exception e)
                {
                    UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                    UpdateInfoLog("Error Message: " + e.Message);
                }

            }
        }
        /// <summary>
        /// Shows the bubble locally, then broadcasts it. The speech text is encoded with the choice
        /// table; if that lookup throws, nothing is sent but the local bubble remains.
        /// </summary>
        public static void messageOutToAll_CallOutSpeechBubble(String player, String speech)
        {
            MultiplayerGuiScript.callOutToSpeechBubble(player, speech);
            //Set up the parameters we need for the message packet
            byte[] messagePacket = new byte[3];

            try
            {
                //Message 1
                messagePacket[0] = MultiplayerMessageMapper.TRUMP_CALL_SPEECH_BUBBLE;
                //Message 2
                messagePacket[1] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[player];
                //Message 3
                messagePacket[2] = (byte)MultiplayerMessageMapper.choiceToMessageByteMapper[speech];
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }
        }
        /// <summary>
        /// The button canvas is hidden on this device first. The host applies the decision
        /// directly, and a client sends it to the host, where handleCallDecision applies it.
        /// </summary>
        public static void messageOutToHost_CallForTrumpDecision(String callDecision)
        {
            MultiplayerGuiScript.deactivateGenericButtonCanvas();

            if (isTheHost())
            {
                MultiplayerGuiScript.invokeCallDecision(callDecision);

            }
            else
            {
                byte[] messagePacket = new byte[2];

                try
                {
                    //Message 1
                    messagePacket[0] = MultiplayerMessageMapper.CALL_TO_TRUMP_DECISION_MESSAGE;
                    //Message 2
                    messagePacket[1] = (byte)MultiplayerMessageMapper.choiceToMessageByteMapper[callDecision];
                    sendMessageToParticipant(getTheHost(), messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
                }
                catch (Exception e)
                {
                    UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                    UpdateInfoLog("Error Message: " + e.Message);
                }
            }
        }
        /// <summary>
        /// Every device that calls this broadcasts the claim. Only the host also applies it locally
        /// first; a client's own claim reaches the GUI on the other devices, including the host,
        /// through the dispatcher.
        /// </summary>
        public static void messageOutToAll_FourBallClaim(String playerWhoClaimsAFourBalls)
        {
            if (isTheHost())
            {
                MultiplayerGuiScript.handleFourBallClaim(playerWhoClaimsAFourBalls);
            }
            byte[] messagePacket = new byte[2];

            try
            {
                //Message 1
                messagePacket[0] = MultiplayerMessageMapper.FOUR_BALL_CLAIM;
                //Message 2
                messagePacket[1] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[playerWhoClaimsAFourBalls];
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }
        }
        /// <summary>
        /// Enables card play on this device before telling every other device to do the same.
        /// </summary>
        public static void messageOutToAll_CanPlayCards()
        {
            MultiplayerGuiScript.canPlayCard = true;
            byte[] messagePacket = new byte[1];

            try
            {
                //Message 1
                messagePacket[0] = MultiplayerMessageMapper.ALLOW_THE_PLAYING_OF_CARDS_MESSAGE;
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }
        }
        /// <summary>
        /// Only the host runs this. The argument is a token, resolved first to the player holding
        /// it and then to that player's participant.
        /// </summary>
        public static void messageOut_BringUpTrumpSelectionScreen(String playerWithThisTokenWhoCalledToTrump)
        {
            if (isTheHost())
            {
                string playerThatCalled = MultiplayerGuiScript.playerPositions.getPlayerThatIsHoldingThisToken(playerWithThisTokenWhoCalledToTrump);
                Participant participant = MultiplayerRulesEngine.getParticipantByPlayer(playerThatCalled, GetThuneePlayers());

                // If the caller is the host, the selection screen opens directly; otherwise a
                // one-byte request goes to that participant alone.
                if (participant.ParticipantId.Equals(GetSelf().ParticipantId))
                {
                    MultiplayerGuiScript.showTrumpSelectionScreen();
                }
                else
                {
                    byte[] messagePacket = new byte[1];

                    try
                    {
                        //Message 1
                        messagePacket[0] = MultiplayerMessageMapper.BRING_UP_TRUMP_SELECTION_SCREEN;
                        sendMessageToParticipant(participant,messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
                    }
                    catch (Exception e)
                    {
                        UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                        UpdateInfoLog("Error Message: " + e.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Records the call locally, then broadcasts the Jodhi value followed by the player, the
        /// order handleJodhisCalled reads.
        /// </summary>
        public static void messageOut_JodhisCalled(String jodhiCalledStringValue, String playerThatCalledJodhis)
        {
            MultiplayerGuiScript.updateJodhiCalled(jodhiCalledStringValue, playerThatCalledJodhis);
            byte[] messagePacket = new byte[3];

            try
            {
                //Message 1
                messagePacket[0] = MultiplayerMessageMapper.JODHIS_CALLED;
                //Message 2
                messagePacket[1] = (byte)MultiplayerMessageMapper.jodhiStringToByteMapper[jodhiCalledStringValue];
                //Message 3
                messagePacket[2] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[playerThatCalledJodhis];
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }
        }
        /// <summary>
        /// Hides the buttons, works out this device's player slot from its own participant id, and
        /// handles the two call strings, "Call Double" and "Call Khanuck". The matching GUI call
        /// runs locally before the packet is broadcast.
        /// </summary>
        public static void messageOutToAll_CallForDoubleOrKhanuck(String callDecision)
        {
            MultiplayerGuiScript.deactivateGenericButtonCanvas();

            String playerThatCalledDoubleOrKhanuck = MultiplayerRulesEngine.getPlayerByParticipantId(GetSelf().ParticipantId, GetThuneePlayers());
            byte[] messagePacket = new byte[2];
            if ("Call Double".Equals(callDecision))
            {
                messagePacket[0] = MultiplayerMessageMapper.DOUBLE_CALL_MESSAGE;
                MultiplayerGuiScript.callDouble(playerThatCalledDoubleOrKhanuck);
            }
            else if ("Call Khanuck".Equals(callDecision))
            {
                messagePacket[0] = MultiplayerMessageMapper.KHANUCK_CALL_MESSAGE;
                MultiplayerGuiScript.callKhanuck(playerThatCalledDoubleOrKhanuck);
            }

            try
            {
                messagePacket[1] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[playerThatCalledDoubleOrKhanuck];
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }
        }
        /// <summary>
        /// Only the host opens the Thunee call window. It broadcasts the check, enables its own
        /// button, and raises the GUI flag for the countdown coroutine; exceptions along the way
        /// are caught and logged.
        /// </summary>
        public static void messageOutToAll_CheckIfPlayersWantToCallThunee()
        {
            if (isTheHost())
            {
                try
                {
                    byte[] messagePacket = new byte[1];
                    //Message 1
                    messagePacket[0] = MultiplayerMessageMapper.CALL_THUNEE_CHECK_MESSAGE;
                    sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
                    MultiplayerGuiScript.activateCallThuneeButton();
                    MultiplayerGuiScript.enableCountdownTimerForThuneeCallsCoroutine = true;
                }
                catch (Exception e)
                {
                    UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                    UpdateInfoLog("Error Message: " + e.Message);
                }
            }
        }
        /// <summary>
        /// Hides the button canvas here, then tells every other device to hide theirs.
        /// </summary>
        public static void messageOutToAll_deactivateGenericButtonCanvas()
        {
            MultiplayerGuiScript.deactivateGenericButtonCanvas();

            byte[] messagePacket = new byte[1];
            try
            {
                messagePacket[0] = MultiplayerMessageMapper.DEACTIVATE_GENERIC_BUTTONS_MESSAGE;
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }
        }
        /// <summary>
        /// Clients forward the Thunee call to the host as a two-byte packet. The host calls
        /// callForThuneeSetup directly, so the setup runs on the host however the call started.
        /// </summary>
        public static void messageOutToHost_CallThunee(String playerWhoCalledThunee)
        {
            //if we are the host, we process it directly
            if (!isTheHost())
            {
                try
                {
                    byte[] messagePacket = new byte[2];
                    //Send a message out that the player wants to callThunee
                    messagePacket[0] = MultiplayerMessageMapper.CALL_TO_THUNEE;
                    messagePacket[1] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[playerWhoCalledThunee];
                    sendMessageToParticipant(getTheHost(), messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
                }
                catch (Exception e)
                {
                    UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                    UpdateInfoLog("Error Message: " + e.Message);
                }
            }
            else
            {
                MultiplayerGuiScript.callForThuneeSetup(playerWhoCalledThunee);
            }
        }
        /// <summary>
        /// The status byte is shown locally and then broadcast unchanged as byte 1.
        /// </summary>
        public static void messageOutToAll_GameStatus(byte gameStatusMessage)
        {
            MultiplayerGuiScript.updateStatusText(gameStatusMessage);

            byte[] messagePacket = new byte[2];
            try
            {
                messagePacket[0] = MultiplayerMessageMapper.GAME_STATUS;
                messagePacket[1] = gameStatusMessage;
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }
        }
        /// <summary>
        /// Clears bubbles and cards here, in the same order the receiving handler uses, before
        /// broadcasting the one-byte clear request.
        /// </summary>
        public static void messageOutToAll_ClearCardsAndBubbleText()
        {
            MultiplayerGuiScript.clearSpeechBubbles();
            MultiplayerGuiScript.destroyAllPlayableCards();

            byte[] messagePacket = new byte[1];

            try
            {
                //Message 1
                messagePacket[0] = MultiplayerMessageMapper.CLEAR_CARDS_MESSAGE;
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }
        }
        /// <summary>
        /// Shows the emoji here, then broadcasts the emoji tag and the player as bytes 1 and 2.
        /// </summary>
        public static void messageOutToAll_EmojiUpdate(String emojiTagName, String playerSendingOutEmoji)
        {
            MultiplayerGuiScript.callOutToEmoji(emojiTagName, playerSendingOutEmoji);
            //Set up the parameters we need for the message packet
            byte[] messagePacket = new byte[3];

            try
            {
                //Message 1
                messagePacket[0] = MultiplayerMessageMapper.EMOJI_MESSAGE;
                //Message 2
                messagePacket[1] = (byte)MultiplayerMessageMapper.emojiToMessageByteMapper[emojiTagName];
                //Message 3
                messagePacket[2] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[playerSendingOutEmoji];
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }
        }
        /// <summary>
        /// Hides the buttons, then either applies the decision on the host or sends the player's
        /// slot to the host, which handlePlayAgainDecision passes on to the GUI.
        /// </summary>
        public static void messageOutToHost_PlayGameAgainDecision(String playerMakingDecision)
        {

            MultiplayerGuiScript.deactivateGenericButtonCanvas();

            //First check if this player is the host, if he is, process invokePlayGameAgainDecision()

            if (isTheHost())
            {
                MultiplayerGuiScript.invokePlayGameAgainDecision(playerMakingDecision);
            }
            else
            {
                byte[] messagePacket = new byte[2];

                try
                {
                    //Message 1
                    messagePacket[0] = MultiplayerMessageMapper.PLAY_AGAIN_DECISION;
                    //Message 2
                    messagePacket[1] = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[playerMakingDecision];
                    sendMessageToParticipant(getTheHost(), messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
                }
                catch (Exception e)
                {
                    UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                    UpdateInfoLog("Error Message: " + e.Message);
                }
            }
        }
        public static void messageOutToAll_SetupThuneeBoard()
        {
            // Only byte 0 is written; the receiving branch reads nothing past the type byte.
            byte[] messagePacket = new byte[3];
            try
            {
                //Message 1
                messagePacket[0] = MultiplayerMessageMapper.SETUP_THUNEE_BOARD;
                sendMessageToAll(messagePacket, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);
            }
            catch (Exception e)
            {
                UpdateInfoLog("Error StackTrace: " + e.StackTrace);
                UpdateInfoLog("Error Message: " + e.Message);
            }
            // After the broadcast, the host builds its own board; a client calling this builds
            // nothing locally.
            if(isTheHost()){
            MultiplayerGuiScript.SetupThuneeBoard();
            }
        }
        #endregion
    }
}
