/*
 * Gives Unity four public parameterless methods, each calling Application.OpenURL with one fixed
 * address: a Facebook page, a website, a Twitter profile and a deck purchase page.
 */
using UnityEngine;

public class URL : MonoBehaviour
{
    public void UrlLinkFacebook()
    {
        Application.OpenURL("http://www.facebook.com/examplestudio/");
    }

    public void UrlLinkWebsite()
    {
        Application.OpenURL("http://examplestudio.example");
    }

    public void UrlLinkTwitter()
    {
        Application.OpenURL("http://twitter.com/examplestudio");
    }

    public void UrlLinkThuneeLeaguePurchaseDeck()
    {
        Application.OpenURL("http://www.deckshop.example/#/purchase");
    }
}
