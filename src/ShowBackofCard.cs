/*
 * Reveals a card by replacing its sprite with the same-named sprite from CardFrontSprites. A card
 * that reaches the table centre is moved to a fixed spot on the side it came from. Start records
 * the sprite name and starting position. The two search methods each advance their own index by
 * one per call and stop by setting it to 25 once a match is found.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts;

public class ShowBackofCard : MonoBehaviour {

    public List<Sprite> CardFrontSprites = new List<Sprite>();

    private SpriteRenderer renderSprite;

    private SpriteRenderer TemprenderSprite;

    private SpriteRenderer TemprenderSprite2;

    private string NameHolder;

    private int CountThroughList;

    private int CountThroughList2;

    private float InitialPositionOfCardY;

    private float InitialPositionOfCardX;

    private BoxCollider Tempbox;


    void FixedUpdate()
    {
    }

// Use this for initialization
void Start () 
    {
        renderSprite = GetComponent<SpriteRenderer>();
        NameHolder = renderSprite.sprite.name;
        InitialPositionOfCardY = transform.position.y;
        InitialPositionOfCardX = transform.position.x;
	
	}

    /// <summary>
    /// Applies only to cards that started below y = -0.5. CardFrontSprites needs at least 24
    /// entries because the index runs up to 23, and a match at index k is applied on call k + 1.
    /// </summary>
    void BottomPlayerCards()
    {
        if (InitialPositionOfCardY < -0.5f && CountThroughList2 < 24)
        {
            if (NameHolder == CardFrontSprites[CountThroughList2].name)
            {
                TemprenderSprite2 = GetComponent<SpriteRenderer>();
                TemprenderSprite2.sprite = CardFrontSprites[CountThroughList2];
                Debug.Log("SHOWING BOTTOM PLAYER CARDS");
                CountThroughList2 = 25;
            }
            else
            {
                CountThroughList2 ++;
            }

        }

    }

    /// <summary>
    /// Acts only while the card lies strictly inside the square from -0.5 to 0.5 on both x and y.
    /// There the name search moves one index per call, and on a match the BoxCollider is removed so
    /// the card no longer receives mouse events.
    /// </summary>
    void CardChange()
    {
        if (transform.position.x > -0.5)
        {
            if (transform.position.x < 0.5)
            {
                if (transform.position.y > -0.5)
                {
                    if (transform.position.y < 0.5)
                    {
                        if (CountThroughList < 24)
                        {
                            if (NameHolder == CardFrontSprites[CountThroughList].name)
                            {
                                TemprenderSprite = GetComponent<SpriteRenderer>();
                                TemprenderSprite.sprite = CardFrontSprites[CountThroughList];
                                Debug.Log("Original Card " + NameHolder);
                                Debug.Log("Replacement Card " + CardFrontSprites[CountThroughList].name);
                                CountThroughList = 25;
                                Destroy(GetComponent<BoxCollider>());
                            }
                            else
                            {
                                CountThroughList ++;
                            }
                        }
                    
                        // Snapping runs on every call inside the centre square, whatever the
                        // search state. The vertical origin is checked first: a card that started
                        // at (-2, 3) goes to (0, 0.4, 0), and one from (2, 0) goes to (0.4, 0, 0).
                        // A card that started inside the centre is not moved.
                        if(InitialPositionOfCardY > 0.5f)
                        {
                            transform.position = new Vector3(0, 0.4f, 0);                     
                        }
                        else if (InitialPositionOfCardY < -0.5f)
                        {
                            transform.position = new Vector3(0, -0.4f, 0);
                        }
                        else if (InitialPositionOfCardX < -0.5f)
                        {
                            transform.position = new Vector3(-0.4f, 0, 0);
                        }
                        else if(InitialPositionOfCardX > 0.5f)
                        {
                            transform.position = new Vector3(0.4f, 0, 0);
                        }
                    }
                }
            }
        }
    }
}
