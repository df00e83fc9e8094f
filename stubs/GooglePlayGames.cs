/*
 * Stand-in for Google Play Games (the GooglePlayGames plug-in), which can't be had here. Achievements and
 * leaderboards are kept in memory, the latest value per id, and nothing is sent anywhere. The real-time room
 * (RealTime) is played between processes of the host on this machine.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        private readonly RealTimeMultiplayerClient realTime = new RealTimeMultiplayerClient();

        /* The latest progress reported per achievement and the latest score per leaderboard */
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance { get { return instance; } }
        public RealTimeMultiplayerClient RealTime { get { return realTime; } }

        public void RegisterInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
        {
            realTime.RegisterInvitationDelegate(invitationDelegate);
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            achievements[achievementId] = progress;
            // The callback runs at once with true, before this returns, whereas the real plug-in
            // calls it later with the outcome of the request.
            if (callback != null) callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // Any later score replaces the stored one, even a lower one, whereas a real
            // leaderboard keeps the best score.
            leaderboards[board] = score;
            if (callback != null) callback(true);
        }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant : IComparable<Participant>
    {
        private readonly string participantId;
        private readonly string displayName;

        public Participant(string participantId, string displayName)
        {
            this.participantId = participantId;
            this.displayName = displayName;
        }

        public string ParticipantId { get { return participantId; } }
        public string DisplayName { get { return displayName; } }

        public int CompareTo(Participant other) { return string.CompareOrdinal(participantId, other.participantId); }
        public override bool Equals(object obj) { return obj is Participant p && p.participantId == participantId; }
        public override int GetHashCode() { return participantId.GetHashCode(); }
    }

    public class Invitation
    {
        private readonly string invitationId;
        public Invitation(string invitationId) { this.invitationId = invitationId; }
        public string InvitationId { get { return invitationId; } }
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }
}

namespace GooglePlayGames.BasicApi
{
    /* Bare declarations of the types that IClientImpl names: nothing calls them */
    public class PlayGamesClientConfiguration { }
    public enum CommonStatusCodes { Success }
    public class PlayerStats { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
    public interface TokenClient { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    /* Bare declarations of the Android types that src/Com/Google/Android names: nothing calls them */
    public class Status { }
    public class GoogleApiClient { }
    public interface PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
