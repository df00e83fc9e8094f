/*
 * Stand-in for Google Play Games' real-time multiplayer client: a four-seat room played between four
 * processes of the host on this machine.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames
{
    public class RealTimeMultiplayerClient
    {
        private const string ROOM_ISSUE = "The four-seat room is issue #6";
        private readonly List<Participant> participants = new List<Participant>();

        public List<Participant> GetConnectedParticipants() { return new List<Participant>(participants); }
        public Participant GetSelf() { throw new NotImplementedException(ROOM_ISSUE); }
        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) { throw new NotImplementedException(ROOM_ISSUE); }
        public void AcceptFromInbox(RealTimeMultiplayerListener listener) { throw new NotImplementedException(ROOM_ISSUE); }
        public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener) { throw new NotImplementedException(ROOM_ISSUE); }
        public void ShowWaitingRoomUI() { }
        public void SendMessage(bool reliable, string participantId, byte[] data) { throw new NotImplementedException(ROOM_ISSUE); }
        public void SendMessageToAll(bool reliable, byte[] data) { throw new NotImplementedException(ROOM_ISSUE); }
        public void LeaveRoom() { }
    }
}
