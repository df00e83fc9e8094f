/*
 * Plays whole multiplayer situations end to end in a MultiplayerTable: the deal and trump calls, a
 * hand won, four-ball claims, a caught Thunee, a trumpless redeal, emojis and playing again, a
 * seat leaving, and acknowledgements. Each test builds its room with its own seed, often with a
 * hook that sets what the other seats will do. The asserts read the seats' received messages and
 * the host's text output.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Multiplayer;
using GooglePlayGames.BasicApi.Multiplayer;
using Xunit;

public class MultiplayerTableTests
{
    /// <summary>
    /// Skips the kind byte and turns every remaining byte into a card name.
    /// </summary>
    private static List<string> cards(byte[] message)
    {
        return message.Skip(1).Select(b => MultiplayerMessageMapper.cardByteToStringMapper[(MultiplayerMessageMapper.CARD_OPTIONS)b]).ToList();
    }

    /// <summary>
    /// The second byte of each call-for-trump question that the seat received.
    /// </summary>
    private static byte[] choices(OtherSeat seat)
    {
        return seat.Messages(MultiplayerMessageMapper.DO_I_WANT_TO_CALL_FOR_TRUMP_MESSAGE).Select(m => m[1]).ToArray();
    }

    [Fact]
    public void TheHostDealsSixCardsToEachSeatAndAsksTheOtherTeamToCallInTurn()
    {
        // Seed 1, with seat 3 set to call for trump.
        using (MultiplayerTable room = new MultiplayerTable(1, seats => seats[2].callToTrump = true))
        {
            // The three seats' first hands plus the host's cards must come to all 24 cards once
            // each.
            List<string> dealt = room.seats.SelectMany(s => cards(s.Messages(MultiplayerMessageMapper.PASS_CARD_MESSAGE)[0])).ToList();
            dealt.AddRange(MultiplayerGuiScript.MyCards.Select(c => c.getCardName()));
            Assert.Equal(24, dealt.Distinct().Count());
            // The host sees itself at the bottom and seat 1 on its right, as the seating test
            // expects.
            Assert.Contains("Bottom_Player_Name: Player 1", room.Output);
            Assert.Contains("Right_Player_Name: Seat 1", room.Output);

            /* Seat 1 (token B) passes, seat 3 (token D) calls 10, then the host's team: the host passes, seat 2 passes */
            Assert.True(room.RunUntil(() => room.Output.Contains("Buttons: [Call to Trump] [Don't call to Trump]")));
            Assert.Equal(new byte[] { 0 }, choices(room.Seat(1)).Take(1));
            Assert.Contains("SpeechBubbleTeam2Player2Text: 10 to trump!", room.Output);
            // Seat 3 has called, but the trump screen waits until the host's team has answered.
            Assert.Empty(room.Seat(2).Messages(MultiplayerMessageMapper.BRING_UP_TRUMP_SELECTION_SCREEN));

            // The host answers with its second button.
            room.host.Execute("click genericButtonProcessor GenericButton2");
            Assert.True(room.RunUntil(() => room.Seat(3).Messages(MultiplayerMessageMapper.BRING_UP_TRUMP_SELECTION_SCREEN).Count == 1));
            Assert.Contains((byte)0, choices(room.Seat(2)));
            // Seat 3's call of 10 makes token D the keeper.
            Assert.Equal("Player_With_Token_D", MultiplayerTable.State.getPlayerWithTokenKeepingTrump());
            Assert.Equal(10, MultiplayerTable.State.getTrumpCallValue());
        }
    }

    [Fact]
    public void ACardPlayedMovesTheTurnOnAndAHandIsWonAndAnnouncedToEverySeat()
    {
        using (MultiplayerTable room = new MultiplayerTable(2))
        {
            Assert.True(room.RunUntil(() => room.Output.Contains("Choose trump from:")));
            room.host.Execute("trump " + MultiplayerGuiScript.MyCards[0].getCardName());

            /* The player after the keeper (the host) leads: seats 1, 2 and 3 play, then the host */
            room.HostPlays();
            // Seat 2 must hear about the first hand won.
            Assert.True(room.RunUntil(() => room.Seat(2).Messages(MultiplayerMessageMapper.WINNING_PLAYER_AND_CARDS_MESSAGE).Count == 1));
            List<byte[]> turns = room.Seat(2).Messages(MultiplayerMessageMapper.CURRENT_PLAYER_MESSAGE);
            // The player bytes of the turns, each written as a digit, must contain 2, 1, 3, 0 in a
            // row.
            Assert.Contains("2130", string.Concat(turns.Select(m => m[1])));

            Card[] hand = MultiplayerTable.State.getCardsPlayedForThisRound(1);
            // The host must show the third card of hand 1 as seat 3's.
            Assert.True(room.RunUntil(() => room.Output.Contains("Card in the middle: " + hand[2].getCardName() + " (Seat 3)")));
            foreach (OtherSeat seat in room.seats)
            {
                byte[] announced = seat.Messages(MultiplayerMessageMapper.WINNING_PLAYER_AND_CARDS_MESSAGE)[0];
                // cards() also turns the winner byte into a name, so Skip(1) drops it before the
                // comparison.
                Assert.Equal(hand.Select(c => c.getCardName()), cards(announced).Skip(1));
                Assert.Equal((byte)MultiplayerMessageMapper.playerToMessageByteMapper[MultiplayerGuiScript.playerWithTheWinningCard], announced[1]);
            }
        }
    }

    [Fact]
    public void AFourBallClaimIsGoodAgainstAnIllegalCardAndCostsTheClaimantsTeamOtherwise()
    {
        // Seed 3, with seats 1 and 3 set to play an illegal card when they can.
        using (MultiplayerTable room = new MultiplayerTable(3, seats => seats[0].playIllegalCard = seats[2].playIllegalCard = true))
        {
            Assert.True(room.RunUntil(() => room.Output.Contains("Choose trump from:")));
            room.host.Execute("trump " + MultiplayerGuiScript.MyCards[0].getCardName());
            // Plays at most six rounds, stopping as soon as either seat has played an illegal
            // card.
            for (int round = 1; round <= 6 && !room.Seat(1).playedIllegalCard && !room.Seat(3).playedIllegalCard; round++)
            {
                room.HostPlays();
                Assert.True(room.RunUntil(() => MultiplayerTable.State.getRoundCounter() > round));
            }
            Assert.True(MultiplayerRulesEngine.didOpposingTeamPlayAnIllegalCard("Team_1_Player_1", MultiplayerTable.State));

            // The host's claim is good because of the opponents' illegal card.
            room.host.Execute("click FourBall");
            Assert.Contains("SpeechBubbleTeam1Player1Text: Open 4!!!", room.Output);
            Assert.True(room.RunUntil(() => room.Seat(1).Messages(MultiplayerMessageMapper.GAME_STATUS).Any(m => m[1] == 0)));
            Assert.Contains("StatusBarText: Your team wins this round.", room.Output);

            /* The next deal: seat 1 claims with no illegal card or call by the host's team */
            Assert.True(room.RunUntil(() => room.Seat(1).Messages(MultiplayerMessageMapper.PASS_CARD_MESSAGE).Count == 2 && MultiplayerTable.State.getRoundCounter() == 1));
            // The illegal plays are turned off so that the next claims are judged on calls alone.
            room.seats[0].playIllegalCard = room.seats[2].playIllegalCard = false;
            room.Seat(1).SendToAll(MultiplayerMessageMapper.FOUR_BALL_CLAIM, room.Seat(1).player);
            Assert.True(room.RunUntil(() => room.Output.Contains("SpeechBubbleTeam1Player1Text: Invalid Four ball claim!!!")));
            // Seat 3 must get a ball-card update whose third byte is 8.
            Assert.True(room.RunUntil(() => room.Seat(3).Messages(MultiplayerMessageMapper.UPDATE_BALL_CARDS_MESSAGE).Any(m => m[2] == 8)));

            /* The deal after: the host's partner calls a jodhi before his team has won a hand, and seat 1's claim is good */
            Assert.True(room.RunUntil(() => room.Seat(1).Messages(MultiplayerMessageMapper.PASS_CARD_MESSAGE).Count == 3 && MultiplayerTable.State.getRoundCounter() == 1));
            // Seat 2 calls a 20 jodhi for itself, to all seats.
            room.Seat(2).SendToAll(MultiplayerMessageMapper.JODHIS_CALLED, (byte)MultiplayerMessageMapper.JODHI_CALL_VALUES.JODHI_20, room.Seat(2).player);
            Assert.True(room.RunUntil(() => room.Output.Contains("SpeechBubbleTeam1Player2Text: Calling 20 Jodhi")));
            room.Seat(1).SendToAll(MultiplayerMessageMapper.FOUR_BALL_CLAIM, room.Seat(1).player);
            Assert.True(room.RunUntil(() => room.Output.Contains("Balls: team 1 8, team 2 4")));
            // The claim shows on seat 1's bubble, Team2Player1, on the host's screen.
            Assert.Contains("SpeechBubbleTeam2Player1Text: Open 4!!!", room.Output);
        }
    }

    [Fact]
    public void AThuneeCalledByAnOpponentAndCaughtGivesTheHostsTeamFourBalls()
    {
        // Seed 4, with seat 1 set to call Thunee when it is asked.
        using (MultiplayerTable room = new MultiplayerTable(4, seats => seats[0].callThunee = true))
        {
            Assert.True(room.RunUntil(() => room.Output.Contains("Choose trump from:")));
            room.host.Execute("trump " + MultiplayerGuiScript.MyCards[0].getCardName());
            Assert.True(room.RunUntil(() => MultiplayerTable.State.getThuneeCallMode()));
            Assert.Contains("SpeechBubbleTeam2Player1Text: Thunee!", room.Output);

            room.HostPlaysTheDealOut();
            // Seat 1's Thunee makes Team_2 the team keeping trump.
            Assert.Equal("Team_2", MultiplayerTable.State.getTeamThatIsKeepingTrump());
            /* the trump that the caller's first card makes is sent once, not on every frame until the next card */
            Assert.Single(room.Seat(2).Messages(MultiplayerMessageMapper.TRUMP_CARD_UPDATE_WHEN_CALLING_THUNEE_MESSAGE));
            Assert.True(MultiplayerTable.State.HasBeenCaughtWhenCallingThunee);
            // The result may take up to 30 game seconds to show.
            Assert.True(room.RunUntil(() => room.Output.Contains("StatusBarText: Your team wins this round."), 30));
            Assert.True(room.RunUntil(() => room.Output.Contains("Balls: team 1 4, team 2 0")));
        }
    }

    /* On this seed the host holds the king of hearts and the other team no heart */
    [Fact]
    public void ATrumplessDealIsDealtAgainAndTheNewDealIsPlayedToItsResult()
    {
        // Seed 16.
        using (MultiplayerTable room = new MultiplayerTable(16))
        {
            Assert.True(room.RunUntil(() => room.Output.Contains("Choose trump from:")));
            room.host.Execute("trump Heart_King");

            /* The third card shows the deal trumpless; the host plays the fourth a moment later */
            Assert.True(room.RunUntil(() => room.Output.Contains("Trumpless game...")));
            // Runs 1.5 game seconds with a condition that never holds, just to let time pass.
            room.RunUntil(() => false, 1.5f);
            room.HostPlays();
            Assert.True(room.RunUntil(() => room.Seat(1).Messages(MultiplayerMessageMapper.PASS_CARD_MESSAGE).Count == 2));

            /* The host keeps trump again */
            Assert.True(room.RunUntil(() => room.Output.Split("Choose trump from:").Length == 3));
            room.host.Execute("trump " + MultiplayerGuiScript.MyCards[0].getCardName());
            room.HostPlaysTheDealOut();
            Assert.True(room.RunUntil(() => room.Seat(1).Messages(MultiplayerMessageMapper.UPDATE_BALL_CARDS_MESSAGE).Count > 0, 30));
            // Only the output after the trumpless point is searched, so the check is not affected
            // by output from before it.
            Assert.DoesNotContain("Exception", room.Output.Substring(room.Output.IndexOf("Trumpless game...")));
        }
    }

    [Fact]
    public void EmojisReachEveryScreenAndPlayAgainByAllFourDealsANewMatch()
    {
        using (MultiplayerTable room = new MultiplayerTable(5))
        {
            // Seat 2 sits opposite the host, so its emoji shows as the Top_Player emoji on the
            // host's screen.
            room.Seat(2).SendToAll(MultiplayerMessageMapper.EMOJI_MESSAGE, (byte)MultiplayerMessageMapper.EMOJIS.EMOJI_3, room.Seat(2).player);
            Assert.True(room.RunUntil(() => room.Output.Contains("Top_Player emoji: Emoji_3")));

            /* The match ends: the play-again buttons show */
            MultiplayerGuiScript.updateStatusText(2);
            // Each seat sends its play-again decision to the host before the host clicks thumbs
            // up.
            foreach (OtherSeat seat in room.seats) seat.SendToHost(MultiplayerMessageMapper.PLAY_AGAIN_DECISION, seat.player);
            room.host.Execute("click PlayGameAgain Thumbs_up");
            foreach (OtherSeat seat in room.seats)
            {
                Assert.True(room.RunUntil(() => seat.Messages(MultiplayerMessageMapper.PASS_CARD_MESSAGE).Count == 2));
                // Every seat must get one board setup and a second hand, so the new match is dealt
                // once.
                Assert.Single(seat.Messages(MultiplayerMessageMapper.SETUP_THUNEE_BOARD));
                // The host's thumbs-up emoji must reach every seat with 0 as its third byte.
                Assert.Contains(seat.Messages(MultiplayerMessageMapper.EMOJI_MESSAGE), m => m[1] == (byte)MultiplayerMessageMapper.EMOJIS.THUMBS_UP && m[2] == 0);
            }
        }
    }

    [Fact]
    public void ASeatLeavingEndsTheGameForTheOthersWithTheLeaversName()
    {
        using (MultiplayerTable room = new MultiplayerTable(6))
        {
            // Seat 2 leaves the room.
            room.Seat(2).client.LeaveRoom();
            Assert.True(room.RunUntil(() => room.Output.Contains("StatusBarText: Seat 2 has chosen to quit the game. Game has therefore aborted.")));
            // The host must load the main menu within 30 game seconds.
            Assert.True(room.RunUntil(() => room.host.LoadedScene != null, 30));
            Assert.Equal("Main Menu", room.host.LoadedScene);
            // The two remaining seats must both learn that a peer disconnected.
            Assert.True(room.RunUntil(() => room.Seat(1).peerLeft && room.Seat(3).peerLeft));
        }
    }

    [Fact]
    public void EveryMessageSentToAllIsAcknowledgedByEachSeat()
    {
        using (MultiplayerTable room = new MultiplayerTable(7))
        {
            // The messages that the host sent to seat 1 (p1), as kept by its message helper.
            Dictionary<double, MultiplayerMessage> sentToSeat1 = MultiplayerGuiScript.multiplayerMessageHelper.getMessagesSentToRecipient("p1");
            Assert.NotEmpty(sentToSeat1);
            // Every one of them must be marked as acknowledged once seat 1 has echoed it back.
            Assert.True(room.RunUntil(() => sentToSeat1.Values.All(m => m.MessageReceivedAck)));
            Assert.NotEmpty(room.Seat(1).Messages(MultiplayerMessageMapper.ACKNOWLEDGE_MESSAGE));
        }
    }
}
