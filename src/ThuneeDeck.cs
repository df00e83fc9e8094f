/*
 * Builds 24-card lists of Card objects from card numbers 0 to 23, looked up by number in
 * ThuneeUtility's name dictionaries. The public getters differ only in number order and
 * dictionary: random, ascending, a fixed trumpless arrangement, or ascending through a dictionary
 * chosen by ApplicationModel.gameSwitch. getNumberOfCardsInDeckTillBlackJack then finds where the
 * first black jack sits in such a list.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts;

public class ThuneeDeck
{
    private List<Sprite> cardSprites;

    public ThuneeDeck(List<Sprite> cardSprites)
    {
        this.cardSprites = cardSprites;
    }

    public List<Card> GetShuffledCards()
    {
        return GetListOfCards(GetRandomisedListOfNumbers());
    }

    public List<Card> GetUnshuffledCards()
    {
        return GetListOfCards(GetOrderedListOfNumbers());
    }

    /// <summary>
    /// Uses a fixed order of all 24 numbers, each once, with 4, 5, 10, 11, 16, 17, 22 and 23 placed
    /// last.
    /// </summary>
    public List<Card> GetTrumplessCards()
    {
        return GetListOfCards(GetTrumplessListOfNumbers());
    }

    public List<Card> GetUnshuffledPreselectedCards() {
        return GetListOfPreselectedCards(GetOrderedListOfNumbers(), ApplicationModel.gameSwitch);
        }

    /// <summary>
    /// A number missing from cardNamesDictionary makes the indexer throw KeyNotFoundException.
    /// </summary>
    private List<Card> GetListOfCards(List<byte> listOfCardNumbers)
    {
        List<Card> deckOfCards = new List<Card>();

        for (byte row = 0; row < listOfCardNumbers.Count; row++)
        {
            deckOfCards.Add(new Card(ThuneeUtility.cardNamesDictionary[listOfCardNumbers[row]]));
        }
        return deckOfCards;
    }

    /// <summary>
    /// conditionCheck selects one of three preset name dictionaries. Any value other than 1, 2 or 3
    /// adds nothing, so gameSwitch 0 yields an empty list.
    /// </summary>
    private List<Card> GetListOfPreselectedCards(List<byte> listOfCardNumbers, int conditionCheck) {
        List<Card> deckOfCards = new List<Card>();

        for (byte row = 0; row < listOfCardNumbers.Count; row++) {
            if (conditionCheck == 1) {
                deckOfCards.Add(new Card(ThuneeUtility.
                         cardNamesDictionaryPreselectedForAThuneeCall[listOfCardNumbers[row]]));
                }
            else if (conditionCheck == 2) {
                deckOfCards.Add(new Card(ThuneeUtility.
                         cardNamesDictionaryPreselectedForAKhanuckCall[listOfCardNumbers[row]]));
                }
            else if (conditionCheck == 3) {
                deckOfCards.Add(new Card(ThuneeUtility.
                         cardNamesDictionaryPreselectedForADoubleCall[listOfCardNumbers[row]]));
                }
            }
        return deckOfCards;
        }

    private List<byte> GetOrderedListOfNumbers()
    {
        List<byte> listOfCardNumbers = new List<byte>();

        for (byte row = 0; row < 24; row++)
        {
            listOfCardNumbers.Add(row);
        }
        return listOfCardNumbers;
    }

    private List<byte> GetTrumplessListOfNumbers() {
        List<byte> cardNumbers = new List<byte>() {
            0, 1, 2, 3, 6, 7,
            8, 9, 12, 13, 14, 15,
            18, 19, 20, 21,
            4, 5, 10, 11,
            16, 17, 22, 23
            };
        return cardNumbers;
        }

    /// <summary>
    /// Draws without replacement. Random.Range with int arguments excludes its upper bound, so each
    /// pick is a valid index into the shrinking list, and removing it keeps every number appearing
    /// exactly once. The first draw chooses from 24 entries and the last from 1.
    /// </summary>
    private List<byte> GetRandomisedListOfNumbers()
    {
        List<byte> listOfCardNumbers = GetOrderedListOfNumbers();
        
        List<byte> listOfRandomCardNumbers = new List<byte>();

        int numberOfCards = listOfCardNumbers.Count;

        for (byte row = 0; row < numberOfCards; row++)
        {
            byte randomCardNumber = (byte) Random.Range(0, listOfCardNumbers.Count); // Select a random number within range
            listOfRandomCardNumbers.Add(listOfCardNumbers[randomCardNumber]); // Add it to the list
            listOfCardNumbers.RemoveAt(randomCardNumber); //Once added, delete it from the original list
        }
        return listOfRandomCardNumbers;
    }

    /// <summary>
    /// Returns the zero-based position of the first card whose IsCardBlackJack is true, for example
    /// 5 when the sixth card is the first black jack. The deck must hold such a card, since
    /// otherwise the scan reads past the end of a 24-card list and the indexer throws.
    /// </summary>
    public byte getNumberOfCardsInDeckTillBlackJack (List<Card> deckOfCards) {
        bool isThereABlackJack = false;
        byte blackJackPosition = 0;
        while (!isThereABlackJack && blackJackPosition <= 24) {
            if (deckOfCards[blackJackPosition].IsCardBlackJack()) {
                isThereABlackJack = true;
            }
            else {
                blackJackPosition++;
                }
            }
        return blackJackPosition;
        }
}
