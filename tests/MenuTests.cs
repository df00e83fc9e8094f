/*
 * Builds the main menu in a Host that writes to a StringWriter. It clicks the purchase link and
 * checks that the page is reported opened, then clicks the info box twice and checks that the last
 * output line gives its state.
 */
using System;
using System.IO;
using Xunit;

public class MenuTests
{
    [Fact]
    public void ALinkOpensItsPageAndTheInfoBoxOpensAndClosesWhenClicked()
    {
        StringWriter output = new StringWriter();
        Tables.BuildMenu();
        Host host = new Host(null, output);
        host.RunFrame();

        // The opened page is the last line of output, so EndsWith also checks that nothing was
        // written after it.
        host.Execute("click UrlLinkThuneeLeaguePurchaseDeck");
        Assert.EndsWith("URL opened: http://www.deckshop.example/#/purchase" + Environment.NewLine, output.ToString());

        foreach (string state in new[] { "open", "closed" })
        {
            // Each click is followed by 100 frames before the last line is read, so the box can
            // take its new state. The first click opens it and the second closes it.
            host.Execute("click OnPointerClick");
            for (int frame = 0; frame < 100; frame++) host.RunFrame();
            Assert.EndsWith("Info box: " + state + Environment.NewLine, output.ToString());
        }
    }
}
