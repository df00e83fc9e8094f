/*
 * Runs the host seat's multiplayer table in the test process, with OtherSeat objects playing the
 * other three seats through RealTimeMultiplayerClient. MultiplayerTable resets the shared statics,
 * builds the table, invites the room and waits for the first deal. Its RunUntil then pumps host
 * frames and calls each seat's Tick until a condition holds or game time runs out. Each seat
 * changes its hand, table and turn schedule in OnRealTimeMessageReceived, and Tick plays a card
 * once the scheduled time is reached. The host is driven by text commands through Host.Execute,
 * and results are read from the seats' received messages and the host's output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts.Multiplayer;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

/*
 * One of the other three seats of the room, played by the test over the room's loopback wire: it reads what the
 * host sends and answers as a seat's table would.
 */
public class OtherSeat : RealTimeMultiplayerListener
{
    /// <summary>
    /// Seat index 1 to 3 into MultiplayerRulesEngine.Players; the host is p0.
    /// </summary>
    public readonly int seat;
    /// <summary>
    /// The byte that stands for this seat's player in messages.
    /// </summary>
    public readonly byte player;
    public readonly RealTimeMultiplayerClient client;
    /// <summary>
    /// Every message received, in order of arrival, first byte being its kind.
    /// </summary>
    public readonly List<byte[]> received = new List<byte[]>();
    /// <summary>
    /// The seat's cards, replaced whole on each deal.
    /// </summary>
    public readonly List<string> hand = new List<string>();
    /// <summary>
    /// The cards of the hand now being played, as far as this seat has seen them; it is emptied
    /// when a hand is won or the table is cleared.
    /// </summary>
    public readonly List<string> table = new List<string>();
    /// <summary>
    /// callToTrump, callThunee and playIllegalCard are set by the tests; playedIllegalCard records
    /// that an illegal card was played and is never reset.
    /// </summary>
    public bool connected, peerLeft, callToTrump, callThunee, playIllegalCard, playedIllegalCard;
    /// <summary>
    /// Set by the message that allows play and cleared by each new deal, so a seat never plays
    /// before it is allowed.
    /// </summary>
    private bool canPlay;
    /// <summary>
    /// The game time at which the seat will play; float.MaxValue means no play is scheduled.
    /// </summary>
    private float playAt = float.MaxValue;

    public OtherSeat(int seat)
    {
        this.seat = seat;
        player = (byte)MultiplayerMessageMapper.playerToMessageByteMapper[MultiplayerRulesEngine.Players[seat]];
        // "Seat " + seat is the name that the host shows on the seat's label, for example
        // "Right_Player_Name: Seat 1".
        client = new RealTimeMultiplayerClient(seat, "Seat " + seat, 47600);
        client.AcceptFromInbox(this);
    }

    /// <summary>
    /// Filters the received messages by their first byte.
    /// </summary>
    public List<byte[]> Messages(byte kind) { return received.Where(m => m[0] == kind).ToList(); }

    /// <summary>
    /// "p0" is the host's participant id.
    /// </summary>
    public void SendToHost(params byte[] data) { client.SendMessage(true, "p0", data); }

    public void SendToAll(params byte[] data) { client.SendMessageToAll(true, data); }

    private static byte Card(string card) { return (byte)MultiplayerMessageMapper.cardStringToByteMapper[card]; }

    private static string Card(byte card) { return MultiplayerMessageMapper.cardByteToStringMapper[(MultiplayerMessageMapper.CARD_OPTIONS)card]; }

    /// <summary>
    /// Updates the seat's view for each kind of message, answers the host where a seat must, and
    /// then reschedules the seat's play.
    /// </summary>
    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        received.Add(data);
        switch (data[0])
        {
            case MultiplayerMessageMapper.PASS_CARD_MESSAGE:
                hand.Clear();
                // Every byte after the kind is one card of the new hand.
                hand.AddRange(data.Skip(1).Select(Card));
                canPlay = false;
                break;
            case MultiplayerMessageMapper.DO_I_WANT_TO_CALL_FOR_TRUMP_MESSAGE:
                // The seat answers only when the second byte is YES, and then gives its
                // callToTrump choice.
                if (data[1] == (byte)MultiplayerMessageMapper.CHOICE.YES)
                {
                    SendToHost(MultiplayerMessageMapper.CALL_TO_TRUMP_DECISION_MESSAGE, (byte)(callToTrump ? MultiplayerMessageMapper.CHOICE.YES : MultiplayerMessageMapper.CHOICE.NO));
                }
                break;
            case MultiplayerMessageMapper.BRING_UP_TRUMP_SELECTION_SCREEN:
                // The seat always names the first card of its hand as trump.
                SendToAll(MultiplayerMessageMapper.TRUMP_CARD_UDPATE_MESSAGE, player, Card(hand[0]));
                break;
            case MultiplayerMessageMapper.CALL_THUNEE_CHECK_MESSAGE:
                if (callThunee)
                {
                    SendToAll(MultiplayerMessageMapper.TRUMP_CALL_SPEECH_BUBBLE, player, (byte)MultiplayerMessageMapper.CHOICE.CALLING_THUNEE);
                    SendToHost(MultiplayerMessageMapper.CALL_TO_THUNEE, player);
                }
                break;
            case MultiplayerMessageMapper.ALLOW_THE_PLAYING_OF_CARDS_MESSAGE:
                canPlay = true;
                break;
            case MultiplayerMessageMapper.PLAY_CARD_MESSAGE:
                table.Add(Card(data[1]));
                break;
            case MultiplayerMessageMapper.WINNING_PLAYER_AND_CARDS_MESSAGE:
            case MultiplayerMessageMapper.CLEAR_CARDS_MESSAGE:
                table.Clear();
                break;
            case MultiplayerMessageMapper.ACKNOWLEDGE_MESSAGE:
                // The copy is sent back to the sender with only its first byte changed to
                // MESSAGE_ACKNOWLEDGED, so the rest of the message still matches what was sent.
                byte[] acknowledged = (byte[])data.Clone();
                acknowledged[0] = MultiplayerMessageMapper.MESSAGE_ACKNOWLEDGED;
                client.SendMessage(true, senderId, acknowledged);
                break;
        }
        // Acknowledgement traffic does not change the turn, so it leaves the schedule as it is.
        if (data[0] != MultiplayerMessageMapper.ACKNOWLEDGE_MESSAGE && data[0] != MultiplayerMessageMapper.MESSAGE_ACKNOWLEDGED)
        {
            // Min keeps an earlier schedule. For example, if the turn arrives at time 5.0, playAt
            // becomes 6.0, and a later message at 5.5 still leaves 6.0. If the turn has moved
            // away, the play is cancelled.
            playAt = myTurn() ? Math.Min(playAt, Time.time + 1) : float.MaxValue;
        }
    }

    private bool myTurn()
    {
        List<byte[]> turns = Messages(MultiplayerMessageMapper.CURRENT_PLAYER_MESSAGE);
        // A turn needs play to be allowed, the latest CURRENT_PLAYER message to name this seat,
        // fewer than four cards on the table, and at least one card in hand.
        return canPlay && turns.Count > 0 && turns.Last()[1] == player && table.Count < 4 && hand.Count > 0;
    }

    /* A second after its turn came the seat plays, as a person would */
    public void Tick()
    {
        // myTurn is checked again because messages may have changed the state since the play was
        // scheduled.
        if (Time.time >= playAt && myTurn())
        {
            // Clearing playAt first makes the seat play only once for this schedule.
            playAt = float.MaxValue;
            Play();
        }
    }

    /* Follows the suit led, unless told to play an illegal card when it can */
    private void Play()
    {
        // The suit is the part of the name before '_'. When the seat leads, led is null, ofSuitLed
        // is empty and the first card of the hand is played.
        string led = table.Count == 0 ? null : table[0].Split('_')[0];
        List<string> ofSuitLed = hand.Where(c => led != null && c.StartsWith(led)).ToList();
        List<string> others = hand.Except(ofSuitLed).ToList();
        // The card is illegal only when the seat holds both the suit led and another suit. For
        // example, with Heart led, a hand of [Heart_Jack, Club_Ten] and playIllegalCard set, the
        // seat plays Club_Ten.
        string card = playIllegalCard && ofSuitLed.Count > 0 && others.Count > 0 ? others[0] : (ofSuitLed.Count > 0 ? ofSuitLed : hand)[0];
        playedIllegalCard = playedIllegalCard || (playIllegalCard && ofSuitLed.Count > 0 && others.Count > 0);
        hand.Remove(card);
        table.Add(card);
        SendToAll(MultiplayerMessageMapper.PLAY_CARD_MESSAGE, Card(card));
    }

    public void OnRoomSetupProgress(float percent) { }
    public void OnRoomConnected(bool success) { connected = success; }
    public void OnLeftRoom() { }
    public void OnParticipantLeft(Participant participant) { }
    public void OnPeersConnected(string[] participantIds) { }
    public void OnPeersDisconnected(string[] participantIds) { peerLeft = true; }
}

/*
 * The host seat's multiplayer table as the host program builds it, in the test process, with the other three
 * seats played by the test. Frames are paced a little, so that the seats' answers come back over the wire.
 */
public class MultiplayerTable : IDisposable
{
    public readonly MonoBehaviour table;
    public readonly Host host;
    public readonly StringWriter output = new StringWriter();
    public readonly OtherSeat[] seats;

    public MultiplayerTable(int seed, Action<OtherSeat[]> beforeTheDeal = null)
    {
        // Saved preferences from an earlier test would otherwise carry over into this match.
        PlayerPrefs.DeleteAll();
        /* as on a new start of the game: the seats keep the dealer's place from one match to the next */
        MultiplayerGuiScript.playerPositions = new MultiplayerPlayerPositions();
        // The seed fixes the deal, and several tests depend on the hands that it gives.
        UnityEngine.Random.InitState(seed);
        // Errors are written into the same output, so a test can search for "Exception" in it.
        Engine.errorLog = output;
        table = Tables.BuildMultiplayer();
        host = new Host(table, output);
        host.RunFrame();
        // The seats are created after the host's first frame.
        seats = new[] { new OtherSeat(1), new OtherSeat(2), new OtherSeat(3) };
        RunUntil(() => true);
        // The hook sets a seat's behaviour flags before any deal message arrives.
        if (beforeTheDeal != null) beforeTheDeal(seats);
        host.RunFrame();
        host.Execute("invite");
        // The constructor returns only after all three seats are connected and have their first
        // hand.
        RunUntil(() => seats.All(s => s.connected) && seats.All(s => s.Messages(MultiplayerMessageMapper.PASS_CARD_MESSAGE).Count > 0));
    }

    public string Output { get { return output.ToString(); } }
    public static MultiplayerGameState State { get { return MultiplayerGuiScript.multiplayerGameState; } }

    /// <summary>
    /// Seat(1) to Seat(3) map onto seats[0] to seats[2].
    /// </summary>
    public OtherSeat Seat(int seat) { return seats[seat - 1]; }

    /// <summary>
    /// Stops after gameSeconds of game time, not wall time. Callers assert on the result, which is
    /// false when the condition never held.
    /// </summary>
    public bool RunUntil(Func<bool> condition, float gameSeconds = 60)
    {
        float end = Time.time + gameSeconds;
        while (Time.time < end && !condition())
        {
            host.RunFrame();
            foreach (OtherSeat seat in seats) seat.Tick();
            // The short sleep lets the seats' answers come back between frames.
            Thread.Sleep(1);
        }
        return condition();
    }

    /* The host seat plays the first card of its hand that it may play */
    public void HostPlays()
    {
        // Waits until the host may play: play is allowed, the host is not holding, fewer than four
        // cards are down, and the current token belongs to Team_1_Player_1.
        RunUntil(() => MultiplayerGuiScript.canPlayCard && !host.IsHolding && State.getNumberOFCardsPlayedInRound() < 4 &&
            "Team_1_Player_1".Equals(MultiplayerGuiScript.playerPositions.getPlayerThatIsHoldingThisToken(State.getCurrentPlayerToken())));
        // The rules engine picks the legal cards from the game state and the private card map, and
        // the host plays the first of them.
        List<Card> allowed = ThuneeRulesEngine.cardsAllowedToBePlayedForThisRound(State, playerWithTokenToCard());
        host.Execute("play " + allowed[0].getCardName());
        RunUntil(() => !host.IsHolding);
    }

    /* The host seat plays each of its turns until the deal is complete */
    public void HostPlaysTheDealOut()
    {
        for (int round = 1; !State.isGameCompleted(); round++)
        {
            // Fails the test if, within 60 game seconds, neither the host's turn comes nor the
            // deal ends.
            Xunit.Assert.True(RunUntil(() => State.isGameCompleted() || MultiplayerGuiScript.currentPlayersTurn == "Team_1_Player_1" && MultiplayerGuiScript.canPlayCard));
            if (!State.isGameCompleted()) HostPlays();
            // After the host's card, waits up to 10 game seconds for the round counter to pass
            // this round.
            RunUntil(() => State.isGameCompleted() || State.getRoundCounter() > round, 10);
        }
    }

    public static Dictionary<string, Card> playerWithTokenToCard()
    {
        // Reads a private static field of MultiplayerGuiScript through reflection.
        return (Dictionary<string, Card>)typeof(MultiplayerGuiScript).GetField("playerWithTokenToCardMapper", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
    }

    public void Dispose()
    {
        // The seats close first, then the host leaves the room, and one more frame lets the host
        // act on leaving.
        foreach (OtherSeat seat in seats) seat.client.Close();
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        host.RunFrame();
    }
}
