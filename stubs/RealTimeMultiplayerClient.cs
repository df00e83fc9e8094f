/*
 * Stand-in for Google Play Games' real-time multiplayer client: a four-seat room played between four
 * processes of the host on this machine, over UDP on the loopback address. Seat n listens on the base port + n.
 * The seat, the display name and the base port come from the settings THUNEE_SEAT, THUNEE_NAME and
 * THUNEE_BASE_PORT. A seat that creates a room invites the other seats; a seat that accepts joins it. Once all
 * four have heard each other the listener is told the room is connected, and only then are messages delivered,
 * in the order they were sent, on the game's frame thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    public class RealTimeMultiplayerClient
    {
        public const string SEAT_SETTING = "THUNEE_SEAT";
        public const string NAME_SETTING = "THUNEE_NAME";
        public const string BASE_PORT_SETTING = "THUNEE_BASE_PORT";
        public const int SEATS = 4;
        private const int ALL_SEATS = (1 << SEATS) - 1;
        private const byte INVITE = 1, HELLO = 2, DATA = 3, LEAVE = 4;
        private const double HELLO_EVERY_SECONDS = 0.2;
        private const int HELLOS_AFTER_CONNECTING = 10;

        private readonly int seat;
        private readonly string displayName;
        private readonly int basePort;
        private readonly ConcurrentQueue<byte[]> received = new ConcurrentQueue<byte[]>();
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private UdpClient socket;

        private string roomId;
        private bool isCreator;
        private int roomsCreated;
        private RealTimeMultiplayerListener listener;
        private bool connected;
        private int hellosAfterConnecting;
        private double nextHelloAt;
        private int seatsPresent;
        private readonly string[] names = new string[SEATS];
        private readonly int[] heardBySeat = new int[SEATS];
        private readonly int[] sent = new int[SEATS];
        private readonly int[] expected = new int[SEATS];
        private readonly Dictionary<int, byte[]>[] heldBack = Enumerable.Range(0, SEATS).Select(s => new Dictionary<int, byte[]>()).ToArray();
        private readonly List<KeyValuePair<int, byte[]>> beforeConnecting = new List<KeyValuePair<int, byte[]>>();

        private InvitationReceivedDelegate invitationDelegate;
        private Invitation lastInvitation;
        private RealTimeMultiplayerListener acceptNextInvitation;

        public RealTimeMultiplayerClient() : this(Setting(SEAT_SETTING, 0), Environment.GetEnvironmentVariable(NAME_SETTING), Setting(BASE_PORT_SETTING, 47600)) { }

        public RealTimeMultiplayerClient(int seat, string displayName, int basePort)
        {
            this.seat = seat;
            this.displayName = string.IsNullOrEmpty(displayName) ? "Player " + (seat + 1) : displayName;
            this.basePort = basePort;
        }

        private static int Setting(string name, int otherwise)
        {
            return int.TryParse(Environment.GetEnvironmentVariable(name), out int value) ? value : otherwise;
        }

        private static string ParticipantId(int seat) { return "p" + seat; }

        /* Listens on this seat's port; received datagrams are handled at the start of each frame */
        private void Open()
        {
            if (socket != null) return;
            socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, basePort + seat));
            Thread receiver = new Thread(() =>
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    while (true) received.Enqueue(socket.Receive(ref from));
                }
                catch (Exception)
                {
                    /* the socket was closed */
                }
            });
            receiver.IsBackground = true;
            receiver.Start();
            Engine.frameStarted += Poll;
            /* Google Play tells the others when a player's app closes (or is stopped with Ctrl-C) */
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => SendLeave();
            Console.CancelKeyPress += (sender, e) => SendLeave();
        }

        /* Stops listening (for a test that plays seats in one process) */
        public void Close()
        {
            Engine.frameStarted -= Poll;
            if (socket != null) socket.Close();
            socket = null;
        }

        public void RegisterInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
        {
            this.invitationDelegate = invitationDelegate;
            Open();
        }

        /// <summary>
        /// The opponent counts and the variant are ignored and no screen is shown, so every other
        /// seat is invited; Google Play instead shows a screen for choosing whom to invite.
        /// </summary>
        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            Join("room-" + seat + "-" + (++roomsCreated) + "-" + clock.ElapsedTicks, listener);
            isCreator = true;
        }

        public void AcceptFromInbox(RealTimeMultiplayerListener listener)
        {
            Open();
            if (lastInvitation != null)
            {
                AcceptInvitation(lastInvitation.InvitationId, listener);
            }
            else
            {
                acceptNextInvitation = listener;
            }
        }

        public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener)
        {
            lastInvitation = null;
            Join(invitationId, listener);
        }

        /// <summary>
        /// This is empty here, whereas Google Play shows its waiting-room screen while the room
        /// fills.
        /// </summary>
        public void ShowWaitingRoomUI() { }

        public Participant GetSelf()
        {
            return new Participant(ParticipantId(seat), displayName);
        }

        public List<Participant> GetConnectedParticipants()
        {
            List<Participant> participants = new List<Participant>();
            for (int s = 0; connected && s < SEATS; s++)
            {
                if ((seatsPresent & (1 << s)) != 0) participants.Add(new Participant(ParticipantId(s), names[s]));
            }
            participants.Sort();
            return participants;
        }

        /// <summary>
        /// The reliable flag is ignored. Every message gets a sequence number and is delivered in
        /// order, and the receiver is always told it was reliable. Google Play may drop or reorder
        /// unreliable messages.
        /// </summary>
        public void SendMessage(bool reliable, string participantId, byte[] data)
        {
            int to = int.Parse(participantId.Substring(1));
            Send(to, DATA, w => { w.Write(sent[to]++); w.Write(data.Length); w.Write(data); });
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            for (int s = 0; s < SEATS; s++)
            {
                if (s != seat && (seatsPresent & (1 << s)) != 0) SendMessage(reliable, ParticipantId(s), data);
            }
        }

        public void LeaveRoom()
        {
            if (roomId == null) return;
            SendLeave();
            RealTimeMultiplayerListener leaver = listener;
            roomId = null;
            connected = false;
            listener = null;
            leaver.OnLeftRoom();
        }

        private void SendLeave()
        {
            for (int s = 0; roomId != null && socket != null && s < SEATS; s++)
            {
                if (s != seat) Send(s, LEAVE, w => { });
            }
        }

        private void Join(string room, RealTimeMultiplayerListener roomListener)
        {
            Open();
            roomId = room;
            listener = roomListener;
            isCreator = false;
            connected = false;
            hellosAfterConnecting = 0;
            nextHelloAt = 0;
            seatsPresent = 1 << seat;
            names[seat] = displayName;
            Array.Clear(heardBySeat, 0, SEATS);
            Array.Clear(sent, 0, SEATS);
            Array.Clear(expected, 0, SEATS);
            foreach (Dictionary<int, byte[]> held in heldBack) held.Clear();
            beforeConnecting.Clear();
            listener.OnRoomSetupProgress(100f / SEATS);
        }

        private void Send(int to, byte kind, Action<BinaryWriter> body)
        {
            MemoryStream packet = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(packet);
            writer.Write(kind);
            writer.Write((byte)seat);
            writer.Write(roomId ?? string.Empty);
            body(writer);
            socket.Send(packet.ToArray(), (int)packet.Length, new IPEndPoint(IPAddress.Loopback, basePort + to));
        }

        /* On the frame thread: what arrived, and the greetings that set the room up */
        private void Poll()
        {
            while (received.TryDequeue(out byte[] packet)) Handle(packet);

            if (roomId != null && clock.Elapsed.TotalSeconds >= nextHelloAt && hellosAfterConnecting < HELLOS_AFTER_CONNECTING)
            {
                nextHelloAt = clock.Elapsed.TotalSeconds + HELLO_EVERY_SECONDS;
                if (connected) hellosAfterConnecting++;
                for (int s = 0; s < SEATS; s++)
                {
                    if (s == seat) continue;
                    if (isCreator && (seatsPresent & (1 << s)) == 0) Send(s, INVITE, w => { });
                    Send(s, HELLO, w => { w.Write(names[seat]); w.Write(seatsPresent); });
                }
            }
        }

        private void Handle(byte[] packet)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(packet));
            byte kind = reader.ReadByte();
            int from = reader.ReadByte();
            string room = reader.ReadString();

            if (kind == INVITE && room != roomId)
            {
                if (roomId != null || (lastInvitation != null && lastInvitation.InvitationId == room)) return;
                if (acceptNextInvitation != null)
                {
                    RealTimeMultiplayerListener accepting = acceptNextInvitation;
                    acceptNextInvitation = null;
                    Join(room, accepting);
                    return;
                }
                lastInvitation = new Invitation(room);
                if (invitationDelegate != null) invitationDelegate(lastInvitation, false);
            }
            if (room != roomId || roomId == null) return;

            if (kind == HELLO)
            {
                names[from] = reader.ReadString();
                heardBySeat[from] = reader.ReadInt32();
                seatsPresent |= 1 << from;
                if (!connected && seatsPresent == ALL_SEATS && Enumerable.Range(0, SEATS).All(s => s == seat || heardBySeat[s] == ALL_SEATS))
                {
                    Connect();
                }
            }
            else if (kind == DATA)
            {
                int sequence = reader.ReadInt32();
                heldBack[from][sequence] = reader.ReadBytes(reader.ReadInt32());
                while (heldBack[from].TryGetValue(expected[from], out byte[] data))
                {
                    heldBack[from].Remove(expected[from]++);
                    if (connected) listener.OnRealTimeMessageReceived(true, ParticipantId(from), data);
                    else beforeConnecting.Add(new KeyValuePair<int, byte[]>(from, data));
                }
            }
            else if (kind == LEAVE && connected)
            {
                seatsPresent &= ~(1 << from);
                listener.OnPeersDisconnected(new[] { ParticipantId(from) });
            }
        }

        private void Connect()
        {
            connected = true;
            listener.OnRoomSetupProgress(100f);
            listener.OnPeersConnected(Enumerable.Range(0, SEATS).Where(s => s != seat).Select(ParticipantId).ToArray());
            listener.OnRoomConnected(true);
            foreach (KeyValuePair<int, byte[]> message in beforeConnecting.ToList())
            {
                if (listener != null) listener.OnRealTimeMessageReceived(true, ParticipantId(message.Key), message.Value);
            }
            beforeConnecting.Clear();
        }
    }
}
