using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using UnityEngine;

/*
 * The single player table as the host builds it, with frames run without waiting on the clock, and a person
 * who plays as told: he calls to trump when asked to, takes the best card of his first four for trump and
 * plays the card that the computer players would choose, or the card he is told to.
 */
public class SingleTable
{
    public readonly GuiScript table;
    public readonly Host host;
    public readonly StringWriter output = new StringWriter();
    public readonly ThuneeRulesEngine engine = ThuneeRulesEngine.getInstanceOfThuneeRulesEngine();
    public bool callToTrump;
    public Func<List<Card>, string> choosePersonsCard;

    public SingleTable(int gameSwitch, int seed)
    {
        // The deck field is static, so it outlives each table; clearing it keeps one table's deck
        // from being reused by the next.
        typeof(GuiScript).GetField("singlePlayerCardDeck", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Deals follow the seed, and tests that name a seed depend on the deal it gives.
        UnityEngine.Random.InitState(seed);
        // Errors go into the same output that the tests search for "Exception".
        Engine.errorLog = output;
        table = Tables.BuildSingle(gameSwitch);
        host = new Host(table, output);
        host.RunFrame();
    }

    public T Field<T>(string name)
    {
        // Reads a private field by name: a renamed field fails here at run time, and a wrong T
        // fails on the cast.
        return (T)typeof(GuiScript).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(table);
    }

    public ThuneeGameState State { get { return Field<ThuneeGameState>("thuneeGameState"); } }
    public PlayerPositions Positions { get { return Field<PlayerPositions>("playerPositions"); } }
    public ThuneeMatchState Match { get { return ThuneeMatchState.getThuneeMatchStateInstance(); } }
    public string Output { get { return output.ToString(); } }
    public List<Card> AllowedCards { get { return ThuneeRulesEngine.cardsAllowedToBePlayedForThisRound(State, Field<Dictionary<string, Card>>("playerWithTokenToCardMapper")); } }

    public bool PersonsTurnToPlay
    {
        get
        {
            // The person is Team_1_Player_1; he only plays when every move in progress has
            // settled, the hand has fewer than four cards and the host is not holding.
            return Field<bool>("canPlayCard") && Field<bool>("haveAllCardsBeenPassedOutToPlayers") && !Field<bool>("doesAnyoneWantToMakeAnyCalls") &&
                   !Field<bool>("translateToCenter") && !Field<bool>("translateToWinningTeam") && !State.isGameCompleted() && State.getNumberOFCardsPlayedInRound() < 4 &&
                   "Team_1_Player_1".Equals(Positions.getPlayerThatIsHoldingThisToken(State.getCurrentPlayerToken())) && !host.IsHolding;
        }
    }

    /* Runs frames, the person taking his turns, until the condition holds; false when it did not within the time */
    public bool RunUntil(Func<bool> condition, float gameSeconds = 600)
    {
        // Time.time is game time, and frames do not wait on the clock, so the limit bounds game
        // seconds rather than real ones.
        float end = Time.time + gameSeconds;
        while (Time.time < end && host.LoadedScene == null)
        {
            // The condition is checked before the person acts, so a state it waits for is seen
            // before his move changes it.
            if (condition()) return true;
            TakePersonsTurn();
            host.RunFrame();
        }
        // A last check, since the loop also stops when a scene is loaded, as Back does.
        return condition();
    }

    private void TakePersonsTurn()
    {
        if (host.IsHolding) return;
        // EndsWith means the buttons are the latest output line, so a call already passed by is
        // not clicked.
        if (callToTrump && Output.EndsWith("Buttons: [Call to Trump]" + Environment.NewLine))
        {
            host.Execute("click genericButtonProcessor GenericButton");
        }
        else if (GameObject.FindGameObjectWithTag("TrumpCanvas").GetComponent<Canvas>().enabled && GameObject.FindGameObjectsWithTag("TrumpCard").Length > 0)
        {
            // Ties in card value keep hand order, because OrderByDescending is stable.
            List<Card> firstFour = ThuneeUtility.getCardsHeldByPlayer(Field<Dictionary<string, Card>>("playerWithTokenToCardMapper"), State.getPlayerWithTokenKeepingTrump()).Take(4).ToList();
            host.Execute("trump " + firstFour.OrderByDescending(c => ThuneeUtility.cardValuesDictionary[c.getCardName()]).First().getCardName());
        }
        else if (PersonsTurnToPlay)
        {
            List<Card> allowed = AllowedCards;
            string card = choosePersonsCard != null ? choosePersonsCard(allowed) :
                engine.getMostOptimalCardToPlay(allowed, State, "Team_1", Positions, Field<Dictionary<string, string>>("cardToPlayerWithTokenMapper"));
            host.Execute("play " + card);
        }
    }
}
