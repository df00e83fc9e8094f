/*
 * Swaps a trump-selection card's sprite for the same-named sprite from the deck style chosen in
 * preferences. On a left-button release it removes every trump card and hides the trump canvas and
 * background. Start picks the sprite list, and FixedUpdate then searches it one index per physics
 * step until a name matches.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts;

public class SelectTrump : MonoBehaviour
{
    private List<Sprite> CardSprites = new List<Sprite>();
    public List<Sprite> StandardCardSprites = new List<Sprite>();
    public List<Sprite> ThuneeLeagueCardSprites = new List<Sprite>();
    private SpriteRenderer spriteRendererForTrumpCards;
    private Sprite UnknownSprite = new Sprite();
    public Sprite StandardCardBackSprite = new Sprite();
    public Sprite ThuneeLeagueCardBackSprite = new Sprite();
    private string trumpCardSpriteName;
    private int counter;
    private const string TRUMP_BACKGROUND_TAG = "TrumpBackground";
    private const string TRUMP_CANVAS_TAG = "TrumpCanvas";

    // Use this for initialization
    void Start()
    {
        if (PlayerPreferencesUtility.getDeckPrefValue() == 0) {
            CardSprites = StandardCardSprites;
            UnknownSprite = StandardCardBackSprite;
            }
        else {
            CardSprites = ThuneeLeagueCardSprites;
            UnknownSprite = ThuneeLeagueCardBackSprite;
            }
    }

    /// <summary>
    /// Checks one candidate per call. On a name match it swaps in that sprite and sets counter to
    /// the list length, so later calls skip the search; a match at index 3 is applied on the fourth
    /// fixed step. The hover handlers use the renderer field assigned here.
    /// </summary>
    void FixedUpdate()
    {    
        if (counter < CardSprites.Count)
        {
            spriteRendererForTrumpCards = gameObject.GetComponent<SpriteRenderer>();
            trumpCardSpriteName = spriteRendererForTrumpCards.sprite.name;

            if (trumpCardSpriteName == CardSprites[counter].name)
            {
                spriteRendererForTrumpCards.sprite = CardSprites[counter];
                counter = CardSprites.Count;
            }
            else
            {
                counter++;
            }

        }
    }
    void OnMouseOver()
    {
        spriteRendererForTrumpCards.color = Color.gray;
    }

    void OnMouseUp()
    {
        // OnMouseUp fires for any button released over the collider, so this limits the action to
        // the left button.
        if (Input.GetMouseButtonUp(0))
        {
            // Destroy is deferred to the end of the frame, so the background is still hidden even
            // if this object is itself tagged TrumpCard.
            destroyTrumpCards();
            deactivateTrumpCardBackground();
        }
    }

    // Remove the highlight on the individual card
    void OnMouseExit()
    {
        spriteRendererForTrumpCards.color = Color.white;
    }

    private void destroyTrumpCards()
    {
        GameObject[] leftOverTrumpCardsFromPreviousSelection = GameObject.FindGameObjectsWithTag("TrumpCard");
        foreach (GameObject trumpCard in leftOverTrumpCardsFromPreviousSelection)
        {
            Destroy(trumpCard);
        }
    }

    /// <summary>
    /// The trump canvas must exist in the scene, whereas a missing background object is skipped.
    /// </summary>
    private void deactivateTrumpCardBackground()
    {
        // Disable the background
        GameObject.FindGameObjectWithTag(TRUMP_CANVAS_TAG).
                          GetComponent<Canvas>().enabled = false;
        GameObject obj = GameObject.FindGameObjectWithTag(TRUMP_BACKGROUND_TAG);
        if (obj != null)
        {
            obj.GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}
