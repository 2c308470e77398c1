/*
 * Plays a new game by typed clicks into the first dungeon. It then checks that the cleared first
 * room unlocks Next Room, that gold has been earned, and that Next Room advances to room 2.
 */
using Xunit;

public class HostTests
{
    [Fact]
    public void NewGameReachesTheBattleClearsARoomAndMovesOn()
    {
        using Harness run = new Harness();
        run.Do("click Start", "click Continue", "click Dungeons", "click Cave of Harrowing-ness", "wait 6");

        string battle = run.Do("show");
        Assert.Contains("scene: test", battle);
        Assert.Contains("text Room Number: Room 1/10", battle);
        Assert.Contains("button Next Room: on", battle);
        Assert.Contains("text Notification/Notification Text: Next Room Unlocked!", battle);
        Assert.DoesNotContain("text Gold Text: 0 g", battle);

        Assert.Contains("text Room Number: Room 2/10", run.Do("click Next Room", "show"));
    }
}
