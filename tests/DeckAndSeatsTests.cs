/*
 * Checks the deck and the seating rules without a room: the preset hands of tutorials 2 and 3,
 * that a shuffle keeps all 24 cards, how the dealer and tokens A and B move round the table, and
 * where each participant sees the others on his screen. The tests set static state such as
 * ApplicationModel.gameSwitch and the UnityEngine.Random seed, and the assembly attribute below
 * stops xUnit from running them in parallel.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Multiplayer;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DeckAndSeatsTests
{
    /* The cards that the deal order gives the person (Team_1_Player_1) when Team_2_Player_2 deals, as in the tutorials */
    private static List<string> cardsDealtToThePerson(List<Card> deck)
    {
        // A fresh PlayerPositions with Team_2_Player_2 as dealer gives the person the token that
        // the tutorials deal to.
        PlayerPositions playerPositions = new PlayerPositions();
        playerPositions.UpdatePositionOnTableOfDealer("Team_2_Player_2");
        string personsToken = playerPositions.getThisPlayersToken("Team_1_Player_1");
        // Deck position i goes to the token that cardOrderForThunee lists at i, so keeping only
        // the positions with the person's token gives his cards in deck order.
        return Enumerable.Range(0, 24).Where(i => ThuneeUtility.cardOrderForThunee[(byte)i].Equals(personsToken))
            .Select(i => deck[i].getCardName()).ToList();
    }

    [Theory]
    [InlineData(2, new[] { "Club_Jack", "Club_King", "Club_Queen", "Club_Ten", "Diamond_Queen", "Diamond_King" })]
    [InlineData(3, new[] { "Heart_Jack", "Heart_Nine", "Heart_Ten", "Diamond_Ten", "Spade_Nine", "Spade_Jack" })]
    public void EachTutorialDealsItsPresetHandToThePerson(int tutorial, string[] expectedHand)
    {
        // The preset deck depends on gameSwitch when it is built.
        ApplicationModel.gameSwitch = tutorial;
        List<Card> deck = new ThuneeDeck(new List<Sprite>()).GetUnshuffledPreselectedCards();
        // The switch is set back to 0 before the asserts, so a failing assert can't leave tutorial
        // mode on for the tests that follow.
        ApplicationModel.gameSwitch = 0;

        // 24 distinct names means the preset deck repeats no card.
        Assert.Equal(24, deck.Select(card => card.getCardName()).Distinct().Count());
        Assert.Equal(expectedHand, cardsDealtToThePerson(deck));
    }

    [Fact]
    public void AShuffledDeckHoldsEachOfTheTwentyFourCardsOnce()
    {
        // A fixed seed makes the shuffle, and so the NotEqual check below, the same on every run.
        UnityEngine.Random.InitState(7);
        List<string> shuffled = new ThuneeDeck(new List<Sprite>()).GetShuffledCards().Select(card => card.getCardName()).ToList();

        // Comparing the sorted names checks that the shuffle holds the same cards once each,
        // whatever their order.
        Assert.Equal(ThuneeUtility.cardNamesDictionary.Values.OrderBy(n => n), shuffled.OrderBy(n => n));
        Assert.NotEqual(ThuneeUtility.cardNamesDictionary.Values, shuffled);
    }

    [Fact]
    public void TheDealMovesRoundTheTableWithTheFirstPlayerAfterTheDealer()
    {
        PlayerPositions playerPositions = new PlayerPositions();
        // The first dealer is Team_1_Player_1, so the fifth deal is back with him after one full
        // turn of four dealers.
        playerPositions.UpdatePositionOnTableOfDealer("Team_1_Player_1");
        List<string> dealers = new List<string>();
        for (int deal = 0; deal < 5; deal++)
        {
            dealers.Add(playerPositions.getPlayerWithTokenD());
            // On each deal, token A goes to the player after the dealer and token B to the player
            // after A.
            Assert.Equal(MultiplayerRulesEngine.GetNextActivePlayer(playerPositions.getPlayerWithTokenD()), playerPositions.getPlayerWithTokenA());
            Assert.Equal(MultiplayerRulesEngine.GetNextActivePlayer(playerPositions.getPlayerWithTokenA()), playerPositions.getPlayerWithTokenB());
            playerPositions.UpdateToNextDealer();
        }
        Assert.Equal(new[] { "Team_1_Player_1", "Team_2_Player_1", "Team_1_Player_2", "Team_2_Player_2", "Team_1_Player_1" }, dealers);
    }

    [Fact]
    public void EachParticipantSitsAtTheBottomOfHisOwnScreenWithTheNextPlayerOnHisRight()
    {
        // Participants p0 to p3 are in list order, and the rules engine gives each of them a
        // player by his place in that list.
        List<Participant> participants = Enumerable.Range(0, 4).Select(i => new Participant("p" + i, "Player " + i)).ToList();
        string[] placesFromTheBottom = { "Bottom_Player", "Right_Player", "Top_Player", "Left_Player" };

        for (int me = 0; me < 4; me++)
        {
            Dictionary<string, string> places = MultiplayerRulesEngine.getPlayerToLocationOfPlayerOnScreenMapper(participants[me].ParticipantId, participants);
            for (int other = 0; other < 4; other++)
            {
                string player = MultiplayerRulesEngine.getPlayerByParticipantId(participants[(me + other) % 4].ParticipantId, participants);
                // The player `other` places after `me` sits at placesFromTheBottom[other] on me's
                // screen. For example, me = 1 and other = 3 gives (1 + 3) % 4 = 0, so p0 is
                // Left_Player on p1's screen.
                Assert.Equal(placesFromTheBottom[other], places[player]);
            }
        }
    }
}
